using System;
using System.Net;
using System.Net.Sockets;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Helpers for the administration connections between servers.
	/// </summary>
	internal static class AdminConnection
	{
		/// <summary>
		/// The IPv4 address of the given host name or address text.
		/// </summary>
		public static IPAddress ResolveHostname(string hostname)
		{
			IPAddress address;
			if (IPAddress.TryParse(hostname, out address))
				return address;
			foreach (IPAddress a in Dns.GetHostAddresses(hostname))
			{
				if (a.AddressFamily == AddressFamily.InterNetwork)
					return a;
			}
			throw new SocketException((int)SocketError.HostNotFound);
		}
	}
}
