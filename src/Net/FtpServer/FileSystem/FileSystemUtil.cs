using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;

using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.FileSystem
{
	/// <summary>
	/// Gives operating-system accounts access to folders on disk.
	/// </summary>
	public static class FileSystemUtil
	{
		private static readonly Logger log = Logger.GetLogger("FileSystemUtil");

		/// <summary>
		/// Gives an operating-system account the given rights to a folder. On Windows an access rule is added to
		/// the folder's ACL (with <paramref name="setSecurePermissions"/>, inherited rules are dropped first). On
		/// Unix-like systems the folder is given to the account (owner and its primary group), and with
		/// <paramref name="setSecurePermissions"/> only the owner keeps access (mode 0700).
		/// </summary>
		public static void SetNTFSAcl(string path, string userName, FileSystemRights rights, AccessControlType type, bool setSecurePermissions = false)
		{
			if (OperatingSystem.IsWindows())
			{
				DirectoryInfo dir = new DirectoryInfo(path);
				DirectorySecurity security = dir.GetAccessControl();
				if (setSecurePermissions)
					security.SetAccessRuleProtection(true, false);
				security.AddAccessRule(new FileSystemAccessRule(new NTAccount(userName), rights,
					InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, type));
				dir.SetAccessControl(security);
				return;
			}
			if (type != AccessControlType.Allow)
				throw new NotSupportedException("Denying access is not supported on this system");
			IntPtr pw = getpwnam(userName);
			if (pw == IntPtr.Zero)
				throw new ArgumentException("No such operating-system account: " + userName, "userName");
			Passwd entry = Marshal.PtrToStructure<Passwd>(pw);
			if (chown(path, entry.pw_uid, entry.pw_gid) != 0)
				throw new IOException(string.Format("Cannot give {0} to {1} (errno {2})", path, userName, Marshal.GetLastWin32Error()));
			if (setSecurePermissions)
				File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
			log.Debug("Gave {0} to {1}", path, userName);
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct Passwd
		{
			public IntPtr pw_name;
			public IntPtr pw_passwd;
			public uint pw_uid;
			public uint pw_gid;
			public IntPtr pw_gecos;
			public IntPtr pw_dir;
			public IntPtr pw_shell;
		}

		[DllImport("libc", SetLastError = true)]
		private static extern IntPtr getpwnam(string name);

		[DllImport("libc", SetLastError = true)]
		private static extern int chown(string path, uint owner, uint group);
	}
}
