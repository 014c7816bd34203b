using System;
using System.Net;
using System.Net.Sockets;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// One accepted client connection of a protocol listener, with the protocol session that
	/// serves it once the protocol has created one.
	/// </summary>
	internal class ClientConnection : IProtocolListener
	{
		private static readonly Logger log = Logger.GetLogger("Connection");

		private ProtocolListener listener;

		private Socket socket;

		private Sessions.ProtocolSession protocolSession;

		private DateTime connectTime;

		private IPEndPoint localEndPoint;

		private IPEndPoint remoteEndPoint;

		private bool closed;

		internal ClientConnection(ProtocolListener listener, Socket socket)
		{
			this.listener = listener;
			this.socket = socket;
			connectTime = DateTime.Now;
			// Kept here because the socket's own end points throw once it is closed.
			localEndPoint = (IPEndPoint)socket.LocalEndPoint;
			remoteEndPoint = (IPEndPoint)socket.RemoteEndPoint;
		}

		/// <summary>
		/// The logged-in user session, or null before login or when no session serves the
		/// connection.
		/// </summary>
		internal UserSession Session
		{
			get
			{
				Sessions.ProtocolSession session = protocolSession;
				return session != null ? session.UserSession : null;
			}
		}

		internal Sessions.ProtocolSession ProtocolSession
		{
			get { return protocolSession; }
		}

		internal ProtocolListener Listener
		{
			get { return listener; }
		}

		/// <summary>
		/// The name of the protocol that accepted the connection.
		/// </summary>
		internal string Protocol
		{
			get { return listener.Protocol.Name; }
		}

		internal DateTime ConnectTime
		{
			get { return connectTime; }
		}

		internal IPEndPoint LocalEndPoint
		{
			get { return localEndPoint; }
		}

		internal IPEndPoint RemoteEndPoint
		{
			get { return remoteEndPoint; }
		}

		/// <summary>
		/// Ties the protocol session to this connection; the connection leaves its listener when
		/// the session closes.
		/// </summary>
		internal void Attach(Sessions.ProtocolSession session)
		{
			protocolSession = session;
			session.Connection = this;
			session.Closed += OnSessionClosed;
		}

		private void OnSessionClosed(object sender, EventArgs e)
		{
			lock (this)
			{
				closed = true;
			}
			listener.RemoveConnection(this);
		}

		/// <summary>
		/// Closes the session, or the bare socket when there is no session, and leaves the
		/// listener.
		/// </summary>
		internal void Close()
		{
			lock (this)
			{
				if (closed)
					return;
				closed = true;
			}
			Sessions.ProtocolSession session = protocolSession;
			try
			{
				if (session != null)
					session.Close();
				else
					socket.Close();
			}
			catch (Exception e)
			{
				log.Debug("Error closing connection from {0}: {1}", remoteEndPoint, e.Message);
			}
			listener.RemoveConnection(this);
		}

		ServerSession IProtocolListener.Session
		{
			get { return Session; }
		}

		DateTime IProtocolListener.ConnectTime
		{
			get { return connectTime; }
		}

		IPEndPoint IProtocolListener.LocalEndPoint
		{
			get { return localEndPoint; }
		}

		IPEndPoint IProtocolListener.RemoteEndPoint
		{
			get { return remoteEndPoint; }
		}

		string IProtocolListener.Protocol
		{
			get { return Protocol; }
		}

		/// <summary>
		/// Whether the session is kept when the server stops.
		/// </summary>
		public bool SaveSession { get; set; }

		public override string ToString()
		{
			return Protocol + " " + remoteEndPoint;
		}
	}
}
