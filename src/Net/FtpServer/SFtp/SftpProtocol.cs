using System.Net.Sockets;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Sftp
{
	/// <summary>
	/// SSH, carrying SFTP, SCP and the SSH terminal.
	/// </summary>
	internal class SftpProtocol : Protocols.ProtocolService
	{
		private static readonly Logger log = Logger.GetLogger("SftpProtocol");

		/// <summary>
		/// Site.UpdateListeners creates protocols by reflection through this constructor.
		/// </summary>
		internal SftpProtocol(int port) : base(Protocols.ProtocolService.SFTPLabel, port)
		{
		}

		public override MonitorProtocol Protocol
		{
			get { return MonitorProtocol.SSH; }
		}

		/// <summary>
		/// Hands an accepted connection to a new SSH session.
		/// </summary>
		public override Sessions.ProtocolSession CreateSession(Site site, Socket socket, bool secure, ILogTag logTag)
		{
			return new SFtp.SFTPProtocolSession(site, socket, logTag);
		}
	}
}
