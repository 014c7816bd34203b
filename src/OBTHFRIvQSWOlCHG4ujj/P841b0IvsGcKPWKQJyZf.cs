namespace OBTHFRIvQSWOlCHG4ujj
{
	/// <summary>
	/// What one request works with: the user session, the connection it came in on and the
	/// file system it reaches.
	/// </summary>
	internal interface P841b0IvsGcKPWKQJyZf
	{
		EnterpriseDT.Net.FtpServer.Core.UserSession UserSession { get; set; }

		ziBNoZINemv6hjlYQmJx.zGZHAjINMRixOsJ7ScWE Connection { get; set; }

		EnterpriseDT.Net.FtpServer.FileSystem.Virtual.VirtualFileSystemProvider FileSystem { get; set; }

		bool Completed { get; set; }
	}
}
