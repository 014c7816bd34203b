namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// The value of the Connection header of a request or response.
	/// </summary>
	public enum ConnectionType
	{
		/// <summary>The request gave no Connection header.</summary>
		NotSet,

		/// <summary>The connection stays open for further requests.</summary>
		KeepAlive,

		/// <summary>The connection is closed after the response.</summary>
		Close
	}
}
