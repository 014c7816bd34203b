using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace EnterpriseDT.Net.FtpServer.Extensions.AWU
{
	/// <summary>
	/// Makes the current thread act as a logged-on Windows account until the returned context is
	/// undone (Windows only: there is no Windows account to act as elsewhere).
	/// </summary>
	public static class ImpersonationHelper
	{
		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool ImpersonateLoggedOnUser(IntPtr token);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool RevertToSelf();

		/// <summary>
		/// Starts impersonating the identity; undoing the returned context reverts the thread to
		/// its own account.
		/// </summary>
		public static WindowsImpersonationContext Impersonate(WindowsIdentity identity)
		{
			if (!OperatingSystem.IsWindows())
				throw new PlatformNotSupportedException("Impersonation of Windows accounts needs Windows");
			if (!ImpersonateLoggedOnUser(identity.Token))
				throw new Win32Exception(Marshal.GetLastWin32Error());
			return new WindowsImpersonationContext(() => RevertToSelf());
		}
	}
}
