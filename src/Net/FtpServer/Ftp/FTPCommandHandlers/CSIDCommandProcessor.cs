/*
 * Answers the CSID command with 200 and a set of server details: name, version, vendor, whether
 * paths are case sensitive, and the directory separator. The reply arguments are five key/value
 * pairs, with each key constant followed by its value.
 */
namespace EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers {
	
	using System;
	using System.Runtime.InteropServices;
		
	using EnterpriseDT.Util;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Net.FtpServer.Core;
	
	/// <summary>
	/// Processor for the CSID command
	/// </summary>
	internal class CSIDCommandProcessor : CommandProcessor {
		
		internal static readonly string NAME = "CSID";

		internal static string[] ALIASES = new string[] { NAME };

		/// <summary>
		/// These key names come before their values in the CSID reply; INFO_VENDOR_NAME is a value,
		/// not a key.
		/// </summary>
		internal static readonly string INFO_NAME = "Name";
		internal static readonly string INFO_VERSION = "Version";
		internal static readonly string INFO_VENDOR = "Vendor";
		internal static readonly string INFO_VENDOR_NAME = "EnterpriseDT";
		internal static readonly string INFO_CASE_SENSITIVITY = "CaseSensitive";
		internal static readonly string INFO_DIR_SEP = "DirSep";

		private readonly Logger log = LoggingManager.GetLogger();

		/// <summary>Process</summary>
		internal override ProcessResult Process(FTPSession s, string name, string args) {

			log.Debug("CSID {0}", args);

			// Case sensitivity is read from the host OS on each call, giving "1" on Linux and "0"
			// elsewhere, while the separator is always "/".
			return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_200_CommandOK, 
				MessageID.CSID, new object[] {
					INFO_NAME,
					Server.ServerName,
					INFO_VERSION,
					Server.ServerVersion,
					INFO_VENDOR,
					INFO_VENDOR_NAME,
					INFO_CASE_SENSITIVITY,
					IsLinux() ? "1" : "0",
					INFO_DIR_SEP,
					"/"
				}
			);
		}

		/// <summary>
		/// Checks if the operating system is Linux.
		/// </summary>
		/// <returns><b>true</b> if Linux.</returns>
		private bool IsLinux() => RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
	}
}
