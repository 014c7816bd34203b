using System;
using System.Net.Sockets;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace Sessions
{
	/// <summary>
	/// One client's conversation in one protocol, over a socket accepted by a protocol listener.
	/// The protocol creates it (ProtocolService.CreateSession); the listener starts it and drops
	/// its connection when the session reports that it has closed.
	/// </summary>
	internal abstract class ProtocolSession
	{
		private Site site;

		private Socket socket;

		private ILogTag logTag;

		private UserSession userSession;

		private int closed;

		/// <summary>
		/// Raised once, after the session has closed its socket.
		/// </summary>
		public event EventHandler Closed;

		protected ProtocolSession(Site site_, Socket socket_, ILogTag logTag_)
		{
			site = site_;
			socket = socket_;
			logTag = logTag_;
		}

		public Site Site
		{
			get { return site; }
		}

		public Socket Socket
		{
			get { return socket; }
		}

		public ILogTag LogTag
		{
			get { return logTag; }
		}

		/// <summary>
		/// The user session, set by the protocol once a user has logged in; null before.
		/// </summary>
		public UserSession UserSession
		{
			get { return userSession; }
			protected set
			{
				userSession = value;
				if (value != null)
				{
					value.Listener = Listener;
					value.ProtocolListener = Connection;
				}
			}
		}

		/// <summary>
		/// The listener that accepted the connection; set by the listener before Start.
		/// </summary>
		internal ProtocolListener Listener { get; set; }

		/// <summary>
		/// The accepted connection the session serves; set when the listener attaches it.
		/// </summary>
		internal ClientConnection Connection { get; set; }

		public bool IsClosed
		{
			get { return closed != 0; }
		}

		/// <summary>
		/// Begins serving the client. It must not block the caller, which is the accept loop.
		/// </summary>
		public abstract void Start();

		/// <summary>
		/// Closes the socket and raises Closed. Only the first call does anything.
		/// </summary>
		public virtual void Close()
		{
			if (System.Threading.Interlocked.Exchange(ref closed, 1) != 0)
				return;
			try
			{
				socket.Close();
			}
			catch (ObjectDisposedException)
			{
			}
			EventHandler handler = Closed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
