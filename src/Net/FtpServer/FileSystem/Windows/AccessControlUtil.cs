using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Windows
{
	/// <summary>
	/// NTFS access-control helpers (Windows only; the calls throw PlatformNotSupportedException
	/// elsewhere).
	/// </summary>
	public static class AccessControlUtil
	{
		/// <summary>
		/// Add an access rule for a user to a folder
		/// </summary>
		/// <param name="path">The folder</param>
		/// <param name="userName">The account</param>
		/// <param name="rights">The rights</param>
		/// <param name="type">Allow or deny</param>
		/// <param name="inherit">True if files and sub-folders inherit the rule</param>
		public static void AddNtfsPermission(string path, string userName, FileSystemRights rights, AccessControlType type, bool inherit)
		{
			DirectoryInfo directory = new DirectoryInfo(path);
			DirectorySecurity security = directory.GetAccessControl();
			security.AddAccessRule(new FileSystemAccessRule(new NTAccount(userName), rights,
				inherit ? InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit : InheritanceFlags.None,
				PropagationFlags.None, type));
			directory.SetAccessControl(security);
		}
	}
}
