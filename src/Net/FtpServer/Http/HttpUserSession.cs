using System;
using System.Net;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// The user session of an HTTP connection: the anonymous user or a user who gave a name and
	/// password (Basic authentication). Web apps get it as their "session" object and the
	/// connection as their "connection" object.
	/// </summary>
	internal partial class HttpUserSession : FtpSession, ILoggedSession
	{
		private static readonly Logger log = Logger.GetLogger("HTTPUserSession");

		private readonly HttpConnection connection;
		private bool anonymous;

		/// <summary>
		/// Creates a session of the connection with no user logged in.
		/// </summary>
		internal HttpUserSession(Site site, HttpConnection connection) : base(site, connection.LogTag)
		{
			this.connection = connection;
			// pages hand it to their scripts, which send it back with requests that change
			// files (the file manager's anti-CSRF check)
			Tags["syncToken"] = Guid.NewGuid().ToString("N");
		}

		/// <inheritdoc/>
		public override bool IsAnonymous
		{
			get { return anonymous; }
		}

		/// <summary>
		/// True once a user (anonymous or named) has logged in.
		/// </summary>
		internal bool IsLoggedIn
		{
			get { return User != null; }
		}

		/// <summary>
		/// The user's home folder on the site; "/" before anyone logs in.
		/// </summary>
		public override string FullHomePath
		{
			get { return User != null ? Site.GetHomeFolder(this).AbsolutePath : "/"; }
		}

		/// <inheritdoc/>
		public override IPEndPoint RemoteEndPoint
		{
			get { return connection.RemoteEndPoint; }
		}

		/// <inheritdoc/>
		public override IPEndPoint LocalEndPoint
		{
			get { return connection.LocalEndPoint; }
		}

		/// <inheritdoc/>
		public override string ProtocolName
		{
			get { return connection.IsSecure ? "HTTPS" : "HTTP"; }
		}

		/// <summary>The HTTP connection.</summary>
		public override object GetConnection() { return connection; }

		/// <summary>
		/// "connection" is the HTTP connection; anything else as for every session.
		/// </summary>
		public override object GetObject(string name)
		{
			if (name == "connection")
				return connection;
			return base.GetObject(name);
		}

		/// <summary>
		/// Logs in the site's anonymous user if the site allows anonymous HTTP access and the
		/// anonymous account is enabled, not expired and allowed this protocol.
		/// </summary>
		internal bool LogInAnonymous()
		{
			if (!Site.HTTPConfiguration.AllowAnonymous)
				return false;
			IUserAccount account = Site.UserManager.GetAnonymousAccount(Site);
			if (!account.Enabled || Site.UserManager.IsExpired(account)
				|| !(connection.IsSecure ? account.HTTPSEnabled : account.HTTPEnabled))
			{
				log.Debug("Anonymous access to site {0} refused", Site.Name);
				return false;
			}
			ConfigDataSet config = Site.Server.Config;
			Guid anonymousID;
			lock (config)
			{
				ConfigDataSet.SiteRow siteRow = config.Site.FindBySiteID(SiteID);
				if (siteRow == null || siteRow.IsAnonymousUserIDNull())
					return false;
				anonymousID = siteRow.AnonymousUserID;
			}
			OleDbUser user = Site.UserManager.FindUserById(null, anonymousID);
			if (user == null)
				return false;
			User = user;
			anonymous = true;
			log.Debug("Anonymous user logged in from {0}", RemoteEndPoint);
			return true;
		}

		/// <summary>
		/// Logs in a user of the configuration's user table: the password must match the
		/// user's salted hash, and the user must be an enabled user of the site, not expired
		/// and allowed this protocol. Returns false if any of these fails. Other users are
		/// asked of the site's authenticators.
		/// </summary>
		internal bool LogIn(string userName, string password)
		{
			ConfigDataSet config = Site.Server.Config;
			if (!IsConfigUser(userName))
				return LogInThroughAuthenticators(userName, password);
			lock (config)
			{
				ConfigDataSet.UserRow row = config.User[userName];
				string refusal = null;
				if (row == null || row.IsWindowsUser)
					refusal = "no such user";
				else if (row.IsPasswordHashNull() || !PasswordHelper.VerifyPassword(row.PasswordHash, row.UserID.ToString(), password))
					refusal = "wrong password";
				else if (!row.Enabled || !Site.IsEnabledOnSite(row.UserID))
					refusal = "user disabled";
				else if (!row.IsExpiryDateNull() && row.ExpiryDate <= DateTime.Now)
					refusal = "user expired";
				else if (!(connection.IsSecure ? row.HTTPSEnabled : row.HTTPEnabled))
					refusal = ProtocolName + " not allowed";
				OleDbUser user = refusal == null ? Site.UserManager.FindUserById(Site, row.UserID) : null;
				if (user == null)
				{
					Site.SiteMonitor.Increment(MonitorCounter.FailedLogins, MonitorProtocol.HTTP);
					Site.AutoBanner.RecordFailure(RemoteEndPoint.Address);
					log.Warn("Log-in of {0} from {1} refused: {2}", userName, RemoteEndPoint, refusal ?? "not a user of the site");
					return false;
				}
				User = user;
				UserName = userName;
				Password = password;
			}
			Site.SiteMonitor.Increment(MonitorCounter.Logins, MonitorProtocol.HTTP);
			log.Info("User {0} logged in from {1} ({2})", userName, RemoteEndPoint, ProtocolName);
			return true;
		}

		/// <summary>
		/// Disposes the session's web apps and tells the handlers the session is closed.
		/// </summary>
		public override void Close()
		{
			OnSessionClosed();
		}
	}
}
