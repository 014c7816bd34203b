using System;
using System.IO;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Windows
{
	/// <summary>
	/// The syntax of a native path
	/// </summary>
	public enum PathType
	{
		/// <summary>Drive letters or UNC shares, "\" separators</summary>
		Windows,
		/// <summary>"/" separators</summary>
		Unix
	}

	/// <summary>
	/// Path helpers shared by the native adapters.
	/// </summary>
	public static class StringCache
	{
		/// <summary>
		/// The separator that is not the host's own (a mis-directed separator)
		/// </summary>
		public static readonly char ALT_DS = Path.DirectorySeparatorChar == '/' ? '\\' : '/';

		/// <summary>
		/// The syntax of a configured folder path: a drive letter ("C:") or a UNC share ("\\server")
		/// is Windows; anything else follows the host.
		/// </summary>
		public static PathType GetPathType(string path)
		{
			if (path == null)
				return Path.DirectorySeparatorChar == '\\' ? PathType.Windows : PathType.Unix;
			if (path.StartsWith(@"\\") || (path.Length >= 2 && path[1] == ':' && char.IsLetter(path[0])))
				return PathType.Windows;
			if (path.StartsWith("/"))
				return PathType.Unix;
			return Path.DirectorySeparatorChar == '\\' ? PathType.Windows : PathType.Unix;
		}
	}
}
