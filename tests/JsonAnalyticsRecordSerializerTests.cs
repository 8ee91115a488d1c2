/*
 * Round-trips a record through the JSON serializer, checking that the text is a single line and
 * which type each value comes back as.
 */
using ValviLix.Analytics;
using Xunit;

namespace ValviLix.Tests
{
	public class JsonAnalyticsRecordSerializerTests
	{
		[Fact]
		public void ARecordMakesOneLineAndComesBackWithItsNameAndData ()
		{
			JsonAnalyticsRecordSerializer serializer = new JsonAnalyticsRecordSerializer ();
			AnalyticsRecord record = new AnalyticsRecord ("purchase");
			// The embedded newline must come out escaped, or the record would span two lines.
			record.Add ("note", "two\nlines");
			// It returns as the same string, not a date, because date parsing is turned off.
			record.Add ("when", "2024-01-01T12:30:45Z");
			record.Add ("count", 3);
			record.Add ("price", 2.25);
			record.Add ("weight", 1.5f);
			record.Add ("id", 9000000000L);

			string line = serializer.Serialize (record);
			IAnalyticsRecord back = serializer.Deserialize (line);

			Assert.DoesNotContain ("\n", line);
			Assert.Equal ("purchase", back.RecordName);
			Assert.Equal ("two\nlines", back.GetData () ["note"]);
			Assert.Equal ("2024-01-01T12:30:45Z", back.GetData () ["when"]);
			// The int 3 returns as long 3L, and the float 1.5f below returns as double 1.5.
			Assert.Equal (3L, back.GetData () ["count"]);
			Assert.Equal (2.25, back.GetData () ["price"]);
			Assert.Equal (1.5, back.GetData () ["weight"]);
			Assert.Equal (9000000000L, back.GetData () ["id"]);
			Assert.Equal (6, back.GetData ().Count);
		}
	}
}
