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
		internal HttpProtocol(int port) : base(Protocols.ProtocolService.HTTPLabel, port)
		{
		}

		public override MonitorProtocol Protocol
		{
			get { return MonitorProtocol.HTTP; }
		}

		/// <summary>
		/// Hands an accepted connection to a new HTTP connection, which serves the site's web
		/// apps.
		/// </summary>
		public override Sessions.ProtocolSession CreateSession(Site site, Socket socket, bool secure, ILogTag logTag)
		{
			return new HttpConnection(site, socket, logTag, this);
		}
	}
}
