using System.IO;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Util
{
	/// <summary>
	/// File-system actions with the server's own error reporting.
	/// </summary>
	public static class FileActions
	{
		/// <summary>
		/// Creates a directory whose parent exists.
		/// </summary>
		/// <exception cref="DirectoryExistsException">The directory already exists.</exception>
		/// <exception cref="DirectoryNotFoundException">The parent directory does not exist.</exception>
		public static void CreateDirectory(string path)
		{
			if (Directory.Exists(path))
				throw new DirectoryExistsException("Directory already exists: " + path);
			string parent = Path.GetDirectoryName(Path.GetFullPath(path));
			if (parent != null && !Directory.Exists(parent))
				throw new DirectoryNotFoundException("Parent directory does not exist: " + parent);
			Directory.CreateDirectory(path);
		}
	}
}
