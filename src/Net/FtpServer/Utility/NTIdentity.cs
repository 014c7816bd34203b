using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// The operating-system identity the server process runs as.
	/// </summary>
	internal static class NTIdentity
	{
		private static readonly Logger log = Logger.GetLogger("NTIdentity");

		private static string processUserName;

		/// <summary>
		/// Name of the user the process runs as (set by <see cref="GetProcessIdentity"/>).
		/// </summary>
		internal static string ProcessUserName
		{
			get { return processUserName; }
		}

		/// <summary>
		/// Determines and logs the user the process runs as: the Windows identity on Windows,
		/// the user of the process (e.g. "root") elsewhere.
		/// </summary>
		internal static string GetProcessIdentity()
		{
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
					processUserName = identity.Name;
			}
			else
			{
				processUserName = Environment.UserName;
			}
			log.Info("Process running as user {0}", processUserName);
			return processUserName;
		}
	}
}
