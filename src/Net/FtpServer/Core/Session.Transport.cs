using System.Net;
using EnterpriseDT.Net.FtpServer.SFtp;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The members of a session over an SSH transport (SFTPSession): the transport, its end
	/// points, the session's names in logs and timers, and the log-in timeout.
	/// </summary>
	public abstract partial class Session
	{
		private SFTPServerTransport connection;

		/// <summary>Creates the session of a site over an SSH transport.</summary>
		internal Session(Site site, SFTPServerTransport connection) : base(site)
		{
			this.connection = connection;
		}

		/// <summary>The transport the session runs over; null for other sessions.</summary>
		internal object Connection
		{
			get { return connection; }
		}

		/// <summary>Tag the session logs under.</summary>
		public ILogTag LogTag { get; protected set; }

		/// <summary>Key of the session's tasks in the server's timer.</summary>
		internal string GetSessionId()
		{
			return "session" + Id;
		}

		/// <summary>Name of the session in logs.</summary>
		internal string Name
		{
			get { return ProtocolName + " session " + Id + " (" + RemoteEndPoint + ")"; }
		}

		/// <summary>The site settings the session runs under.</summary>
		internal SiteConfiguration GetSiteConfiguration()
		{
			return Site.Configuration;
		}

		/// <summary>
		/// Starts the timer that closes the session if the user has not logged in in time; a
		/// session of a protocol without one does nothing.
		/// </summary>
		internal virtual void StartLoginTimeout()
		{
		}

		public override IPEndPoint RemoteEndPoint
		{
			get { return connection != null ? connection.RemoteEndPoint : null; }
		}

		public override IPEndPoint LocalEndPoint
		{
			get { return connection != null ? connection.LocalEndPoint : null; }
		}

		public override string ProtocolName
		{
			get { return "SSH"; }
		}

		/// <summary>
		/// Closes the transport and tells the session's handlers.
		/// </summary>
		public override void Close()
		{
			if (connection != null)
				connection.Close();
			OnSessionClosed();
		}
	}
}
