namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// What one request works with: the user session, the connection it came in on and the
	/// file system it reaches.
	/// </summary>
	internal interface IRequestContext
	{
		UserSession UserSession { get; set; }

		ClientConnection Connection { get; set; }

		EnterpriseDT.Net.FtpServer.FileSystem.Virtual.VirtualFileSystemProvider FileSystem { get; set; }

		bool Completed { get; set; }
	}
}
