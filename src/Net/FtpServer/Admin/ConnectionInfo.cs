using System;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Information about a FTP connection.
	/// </summary>
	[Serializable]
	public class ConnectionInfo
	{

	    /// <summary>
	    /// Default construct.
	    /// </summary>
	    public ConnectionInfo()
	    {
	    }

	    /// <summary>
		/// Get/Set the time the connection was made.
		/// </summary>
		public DateTime ConnectTime { get; set; }

		/// <summary>
		/// Get/Set the time the user logged in for this connection.
		/// </summary>
		public DateTime LoginTime { get; set; }

		/// <summary>
		/// Get/Set the name of the site which this connection is associated with.
		/// </summary>
		public String SiteName { get; set; }

		/// <summary>
		/// Get/Set the unique ID of the site which this connection is associated with.
		/// </summary>
		public Guid SiteID { get; set; }

		/// <summary>
		/// Get/Set the username associated with this connection.
		/// </summary>
		public String UserName { get; set; }

		/// <summary>
		/// Get/Set the id for this session.
		/// </summary>
		public int SessionID { get; set; }

		/// <summary>
		/// Get/Set the local port the connection connected to.
		/// </summary>
		public int LocalPort { get; set; }
		
		/// <summary>
		/// Get/Set the IP address of the remote client
		/// </summary>
		public String RemoteAddress { get; set; }

		/// <summary>
		/// Get/Set the IP port of the remote client
		/// </summary>
		public int RemotePort { get; set; }

	    /// <summary>
		/// Get/Set the connection protocol
		/// </summary>
		public string Protocol { get; set; }
		
		/// <summary>
		/// Gets the disk space used by the user.
		/// </summary>
		public long DiskUsage { get; set; }
	}
}
