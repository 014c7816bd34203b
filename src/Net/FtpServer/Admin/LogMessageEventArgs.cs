#region using

using System;

#endregion
namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// FTP Log message arguments.
	/// </summary>
	public class LogMessageEventArgs : EventArgs
	{
		private LogMessage[] messages;

		/// <summary>
		/// Construct with single message
		/// </summary>
		public LogMessageEventArgs(LogMessage message)
		{
			// Wraps one message so handlers always see an array.
			this.messages = new LogMessage[]{message};
		}

		/// <summary>
		/// Construct with multiple messages.
		/// </summary>
		public LogMessageEventArgs(LogMessage[] messages)
		{
			// The array is held as given, not copied, and may be null.
			this.messages = messages;
		}


		/// <summary>
		/// Get a new message.
		/// </summary>
		public LogMessage[] Messages
		{
			get { return messages; }
		}

	}
}
