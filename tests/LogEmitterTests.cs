using System.Collections.Generic;
using Xunit;

namespace ValviLix.Tests
{
	/// <summary>
	/// Tests that set LogEmitter's static handler share this collection, so they never run in parallel.
	/// </summary>
	[CollectionDefinition ("LogEmitter")]
	public class LogEmitterCollection
	{
	}

	[Collection ("LogEmitter")]
	public class LogEmitterTests
	{
		[Fact]
		public void MessagesCarryThePrefixAndLevelAndAreDroppedWithNoHandler ()
		{
			List<string> messages = new List<string> ();
			LogEmitter.LogMessageInvoker = (message, e) => messages.Add (message);
			try {
				LogEmitter.Debug ("one");
				LogEmitter.Error ("two");
			} finally {
				LogEmitter.LogMessageInvoker = null;
			}
			LogEmitter.Debug ("dropped");

			Assert.Equal (new [] { "VALVILIX -> DEBUG: one", "VALVILIX -> ERROR: two" }, messages);
		}
	}
}
