using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Ftp;

namespace EnterpriseDT.Net.FtpServer.Http
{
	internal partial class HttpUserSession
	{
		/// <summary>
		/// True if the user table has the user (and it is not an operating-system user).
		/// </summary>
		private bool IsConfigUser(string userName)
		{
			ConfigDataSet config = Site.Server.Config;
			lock (config)
			{
				ConfigDataSet.UserRow row = config.User[userName];
				return row != null && !row.IsWindowsUser;
			}
		}

		/// <summary>
		/// Asks the site's enabled authenticator plug-ins about the user, in the plug-in
		/// manager's order, as FTP log-in does. The first that knows the user decides; an
		/// authenticated user gets the settings of the authenticator's log-in-as user, who must
		/// be enabled on the site and allowed this protocol.
		/// </summary>
		private bool LogInThroughAuthenticators(string userName, string password)
		{
			string refusal = "no such user";
			OleDbUser user = null;
			foreach (KeyValuePair<string, IAuthenticatorPlugIn> loaded in Site.LoadAuthenticators(this))
			{
				string name = loaded.Key;
				IAuthenticatorPlugIn authenticator = loaded.Value;
				FTPAuthenticationInfo info = new FTPAuthenticationInfo(this, userName, password);
				try
				{
					authenticator.CheckUserName(info);
					if (!info.IsValidUserName)
						continue;
					authenticator.Authenticate(info);
					if (!info.IsCorrectPassword)
						refusal = "wrong password";
					else if (info.MustChangePassword)
						refusal = "password expired";
					else
						refusal = FindLogInAsUser(authenticator.LogInAsUserName, out user);
				}
				catch (AuthenticationException e)
				{
					refusal = e.Message;
				}
				finally
				{
					IDisposable disposable = authenticator as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
				if (refusal == null)
				{
					foreach (var tag in info.Tags)
						Tags[tag.Key] = tag.Value;
					log.Debug("User {0} authenticated by {1} as {2}", userName, name, user.UserName);
				}
				break;
			}
			if (refusal != null)
			{
				Site.SiteMonitor.Increment(MonitorCounter.FailedLogins, MonitorProtocol.HTTP);
				Site.AutoBanner.RecordFailure(RemoteEndPoint.Address);
				log.Warn("Log-in of {0} from {1} refused: {2}", userName, RemoteEndPoint, refusal);
				return false;
			}
			User = user;
			UserName = userName;
			Password = password;
			Site.SiteMonitor.Increment(MonitorCounter.Logins, MonitorProtocol.HTTP);
			log.Info("User {0} logged in from {1} ({2})", userName, RemoteEndPoint, ProtocolName);
			return true;
		}

		/// <summary>
		/// The user whose settings an authenticated user gets; returns why it can't be used,
		/// or null.
		/// </summary>
		private string FindLogInAsUser(string logInAsUserName, out OleDbUser user)
		{
			user = null;
			ConfigDataSet config = Site.Server.Config;
			lock (config)
			{
				ConfigDataSet.UserRow row = logInAsUserName != null ? config.User[logInAsUserName] : null;
				if (row == null)
					return "no log-in-as user " + logInAsUserName;
				if (!row.Enabled || !Site.IsEnabledOnSite(row.UserID))
					return "user disabled";
				if (!(connection.IsSecure ? row.HTTPSEnabled : row.HTTPEnabled))
					return ProtocolName + " not allowed";
				user = Site.UserManager.FindUserById(Site, row.UserID);
				return user == null ? "not a user of the site" : null;
			}
		}
	}
}
