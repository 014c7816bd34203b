/*
 * Holds the user session, client connection and virtual file system for one request, plus a
 * completion flag; every value can be read and replaced through its property.
 */
namespace EnterpriseDT.Net.FtpServer.Core
{
	internal class RequestContext : IRequestContext
	{
		private UserSession userSession;
		private ClientConnection connection;
		private FileSystem.Virtual.VirtualFileSystemProvider fileSystem;
		private bool completed;

		/// <summary>
		/// Leaves all three references null and Completed false until they are set through the
		/// properties.
		/// </summary>
		public RequestContext()
		{
		}

		public RequestContext(UserSession userSession, ClientConnection connection, FileSystem.Virtual.VirtualFileSystemProvider fileSystem)
		{
			this.userSession = userSession;
			this.connection = connection;
			this.fileSystem = fileSystem;
		}

		public UserSession UserSession
		{
			get { return userSession; }
			set { userSession = value; }
		}

		public ClientConnection Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		public FileSystem.Virtual.VirtualFileSystemProvider FileSystem
		{
			get { return fileSystem; }
			set { fileSystem = value; }
		}

		public bool Completed
		{
			get { return completed; }
			set { completed = value; }
		}
	}
}
