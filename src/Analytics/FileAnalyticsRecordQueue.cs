/*
 * Persists records as text lines on disk, one record per line. Enqueue appends to a single buffer
 * file. Each public operation first checks that buffer, and once it is over 5 seconds old its
 * lines move into a new ".queue" file named from a UTC timestamp and its line count. Dequeue and
 * Peek read the first line of the smallest-named ".queue" file, and Count and SizeInBytes scan the
 * same files. Records still in the buffer are invisible to all four until a flush happens.
 */
using System;
using System.IO;

namespace ValviLix.Analytics
{
	public class FileAnalyticsRecordQueue : IAnalyticsRecordQueue
	{
		private string queueDirectoryPath;
		private IAnalyticsRecordSerializer analyticsRecordSerializer;

		/// <summary>
		/// Queue file names take the form "timestamp-count.queue", so a file's record count is read
		/// from its name rather than its contents.
		/// </summary>
		private class QueueFile
		{
			public static string GetFileName(string path)
			{
				string[] pathSegments = path.Split (Path.DirectorySeparatorChar);
				return pathSegments [pathSegments.Length - 1];
			}

			public static string GetFileName(string fileTimestamp, int recordCount)
			{
				return fileTimestamp + "-" + recordCount + ".queue";
			}

			public static string GetFileTimestamp(string fileName)
			{
				string[] nameAndExtension = fileName.Split ('.');
				string[] timestampAndCount = nameAndExtension [0].Split ('-');
				return timestampAndCount [0];
			}

			public static int GetRecordCount(string fileName)
			{
				string[] nameAndExtension = fileName.Split ('.');
				string[] timestampAndCount = nameAndExtension [0].Split ('-');
				// Takes the last '-' segment before the first '.'. For example, "T-3.queue" gives
				// "T-3" and then 3.
				return Convert.ToInt32 (timestampAndCount [timestampAndCount.Length - 1]);
			}

			public static string CreateFileTimestamp()
			{
				// The fixed-width digits with tenths of a second make name order match creation
				// order.
				return DateTime.UtcNow.ToString ("yyyyMMddHHmmssf");
			}

			/// <summary>
			/// Counts lines, which equals records because Enqueue ends each record with a newline.
			/// </summary>
			public static int GetRecordCountByInspection(string filePath)
			{
				int recordCount;
				using (StreamReader stream = new StreamReader(filePath))
				{
					recordCount = 0;
					while (stream.ReadLine () != null)
						recordCount++;
					return recordCount;
				}
			}

		}
			
		public FileAnalyticsRecordQueue (string storagePath, string queueDirectory, IAnalyticsRecordSerializer analyticsRecordSerializer)
		{
			this.analyticsRecordSerializer = analyticsRecordSerializer;
			queueDirectoryPath = storagePath + Path.DirectorySeparatorChar + queueDirectory;
			getOrCreateQueueDirectory (queueDirectoryPath);
		}

		public void Enqueue (IAnalyticsRecord e)
		{
			// Flushing first means a stale buffer becomes a queue file, and this record starts a
			// fresh buffer.
			flushQueueBufferIfStale (getBackOfQueuePath (), 5);
			string serializedRecord = analyticsRecordSerializer.Serialize (e);
			// AppendText creates the buffer if it is missing, so its creation time marks the first
			// record since the last flush.
			StreamWriter streamWriter = File.AppendText (getBackOfQueuePath ());
			streamWriter.Write (serializedRecord);
			streamWriter.WriteLine ();
			streamWriter.Flush ();
			streamWriter.Close ();
		}

		public IAnalyticsRecord Dequeue ()
		{
			flushQueueBufferIfStale (getBackOfQueuePath (), 5);
			string frontOfQueuePath = getFrontOfQueuePath ();
			if (frontOfQueuePath == null)
				return null;
			FileStream fileStream = File.OpenRead (frontOfQueuePath);
			StreamReader streamReader = new StreamReader (fileStream);
			// Only one line is read, so a serialized record must not contain a newline.
			string unserializedRecord = streamReader.ReadLine ();
			string fileName = QueueFile.GetFileName (frontOfQueuePath);
			int recordCount = QueueFile.GetRecordCount (fileName);
			string timestamp = QueueFile.GetFileTimestamp (fileName);

			// The remaining lines go to a file with the same timestamp and a count one lower, so
			// it keeps its place at the front. For example, "T-3.queue" becomes "T-2.queue" with
			// two lines. A file with count 1 is simply deleted.
			if (recordCount > 1) {
				string updatedFileName = QueueFile.GetFileName (timestamp, recordCount - 1);
				FileStream updatedFileStream = File.Create (queueDirectoryPath + Path.DirectorySeparatorChar + updatedFileName);
				StreamWriter streamWriter = new StreamWriter (updatedFileStream);
				while (!streamReader.EndOfStream) {
					streamWriter.Write (streamReader.ReadLine ());
					streamWriter.WriteLine ();
				}
				streamWriter.Flush ();
				streamWriter.Close ();
				updatedFileStream.Close ();
			}

			// The read handles are closed before the file is deleted.
			streamReader.Close ();
			fileStream.Close ();
			File.Delete (frontOfQueuePath);

			return analyticsRecordSerializer.Deserialize (unserializedRecord);
		}

