using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Looks up the users of the server in its configuration.
	/// </summary>
	internal partial class UserManager
	{
		private static readonly Logger log = Logger.GetLogger("UserManager");

		private readonly Server server;

		/// <summary>Creates the user manager of the server.</summary>
		internal UserManager(Server server)
		{
			this.server = server;
		}

		/// <summary>The server whose users are managed.</summary>
		internal Server Server
		{
			get { return server; }
		}

		/// <summary>
		/// Returns the user with the given ID, or null if there is none.
		/// </summary>
		internal ServerUser GetUser(Guid userID)
		{
			ConfigDataSet config = server.Config;
			lock (config)
			{
				ConfigDataSet.UserRow row = config.User.FindByUserID(userID);
				return row != null ? new OleDbUser(row) : null;
			}
		}

		/// <summary>
		/// Returns the user with the given ID if it may use the site, or null.
		/// </summary>
		internal OleDbUser FindUserById(Site site, Guid userID)
		{
			ConfigDataSet config = server.Config;
			lock (config)
			{
				ConfigDataSet.UserRow row = config.User.FindByUserID(userID);
				if (row == null)
				{
					log.Debug("No user with ID {0}", userID);
					return null;
				}
				if (site != null && !IsSiteUser(row, site.SiteID))
				{
					log.Debug("User {0} is not a user of site {1}", row.UserName, site.Name);
					return null;
				}
				return new OleDbUser(row);
			}
		}

		/// <summary>
		/// Returns the user with the given name if it may use the site, or null.
		/// </summary>
		internal OleDbUser GetUser(Site site, string userName)
		{
			ConfigDataSet config = server.Config;
			lock (config)
			{
				ConfigDataSet.UserRow row = config.User[userName];
				if (row == null)
					return null;
				return FindUserById(site, row.UserID);
			}
		}

		/// <summary>
		/// Returns the account of the site's anonymous user. A site without one (or whose
		/// anonymous user row is missing) gets a disabled account, so anonymous access is refused.
		/// </summary>
		internal IUserAccount GetAnonymousAccount(Site site)
		{
			ConfigDataSet config = server.Config;
			lock (config)
			{
				ConfigDataSet.UserRow row = null;
				foreach (ConfigDataSet.SiteRow siteRow in config.Site)
				{
					if (siteRow.SiteID == site.SiteID && !siteRow.IsAnonymousUserIDNull())
						row = config.User.FindByUserID(siteRow.AnonymousUserID);
				}
				if (row == null)
				{
					log.Debug("Site {0} has no anonymous user", site.Name);
					return new DisabledAccount("anonymous");
				}
				return new UserAccount(row);
			}
		}

		/// <summary>
		/// True if the account's expiry date has passed.
		/// </summary>
		internal bool IsExpired(IUserAccount account)
		{
			return account.ExpiryDate <= DateTime.Now;
		}

		/// <summary>
		/// The account of a user that does not exist: it may not log in over any protocol.
		/// </summary>
		private class DisabledAccount : IUserAccount
		{
			private readonly string userName;

			internal DisabledAccount(string userName)
			{
				this.userName = userName;
			}

			public string UserName { get { return userName; } }
			public bool Enabled { get { return false; } }
			public DateTime ExpiryDate { get { return DateTime.MaxValue; } }
			public bool HTTPEnabled { get { return false; } }
			public bool HTTPSEnabled { get { return false; } }
		}

		/// <summary>True if the user is a user of the site.</summary>
		private static bool IsSiteUser(ConfigDataSet.UserRow row, Guid siteID)
		{
			foreach (ConfigDataSet.SiteUserRow siteUser in row.GetSiteUserRows())
			{
				if (siteUser.SiteID == siteID)
					return true;
			}
			return false;
		}
	}
}
