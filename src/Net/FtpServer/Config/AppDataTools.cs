using System;
using System.IO;

namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// Maps paths kept in the configuration to this machine's data folder.
	/// </summary>
	internal static class AppDataTools
	{
		/// <summary>
		/// The Windows data folder whose paths a configuration made on Windows holds.
		/// </summary>
		private static readonly string WindowsDataFolder = PathManager.GetWindowsPath(AppDir.Config);

		/// <summary>
		/// Replaces a leading Windows data folder (or the %ProgramData% variable followed by the
		/// program's folder) with this machine's data folder, using this system's separators. A
		/// path outside the data folder is returned as it is.
		/// </summary>
		public static string ReplaceApplicationDataFolderPath(string path)
		{
			if (string.IsNullOrEmpty(path))
				return path;
			string dataFolder = PathManager.GetPath(AppDir.Config);
			string variableFolder = "%ProgramData%" + WindowsDataFolder.Substring("C:\\ProgramData".Length);
			foreach (string prefix in new string[] { WindowsDataFolder, variableFolder })
			{
				if (path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
					&& (path.Length == prefix.Length || path[prefix.Length] == '\\' || path[prefix.Length] == '/'))
				{
					string rest = path.Substring(prefix.Length).TrimStart('\\', '/').Replace('\\', Path.DirectorySeparatorChar);
					return rest.Length == 0 ? dataFolder : Path.Combine(dataFolder, rest);
				}
			}
			return path;
		}
	}
}
