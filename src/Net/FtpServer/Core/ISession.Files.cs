using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The part of a session that resolves virtual paths for the web apps.
	/// </summary>
	public partial interface ISession
	{
		/// <summary>
		/// The virtual file at the given path; a relative path is taken from the root.
		/// </summary>
		/// <param name="path">The virtual path</param>
		/// <param name="mustExist">True to throw a <see cref="VirtualNotFoundException"/> if
		/// nothing is at the path</param>
		VirtualFile GetFilePath(string path, bool mustExist);

		/// <summary>
		/// What the session's user may do with the file or folder at the given path.
		/// </summary>
		/// <param name="path">The virtual path</param>
		/// <param name="mustExist">True to throw a <see cref="VirtualNotFoundException"/> if
		/// nothing is at the path</param>
		EffectivePermissions GetFilePermissions(string path, bool mustExist);

		/// <summary>
		/// The virtual file system of the session's site.
		/// </summary>
		internal VirtualFileSystemProvider VirtualFileSystem { get; }
	}
}
