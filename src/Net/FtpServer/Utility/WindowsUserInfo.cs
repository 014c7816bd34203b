using System;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// An account of the operating system (a local Windows account, or a Linux system user).
	/// </summary>
	[Serializable]
	public class WindowsUserInfo
	{
		public WindowsUserInfo(string name, string fullName, string homeDirectory)
		{
			Name = name;
			FullName = fullName;
			HomeDirectory = homeDirectory;
		}

		/// <summary>The account name.</summary>
		public string Name { get; set; }

		/// <summary>The full name (on Linux the first field of the comment).</summary>
		public string FullName { get; set; }

		/// <summary>The account's home directory.</summary>
		public string HomeDirectory { get; set; }
	}
}
