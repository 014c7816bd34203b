using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The part of a session that resolves virtual paths for the web apps.
	/// </summary>
	public abstract partial class ServerSession
	{
		/// <inheritdoc/>
		public VirtualFile GetFilePath(string path, bool mustExist)
		{
			VirtualFile file = site.VirtualFileSystem.GetFile(this, VirtualFile.CombinePath("/", path));
			if (mustExist && !file.Exists(this))
				throw new VirtualNotFoundException("No such file or folder: {0}", file.AbsolutePath);
			return file;
		}

		/// <inheritdoc/>
		public EffectivePermissions GetFilePermissions(string path, bool mustExist)
		{
			return GetFilePath(path, mustExist).GetEffectivePermissions(this);
		}

		/// <inheritdoc/>
		VirtualFileSystemProvider ISession.VirtualFileSystem
		{
			get { return site.VirtualFileSystem; }
		}
	}
}
