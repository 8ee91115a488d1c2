/*
 * Checks that the typed Add overloads keep each value's own type, that a repeated key keeps its
 * first value, and that GetData returns the live dictionary behind Data.
 */
using ValviLix.Analytics;
using Xunit;

namespace ValviLix.Tests
{
	public class AnalyticsRecordTests
	{
		[Fact]
		public void TypedAddsFillTheLiveDataAndARepeatedKeyKeepsItsFirstValue ()
		{
			AnalyticsRecord record = new AnalyticsRecord ("level_start");
			record.Add ("map", "forest");
			record.Add ("lives", 3);
			record.Add ("ratio", 0.5);
			record.Add ("speed", 1.5f);
			record.Add ("score", 9000000000L);
			// Ignored, so "map" stays "forest" and the count stays 5.
			record.Add ("map", "desert");

			Assert.Equal ("level_start", record.RecordName);
			Assert.Equal ("forest", record.GetData () ["map"]);
			Assert.Equal (3, record.GetData () ["lives"]);
			Assert.Equal (0.5, record.GetData () ["ratio"]);
			Assert.Equal (1.5f, record.GetData () ["speed"]);
			Assert.Equal (9000000000L, record.GetData () ["score"]);
			Assert.Equal (5, record.GetData ().Count);

			// Removing through GetData shows up in Data, so GetData is not a copy.
			record.GetData ().Remove ("map");
			Assert.False (record.Data.ContainsKey ("map"));
		}
	}
}
