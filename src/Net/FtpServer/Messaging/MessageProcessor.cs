using System;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Messaging
{
	/// <summary>
	/// Exchanges cluster messages with another server over an administration connection.
	/// </summary>
	internal class MessageProcessor
	{
		private static readonly Logger log = Logger.GetLogger("MessageProcessor");

		private readonly SecureFTPConnection connection;

		/// <summary>Creates the processor over a connected administration connection.</summary>
		internal MessageProcessor(SecureFTPConnection connection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");
			this.connection = connection;
		}

		/// <summary>
		/// Asks the remote (primary) server to synchronize the given server's configuration.
		/// </summary>
		internal void RequestSynchronization(Guid serverID)
		{
			// The request is an administration command of the remote server
			// (RemoteAccess.RequestSynchronization).
			throw new NotImplementedException("issue 4");
		}
	}
}
