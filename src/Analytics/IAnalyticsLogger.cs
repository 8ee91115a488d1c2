/*
 * Contract for anything that accepts an analytics record to log.
 */
namespace ValviLix.Analytics
{
	public interface IAnalyticsLogger
	{
		void Log(IAnalyticsRecord record);
	}
}
