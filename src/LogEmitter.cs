using System;

namespace ValviLix
{
	public delegate void LogMessageHandler(string message, EventArgs e);

	/// <summary>
	/// Static log entry point; with no handler assigned, messages are silently dropped.
	/// </summary>
	public class LogEmitter
	{
		public static LogMessageHandler LogMessageInvoker;

		protected static void OnLogged(string message)
		{
			if (LogMessageInvoker != null) {
				// Every message gets the "VALVILIX -> " prefix ahead of its level tag.
				LogMessageInvoker ("VALVILIX -> " + message, EventArgs.Empty);
			}
		}

		public static void Error (string message)
		{
			OnLogged ("ERROR: " + message);
		}

		public static void Debug (string message)
		{
			OnLogged ("DEBUG: " + message);
		}
	}
}
