/*
 * Handles PBSZ, which is accepted only once the control connection is secure. An insecure
 * connection gets 503 with an authentication-required message. Otherwise the reply is 200 with the
 * command name and argument echoed back, and the value is not stored.
 */
namespace EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers {
	using EnterpriseDT.Net.FtpServer.Util;
	using EnterpriseDT.Util;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Net.FtpServer.Core;
	
	/// <summary>
	/// Processor for the PBSZ command
	/// </summary>
	/// <seealso cref="FTPCommandDispatcher"/>
	internal class PBSZCommandProcessor : CommandProcessor {

		static readonly string NAME = "PBSZ";

		internal static string[] ALIASES = new string[] { NAME };

		private readonly Logger log = LoggingManager.GetLogger();

		/// <summary>
		/// Process
		/// </summary>
		internal override ProcessResult Process (FTPSession s, string name, string args) {

			// This check comes first, so no success reply is sent before the connection is
			// secured.
			if (!s.FTPConnection.IsSecure()) {
				log.Error("Connection must be secured before sending PBSZ");
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_503_BadSequenceOfCommands, 
					MessageID.AuthRequired
				);
			}

			return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_200_CommandOK, 
				MessageID.CommandSuccessful,
				new object[] { name + " " + args }
			);
		}		
	}
}
