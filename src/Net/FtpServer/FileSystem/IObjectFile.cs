using System;

using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.FileSystem
{
	/// <summary>
	/// A file or folder of the virtual file system, as the file-sharing API uses it.
	/// </summary>
	public interface IObjectFile
	{
		/// <summary>The file at a path relative to this folder.</summary>
		IObjectFile ResolveFile(ISession session, string relativePath);

		/// <summary>True if the path is an existing file.</summary>
		bool IsFile(ISession session);

		/// <summary>The length of the file in bytes.</summary>
		long GetLength(ISession session);

		/// <summary>The time the file was last modified.</summary>
		DateTime GetLastModifiedDate(ISession session);

		/// <summary>True if the path is an existing folder.</summary>
		bool DirectoryExists(ISession session);

		/// <summary>True if the path is a folder of the virtual tree itself (a node), not something inside one.</summary>
		bool FileExists();

		/// <summary>Creates the folder.</summary>
		void CreateDirectory(ISession session);

		/// <summary>The folder's path in its store (on disk for disk folders), for the session it was resolved for.</summary>
		string GetFolderPath();

		/// <summary>The folder's path in its store (on disk for disk folders).</summary>
		string GetFolderPath(ISession session);
	}
}
