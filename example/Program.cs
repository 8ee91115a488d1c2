/*
 * Builds two analytics records and runs them through an in-memory queue and then a file-backed
 * queue, printing each record as it is taken out. The library's log is routed to the console
 * first, so the queues' messages appear alongside the output. The file queue lives in a fresh temp
 * directory, which is deleted at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ValviLix;
using ValviLix.Analytics;

/// <summary>
/// The caller's part: takes the library's log, builds records and passes them through both queues.
/// </summary>
class Program
{
	static void Main ()
	{
		// Set before any queue is used so their log lines reach the console; the exception
		// argument is ignored.
		LogEmitter.LogMessageInvoker = (message, e) => Console.WriteLine (message);

		AnalyticsRecord start = new AnalyticsRecord ("level_start");
		start.Add ("level", 1);
		start.Add ("map", "forest");
		AnalyticsRecord end = new AnalyticsRecord ("level_end");
		end.Add ("score", 1250L);
		end.Add ("seconds", 42.5);

		Console.WriteLine ("In memory:");
		InMemoryAnalyticsRecordQueue memoryQueue = new InMemoryAnalyticsRecordQueue ();
		memoryQueue.Enqueue (start);
		memoryQueue.Enqueue (end);
		Print (memoryQueue);

		Console.WriteLine ("In files (the buffer flushes after 5 seconds):");
		// The GUID suffix gives each run its own directory, so nothing from an earlier run is read
		// back.
		string storagePath = Path.Combine (Path.GetTempPath (), "valvilix-example-" + Guid.NewGuid ());
		FileAnalyticsRecordQueue fileQueue = new FileAnalyticsRecordQueue (storagePath, "queue", new JsonAnalyticsRecordSerializer ());
		fileQueue.Enqueue (start);
		fileQueue.Enqueue (end);
		// 5500 ms is just past the five-second buffer window named above.
		Thread.Sleep (5500);
		Print (fileQueue);
		Directory.Delete (storagePath, true);
	}

	static void Print (IAnalyticsRecordQueue queue)
	{
		IAnalyticsRecord record;
		// Dequeue returns null once the queue is empty, which ends the loop; printing also drains
		// the queue.
		while ((record = queue.Dequeue ()) != null)
			Console.WriteLine (record.RecordName + ": " + string.Join (", ", record.GetData ().Select (pair => pair.Key + "=" + pair.Value)));
	}
}
