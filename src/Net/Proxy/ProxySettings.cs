/*
 * Holds HTTP and SOCKS proxy settings and performs the matching handshake on a socket that is
 * already connected to the proxy. ProxySettings raises PropertyChanged whenever one of its values
 * really changes. ProxyInfoFactory builds a ProxyInfo from those settings or from a SocksContext.
 * ProxyInfo.Connect then sends the SOCKS4/4A, SOCKS5 or HTTP CONNECT request and checks the reply,
 * throwing IOException on refusal or early close. After that, the same socket carries the traffic
 * to the target host.
 */
namespace EnterpriseDT.Net.Proxy
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using EnterpriseDT.Util.Socks;

	/// <summary>
	/// Kind of proxy a connection goes through.
	/// </summary>
	public enum ProxyType
	{
		NoProxy,
		Socks4,
		Socks4A,
		Socks5,
		HttpConnect
	}

	/// <summary>
	/// HTTP and SOCKS proxy settings.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ProxySettings : INotifyPropertyChanged
	{
		private ProxyType proxyType = ProxyType.NoProxy;
		private string proxyAddress;
		private int proxyPort;
		private string userName;
		private string password;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The setters call this only when the value differs, so assigning the current value raises
		/// no event.
		/// </summary>
		private void Changed(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		[DefaultValue(ProxyType.NoProxy)]
		public ProxyType ProxyType
		{
			get { return proxyType; }
			set { if (proxyType != value) { proxyType = value; Changed("ProxyType"); } }
		}

		[DefaultValue(null)]
		public string ProxyAddress
		{
			get { return proxyAddress; }
			set { if (proxyAddress != value) { proxyAddress = value; Changed("ProxyAddress"); } }
		}

		[DefaultValue(0)]
		public int ProxyPort
		{
			get { return proxyPort; }
			set { if (proxyPort != value) { proxyPort = value; Changed("ProxyPort"); } }
		}

		[DefaultValue(null)]
		public string UserName
		{
			get { return userName; }
			set { if (userName != value) { userName = value; Changed("UserName"); } }
		}

		[DefaultValue(null)]
		[PasswordPropertyText(true)]
		public string Password
		{
			get { return password; }
			set { if (password != value) { password = value; Changed("Password"); } }
		}

		public override bool Equals(object obj)
		{
			ProxySettings o = obj as ProxySettings;
			return o != null && o.proxyType == proxyType && o.proxyAddress == proxyAddress &&
				o.proxyPort == proxyPort && o.userName == userName && o.password == password;
		}

		/// <summary>
		/// Uses a subset of the fields that Equals compares, so settings that are equal always hash
		/// alike.
		/// </summary>
		public override int GetHashCode()
		{
			return proxyType.GetHashCode() ^ proxyPort ^ (proxyAddress == null ? 0 : proxyAddress.GetHashCode());
		}

		/// <summary>
		/// For example, Socks5 with address "proxy" and port 1080 gives "Socks5 proxy:1080".
		/// </summary>
		public override string ToString()
		{
			return proxyType == ProxyType.NoProxy ? "(none)" : proxyType + " " + proxyAddress + ":" + proxyPort;
		}
	}

	/// <summary>
	/// Performs the connect handshake of a proxy on a socket already connected to the proxy.
	/// </summary>
	public class ProxyInfo
	{
		private ProxyType type;
		private string userName;
		private string password;
		private IPEndPoint endPoint;

		public ProxyInfo(ProxyType type, string userName, string password)
		{
			this.type = type;
			this.userName = userName;
			this.password = password;
		}

		public void SetEndPoint(IPEndPoint endPoint)
		{
			this.endPoint = endPoint;
		}

		public IPEndPoint GetEndPoint()
		{
			return endPoint;
		}

		/// <summary>
		/// Asks the proxy to connect to host:port.
		/// </summary>
		public void Connect(StandardSocket socket, string host, int port)
		{
			// The stream is created without owning the socket, and the handshake bytes go straight
			// onto it; NoProxy matches no case, so nothing is sent.
			NetworkStream s = new NetworkStream(socket.Socket, false);
			switch (type)
			{
				case ProxyType.Socks4:
				case ProxyType.Socks4A:
					Socks4(s, host, port);
					break;
				case ProxyType.Socks5:
					Socks5(s, host, port);
					break;
				case ProxyType.HttpConnect:
					HttpConnect(s, host, port);
					break;
			}
		}

		/// <summary>
		/// Loops because Read may return fewer bytes than asked; a return of 0 means the proxy
		/// ended the stream.
		/// </summary>
		private static void ReadFully(Stream s, byte[] b, int n)
		{
			int off = 0;
			while (off < n)
			{
				int r = s.Read(b, off, n - off);
				if (r <= 0)
					throw new IOException("Proxy closed the connection");
				off += r;
			}
		}

		/// <summary>
		/// Request layout: version 4, command 1 (connect), port big-endian, a four-byte address,
		/// and the user id ended by a zero byte.
		/// </summary>
		private void Socks4(Stream s, string host, int port)
		{
			MemoryStream m = new MemoryStream();
			m.WriteByte(4);
			m.WriteByte(1);
			// For example, port 21 becomes the bytes 0x00 0x15.
			m.WriteByte((byte)(port >> 8));
			m.WriteByte((byte)port);
			IPAddress ip;
			bool byName = type == ProxyType.Socks4A && !IPAddress.TryParse(host, out ip);
			byte[] addr = byName ? new byte[] { 0, 0, 0, 1 } : HostNameResolver.GetAddress(host).GetAddressBytes();
			m.Write(addr, 0, 4);
			byte[] user = Encoding.ASCII.GetBytes(userName ?? "");
			m.Write(user, 0, user.Length);
			m.WriteByte(0);
			if (byName)
			{
				byte[] h = Encoding.ASCII.GetBytes(host);
				m.Write(h, 0, h.Length);
				m.WriteByte(0);
			}
			s.Write(m.ToArray(), 0, (int)m.Length);
			byte[] reply = new byte[8];
			ReadFully(s, reply, 8);
			// The reply is always 8 bytes; its second byte is 90 when the request is granted.
			if (reply[1] != 90)
				throw new IOException("SOCKS4 proxy refused the connection (code " + reply[1] + ")");
		}

		private void Socks5(Stream s, string host, int port)
		{
			bool auth = !string.IsNullOrEmpty(userName);
			// Offers method 0 (no authentication), plus method 2 (user name and password) when a
			// user name is set; the proxy's choice comes back in b[1].
			s.Write(auth ? new byte[] { 5, 2, 0, 2 } : new byte[] { 5, 1, 0 }, 0, auth ? 4 : 3);
			byte[] b = new byte[2];
			ReadFully(s, b, 2);
			if (b[1] == 2)
			{
				byte[] u = Encoding.UTF8.GetBytes(userName ?? "");
				byte[] p = Encoding.UTF8.GetBytes(password ?? "");
				MemoryStream a = new MemoryStream();
				// Sub-negotiation version 1; each length is a single byte, so each UTF-8 string
				// must fit in 255 bytes.
				a.WriteByte(1);
				a.WriteByte((byte)u.Length);
				a.Write(u, 0, u.Length);
				a.WriteByte((byte)p.Length);
				a.Write(p, 0, p.Length);
				s.Write(a.ToArray(), 0, (int)a.Length);
				ReadFully(s, b, 2);
				if (b[1] != 0)
					throw new IOException("SOCKS5 proxy authentication failed");
			}
			else if (b[1] != 0)
			{
				throw new IOException("SOCKS5 proxy offers no acceptable authentication method");
			}
			MemoryStream m = new MemoryStream();
			m.Write(new byte[] { 5, 1, 0 }, 0, 3);
			IPAddress ip;
			if (IPAddress.TryParse(host, out ip))
			{
				byte[] ab = ip.GetAddressBytes();
				// Address type 1 is IPv4 and type 4 is IPv6; type 3 below is a length-prefixed
				// host name.
				m.WriteByte(ab.Length == 4 ? (byte)1 : (byte)4);
				m.Write(ab, 0, ab.Length);
			}
			else
			{
				byte[] h = Encoding.ASCII.GetBytes(host);
				m.WriteByte(3);
				m.WriteByte((byte)h.Length);
				m.Write(h, 0, h.Length);
			}
			m.WriteByte((byte)(port >> 8));
			m.WriteByte((byte)port);
			s.Write(m.ToArray(), 0, (int)m.Length);
			byte[] reply = new byte[4];
			ReadFully(s, reply, 4);
			if (reply[1] != 0)
				throw new IOException("SOCKS5 proxy refused the connection (code " + reply[1] + ")");
			// The reply's bound address must be consumed so the stream is positioned at tunnelled
			// data. For example, type 3 with a length byte of 11 reads 1 byte, then 13 bytes (name
			// plus port).
			int rest = reply[3] == 1 ? 4 : reply[3] == 4 ? 16 : -1;
			if (rest < 0)
			{
				ReadFully(s, b, 1);
				rest = b[0];
			}
			ReadFully(s, new byte[rest + 2], rest + 2);
		}

		private void HttpConnect(Stream s, string host, int port)
		{
			StringBuilder req = new StringBuilder();
			// With credentials, Basic authorization carries the Base64 of "user:password".
			req.Append("CONNECT " + host + ":" + port + " HTTP/1.1\r\nHost: " + host + ":" + port + "\r\n");
			if (!string.IsNullOrEmpty(userName))
				req.Append("Proxy-Authorization: Basic " +
					Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password)) + "\r\n");
			req.Append("\r\n");
			byte[] r = Encoding.ASCII.GetBytes(req.ToString());
			s.Write(r, 0, r.Length);
			StringBuilder head = new StringBuilder();
			byte[] one = new byte[1];
			// Reads one byte at a time so that no byte beyond the blank line ending the header is
			// taken from the tunnel; the header is capped at 16384 characters.
			while (!head.ToString().EndsWith("\r\n\r\n"))
			{
				ReadFully(s, one, 1);
				head.Append((char)one[0]);
				if (head.Length > 16384)
					throw new IOException("Proxy reply too long");
			}
			string status = head.ToString().Split('\n')[0].Trim();
			string[] parts = status.Split(' ');
			// For example, "HTTP/1.1 200 Connection established" gives parts[1] = "200", which
			// starts with "2" and is accepted.
			if (parts.Length < 2 || !parts[1].StartsWith("2"))
				throw new IOException("HTTP proxy refused the connection: " + status);
		}
	}

	/// <summary>
	/// Creates the proxy handshake for SOCKS or proxy settings.
	/// </summary>
	public static class ProxyInfoFactory
	{
		public static ProxyInfo CreateFromSocks(SocksContext socks)
		{
			// Version 4 maps to Socks4; every other version maps to Socks5, so this path never
			// yields Socks4A.
			return new ProxyInfo(socks.Version == 4 ? ProxyType.Socks4 : ProxyType.Socks5, socks.UserName, socks.Password);
		}

		public static ProxyInfo CreateFromProxySettings(ProxySettings settings)
		{
			return new ProxyInfo(settings.ProxyType, settings.UserName, settings.Password);
		}
	}
}
