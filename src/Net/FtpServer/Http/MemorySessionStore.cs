using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// The HTTP sessions that carry a log-in, by the id their cookie holds. Each holds, under
	/// "__authtag", the <see cref="AuthenticationTag"/> of the user's session; the log-in lasts
	/// while that session is open, the HTTP session keeps its id and it is used within the site's
	/// HTTP time-out. A session past any of these is ended (closing the user's session) and
	/// forgotten.
	/// </summary>
	internal static class MemorySessionStore
	{
		private static readonly Logger log = Logger.GetLogger("MemorySessionStore");

		private const string AUTH_TAG = "__authtag";

		private static readonly Dictionary<string, HttpSession> sessions = new Dictionary<string, HttpSession>();

		/// <summary>
		/// Ties a user's log-in to a new HTTP session, keeps it and sets its cookie on the
		/// response.
		/// </summary>
		/// <param name="userSession">the logged-in user's session</param>
		/// <param name="secure">true over HTTPS (the cookie is then secure)</param>
		/// <param name="persistent">true for a cookie that outlives the browser session</param>
		/// <param name="response">the response that sets the cookie</param>
		/// <returns>the new HTTP session</returns>
		internal static HttpSession Add(HttpUserSession userSession, bool secure, bool persistent, HttpResponse response)
		{
			HttpSession session = new HttpSession(Guid.NewGuid().ToString("N"));
			session.Secure = secure;
			session.Persistent = persistent;
			session[AUTH_TAG] = new AuthenticationTag(userSession.UserName, userSession);
			List<KeyValuePair<string, HttpSession>> expired = new List<KeyValuePair<string, HttpSession>>();
			lock (sessions)
			{
				foreach (KeyValuePair<string, HttpSession> entry in sessions)
					if (!IsValid(entry.Value, entry.Key, null))
						expired.Add(entry);
				foreach (KeyValuePair<string, HttpSession> entry in expired)
					sessions.Remove(entry.Key);
				sessions[session.Id] = session;
			}
			foreach (KeyValuePair<string, HttpSession> entry in expired)
				entry.Value.End(null);
			session.Refresh(0, response);
			log.Debug("Session {0} of {1} added", session.Id, userSession.UserName);
			return session;
		}

		/// <summary>
		/// The HTTP session of the request's session cookie if it carries a valid log-in on the
		/// site, else null.
		/// </summary>
		internal static HttpSession Find(Site site, HttpRequest request, bool secure)
		{
			RequestCookie cookie = request.Cookies[HttpSessionManager.GetSessionTag(secure)];
			if (cookie == null)
				return null;
			HttpSession session;
			lock (sessions)
			{
				if (!sessions.TryGetValue(cookie.Value, out session))
					return null;
				AuthenticationTag tag = (AuthenticationTag)session[AUTH_TAG];
				// another site's session (cookies are shared by the ports of a host) is left alone
				if (tag != null && tag.UserSession != null && ((ServerSession)tag.UserSession).Site != site)
					return null;
				if (IsValid(session, cookie.Value, site))
				{
					session.Refresh(0, null);
					return session;
				}
				sessions.Remove(cookie.Value);
			}
			log.Debug("Session {0} has ended", cookie.Value);
			session.End(null);
			return null;
		}

		/// <summary>
		/// The user's session that the HTTP session carries, or null.
		/// </summary>
		internal static HttpUserSession GetUserSession(HttpSession session)
		{
			AuthenticationTag tag = session != null ? (AuthenticationTag)session[AUTH_TAG] : null;
			return tag != null ? tag.UserSession as HttpUserSession : null;
		}

		private static bool IsValid(HttpSession session, string key, Site site)
		{
			AuthenticationTag tag = (AuthenticationTag)session[AUTH_TAG];
			if (session.Id != key || tag == null || tag.IsClosed)
				return false;
			if (site == null)
				site = ((ServerSession)tag.UserSession).Site;
			return session.LastAccessedTime.AddSeconds(site.HTTPConfiguration.TimeoutHTTP) > DateTime.Now;
		}
	}
}
