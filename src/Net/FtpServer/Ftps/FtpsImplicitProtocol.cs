using System.Net.Sockets;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Ftps
{
	/// <summary>
	/// FTP over implicit TLS: the TLS handshake starts as soon as the client connects.
	/// </summary>
	internal class FtpsImplicitProtocol : Protocols.ProtocolService
	{
		private static readonly Logger log = Logger.GetLogger("FtpsImplicitProtocol");

		/// <summary>
		/// Site.UpdateListeners creates protocols by reflection through this constructor.
		/// </summary>
		internal FtpsImplicitProtocol(int port) : base(Protocols.ProtocolService.FTPSLabel, port)
		{
		}

		public override MonitorProtocol Protocol
		{
			get { return MonitorProtocol.FTPSImplicit; }
		}

		/// <summary>
		/// Hands an accepted connection to a new FTP session that starts with a TLS handshake.
		/// </summary>
		public override Sessions.ProtocolSession CreateSession(Site site, Socket socket, bool secure, ILogTag logTag)
		{
			// The session runs the TLS handshake before its greeting.
			return new EnterpriseDT.Net.FtpServer.Ftp.FTPProtocolSession(site, socket, logTag, true);
		}
	}
}
