namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// A client connection as plug-ins see it: which protocol service accepted it.
	/// </summary>
	internal interface IConnection
	{
		/// <summary>The protocol service (FTP, HTTP, HTTPS, ...) that accepted the connection.</summary>
		Protocols.ProtocolService Protocol { get; }
	}
}
