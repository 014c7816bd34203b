using System;

using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Virtual
{
	/// <summary>
	/// The file-sharing API's view of a virtual file.
	/// </summary>
	public partial class VirtualFile : IObjectFile
	{
		/// <summary>
		/// The file at a path relative to this one
		/// </summary>
		public IObjectFile ResolveFile(ISession session, string relativePath)
		{
			return provider.GetFile(session, Combine(AbsolutePath, relativePath));
		}

		/// <summary>
		/// True if the path is an existing file
		/// </summary>
		public bool IsFile(ISession session)
		{
			return FileExists(session);
		}

		/// <summary>
		/// The time the file was last modified
		/// </summary>
		public DateTime GetLastModifiedDate(ISession session)
		{
			return GetModifiedTime(session);
		}

		/// <summary>
		/// True if the path is a folder node of the virtual tree
		/// </summary>
		public bool FileExists()
		{
			return IsVirtualFolder();
		}

		/// <summary>
		/// The folder's path in its adapter's store, for the session the file was resolved for
		/// </summary>
		public string GetFolderPath()
		{
			return GetLocation(session);
		}

		/// <summary>
		/// The folder's path in its adapter's store
		/// </summary>
		public string GetFolderPath(ISession session)
		{
			return GetLocation(session);
		}
	}
}
