/*
 * Keeps records in a non-generic in-process Queue and casts them back on the way out. It logs each
 * enqueue, dequeue and peek through LogEmitter.
 */
using System.Collections;
using System.Collections.Generic;

namespace ValviLix.Analytics
{
	public class InMemoryAnalyticsRecordQueue : IAnalyticsRecordQueue
	{
		Queue queue = new Queue();
		public InMemoryAnalyticsRecordQueue ()
		{
		}

		public void Enqueue (IAnalyticsRecord e)
		{
			queue.Enqueue (e);
			LogEmitter.Debug ("InMemoryAnalyticsRecordQueue - Analytics Record Enqueued: " + e.RecordName);
		}

		public IAnalyticsRecord Dequeue ()
		{
			// Returns null when the queue is empty, instead of letting Queue throw
			// InvalidOperationException.
			if(queue.Count > 0 ){			
			IAnalyticsRecord analyticsRecord = (IAnalyticsRecord) queue.Dequeue ();
			LogEmitter.Debug ("InMemoryAnalyticsRecordQueue - Analytics Record Dequeued: " + analyticsRecord.RecordName);
			return analyticsRecord;
			}
			return null;
		}

		public IAnalyticsRecord Peek ()
		{
			
			// Like Dequeue, returns null on an empty queue and leaves the record in place.
			if(queue.Count > 0 ){
			IAnalyticsRecord analyticsRecord = (IAnalyticsRecord) queue.Peek ();
				LogEmitter.Debug ("InMemoryAnalyticsRecordQueue - Analytics Record Peeked: " + analyticsRecord.RecordName);
				return analyticsRecord;
			}
			return null;
		}

		/// <summary>
		/// Always reports zero.
		/// </summary>
		public int SizeInBytes()
		{
			//Hard to calculate
			//Copy of Queue needed
			return 0;
		}

		public int Count()
		{
			return queue.Count;
		}
	}
}
