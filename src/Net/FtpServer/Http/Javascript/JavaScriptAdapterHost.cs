using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript
{
	/// <summary>
	/// The session a script of a user's session runs in, with its site and file system.
	/// </summary>
	internal class JavaScriptAdapterHost
	{
		private UserSession session;
		private Site site;
		private VirtualFileSystemProvider fileSystem;

		internal JavaScriptAdapterHost(UserSession session, Site site, VirtualFileSystemProvider fileSystem)
		{
			this.session = session;
			this.site = site;
			this.fileSystem = fileSystem;
		}

		/// <summary>The user session.</summary>
		internal UserSession Session
		{
			get { return session; }
		}
	}
}
