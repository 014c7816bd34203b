using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Extensions.AWU
{
	/// <summary>
	/// Logs on Windows accounts (local or domain) with their passwords. Windows accounts exist
	/// only on Windows: elsewhere every log-on is refused.
	/// </summary>
	public static class AWUImpersonationHelper
	{
		private static readonly Logger log = Logger.GetLogger("AWUImpersonationHelper");

		private const int LOGON32_LOGON_NETWORK_CLEARTEXT = 8;
		private const int LOGON32_PROVIDER_DEFAULT = 0;

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern bool LogonUser(string userName, string domain, string password,
			int logonType, int logonProvider, out IntPtr token);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool CloseHandle(IntPtr handle);

		/// <summary>
		/// Logs on "DOMAIN\user" (or "user" on the local machine) with the password.
		/// </summary>
		public static WindowsIdentity LogonUser(string fullUserName, string password)
		{
			int slash = fullUserName.IndexOf('\\');
			if (slash < 0)
				return LogonUser(".", fullUserName, password);
			return LogonUser(fullUserName.Substring(0, slash), fullUserName.Substring(slash + 1), password);
		}

		/// <summary>
		/// Logs on the user of the domain (null for a user principal name "user@domain") with
		/// the password, and returns the account's identity.
		/// </summary>
		/// <exception cref="AuthenticationException">if the log-on fails</exception>
		public static WindowsIdentity LogonUser(string domain, string userName, string password)
		{
			if (!OperatingSystem.IsWindows())
				throw new AuthenticationException("Windows accounts can only be logged on under Windows");

			IntPtr token;
			if (!LogonUser(userName, domain, password, LOGON32_LOGON_NETWORK_CLEARTEXT, LOGON32_PROVIDER_DEFAULT, out token))
			{
				string reason = new Win32Exception(Marshal.GetLastWin32Error()).Message;
				log.Debug("Log-on of {0} (domain {1}) failed: {2}", userName, domain, reason);
				throw new AuthenticationException("Log-on of {0} failed: {1}", userName, reason);
			}
			try
			{
				return new WindowsIdentity(token);
			}
			finally
			{
				CloseHandle(token);
			}
		}
	}
}
