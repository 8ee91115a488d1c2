/*
 * Converts a record to a string and back again. The file queue stores one per line.
 */
namespace ValviLix.Analytics
{
	public interface IAnalyticsRecordSerializer
	{
		string Serialize(IAnalyticsRecord record);
		IAnalyticsRecord Deserialize(string record);
	}
}
