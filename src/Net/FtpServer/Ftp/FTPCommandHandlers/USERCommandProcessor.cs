namespace EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers {
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Net.FtpServer.Core;

	/// <summary>
	/// Processor for the USER command: records the user name; PASS then logs in.
	/// </summary>
	/// <seealso cref="FTPCommandDispatcher"/>
	internal class USERCommandProcessor : CommandProcessor {

		internal static readonly string NAME = "USER";

		internal static string[] ALIASES = new string[] { NAME };

		private readonly Logger log = LoggingManager.GetLogger();

		/// <summary>
		/// Process
		/// </summary>
		internal override ProcessResult Process(FTPSession s, string name, string args) {

			if (s.IsUserLogged()) {
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_503_BadSequenceOfCommands,
					MessageID.AlreadyLoggedIn
				);
			}
			if (args.Length == 0) {
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_501_SyntaxErrorInParameters,
					MessageID.SyntaxError
				);
			}

			// A site that offers FTPS but not plain FTP only lets users log in once the control
			// connection is secured.
			if (!s.FTPConnection.IsSecure() && !s.Site.FTPConfiguration.FTPEnabled) {
				log.Warn("User {0} tried to log in without TLS", args);
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_550_TLSRequired,
					MessageID.TLSRequired
				);
			}

			s.PendingUserName = args;
			return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_331_NeedPassword,
				MessageID.PasswordRequired,
				new object[] { args }
			);
		}
	}
}
