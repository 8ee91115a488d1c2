/*
 * Checks that records leave in the order they entered, that Peek does not remove, and that an
 * empty queue returns null from Peek and Dequeue. It also checks the exact log line each step
 * emits.
 */
using System.Collections.Generic;
using ValviLix.Analytics;
using Xunit;

namespace ValviLix.Tests
{
	/// <summary>
	/// Shares the "LogEmitter" collection, so tests that set the static handler never run in
	/// parallel.
	/// </summary>
	[Collection ("LogEmitter")]
	public class InMemoryAnalyticsRecordQueueTests
	{
		[Fact]
		public void RecordsComeOutInOrderAndEachStepIsLogged ()
		{
			List<string> messages = new List<string> ();
			InMemoryAnalyticsRecordQueue queue = new InMemoryAnalyticsRecordQueue ();
			LogEmitter.LogMessageInvoker = (message, e) => messages.Add (message);
			try {
				queue.Enqueue (new AnalyticsRecord ("first"));
				queue.Enqueue (new AnalyticsRecord ("second"));
				Assert.Equal (2, queue.Count ());
				Assert.Equal ("first", queue.Peek ().RecordName);
				Assert.Equal (2, queue.Count ());
				Assert.Equal ("first", queue.Dequeue ().RecordName);
				Assert.Equal ("second", queue.Dequeue ().RecordName);
				// These null calls and the Count and SizeInBytes calls log nothing, because only
				// five messages are expected.
				Assert.Null (queue.Peek ());
				Assert.Null (queue.Dequeue ());
				Assert.Equal (0, queue.Count ());
				Assert.Equal (0, queue.SizeInBytes ());
			} finally {
				// Reset in finally so that a failed assertion does not leave the handler writing
				// to this list.
				LogEmitter.LogMessageInvoker = null;
			}

			// Each line is the prefix and level, then the class name, the action and the record
			// name.
			Assert.Equal (new [] {
				"VALVILIX -> DEBUG: InMemoryAnalyticsRecordQueue - Analytics Record Enqueued: first",
				"VALVILIX -> DEBUG: InMemoryAnalyticsRecordQueue - Analytics Record Enqueued: second",
				"VALVILIX -> DEBUG: InMemoryAnalyticsRecordQueue - Analytics Record Peeked: first",
				"VALVILIX -> DEBUG: InMemoryAnalyticsRecordQueue - Analytics Record Dequeued: first",
				"VALVILIX -> DEBUG: InMemoryAnalyticsRecordQueue - Analytics Record Dequeued: second",
			}, messages);
		}
	}
}
