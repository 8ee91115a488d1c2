/*
 * Contract for a first-in-first-out record store, with file and in-memory implementations.
 */
namespace ValviLix.Analytics
{
	public interface IAnalyticsRecordQueue
	{
		void Enqueue(IAnalyticsRecord e);
		IAnalyticsRecord Dequeue();
		IAnalyticsRecord Peek ();
		int SizeInBytes ();
		int Count ();
	}
}
