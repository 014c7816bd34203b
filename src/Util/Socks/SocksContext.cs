namespace EnterpriseDT.Util.Socks
{
	using System.Net;

	/// <summary>
	/// SOCKS proxy to connect through (version 4 or 5, with optional user name and password).
	/// </summary>
	public class SocksContext
	{
		private IPAddress proxyAddress;
		private int proxyPort;
		private int version;

		public SocksContext(IPAddress proxyAddress, int proxyPort, int version)
		{
			this.proxyAddress = proxyAddress;
			this.proxyPort = proxyPort;
			this.version = version;
		}

		public IPAddress ProxyAddress
		{
			get { return proxyAddress; }
		}

		public int ProxyPort
		{
			get { return proxyPort; }
		}

		/// <summary>
		/// 4 or 5.
		/// </summary>
		public int Version
		{
			get { return version; }
		}

		public string UserName { get; set; }

		public string Password { get; set; }
	}
}
