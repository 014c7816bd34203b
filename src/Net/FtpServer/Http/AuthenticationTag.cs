using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Stored in an HTTP session (under "__authtag") once a user has logged in: it ties the
	/// browser session to the user's server session, which ends when the tag is closed.
	/// </summary>
	internal class AuthenticationTag
	{
		private static readonly Logger log = Logger.GetLogger("AuthenticationTag");

		private readonly string userName;
		private ISession userSession;
		private bool quitting;

		/// <summary>
		/// Creates the tag of a logged-in user.
		/// </summary>
		/// <param name="userName">name the user logged in with</param>
		/// <param name="userSession">the user's server session, or null</param>
		internal AuthenticationTag(string userName, ISession userSession)
		{
			this.userName = userName;
			this.userSession = userSession;
		}

		/// <summary>
		/// Name the user logged in with.
		/// </summary>
		internal string UserName
		{
			get { return userName; }
		}

		/// <summary>
		/// The user's server session, or null once the tag is closed.
		/// </summary>
		internal ISession UserSession
		{
			get { return userSession; }
		}

		/// <summary>
		/// True while the user is logging out (a quit was asked for, not a time-out).
		/// </summary>
		internal bool Quitting
		{
			get { return quitting; }
			set { quitting = value; }
		}

		/// <summary>
		/// True once the tag has been closed.
		/// </summary>
		internal bool IsClosed
		{
			get { return userSession == null; }
		}

		/// <summary>
		/// Detaches the user's server session from the tag.
		/// </summary>
		/// <param name="closeSession">true to close the server session as well</param>
		internal void Close(bool closeSession)
		{
			ISession session;
			lock (this)
			{
				session = userSession;
				userSession = null;
			}
			if (session == null)
				return;
			log.Debug("Closing authentication of {0} (quitting={1})", userName, quitting);
			if (closeSession)
				session.Close();
		}
	}
}
