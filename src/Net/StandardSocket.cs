/*
 * Opens TCP connections with an optional time limit and resolves host names to one address.
 * Connect rebuilds the socket when the endpoint's address family differs, then either connects
 * blocking or starts an asynchronous connect and waits on it. HostNameResolver takes a literal IP
 * as is, otherwise the first IPv4 address from DNS.
 */
namespace EnterpriseDT.Net
{
	using System;
	using System.Net;
	using System.Net.Sockets;
	using EnterpriseDT.Util.Debug;

	/// <summary>
	/// A TCP socket with a connect timeout.
	/// </summary>
	public class StandardSocket
	{
		private static readonly Logger log = Logger.GetLogger("StandardSocket");

		private Socket socket;
		private ILogTag logTag;

		public StandardSocket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType, ILogTag logTag)
		{
			socket = new Socket(addressFamily, socketType, protocolType);
			this.logTag = logTag;
		}

		public Socket Socket
		{
			get { return socket; }
		}

		/// <summary>
		/// Connects, giving up after timeout milliseconds (0 or less waits without limit).
		/// </summary>
		public void Connect(IPEndPoint endPoint, int timeout)
		{
			// A socket cannot reach another address family, so a TCP stream socket replaces it and
			// the constructor's socket and protocol types are dropped.
			if (socket.AddressFamily != endPoint.AddressFamily)
			{
				socket.Close();
				socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			}
			if (timeout <= 0)
			{
				socket.Connect(endPoint);
				return;
			}
			IAsyncResult r = socket.BeginConnect(endPoint, null, null);
			// On time-out the socket is closed, so this instance cannot connect again.
			if (!r.AsyncWaitHandle.WaitOne(timeout))
			{
				socket.Close();
				throw new SocketException((int)SocketError.TimedOut);
			}
			// Rethrows any failure of the connect itself, such as a refused connection.
			socket.EndConnect(r);
		}

		public void Close()
		{
			try
			{
				// Shutdown failures are only logged, so the socket is still closed.
				if (socket.Connected)
					socket.Shutdown(SocketShutdown.Both);
			}
			catch (Exception e)
			{
				log.Debug("Shutdown failed: " + e.Message);
			}
			socket.Close();
		}
	}

	/// <summary>
	/// Resolves host names, preferring IPv4 addresses.
	/// </summary>
	public static class HostNameResolver
	{
		public static IPAddress GetAddress(string host)
		{
			IPAddress ip;
			if (IPAddress.TryParse(host, out ip))
				return ip;
			IPAddress[] addresses = Dns.GetHostAddresses(host);
			foreach (IPAddress a in addresses)
				if (a.AddressFamily == AddressFamily.InterNetwork)
					return a;
			// With no IPv4 address, the first other address, such as IPv6, is returned.
			if (addresses.Length == 0)
				throw new SocketException((int)SocketError.HostNotFound);
			return addresses[0];
		}
	}
}
