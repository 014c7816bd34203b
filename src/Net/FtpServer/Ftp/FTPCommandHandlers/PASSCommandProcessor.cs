namespace EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers {
	using System;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Net.FtpServer.Core;

	/// <summary>
	/// Processor for the PASS command: logs in the user named by USER, through the site's
	/// users and authenticators.
	/// </summary>
	/// <seealso cref="FTPCommandDispatcher"/>
	internal class PASSCommandProcessor : CommandProcessor {

		internal static readonly string NAME = "PASS";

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
			if (s.PendingUserName == null) {
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_503_BadSequenceOfCommands,
					MessageID.UserFirst
				);
			}

			object[] messageArgs;
			MessageID outcome;
			try {
				outcome = s.LogIn(args, out messageArgs);
			} catch (Exception exc) {
				log.Error("Log-in of {0} failed", exc, s.PendingUserName);
				s.PendingUserName = null;
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_530_NotLoggedIn,
					MessageID.LoginIncorrect
				);
			}

			if (outcome == MessageID.LoggedIn) {
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_230_UserLoggedIn,
					MessageID.LoggedIn, messageArgs
				);
			}

			// Any refusal means starting again with USER; after too many the session closes.
			s.PendingUserName = null;
			ProcessResult result = CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_530_NotLoggedIn,
				outcome, messageArgs
			);
			if (s.TooManyFailedLogins) {
				log.Warn("Too many failed log-ins from {0}", s.RemoteEndPoint);
				result.CloseSession = true;
			}
			return result;
		}
	}
}
