using System.Net.Sockets;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.SFtp
{
	/// <summary>
	/// Ties an SSH connection (<see cref="SFTPServerTransport"/>) to the listener's connection:
	/// starts it on its own thread, and closes it when the listener closes the connection.
	/// </summary>
	internal class SFTPProtocolSession : Sessions.ProtocolSession
	{
		private SFTPServerTransport transport;

		internal SFTPProtocolSession(Site site, Socket socket, ILogTag logTag)
			: base(site, socket, logTag)
		{
			transport = new SFTPServerTransport(site, socket, logTag, this);
		}

		/// <summary>
		/// Called once the user has logged in: the site lists the session from then on.
		/// </summary>
		internal void LoggedIn(SSHUserSession session)
		{
			UserSession = session;
		}

		/// <summary>
		/// Runs the connection on a thread of its own.
		/// </summary>
		public override void Start()
		{
			Thread thread = new Thread(transport.Run);
			thread.IsBackground = true;
			thread.Name = "SSH session " + Socket.RemoteEndPoint;
			thread.Start();
		}

		public override void Close()
		{
			base.Close();
			transport.Close();
		}
	}
}
