using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public abstract partial class ServerSession
	{
		/// <summary>
		/// A virtual path as the user sees it, relative to the user's root folder. The virtual file system
		/// gives every user the same root ("/"), so this is the path made absolute and normalised.
		/// </summary>
		public string GetUserRootRelativePath(string path)
		{
			return VirtualFile.CombinePath("/", path);
		}
	}
}
