/*
 * Exercises the file-backed queue. Enqueued records wait in a buffer, unseen by Count, SizeInBytes
 * and Peek, until a later Enqueue after the five-second window writes them to a .queue file. They
 * then come out oldest first, and a second instance over the same path reads what is still on
 * disk.
 */
using System;
using System.IO;
using System.Threading;
using ValviLix.Analytics;
using Xunit;

namespace ValviLix.Tests
{
	public class FileAnalyticsRecordQueueTests
	{
		[Fact]
		public void FlushedRecordsComeOutOldestFirstAndStayOnDiskForANewInstance ()
		{
			// A GUID directory keeps this test apart from others, and the finally block removes
			// it.
			string storagePath = Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ());
			string queuePath = Path.Combine (storagePath, "queue");
			JsonAnalyticsRecordSerializer serializer = new JsonAnalyticsRecordSerializer ();
			try {
				FileAnalyticsRecordQueue queue = new FileAnalyticsRecordQueue (storagePath, "queue", serializer);
				foreach (string name in new [] { "a", "b", "c" }) {
					AnalyticsRecord record = new AnalyticsRecord (name);
					record.Add ("step", name);
					queue.Enqueue (record);
				}
				Assert.Equal (0, queue.Count ());
				Assert.Equal (0, queue.SizeInBytes ());
				Assert.Null (queue.Peek ());

				// 5500 ms outlasts the window, so the next Enqueue flushes "a", "b" and "c".
				Thread.Sleep (5500);
				// The stale buffer is flushed before this record is appended, so it starts a new buffer.
				queue.Enqueue (new AnalyticsRecord ("d"));
				Assert.Equal (3, queue.Count ());
				// Only one .queue file exists here, and SizeInBytes matches its length.
				Assert.Equal (new FileInfo (Directory.GetFiles (queuePath, "*.queue") [0]).Length, queue.SizeInBytes ());
				Assert.Equal ("a", queue.Peek ().RecordName);
				IAnalyticsRecord first = queue.Dequeue ();
				Assert.Equal ("a", first.RecordName);
				Assert.Equal ("a", first.GetData () ["step"]);
				Assert.EndsWith ("-2.queue", Assert.Single (Directory.GetFiles (queuePath, "*.queue")));

				// The new instance sees only "b" and "c", because "d" is still in the first
				// instance's unflushed buffer.
				FileAnalyticsRecordQueue reopened = new FileAnalyticsRecordQueue (storagePath, "queue", serializer);
				Assert.Equal (2, reopened.Count ());
				Assert.Equal ("b", reopened.Dequeue ().GetData () ["step"]);
				Assert.Equal ("c", reopened.Dequeue ().RecordName);
				Assert.Equal (0, reopened.Count ());
				Assert.Null (reopened.Peek ());
				Assert.Null (reopened.Dequeue ());
			} finally {
				Directory.Delete (storagePath, true);
			}
		}
	}
}
