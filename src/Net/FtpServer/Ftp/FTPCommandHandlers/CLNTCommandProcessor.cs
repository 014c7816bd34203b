/*
 * Handles the CLNT command by logging the text the client sends about itself and replying 200 with
 * that text, so nothing is stored on the session.
 */
namespace EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers {
	using EnterpriseDT.Util;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Net.FtpServer.Core;
	
	/// <summary>
	/// Processor for the CLNT command
	/// </summary>
	internal class CLNTCommandProcessor : CommandProcessor {
		
		internal static readonly string NAME = "CLNT";

		internal static string[] ALIASES = new string[] { NAME };

		private readonly Logger log = LoggingManager.GetLogger();

		/// <summary>
		/// Process
		/// </summary>
		internal override ProcessResult Process(FTPSession s, string name, string args) {

			log.Debug("CLNT {0}", args);

			// The reply always reports success; args is handed unchanged to the Client message as
			// its only argument.
			return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_200_CommandOK, 
				MessageID.Client,
				new object[] {
					args
				}
			);
		}
	}
}
