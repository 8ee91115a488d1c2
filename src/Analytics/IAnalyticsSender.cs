/*
 * Contract for sending a single analytics record.
 */
namespace ValviLix.Analytics
{
	public interface IAnalyticsSender
	{
		void Send(IAnalyticsRecord record);
	}
}
