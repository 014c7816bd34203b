namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Names the cookie that carries the HTTP session id. HTTP and HTTPS use different names
	/// so that a session made over HTTPS (with a secure cookie) is never reused over plain HTTP.
	/// </summary>
	internal static class HttpSessionManager
	{
		/// <summary>
		/// Session cookie name over plain HTTP.
		/// </summary>
		internal const string SessionTag = "HttpSessionId";

		/// <summary>
		/// Session cookie name over HTTPS.
		/// </summary>
		internal const string SecureSessionTag = "HttpsSessionId";

		/// <summary>
		/// The name of the session cookie for a connection.
		/// </summary>
		/// <param name="secure">true for an HTTPS connection</param>
		internal static string GetSessionTag(bool secure)
		{
			return secure ? SecureSessionTag : SessionTag;
		}
	}
}
