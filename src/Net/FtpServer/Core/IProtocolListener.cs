using System;
using System.Net;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// A client connection as the protocol layer that accepted it sees it.
	/// </summary>
	public interface IProtocolListener
	{
		/// <summary>The session the connection belongs to.</summary>
		ServerSession Session { get; }

		/// <summary>When the client connected.</summary>
		DateTime ConnectTime { get; }

		/// <summary>The server end of the connection.</summary>
		IPEndPoint LocalEndPoint { get; }

		/// <summary>The client end of the connection.</summary>
		IPEndPoint RemoteEndPoint { get; }

		/// <summary>The protocol name (FTP, SFTP, HTTP...).</summary>
		string Protocol { get; }

		/// <summary>Whether the session is kept when the server stops (e.g. across a restart it causes).</summary>
		bool SaveSession { get; set; }
	}

	public abstract partial class Session
	{
		/// <summary>
		/// The connection the session came in on; null for a session made inside the server
		/// (e.g. for the local admin channel).
		/// </summary>
		public IProtocolListener ProtocolListener { get; set; }
	}
}
