using System;

namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// The outcome of one FTP command: the reply to send and what the session does after
	/// sending it.
	/// </summary>
	internal class ProcessResult
	{
		private FTPResponseCode code;

		private string[] lines;

		/// <summary>
		/// Creates a result whose reply has the given code and text; a text of several lines
		/// becomes a multi-line reply.
		/// </summary>
		internal ProcessResult(FTPResponseCode code, string message)
		{
			this.code = code;
			this.lines = (message ?? "").Replace("\r\n", "\n").Split('\n');
		}

		/// <summary>
		/// Creates a result whose reply has the given code and lines.
		/// </summary>
		internal ProcessResult(FTPResponseCode code, string[] lines)
		{
			this.code = code;
			this.lines = lines;
		}

		internal FTPResponseCode Code
		{
			get { return code; }
		}

		internal string[] Lines
		{
			get { return lines; }
		}

		/// <summary>
		/// True if the session closes once the reply is sent (QUIT).
		/// </summary>
		internal bool CloseSession { get; set; }

		/// <summary>
		/// Run once the reply has been sent, e.g. the TLS handshake after AUTH TLS.
		/// </summary>
		internal Action AfterReply { get; set; }

		public override string ToString()
		{
			return (int)code + " " + string.Join(" ", lines);
		}
	}
}
