using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public abstract partial class Session
	{
		/// <summary>
		/// The user's home folder in the virtual file system.
		/// </summary>
		internal VirtualFile HomeDirectory
		{
			get { return ((ISession)this).VirtualFileSystem.GetFile(this, FullHomePath); }
		}
	}
}
