using System.Net.Sockets;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// FTP, with explicit TLS (AUTH TLS) on the same port.
	/// </summary>
	internal class FtpProtocol : Protocols.ProtocolService
	{
		private static readonly Logger log = Logger.GetLogger("FtpProtocol");

		/// <summary>
		/// Site.UpdateListeners creates protocols by reflection through this constructor.
		/// </summary>
		internal FtpProtocol(int port) : base(Protocols.ProtocolService.FTPLabel, port)
		{
		}

		public override MonitorProtocol Protocol
		{
			get { return MonitorProtocol.FTP; }
		}

		/// <summary>
		/// Hands an accepted connection to a new FTP session.
		/// </summary>
		public override Sessions.ProtocolSession CreateSession(Site site, Socket socket, bool secure, ILogTag logTag)
		{
			// TLS starts when the client sends AUTH TLS, or at once if the listener asks for it.
			return new FTPProtocolSession(site, socket, logTag, secure);
		}
	}
}
