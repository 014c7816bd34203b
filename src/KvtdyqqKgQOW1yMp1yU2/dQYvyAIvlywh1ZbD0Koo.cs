using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;

namespace KvtdyqqKgQOW1yMp1yU2
{
	/// <summary>
	/// The session a script of a user's session runs in, with its site and file system.
	/// </summary>
	internal class dQYvyAIvlywh1ZbD0Koo
	{
		private UserSession session;
		private Site site;
		private VirtualFileSystemProvider fileSystem;

		internal dQYvyAIvlywh1ZbD0Koo(UserSession session, Site site, VirtualFileSystemProvider fileSystem)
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
