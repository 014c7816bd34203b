using System;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Messaging
{
	/// <summary>
	/// Dispatch point of the messages the server exchanges with the other servers of its
	/// cluster. It belongs to one server.
	/// </summary>
	internal class MessageStore
	{
		private static readonly Logger log = Logger.GetLogger("MessageStore");

		private readonly Server server;

		/// <summary>Creates the store of the given server.</summary>
		internal MessageStore(Server server)
		{
			this.server = server;
			log.Debug("Message store created");
		}

		/// <summary>The server the store belongs to.</summary>
		internal Server Server
		{
			get { return server; }
		}
	}
}
