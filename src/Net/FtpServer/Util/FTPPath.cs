using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.FileSystem;

namespace EnterpriseDT.Net.FtpServer.Util
{
	/// <summary>
	/// Virtual paths as FTP clients give them: absolute, or relative to the working directory,
	/// with "." and ".." segments.
	/// </summary>
	internal static class FTPPath
	{
		/// <summary>
		/// Returns the normalized absolute path of <paramref name="path"/> taken from the
		/// working directory. ".." above the root stays at the root.
		/// </summary>
		/// <exception cref="InvalidVirtualPathException">the path is empty or holds a NUL</exception>
		internal static string Resolve(string workingDirectory, string path)
		{
			if (string.IsNullOrEmpty(path) || path.IndexOf('\0') >= 0)
				throw new InvalidVirtualPathException("Invalid path '{0}'", path);
			string full = path.StartsWith("/") ? path : (workingDirectory ?? "/") + "/" + path;
			List<string> parts = new List<string>();
			foreach (string part in full.Split('/'))
			{
				if (part.Length == 0 || part == ".")
					continue;
				if (part == "..")
				{
					if (parts.Count > 0)
						parts.RemoveAt(parts.Count - 1);
					continue;
				}
				parts.Add(part);
			}
			return "/" + string.Join("/", parts);
		}
	}
}
