namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// A protocol as sessions name it, and the names of the protocols the server speaks.
	/// </summary>
	public interface IProtocol
	{
		const string FTP = "FTP";
		const string FTPS = "FTPS";
		const string SFTP = "SFTP";
		const string HTTP = "HTTP";
		const string HTTPS = "HTTPS";

		/// <summary>Name of the protocol, e.g. "FTP" or "SFTP".</summary>
		string Name { get; }
	}

	/// <summary>
	/// What a session is doing at the moment: the protocol it speaks.
	/// </summary>
	public class SessionData
	{
		private class SessionProtocol : IProtocol
		{
			private readonly string name;

			internal SessionProtocol(string name)
			{
				this.name = name;
			}

			public string Name
			{
				get { return name; }
			}
		}

		private readonly IProtocol protocol;

		internal SessionData(string protocolName)
		{
			protocol = new SessionProtocol(protocolName);
		}

		/// <summary>The protocol the session speaks.</summary>
		public IProtocol Protocol
		{
			get { return protocol; }
		}
	}

	public abstract partial class Session
	{
		/// <summary>
		/// What the session is doing now, or null if it has no protocol (yet).
		/// </summary>
		public SessionData GetCurrentData()
		{
			string name = ProtocolName;
			return name == null ? null : new SessionData(name);
		}
	}
}
