using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EnterpriseDT.Mentalis.Security.Ssl;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Http.Authentication;
using EnterpriseDT.Util.Debug;
using FtpServerPlugins.HttpPlugins;
using SslProtocols = System.Security.Authentication.SslProtocols;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// An HTTP or HTTPS connection accepted by a site's listener. Its thread reads requests
	/// with <see cref="HttpRequestParser"/> and answers each through the web app whose path
	/// holds the request's path, with <see cref="FileModule"/> serving what the web app
	/// names; connections are kept alive as the client asks. Users log in with Basic
	/// authentication, or as the site's anonymous user where the site allows it; a named
	/// log-in is kept in <see cref="MemorySessionStore"/> and lasts, by its session cookie,
	/// across requests and connections until it ends there.
	/// </summary>
	internal class HttpConnection : Sessions.ProtocolSession, IConnection
	{
		private static readonly Logger log = Logger.GetLogger("HTTPConnection");

		/// <summary>
		/// Time allowed for the TLS handshake of an HTTPS connection.
		/// </summary>
		private const int TLS_HANDSHAKE_TIMEOUT = 30 * 1000;

		private readonly Protocols.ProtocolService protocol;
		private readonly bool secure;
		private readonly IPEndPoint remoteEndPoint;
		private readonly IPEndPoint localEndPoint;
		private readonly HttpRequestParser parser = new HttpRequestParser();
		private readonly BasicAuthenticationHandler basicAuthentication;
		private HttpSession httpSession = new HttpSession(Guid.NewGuid().ToString("N"));
		private HttpRequestContext requestContext;
		private HttpUserSession userSession;
		private HttpUserSession cookieUserSession;

		/// <summary>
		/// Creates the connection; <see cref="Start"/> begins serving it.
		/// </summary>
		/// <param name="site">the site whose listener accepted it</param>
		/// <param name="socket">the accepted socket</param>
		/// <param name="logTag">tag of the connection's log lines</param>
		/// <param name="protocol">HTTP or HTTPS</param>
		internal HttpConnection(Site site, Socket socket, ILogTag logTag, Protocols.ProtocolService protocol)
			: base(site, socket, logTag)
		{
			this.protocol = protocol;
			this.secure = protocol is Https.HttpsProtocol;
			this.remoteEndPoint = (IPEndPoint)socket.RemoteEndPoint;
			this.localEndPoint = (IPEndPoint)socket.LocalEndPoint;
			this.basicAuthentication = new BasicAuthenticationHandler(AuthenticateUser);
			httpSession.Secure = secure;
		}

		/// <inheritdoc/>
		public Protocols.ProtocolService Protocol
		{
			get { return protocol; }
		}

		/// <summary>True for HTTPS.</summary>
		internal bool IsSecure
		{
			get { return secure; }
		}

		/// <summary>The client's address.</summary>
		internal IPEndPoint RemoteEndPoint
		{
			get { return remoteEndPoint; }
		}

		/// <summary>The server's address of the connection.</summary>
		internal IPEndPoint LocalEndPoint
		{
			get { return localEndPoint; }
		}

		/// <summary>
		/// Serves the connection on its own thread.
		/// </summary>
		public override void Start()
		{
			Thread thread = new Thread(Run);
			thread.IsBackground = true;
			thread.Name = (secure ? "HTTPS " : "HTTP ") + remoteEndPoint;
			thread.Start();
		}

		private void Run()
		{
			Logger.SetTag(LogTag);
			try
			{
				log.Debug("{0} connection from {1}", secure ? "HTTPS" : "HTTP", remoteEndPoint);
				long timeout = Math.Min(Site.HTTPConfiguration.TimeoutHTTP, int.MaxValue / 1000);
				Socket.ReceiveTimeout = (int)timeout * 1000;
				Stream stream = new NetworkStream(Socket, false);
				if (secure)
					stream = StartTLS(stream);
				if (stream == null)
					return;
				requestContext = new HttpRequestContext(stream, secure, remoteEndPoint);
				Stream input = new BufferedStream(stream);
				while (!requestContext.IsClosed && !IsClosed)
				{
					if (!ServeRequest(input))
						break;
				}
			}
			catch (Exception e)
			{
				log.Debug("Connection from {0} ended: {1}", remoteEndPoint, e.Message);
			}
			finally
			{
				if (requestContext != null)
					requestContext.SocketError(SocketError.Success);
				CloseAnonymousSession();
				Close();
				Logger.ClearTag();
			}
		}

		/// <summary>
		/// Runs the TLS handshake with the site's certificate; returns the encrypted stream, or
		/// null (having logged why) if there is no certificate or the handshake fails.
		/// </summary>
		private Stream StartTLS(Stream stream)
		{
			SiteCertificate certificate = Site.FTPConfiguration.GetCertificate();
			if (certificate == null)
			{
				log.Error("Site {0} has no usable certificate for HTTPS", Site.Name);
				return null;
			}
			SslStream ssl = new SslStream(stream, false);
			try
			{
				ssl.ReadTimeout = TLS_HANDSHAKE_TIMEOUT;
				ssl.AuthenticateAsServer(certificate.Certificate, false, GetSslProtocols(), false);
				ssl.ReadTimeout = Socket.ReceiveTimeout;
				return ssl;
			}
			catch (Exception e)
			{
				log.Warn("TLS handshake with {0} failed: {1}", remoteEndPoint, e.Message);
				ssl.Dispose();
				return null;
			}
		}

		private SslProtocols GetSslProtocols()
		{
			SecureProtocol allowed = Site.GetAllowedSSLProtocols();
			SslProtocols protocols = SslProtocols.None;
			if ((allowed & SecureProtocol.Tls1) != 0)
				protocols |= SslProtocols.Tls;
			if ((allowed & SecureProtocol.Tls11) != 0)
				protocols |= SslProtocols.Tls11;
			if ((allowed & SecureProtocol.Tls12) != 0)
				protocols |= SslProtocols.Tls12;
			if ((allowed & SecureProtocol.Tls13) != 0)
				protocols |= SslProtocols.Tls13;
			return protocols;
		}

		/// <summary>
		/// Reads and answers one request. Returns false when the connection is to end: the
		/// client closed it, asked for it to close, or the request could not be read.
		/// </summary>
		private bool ServeRequest(Stream input)
		{
			HttpRequest request;
			try
			{
				request = parser.Parse(input, secure, remoteEndPoint);
			}
			catch (HttpException e)
			{
				log.Warn("Bad request from {0}: {1}", remoteEndPoint, e.Message);
				SendError(new HttpResponse(requestContext, "HTTP/1.1", ConnectionType.Close), e);
				return false;
			}
			if (request == null)
				return false;

			using (request)
			{
				HttpResponse response = new HttpResponse(requestContext, request) { HeadOnly = request.RawMethod == "HEAD" };
				try
				{
					Serve(request, response);
				}
				catch (Exception e)
				{
					HttpException httpException = e as HttpException
						?? new InternalServerException("Failed to process request: " + request.Url.AbsolutePath, e);
					if (httpException is InternalServerException)
						log.Error("Request {0} from {1} failed", e, request, remoteEndPoint);
					else
						log.Debug("Request {0} from {1}: {2}", request, remoteEndPoint, e.Message);
					if (response.SendingHeader)
						return false; // part of the answer has gone: only closing tells the client
					HttpResponse failed = response;
					response = new HttpResponse(requestContext, request) { HeadOnly = request.RawMethod == "HEAD" };
					foreach (ResponseCookie cookie in failed.Cookies)
						response.Cookies.Add(cookie); // a log-in or log-out done before the error stands
					SendError(response, httpException);
				}
				return response.Connection != ConnectionType.Close && !requestContext.IsClosed;
			}
		}

		/// <summary>
		/// Answers a request: logs the user in, finds the web app, checks that the request may
		/// be served without authentication if nobody has logged in, stores uploaded files and
		/// hands it to the file module.
		/// </summary>
		private void Serve(HttpRequest request, HttpResponse response)
		{
			response.KeepAliveTimeout = Site.HTTPConfiguration.GetKeepAliveTimeout();
			string path = request.Url.AbsolutePath;
			HttpSession sessionOfRequest;
			HttpUserSession session = GetUserSession(request, response, out sessionOfRequest);

			WebAppExtension webApp = FindWebApp(session, Uri.UnescapeDataString(path));
			if (webApp == null)
				throw new NotFoundException("Page not found: " + path);
			if ((!session.IsLoggedIn || session.IsAnonymous) && webApp.RequiresAuthentication(request.RawMethod, path))
				throw new UnauthorizedException("Authentication required for " + path);

			WebAppContext context = new WebAppContext(request, response, sessionOfRequest, session, webApp);
			new UploadModule().Process(request, response, context);
			FileModule module = new FileModule("*", null);
			if (!module.Process(request, response, context))
				throw new HttpException(HttpStatusCode.MethodNotAllowed, request.RawMethod + " is not supported for " + path);

			// the module sends headers only with a body: redirects, HEAD and empty answers
			// get theirs here, and a chunked body its last chunk
			if (!response.SendingHeader)
				response.SendHeaders(new Dictionary<string, string>());
			if (response.Chunked && request.RawMethod != "HEAD" && response.StatusCode != HttpStatusCode.NotModified)
				requestContext.SendData("0\r\n\r\n");
			log.Info("{0} {1} {2}", request.RawMethod, path, (int)response.StatusCode);
		}

		/// <summary>
		/// The user session for a request and the HTTP session it belongs to: the user named by
		/// a Basic Authorization header (refused with 401 if the name or password is wrong), else
		/// the log-in of the request's session cookie, else the connection's session, made on
		/// first use and logged in anonymously where the site allows it. A new named log-in gets
		/// a session cookie.
		/// </summary>
		private HttpUserSession GetUserSession(HttpRequest request, HttpResponse response, out HttpSession sessionOfRequest)
		{
			HttpSession cookieSession = MemorySessionStore.Find(Site, request, secure);
			cookieUserSession = MemorySessionStore.GetUserSession(cookieSession);
			// a named log-in of the connection ends with its HTTP session (log-out, time-out)
			if (userSession != null && !userSession.IsAnonymous && MemorySessionStore.GetUserSession(httpSession) != userSession)
				userSession = null;
			string authorization = request.Headers["Authorization"];
			if (authorization != null && authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
			{
				object login;
				try
				{
					login = basicAuthentication.Authenticate(authorization, Site.Name, request.RawMethod);
				}
				catch (FormatException)
				{
					throw new BadRequestException("Invalid Authorization header");
				}
				if (login == null)
					throw new UnauthorizedException("Wrong user name or password");
				if (login == cookieUserSession)
				{
					sessionOfRequest = cookieSession;
					return cookieUserSession;
				}
				if (MemorySessionStore.GetUserSession(httpSession) != userSession)
					httpSession = MemorySessionStore.Add(userSession, secure, false, response);
				sessionOfRequest = httpSession;
				return userSession;
			}
			if (cookieUserSession != null)
			{
				sessionOfRequest = cookieSession;
				UserSession = cookieUserSession;
				return cookieUserSession;
			}
			if (userSession == null)
			{
				SetUserSession(new HttpUserSession(Site, this));
				if (userSession.LogInAnonymous())
					userSession.PostEvent(TriggerEventType.LogIn, null, null, 0, null);
			}
			sessionOfRequest = httpSession;
			return userSession;
		}

		/// <summary>
		/// Checks a name and password of a Basic Authorization header: the session of the
		/// request's cookie or the connection's session if that user already logged in with
		/// them, else a new session logged in with them (or null if the log-in is refused).
		/// </summary>
		private void AuthenticateUser(string realm, string userName, ref string password, out object login)
		{
			foreach (HttpUserSession known in new HttpUserSession[] { cookieUserSession, userSession })
			{
				if (known != null && known.IsLoggedIn && !known.IsAnonymous
					&& known.UserName == userName && known.Password == password)
				{
					login = known;
					return;
				}
			}
			HttpUserSession session = new HttpUserSession(Site, this);
			if (!session.LogIn(userName, password))
			{
				session.PostEvent(TriggerEventType.LogIn, null, null, 0, new AuthenticationException("Log-in of {0} refused", userName));
				session.Close();
				login = null;
				return;
			}
			session.PostEvent(TriggerEventType.LogIn, null, null, 0, null);
			SetUserSession(session);
			login = session;
		}

		private void SetUserSession(HttpUserSession session)
		{
			CloseAnonymousSession();
			userSession = session;
			UserSession = session;
		}

		/// <summary>
		/// Closes the connection's session unless a named log-in holds it: that one belongs to
		/// its HTTP session in <see cref="MemorySessionStore"/>, which closes it when it ends.
		/// </summary>
		private void CloseAnonymousSession()
		{
			if (userSession != null && (userSession.IsAnonymous || !userSession.IsLoggedIn))
				userSession.Close();
		}

		/// <summary>
		/// The web app of the site whose path is the longest that holds the request's path,
		/// made (once per user session) from its plug-in; null if no enabled web app holds it.
		/// </summary>
		private WebAppExtension FindWebApp(HttpUserSession session, string path)
		{
			ConfigDataSet config = Site.Server.Config;
			ConfigDataSet.SiteWebAppRow best = null;
			Guid plugInID;
			lock (config)
			{
				foreach (ConfigDataSet.SiteWebAppRow row in config.SiteWebApp)
				{
					if (row.RowState == System.Data.DataRowState.Deleted || row.SiteID != Site.SiteID || !row.Enabled)
						continue;
					if (IsUnder(path, row.Path) && (best == null || row.Path.Length > best.Path.Length))
						best = row;
				}
				if (best == null)
					return null;
				plugInID = best.WebAppRow.PlugInID;
			}
			string key = "WebApp:" + best.WebAppID;
			WebAppExtension webApp = session.GetPlugIn(key) as WebAppExtension;
			if (webApp == null)
			{
				IPlugIn plugIn = Site.Server.PlugInManager.GetPlugIn(session, plugInID, false);
				webApp = plugIn as WebAppExtension;
				if (webApp == null)
					throw new InternalServerException("Plug-in of web app " + best.WebAppRow.Name + " is not a web app");
				webApp.SetDTO(best);
				session.AddPlugIn(key, webApp);
			}
			return webApp;
		}

		/// <summary>
		/// True if the path is the web app path or lies below it ("/" holds every path).
		/// </summary>
		internal static bool IsUnder(string path, string webAppPath)
		{
			string prefix = webAppPath.TrimEnd('/');
			if (prefix.Length == 0)
				return true;
			return path.Equals(prefix, StringComparison.OrdinalIgnoreCase)
				|| path.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Sends an error page with the exception's status; 401 asks for Basic credentials if
		/// the site logs in that way.
		/// </summary>
		private void SendError(HttpResponse response, HttpException e)
		{
			try
			{
				response.StatusCode = e.HttpStatusCode;
				response.KeepAliveTimeout = Site.HTTPConfiguration.GetKeepAliveTimeout();
				response.ContentType = Constants.MIME_TYPES["html"];
				if (e.HttpStatusCode == HttpStatusCode.Unauthorized && Site.HTTPConfiguration.IsBasicAuthMethod())
					response.SendHeader("WWW-Authenticate", basicAuthentication.GetWWWAuthenticateValue(Site.Name));
				string text = string.Format("<html><head><title>{0} {1}</title></head><body><h1>{0} {1}</h1><p>{2}</p></body></html>",
					(int)e.HttpStatusCode, WebUtility.HtmlEncode(e.HttpStatusCode.ToString()), WebUtility.HtmlEncode(e.Message));
				byte[] body = Encoding.UTF8.GetBytes(text);
				response.ContentLength = body.Length;
				response.WriteContent(body, 0, body.Length);
				if (response.Connection == ConnectionType.Close)
					requestContext.SocketError(SocketError.Success);
			}
			catch (Exception ex)
			{
				log.Debug("Error page to {0} not sent: {1}", remoteEndPoint, ex.Message);
			}
		}
	}
}
