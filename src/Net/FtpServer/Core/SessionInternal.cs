using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public abstract partial class SessionInternal
	{
		/// <summary>
		/// The virtual file system the session's paths are looked up in: the site's.
		/// </summary>
		internal VirtualFileSystemProvider GetFileSystemView()
		{
			return Site.VirtualFileSystem;
		}
	}
}
