using System.Net.Sockets;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Https
{
	/// <summary>
	/// HTTP over TLS. Monitored together with HTTP.
	/// </summary>
	internal class HttpsProtocol : Protocols.ProtocolService
	{
		private static readonly Logger log = Logger.GetLogger("HttpsProtocol");

		/// <summary>
		/// Site.UpdateListeners creates protocols by reflection through this constructor.
		/// </summary>
		internal HttpsProtocol(int port) : base(Protocols.ProtocolService.HTTPSLabel, port)
		{
		}

		public override MonitorProtocol Protocol
		{
			get { return MonitorProtocol.HTTP; }
		}

		/// <summary>
		/// Hands an accepted connection to a new HTTP connection, which serves the site's web
		/// apps over TLS.
		/// </summary>
		public override Sessions.ProtocolSession CreateSession(Site site, Socket socket, bool secure, ILogTag logTag)
		{
			return new Http.HttpConnection(site, socket, logTag, this);
		}
	}
}
