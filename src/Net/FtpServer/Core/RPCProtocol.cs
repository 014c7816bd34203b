namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The protocol a remote call of a custom command arrived in.
	/// </summary>
	public enum RPCProtocol
	{
		/// <summary>JSON-RPC over HTTP, or a plain GET/POST with the method and arguments as parameters.</summary>
		JsonRpc
	}
}
