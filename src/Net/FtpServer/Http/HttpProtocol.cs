using System.Net.Sockets;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// HTTP: the web interface, web apps and file downloads.
	/// </summary>
	internal class HttpProtocol : Protocols.ProtocolService
	{
		private static readonly Logger log = Logger.GetLogger("HttpProtocol");

		/// <summary>
		/// Site.UpdateListeners creates protocols by reflection through this constructor.
		/// </summary>
		internal HttpProtocol(int port) : base(Protocols.ProtocolService.ProtocolLabel6, port)
		{
		}

		public override MonitorProtocol Protocol
		{
			get { return MonitorProtocol.HTTP; }
		}

		/// <summary>
		/// HTTP sessions are not part of this build, so the connection is logged and closed.
		/// </summary>
		public override Sessions.ProtocolSession CreateSession(Site site, Socket socket, bool secure, ILogTag logTag)
		{
			return RefuseHttpSession(socket);
		}

		private Sessions.ProtocolSession RefuseHttpSession(Socket socket)
		{
			log.Warn("HTTP sessions are not available - closing connection from {0}", socket.RemoteEndPoint);
			socket.Close();
			return null;
		}
	}
}
