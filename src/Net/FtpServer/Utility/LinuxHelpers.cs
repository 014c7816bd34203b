using System;
using System.Collections.Generic;
using System.IO;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// Linux host helpers.
	/// </summary>
	public static class LinuxHelpers
	{
		private static readonly Logger log = Logger.GetLogger("LinuxHelpers");

		/// <summary>
		/// The system's accounts, read from /etc/passwd (name:password:uid:gid:comment:home:shell).
		/// </summary>
		public static List<WindowsUserInfo> GetAllSystemUsers()
		{
			return GetAllSystemUsers("/etc/passwd");
		}

		internal static List<WindowsUserInfo> GetAllSystemUsers(string passwdPath)
		{
			var users = new List<WindowsUserInfo>();
			foreach (string line in File.ReadAllLines(passwdPath))
			{
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				string[] fields = line.Split(':');
				if (fields.Length < 6)
				{
					log.Debug("Skipping malformed passwd line: {0}", line);
					continue;
				}
				string fullName = fields[4].Split(',')[0];
				users.Add(new WindowsUserInfo(fields[0], fullName, fields[5]));
			}
			return users;
		}
	}

	/// <summary>
	/// Windows account look-ups; they need the Windows account APIs.
	/// </summary>
	public static class WindowsHelpers
	{
		/// <summary>
		/// The local machine's accounts.
		/// </summary>
		public static WindowsUserInfo[] GetLocalMachineUsers()
		{
			throw new PlatformNotSupportedException("Local Windows accounts can only be listed on Windows");
		}

		/// <summary>
		/// The accounts of a Windows domain.
		/// </summary>
		public static WindowsUserInfo[] GetDomainUsers(string domain, string userNameFilter, int maxCount, string userName, string password)
		{
			throw new PlatformNotSupportedException("Windows domain accounts can only be listed on Windows");
		}
	}
}
