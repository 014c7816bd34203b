using System.Net.Sockets;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// Ties an <see cref="FTPSession"/> to the listener's connection: starts the session's
	/// thread, and closes the session when the listener closes the connection.
	/// </summary>
	internal class FTPProtocolSession : Sessions.ProtocolSession
	{
		private FTPSession session;

		internal FTPProtocolSession(Site site, Socket socket, ILogTag logTag, bool implicitTLS)
			: base(site, socket, logTag)
		{
			session = new FTPSession(site, socket, logTag, implicitTLS, this);
		}

		/// <summary>
		/// The FTP session served.
		/// </summary>
		internal FTPSession FTPSession
		{
			get { return session; }
		}

		/// <summary>
		/// Called once the user has logged in: the site lists the session from then on.
		/// </summary>
		internal void LoggedIn()
		{
			UserSession = session;
		}

		/// <summary>
		/// Runs the session on a thread of its own.
		/// </summary>
		public override void Start()
		{
			Thread thread = new Thread(session.Run);
			thread.IsBackground = true;
			thread.Name = "FTP session " + session.Id;
			thread.Start();
		}

		public override void Close()
		{
			base.Close();
			session.Close();
		}
	}
}
