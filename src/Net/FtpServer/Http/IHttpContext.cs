namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// A request being served, as code that only reads the request sees it.
	/// </summary>
	internal interface IHttpContext
	{
		/// <summary>
		/// The request as read from the connection.
		/// </summary>
		HttpRequest HttpRequest { get; }
	}
}
