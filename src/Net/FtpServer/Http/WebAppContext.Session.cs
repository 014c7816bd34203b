using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Ftp;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// The log-in and log-off of the request's user by a web app (e.g. single sign-on), and the
	/// connection the request came on.
	/// </summary>
	internal partial class WebAppContext
	{
		private static readonly Logger log = Logger.GetLogger("WebAppContext");

		/// <summary>
		/// The connection of the request's user session.
		/// </summary>
		internal HttpConnection HTTPConnection
		{
			get { return (HttpConnection)userSession.GetObject("connection"); }
		}

		/// <summary>
		/// Logs a user in through one authenticator plug-in of the site, which vouches for the
		/// user (e.g. by the tags the web app put on the session) instead of a password check
		/// here. The user gets a new session, holding the tags of the request's session, and a
		/// new HTTP session whose cookie the response sets; the request's former HTTP session
		/// ends. The rest of the request runs as the new user. Throws
		/// <see cref="AuthenticationException"/> if the authenticator refuses the user.
		/// </summary>
		/// <param name="userName">the user's name</param>
		/// <param name="password">the password handed to the authenticator</param>
		/// <param name="persistent">true for a session cookie that outlives the browser session</param>
		/// <param name="state">not used</param>
		/// <param name="flag">not used</param>
		/// <param name="authenticatorID">ID of the authenticator plug-in</param>
		internal void GrantAccess(string userName, string password, bool persistent, object state, bool flag, Guid authenticatorID)
		{
			Site site = userSession.Site;
			HttpConnection connection = HTTPConnection;
			HttpUserSession session = new HttpUserSession(site, connection);
			foreach (KeyValuePair<string, object> tag in userSession.Tags)
				session.Tags[tag.Key] = tag.Value;
			userSession.Tags.Clear();
			try
			{
				LogIn(session, userName, password, authenticatorID);
			}
			catch (Exception e)
			{
				session.PostEvent(TriggerEventType.LogIn, null, null, 0, e);
				session.Close();
				throw;
			}
			session.PostEvent(TriggerEventType.LogIn, null, null, 0, null);
			site.SiteMonitor.Increment(MonitorCounter.Logins, MonitorProtocol.HTTP);
			log.Info("User {0} logged in from {1} ({2}, access granted by {3})", userName, session.RemoteEndPoint, session.ProtocolName,
				site.Server.PlugInManager.GetPlugInName(authenticatorID));
			httpSession.End(null);
			userSession = session;
			httpSession = MemorySessionStore.Add(session, connection.IsSecure, persistent, httpResponse);
		}

		private static void LogIn(HttpUserSession session, string userName, string password, Guid authenticatorID)
		{
			Site site = session.Site;
			string name = site.Server.PlugInManager.GetPlugInName(authenticatorID);
			IAuthenticatorPlugIn authenticator = site.Server.PlugInManager.GetPlugIn(session, site.SiteID, name, false) as IAuthenticatorPlugIn;
			if (authenticator == null)
				throw new AuthenticationException("Authenticator {0} is not enabled on site {1}", name, site.Name);
			try
			{
				FTPAuthenticationInfo info = new FTPAuthenticationInfo(session, userName, password);
				authenticator.CheckUserName(info);
				if (info.IsValidUserName)
					authenticator.Authenticate(info);
				OleDbUser user = info.IsCorrectPassword ? site.UserManager.GetUser(site, authenticator.LogInAsUserName) : null;
				if (user == null || !user.Enabled)
					throw new AuthenticationException("Log-in of {0} through {1} refused", userName, name);
				foreach (KeyValuePair<string, object> tag in info.Tags)
					session.Tags[tag.Key] = tag.Value;
				session.User = user;
				session.UserName = userName;
				session.Password = password;
			}
			finally
			{
				IDisposable disposable = authenticator as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
		}

		/// <summary>
		/// Logs the request's user off: ends the HTTP session, which closes the user's session,
		/// and expires its cookie.
		/// </summary>
		internal void LogUserOff()
		{
			httpSession.End(httpResponse);
		}
	}
}
