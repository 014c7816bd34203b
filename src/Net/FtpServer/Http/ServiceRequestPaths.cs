namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Paths that browser pages request to talk to the server rather than to fetch a file.
	/// </summary>
	internal static class ServiceRequestPaths
	{
		/// <summary>
		/// Suffix of a keep-alive request: pages poll a path ending in it to keep the HTTP
		/// session from timing out. When no file of that name exists the request gets an empty
		/// 200 response instead of 404.
		/// </summary>
		internal static readonly string KeepAliveSuffix = "/.keepalive";
	}
}
