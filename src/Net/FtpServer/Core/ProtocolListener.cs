using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Listens for one protocol of one site. It binds a socket to each configured address on the
	/// listener's port (0.0.0.0 and :: when no address is configured), runs an accept loop per
	/// socket, and hands each accepted socket to the protocol, which creates the session.
	/// </summary>
	internal class ProtocolListener
	{
		private static readonly Logger log = Logger.GetLogger("ProtocolListener");

		/// <summary>
		/// Pending connections queued by the operating system for each listening socket.
		/// </summary>
		private const int Backlog = 100;

		private Site site;

		private Protocols.ProtocolService protocol;

		private int port;

		private IPAddress[] interfaces;

		private Dictionary<IPAddress, Socket> boundSockets = new Dictionary<IPAddress, Socket>();

		private List<ClientConnection> connections = new List<ClientConnection>();

		private ProtocolStatus status;

		private bool valid = true;

		internal ProtocolListener(Site site, Protocols.ProtocolService protocol, IPAddress[] interfaces)
		{
			this.site = site;
			this.protocol = protocol;
			this.port = protocol.Port;
			this.interfaces = interfaces;
			status = new ProtocolStatus(protocol.Name, port);
		}

		internal Protocols.ProtocolService Protocol
		{
			get { return protocol; }
		}

		internal Site Site
		{
			get { return site; }
		}

		/// <summary>
		/// The port to listen on. A change takes effect at the next Start.
		/// </summary>
		internal int Port
		{
			get { return port; }
			set { port = value; }
		}

		internal ProtocolStatus Status
		{
			get
			{
				lock (this)
				{
					status.Update(port, boundSockets.Count > 0);
					return status;
				}
			}
		}

		/// <summary>
		/// The number of open connections.
		/// </summary>
		internal int GetConnectionCount()
		{
			lock (connections)
			{
				return connections.Count;
			}
		}

		/// <summary>
		/// True while at least one address is bound and accepting.
		/// </summary>
		internal bool IsListening()
		{
			lock (this)
			{
				return boundSockets.Count > 0;
			}
		}

		/// <summary>
		/// The configured addresses.
		/// </summary>
		internal IPAddress[] GetInterfaces()
		{
			return interfaces;
		}

		/// <summary>
		/// Sets the addresses to bind at the next Start.
		/// </summary>
		internal void SetInterfaces(IPAddress[] interfaces)
		{
			this.interfaces = interfaces;
		}

		/// <summary>
		/// The addresses actually bound.
		/// </summary>
		internal List<IPAddress> GetListeningAddresses()
		{
			lock (this)
			{
				return new List<IPAddress>(boundSockets.Keys);
			}
		}

		/// <summary>
		/// Stops listening on one address, e.g. one the machine no longer has. It stays among
		/// the configured addresses.
		/// </summary>
		internal void StopListening(IPAddress address)
		{
			Socket socket;
			lock (this)
			{
				if (!boundSockets.TryGetValue(address, out socket))
					return;
				boundSockets.Remove(address);
			}
			log.Info("{0} stopped listening on {1}:{2}", protocol.Name, address, port);
			CloseSocket(socket);
		}

		/// <summary>
		/// A snapshot of the open connections.
		/// </summary>
		internal ClientConnection[] GetConnections()
		{
			lock (connections)
			{
				return connections.ToArray();
			}
		}

		/// <summary>
		/// True while the listener belongs to its site. Sessions accepted by a listener that has
		/// been removed (its protocol was disabled) are no longer valid.
		/// </summary>
		internal bool IsValid()
		{
			return valid;
		}

		/// <summary>
		/// Marks the listener as removed from its site.
		/// </summary>
		internal void Invalidate()
		{
			valid = false;
		}

		/// <summary>
		/// Binds every configured address that is not bound yet and starts its accept loop. An
		/// address that cannot be bound (port in use, address gone) is logged and recorded in
		/// the status; the others still listen.
		/// </summary>
		internal void Start()
		{
			List<string> errors = new List<string>();
			IPAddress[] addresses = interfaces ?? new IPAddress[] { IPAddress.Any, IPAddress.IPv6Any };
			foreach (IPAddress address in addresses)
			{
				lock (this)
				{
					if (boundSockets.ContainsKey(address))
						continue;
				}
				if (address.AddressFamily == AddressFamily.InterNetworkV6 && !Socket.OSSupportsIPv6)
				{
					log.Debug("IPv6 not supported - not listening on {0}", address);
					continue;
				}
				Socket socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				try
				{
					// IPv6 sockets take IPv6 only, so that :: and 0.0.0.0 can be bound side by
					// side on the same port.
					if (address.AddressFamily == AddressFamily.InterNetworkV6)
						socket.DualMode = false;
					socket.Bind(new IPEndPoint(address, port));
					socket.Listen(Backlog);
				}
				catch (SocketException e)
				{
					CloseSocket(socket);
					string error = string.Format("{0} cannot listen on {1}:{2}: {3}", protocol.Name, address, port, e.Message);
					log.Error(error);
					errors.Add(error);
					continue;
				}
				lock (this)
				{
					boundSockets[address] = socket;
				}
				Thread thread = new Thread(() => AcceptLoop(socket, address));
				thread.IsBackground = true;
				thread.Name = protocol.Name + " listener " + address + ":" + port;
				thread.Start();
				log.Info("{0} listening on {1}:{2}", protocol.Name, address, port);
			}
			lock (this)
			{
				status.Errors = errors.Count > 0 ? errors.ToArray() : null;
				status.Update(port, boundSockets.Count > 0);
			}
		}

		/// <summary>
		/// Stops accepting: closes every listening socket. Open connections are left running.
		/// </summary>
		internal void Close()
		{
			List<Socket> sockets;
			lock (this)
			{
				sockets = new List<Socket>(boundSockets.Values);
				boundSockets.Clear();
				status.Update(port, false);
			}
			foreach (Socket socket in sockets)
				CloseSocket(socket);
			if (sockets.Count > 0)
				log.Info("{0} stopped listening on port {1}", protocol.Name, port);
		}

		/// <summary>
		/// Stops accepting and closes every open connection.
		/// </summary>
		internal void Stop()
		{
			Close();
			CloseConnections();
		}

		/// <summary>
		/// Closes every open connection but keeps listening.
		/// </summary>
		internal void CloseConnections()
		{
			foreach (ClientConnection connection in GetConnections())
				connection.Close();
		}

		internal void RemoveConnection(ClientConnection connection)
		{
			lock (connections)
			{
				connections.Remove(connection);
			}
		}

		private void AcceptLoop(Socket listenSocket, IPAddress address)
		{
			if (site != null)
				Logger.SetTag(site.GetSiteLogTag());
			while (true)
			{
				Socket client;
				try
				{
					client = listenSocket.Accept();
				}
				catch (SocketException e)
				{
					if (IsBound(listenSocket))
					{
						// A failed accept (e.g. the client reset first) does not end the loop.
						log.Debug("Accept failed on {0}:{1}: {2}", address, port, e.Message);
						continue;
					}
					break;
				}
				catch (ObjectDisposedException)
				{
					break;
				}
				Accept(client);
			}
			log.Debug("Accept loop ended for {0} on {1}:{2}", protocol.Name, address, port);
		}

		private bool IsBound(Socket listenSocket)
		{
			lock (this)
			{
				return boundSockets.ContainsValue(listenSocket);
			}
		}

		/// <summary>
		/// Checks the client's address, then hands the socket to the protocol. A socket the
		/// protocol cannot serve is closed.
		/// </summary>
		private void Accept(Socket client)
		{
			IPEndPoint remote = (IPEndPoint)client.RemoteEndPoint;
			if (!IsAddressAllowed(remote.Address))
			{
				CloseSocket(client);
				return;
			}
			ClientConnection connection = new ClientConnection(this, client);
			lock (connections)
			{
				connections.Add(connection);
			}
			log.Debug("{0} connection from {1}", protocol.Name, remote);
			try
			{
				ILogTag logTag = site != null ? (ILogTag)site.GetSiteLogTag() : null;
				Sessions.ProtocolSession session = protocol.CreateSession(site, client, false, logTag);
				if (session == null)
				{
					connection.Close();
					return;
				}
				session.Listener = this;
				connection.Attach(session);
				session.Start();
			}
			catch (Exception e)
			{
				log.Error("{0} session could not be started for {1}", e, protocol.Name, remote);
				connection.Close();
			}
		}

		/// <summary>
		/// Connections from addresses that the site's auto-banner has banned, or that its IP
		/// filter denies, are refused. A filter that fails refuses too.
		/// </summary>
		private bool IsAddressAllowed(IPAddress address)
		{
			if (site == null)
				return true;
			if (address.IsIPv4MappedToIPv6)
				address = address.MapToIPv4();
			try
			{
				if (site.AutoBanner.IsBanned(address))
				{
					log.Info("Refused {0} connection from {1}: address is temporarily banned", protocol.Name, address);
					return false;
				}
				if (site.IPFilter.GetFilterAction(address) == IPFilterAction.Deny)
				{
					log.Info("Refused {0} connection from {1}: denied by IP filter", protocol.Name, address);
					return false;
				}
			}
			catch (Exception e)
			{
				log.Error("IP filter check failed for {0} - refusing connection", e, address);
				return false;
			}
			return true;
		}

		private static void CloseSocket(Socket socket)
		{
			try
			{
				socket.Close();
			}
			catch (Exception e)
			{
				log.Debug("Error closing socket: {0}", e.Message);
			}
		}

		public override string ToString()
		{
			return protocol.Name + ":" + port;
		}
	}
}
