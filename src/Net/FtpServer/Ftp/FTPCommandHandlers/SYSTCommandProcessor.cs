namespace EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers {
	using EnterpriseDT.Net.FtpServer.Core;

	/// <summary>
	/// SITE-specific command processor for the top level 'SYST' (System status) command
	/// </summary>
	/// <seealso cref="FTPCommandDispatcher"/>
	internal class SYSTCommandProcessor : CommandProcessor {

		internal static readonly string NAME = "SYST";

		internal static string[] ALIASES = new string[] { NAME };

		/// <summary>
		/// Process.
		/// </summary>
		internal override ProcessResult Process(FTPSession s, string name, string args) {

			// The system type comes from the site's FTP configuration, not the host OS, so it can
			// differ from what CSID reports.
			return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_215_SystemType, 
				MessageID.System,
				new object[] {
					s.Site.FTPConfiguration.GetInfoTypeCode().Code
				}
			);
		}
	}
}
