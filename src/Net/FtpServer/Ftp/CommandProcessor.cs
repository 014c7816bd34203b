namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// Base of the processors of FTP commands. A subclass declares the command words it serves
	/// in a static <c>ALIASES</c> field; <see cref="FTPCommandDispatcher"/> finds it by them.
	/// </summary>
	internal abstract class CommandProcessor
	{
		/// <summary>
		/// Runs the command <paramref name="name"/> with its argument text for the session and
		/// returns the reply.
		/// </summary>
		internal abstract ProcessResult Process(FTPSession s, string name, string args);

		/// <summary>
		/// Builds the reply with the given code and the text of the message in the session's
		/// language, formatted with the arguments.
		/// </summary>
		protected ProcessResult CreateProcessResult(FTPMessageLogger logger, FTPResponseCode code, MessageID id, object[] args = null)
		{
			return new ProcessResult(code, logger.GetMessage(id, args));
		}
	}
}
