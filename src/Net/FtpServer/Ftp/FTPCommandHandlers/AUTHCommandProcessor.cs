namespace EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers {
	using System;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Net.FtpServer.Core;

	/// <summary>
	/// Processor for the AUTH command (RFC 4217): AUTH TLS (or its older name AUTH SSL)
	/// secures the control connection with the site's certificate.
	/// </summary>
	/// <seealso cref="FTPCommandDispatcher"/>
	internal class AUTHCommandProcessor : CommandProcessor {

		internal static readonly string NAME = "AUTH";

		internal static string[] ALIASES = new string[] { NAME };

		private readonly Logger log = LoggingManager.GetLogger();

		/// <summary>
		/// Process
		/// </summary>
		internal override ProcessResult Process(FTPSession s, string name, string args) {

			string mechanism = args.Trim().ToUpperInvariant();
			if (mechanism != "TLS" && mechanism != "TLS-C" && mechanism != "SSL") {
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_504_NotImplementedForParameter,
					MessageID.AuthNotSupported,
					new object[] { args }
				);
			}
			if (s.FTPConnection.IsSecure()) {
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_503_BadSequenceOfCommands,
					MessageID.AlreadySecure
				);
			}
			if (!s.Site.FTPConfiguration.FTPSEnabled || !s.IsTLSAvailable()) {
				log.Warn("AUTH {0} refused: FTPS is not enabled or site {1} has no certificate", mechanism, s.Site.Name);
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_431_SecurityResourceUnavailable,
					MessageID.TLSNotAvailable
				);
			}

			// The handshake follows the 234 reply, which is sent in clear; a failed handshake
			// closes the session.
			ProcessResult result = CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_234_SecurityExchangeOK,
				MessageID.AuthOK,
				new object[] { mechanism }
			);
			result.AfterReply = delegate { s.StartTLS(); };
			return result;
		}
	}
}
