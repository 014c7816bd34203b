namespace EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers {
	using EnterpriseDT.Net.FtpServer.Core;

	/// <summary>
	/// Processor for the QUIT command: says goodbye and closes the session.
	/// </summary>
	/// <seealso cref="FTPCommandDispatcher"/>
	internal class QUITCommandProcessor : CommandProcessor {

		internal static readonly string NAME = "QUIT";

		internal static string[] ALIASES = new string[] { NAME };

		/// <summary>
		/// Process
		/// </summary>
		internal override ProcessResult Process(FTPSession s, string name, string args) {
			ProcessResult result = CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_221_ServiceClosing,
				MessageID.Goodbye
			);
			result.CloseSession = true;
			return result;
		}
	}
}
