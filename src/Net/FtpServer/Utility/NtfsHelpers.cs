using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// NTFS access-control helpers (Windows only).
	/// </summary>
	public static class NtfsHelpers
	{
		/// <summary>
		/// Adds an access-control entry for an account to a directory, inherited by what it
		/// contains.
		/// </summary>
		public static void AddAccessControlEntryForDirectory(string path, string account, FileSystemRights rights,
			AccessControlType controlType, bool replaceExisting)
		{
			var dir = new DirectoryInfo(path);
			DirectorySecurity security = dir.GetAccessControl();
			var rule = new FileSystemAccessRule(new NTAccount(account), rights,
				InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType);
			if (replaceExisting)
				security.SetAccessRule(rule);
			else
				security.AddAccessRule(rule);
			dir.SetAccessControl(security);
		}
	}
}