		public IAnalyticsRecord Peek ()
		{
			flushQueueBufferIfStale (getBackOfQueuePath (), 5);
			string frontOfQueuePath = getFrontOfQueuePath ();
			if (frontOfQueuePath == null)
				return null;
			FileStream fileStream = File.OpenRead (frontOfQueuePath);
			StreamReader streamReader = new StreamReader (fileStream);
			string unserializedRecord = streamReader.ReadLine ();
			streamReader.Close ();
			fileStream.Close ();
			return analyticsRecordSerializer.Deserialize (unserializedRecord);
		}
			
		public int Count()
		{
			flushQueueBufferIfStale (getBackOfQueuePath (), 5);
			int count = 0;
			string[] fileArray = getQueueFilesArray ();
			foreach (string path in fileArray) {
				// Counts come from the file names only, and no file is opened.
				count += QueueFile.GetRecordCount (QueueFile.GetFileName (path));
			}
			return count;
		}

		public int SizeInBytes()
		{
			flushQueueBufferIfStale (getBackOfQueuePath (), 5);
			int size = 0;
			DirectoryInfo dirInfo = new DirectoryInfo(queueDirectoryPath);
			FileInfo[] files = dirInfo.GetFiles ();
			foreach (var file in files) {
				// Only ".queue" files are summed, so the buffer's bytes are excluded.
				if (file.Name.EndsWith (".queue")) {
					size += (int)file.Length;
				}
			}
			return size;
		}

		private string getBackOfQueuePath()
		{
			return queueDirectoryPath + Path.DirectorySeparatorChar + "queueBuffer.tmp";
		}

		/// <summary>
		/// Returns null when no queue file exists. Otherwise the names are sorted and the earliest
		/// timestamp is returned.
		/// </summary>
		private string getFrontOfQueuePath()
		{
			string frontOfQueuePath = null;
			string[] fileArray = getQueueFilesArray ();
			if (fileArray.Length > 0) {
				Array.Sort (fileArray);
				frontOfQueuePath = fileArray [0];
			}
			return frontOfQueuePath;
		}

		/// <summary>
		/// The timeout is in seconds and is measured from the buffer's creation time. Every caller
		/// here passes 5.
		/// </summary>
		public void flushQueueBufferIfStale(string bufferPath, int timeout)
		{
			if (File.Exists (bufferPath)) {
				FileInfo fileInfo = new FileInfo (bufferPath);
				if ((DateTime.UtcNow - fileInfo.CreationTimeUtc).TotalSeconds > timeout) {
					flushQueueBuffer (bufferPath);
				}
			}
		}

		private void flushQueueBuffer (string bufferPath)
		{
			int recordCount = QueueFile.GetRecordCountByInspection (bufferPath);

			// An empty buffer is deleted without producing a queue file.
			if (recordCount > 0) {
				string fileTimestamp = QueueFile.CreateFileTimestamp ();
				string fileName = QueueFile.GetFileName (fileTimestamp, recordCount);
				string path = queueDirectoryPath + Path.DirectorySeparatorChar + fileName;
				FileStream bufferFileStream = File.OpenRead (bufferPath);
				StreamReader streamReader = new StreamReader (bufferFileStream);
				FileStream updatedQueueFileStream = File.Create (path);
				StreamWriter streamWriter = new StreamWriter (updatedQueueFileStream);
				while (!streamReader.EndOfStream) {
					streamWriter.Write (streamReader.ReadLine ());
					streamWriter.WriteLine ();
				}
				streamWriter.Flush ();

				streamWriter.Close ();
				updatedQueueFileStream.Close ();
				streamReader.Close ();
				bufferFileStream.Close ();
			}
			File.Delete (bufferPath);
		}

		private string[] getQueueFilesArray()
		{
			// The "*.queue" filter leaves out "queueBuffer.tmp".
			return Directory.GetFiles (queueDirectoryPath, "*.queue");
		}

		private DirectoryInfo getOrCreateQueueDirectory(string path)
		{
			// CreateDirectory does nothing if the directory already exists.
			return Directory.CreateDirectory (path);
		}


	}
}
