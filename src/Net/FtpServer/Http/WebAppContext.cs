namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// One request to a web app: the request as read from the connection and the response
	/// written to it, the request and response as the web app sees them, the browser's HTTP
	/// session and the user's server session.
	/// </summary>
	internal partial class WebAppContext
	{
		private readonly HttpRequest httpRequest;
		private readonly HttpResponse httpResponse;
		private HttpSession httpSession;
		private Core.UserSession userSession;
		private readonly WebAppExtension webApp;
		private WebAppRequest request;
		private readonly WebAppResponse response = new WebAppResponse();

		/// <summary>
		/// Creates the context of a request to a web app.
		/// </summary>
		/// <param name="httpRequest">the request as read from the connection</param>
		/// <param name="httpResponse">the response written to the connection</param>
		/// <param name="httpSession">the browser's HTTP session</param>
		/// <param name="userSession">the user's server session</param>
		/// <param name="webApp">the web app the request's path belongs to</param>
		internal WebAppContext(HttpRequest httpRequest, HttpResponse httpResponse, HttpSession httpSession,
			Core.UserSession userSession, WebAppExtension webApp)
		{
			this.httpRequest = httpRequest;
			this.httpResponse = httpResponse;
			this.httpSession = httpSession;
			this.userSession = userSession;
			this.webApp = webApp;
		}

		/// <summary>
		/// The request as read from the connection.
		/// </summary>
		internal HttpRequest HttpRequest
		{
			get { return httpRequest; }
		}

		/// <summary>
		/// The response written to the connection.
		/// </summary>
		internal HttpResponse HttpResponse
		{
			get { return httpResponse; }
		}

		/// <summary>
		/// The browser's HTTP session.
		/// </summary>
		internal HttpSession HttpSession
		{
			get { return httpSession; }
		}

		/// <summary>
		/// The user's server session.
		/// </summary>
		internal Core.UserSession UserSession
		{
			get { return userSession; }
		}

		/// <summary>
		/// The web app the request's path belongs to.
		/// </summary>
		internal WebAppExtension WebApp
		{
			get { return webApp; }
		}

		/// <summary>
		/// The request as the web app sees it, made from the connection's request on first use.
		/// </summary>
		internal WebAppRequest GetRequest()
		{
			if (request == null && httpRequest != null)
				request = new WebAppRequest(httpRequest);
			return request;
		}

		/// <summary>
		/// Replaces the request the web app sees (e.g. after a URL rule forwarded it).
		/// </summary>
		internal void SetRequest(WebAppRequest request)
		{
			this.request = request;
		}

		/// <summary>
		/// The response the web app fills in.
		/// </summary>
		internal WebAppResponse GetResponse()
		{
			return response;
		}
	}
}
