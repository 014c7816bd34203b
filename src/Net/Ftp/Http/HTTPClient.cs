namespace EnterpriseDT.Net.Ftp.Http
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Net;
	using System.Net.Http;
	using System.Net.Http.Headers;
	using System.Net.Security;
	using System.Security.Cryptography.X509Certificates;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Threading.Tasks;
	using EnterpriseDT.Net.Proxy;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Util.Socks;

	/// <summary>
	/// HTTP(S) client behind a connection whose Protocol is HTTP: downloads with GET, lists a
	/// folder by parsing the links of its page, and asks size, existence and time with HEAD.
	/// The current folder is kept on the client side. Uploading, deleting, renaming and making
	/// or removing folders are not offered by the server's file-server web app over HTTP, so
	/// they throw NotSupportedException.
	/// </summary>
	public class HTTPClient : IExFileTransferClient
	{
		private static readonly Logger log = Logger.GetLogger("HTTPClient");

		private const string NoUploads = "Uploads are not supported over HTTP: the server's file-server web app stores no PUT or POST.";

		/// <summary>An anchor with an href: the href and the link text.</summary>
		private static readonly Regex LinkPattern = new Regex("<a\\s[^>]*?href\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex TagPattern = new Regex("<[^>]*>");
		/// <summary>A time as listings write it: 2024-05-01 13:45(:10) or 01-May-2024 13:45.</summary>
		private static readonly Regex DatePattern = new Regex("\\d{4}-\\d{2}-\\d{2}[ T]\\d{2}:\\d{2}(:\\d{2})?|\\d{1,2}-[A-Za-z]{3}-\\d{4} \\d{2}:\\d{2}(:\\d{2})?");
		private static readonly Regex SizePattern = new Regex("(?<![\\w.:-])\\d+(?![\\w.:-])");

		private HttpClient client;
		private string userName;
		private string password;
		private string cwd = "/";
		private volatile bool cancelTransfer;
		private BandwidthThrottler throttler;
		private CancellationTokenSource cancellation;
		private string remoteHost;
		private int controlPort = 80;
		private int timeout = FTPClient.DEFAULT_TIMEOUT;
		private int tcpBufferSize = -1;
		private FTPTransferType transferType = FTPTransferType.BINARY;
		private bool deleteOnFailure = true;
		private bool closeStreamsAfterTransfer = true;
		private int transferBufferSize = FTPClient.DEFAULT_BUFFER_SIZE;
		private long transferNotifyInterval = 4096;
		private bool transferNotifyListings;
		private int maxTransferRate = -1;
		private SocksContext socksContext;
		private ProxySettings proxySettings = new ProxySettings();
		private ILogTag logTag = new LogTag("HTTPClient");
		private SecureFTPServerValidationType serverValidation = SecureFTPServerValidationType.Automatic;

		public event FTPMessageHandler CommandSent;
		public event FTPMessageHandler ReplyReceived;
		public event BytesTransferredHandler BytesTransferred;
		public event ServerValidationHandler ValidatingServer;

		public string RemoteHost { get { return remoteHost; } set { remoteHost = value; } }
		public int ControlPort { get { return controlPort; } set { controlPort = value; } }
		public int Timeout { get { return timeout; } set { timeout = value; } }
		public int TCPBufferSize { get { return tcpBufferSize; } set { tcpBufferSize = value; } }
		public FTPTransferType TransferType { get { return transferType; } set { transferType = value; } }
		public bool DeleteOnFailure { get { return deleteOnFailure; } set { deleteOnFailure = value; } }
		public bool CloseStreamsAfterTransfer { get { return closeStreamsAfterTransfer; } set { closeStreamsAfterTransfer = value; } }
		public int TransferBufferSize { get { return transferBufferSize; } set { transferBufferSize = value; } }
		public long TransferNotifyInterval { get { return transferNotifyInterval; } set { transferNotifyInterval = value; } }
		public bool TransferNotifyListings { get { return transferNotifyListings; } set { transferNotifyListings = value; } }
		public int MaxTransferRate { get { return maxTransferRate; } set { maxTransferRate = value; } }
		public SocksContext SocksContext { get { return socksContext; } set { socksContext = value; } }
		public ProxySettings ProxySettings { get { return proxySettings; } set { proxySettings = value; } }
		public ILogTag LogTag { get { return logTag; } set { logTag = value; } }
		public SecureFTPServerValidationType ServerValidation { get { return serverValidation; } set { serverValidation = value; } }

		/// <summary>
		/// HTTP has no session: the client counts as connected from a successful Connect until
		/// Quit or QuitImmediately.
		/// </summary>
		public bool IsConnected
		{
			get { return client != null; }
		}

		public string[] WelcomeMessage
		{
			get { return null; }
		}

		/// <summary>
		/// User name sent with Basic authentication (none if null).
		/// </summary>
		public string UserName { get { return userName; } set { userName = value; } }

		/// <summary>
		/// Password sent with Basic authentication.
		/// </summary>
		public string Password { get { return password; } set { password = value; } }

		/// <summary>
		/// The server's base URL: https on port 443, else http.
		/// </summary>
		private Uri BaseUri
		{
			get { return new UriBuilder(controlPort == 443 ? "https" : "http", remoteHost, controlPort, "/").Uri; }
		}

		/// <summary>
		/// Makes the HTTP client and checks that the server answers a request for "/" (any status
		/// but 401, which means the credentials were refused).
		/// </summary>
		public void Connect()
		{
			if (remoteHost == null || remoteHost.Trim().Length == 0)
				throw new ArgumentNullException("RemoteHost");
			SocketsHttpHandler handler = new SocketsHttpHandler();
			handler.AllowAutoRedirect = false;
			if (timeout > 0)
				handler.ConnectTimeout = TimeSpan.FromMilliseconds(timeout);
			handler.SslOptions.RemoteCertificateValidationCallback = ValidateServer;
			if (proxySettings != null && proxySettings.ProxyType != ProxyType.NoProxy && proxySettings.ProxyAddress != null)
			{
				string scheme = proxySettings.ProxyType == ProxyType.HttpConnect ? "http" : proxySettings.ProxyType.ToString().ToLowerInvariant();
				WebProxy proxy = new WebProxy(new UriBuilder(scheme, proxySettings.ProxyAddress, proxySettings.ProxyPort).Uri);
				if (proxySettings.UserName != null)
					proxy.Credentials = new NetworkCredential(proxySettings.UserName, proxySettings.Password);
				handler.Proxy = proxy;
				handler.UseProxy = true;
			}
			HttpClient http = new HttpClient(handler);
			http.Timeout = timeout > 0 ? TimeSpan.FromMilliseconds(timeout) : System.Threading.Timeout.InfiniteTimeSpan;
			if (userName != null)
				http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
					Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password)));
			cwd = "/";
			try
			{
				using (HttpResponseMessage response = Send(http, HttpMethod.Get, "/", true))
				{
					if (response.StatusCode == HttpStatusCode.Unauthorized)
						throw new FTPException("Login failed: " + StatusLine(response), 401);
				}
			}
			catch
			{
				http.Dispose();
				throw;
			}
			client = http;
		}

		public void Quit()
		{
			QuitImmediately();
		}

		public void QuitImmediately()
		{
			HttpClient http = client;
			client = null;
			if (http != null)
			{
				CancelTransfer();
				http.Dispose();
			}
		}

		public string Pwd()
		{
			return cwd;
		}

		/// <summary>
		/// Changes the client-side current folder: ".." goes up, a leading "/" replaces it,
		/// anything else is appended. The server is not asked.
		/// </summary>
		public void ChDir(string dir)
		{
			if (dir == null)
				throw new ArgumentNullException("dir");
			cwd = GetPath(dir);
		}

		public void CdUp()
		{
			cwd = GetPath("..");
		}

		/// <summary>
		/// The names in the folder's page.
		/// </summary>
		public string[] Dir(string dirname)
		{
			FTPFile[] files = DirDetails(dirname);
			string[] names = new string[files.Length];
			for (int i = 0; i < files.Length; i++)
				names[i] = files[i].Name;
			return names;
		}

		/// <summary>
		/// Gets the folder's page and makes an entry of each link to a file or folder directly
		/// in it (a link ending in "/" is a folder); a size and a time found in the rest of the
		/// link's table row or line are taken as the entry's.
		/// </summary>
		public FTPFile[] DirDetails(string dirname)
		{
			CheckConnected();
			string path = GetPath(dirname);
			if (!path.EndsWith("/"))
				path += "/";
			string html;
			using (HttpResponseMessage response = Send(HttpMethod.Get, path))
			using (MemoryStream page = new MemoryStream())
			{
				Transfer(response.Content.ReadAsStream(), page, path, transferNotifyListings);
				html = Encoding.UTF8.GetString(page.ToArray());
			}
			Uri folder = new Uri(BaseUri, EscapePath(path));
			List<FTPFile> files = new List<FTPFile>();
			List<string> seen = new List<string>();
			MatchCollection links = LinkPattern.Matches(html);
			for (int i = 0; i < links.Count; i++)
			{
				string href = WebUtility.HtmlDecode(links[i].Groups[1].Value).Trim();
				Uri target;
				if (href.Length == 0 || href.IndexOfAny(new char[] { '?', '#' }) >= 0 || !Uri.TryCreate(folder, href, out target))
					continue;
				if (target.Authority != folder.Authority || !target.AbsolutePath.StartsWith(folder.AbsolutePath))
					continue;
				string name = target.AbsolutePath.Substring(folder.AbsolutePath.Length);
				bool isDir = name.EndsWith("/");
				name = Uri.UnescapeDataString(name.TrimEnd('/'));
				if (name.Length == 0 || name.Contains("/") || seen.Contains(name))
					continue;
				seen.Add(name);
				int end = i + 1 < links.Count ? links[i + 1].Index : html.Length;
				int rowEnd = html.IndexOf("</tr>", links[i].Index, end - links[i].Index, StringComparison.OrdinalIgnoreCase);
				string rest = html.Substring(links[i].Index + links[i].Length, (rowEnd >= 0 ? rowEnd : end) - links[i].Index - links[i].Length);
				rest = WebUtility.HtmlDecode(TagPattern.Replace(rest, " "));
				DateTime modified = DateTime.MinValue;
				Match date = DatePattern.Match(rest);
				if (date.Success)
				{
					DateTime.TryParse(date.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out modified);
					rest = rest.Remove(date.Index, date.Length);
				}
				long size = 0;
				Match number = SizePattern.Match(rest);
				if (!isDir && number.Success)
					size = long.Parse(number.Value, CultureInfo.InvariantCulture);
				FTPFile file = new FTPFile(links[i].Value, name, size, isDir, modified);
				file.Path = path + name;
				files.Add(file);
			}
			return files.ToArray();
		}

		/// <summary>
		/// Downloads the file into a local file, which is created once the server has answered.
		/// </summary>
		public void Get(string localPath, string remoteFile)
		{
			Get(null, localPath, remoteFile);
		}

		/// <summary>
		/// Downloads the file into the stream (closed after if CloseStreamsAfterTransfer).
		/// </summary>
		public void Get(Stream destStream, string remoteFile)
		{
			Get(destStream, null, remoteFile);
		}

		private void Get(Stream destStream, string localPath, string remoteFile)
		{
			CheckConnected();
			string path = GetPath(remoteFile);
			bool created = false;
			try
			{
				using (HttpResponseMessage response = Send(HttpMethod.Get, path))
				{
					CheckNotFolder(response, path);
					if (localPath != null)
					{
						destStream = new FileStream(localPath, FileMode.Create, FileAccess.Write, FileShare.Read);
						created = true;
					}
					Transfer(response.Content.ReadAsStream(), destStream, remoteFile, true);
				}
			}
			catch (Exception e)
			{
				log.Error("Download of " + path + " failed", e);
				CloseAfterTransfer(destStream, localPath);
				if (created && deleteOnFailure)
					File.Delete(localPath);
				throw;
			}
			CloseAfterTransfer(destStream, localPath);
		}

		public void Put(string localPath, string remoteFile)
		{
			throw new NotSupportedException(NoUploads);
		}

		public long Put(Stream srcStream, string remoteFile)
		{
			throw new NotSupportedException(NoUploads);
		}

		public void Delete(string remoteFile)
		{
			throw new NotSupportedException("Deleting files is not supported over HTTP.");
		}

		public void Rename(string from, string to)
		{
			throw new NotSupportedException("Renaming files is not supported over HTTP.");
		}

		public void MkDir(string dir)
		{
			throw new NotSupportedException("Creating folders is not supported over HTTP.");
		}

		public void RmDir(string dir)
		{
			throw new NotSupportedException("Removing folders is not supported over HTTP.");
		}

		/// <summary>
		/// The Content-Length of a HEAD of the file.
		/// </summary>
		public long Size(string remoteFile)
		{
			CheckConnected();
			string path = GetPath(remoteFile);
			using (HttpResponseMessage response = Send(HttpMethod.Head, path))
			{
				CheckNotFolder(response, path);
				long? length = response.Content.Headers.ContentLength;
				if (length == null)
					throw new FTPException("The server gave no size for " + path);
				return length.Value;
			}
		}

		/// <summary>
		/// True if a HEAD of the file (or folder) succeeds, false if the server has not got it.
		/// </summary>
		public bool Exists(string remoteFile)
		{
			CheckConnected();
			using (HttpResponseMessage response = Send(client, HttpMethod.Head, GetPath(remoteFile), true))
			{
				if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.Gone)
					return false;
				CheckStatus(response);
				return true;
			}
		}

		/// <summary>
		/// The Last-Modified of a HEAD of the file or, where the server sends none, the time
		/// that the listing of its folder gives.
		/// </summary>
		public DateTime ModTime(string remoteFile)
		{
			CheckConnected();
			string path = GetPath(remoteFile);
			using (HttpResponseMessage response = Send(HttpMethod.Head, path))
			{
				if (response.Content.Headers.LastModified != null)
					return response.Content.Headers.LastModified.Value.LocalDateTime;
			}
			string name = path.TrimEnd('/');
			name = name.Substring(name.LastIndexOf('/') + 1);
			foreach (FTPFile file in DirDetails(GetPath(path + "/..")))
			{
				if (file.Name == name && file.LastModified != DateTime.MinValue)
					return file.LastModified;
			}
			throw new FTPException("The server gave no modification time for " + path);
		}

		/// <summary>
		/// Stops the transfer under way, which then throws FTPTransferCancelledException.
		/// </summary>
		public void CancelTransfer()
		{
			cancelTransfer = true;
			BandwidthThrottler t = throttler;
			if (t != null)
				t.Cancel();
			CancellationTokenSource c = cancellation;
			if (c != null)
			{
				try
				{
					c.Cancel();
				}
				catch (ObjectDisposedException)
				{
				}
			}
		}

		private void CheckConnected()
		{
			if (client == null)
				throw new FTPException("The HTTP client is not connected.");
		}

		/// <summary>
		/// The absolute path of a path relative to the current folder, with "." and ".."
		/// resolved; a trailing "/" is kept.
		/// </summary>
		private string GetPath(string path)
		{
			if (string.IsNullOrEmpty(path))
				return cwd;
			path = path.Replace('\\', '/');
			if (!path.StartsWith("/"))
				path = cwd.TrimEnd('/') + "/" + path;
			List<string> parts = new List<string>();
			foreach (string part in path.Split('/'))
			{
				if (part == "..")
				{
					if (parts.Count > 0)
						parts.RemoveAt(parts.Count - 1);
				}
				else if (part.Length > 0 && part != ".")
					parts.Add(part);
			}
			string result = "/" + string.Join("/", parts);
			if (parts.Count > 0 && (path.EndsWith("/") || path.EndsWith("/.") || path.EndsWith("/..")))
				result += "/";
			return result;
		}

		private static string EscapePath(string path)
		{
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length; i++)
				parts[i] = Uri.EscapeDataString(parts[i]);
			return string.Join("/", parts);
		}

		private HttpResponseMessage Send(HttpMethod method, string path)
		{
			HttpResponseMessage response = Send(client, method, path, false);
			try
			{
				CheckStatus(response);
			}
			catch
			{
				response.Dispose();
				throw;
			}
			return response;
		}

		/// <summary>
		/// Sends the request (following up to five redirects), raising CommandSent with the
		/// request line and ReplyReceived with the status line.
		/// </summary>
		private HttpResponseMessage Send(HttpClient http, HttpMethod method, string path, bool anyStatus)
		{
			Uri uri = new Uri(BaseUri, EscapePath(path));
			for (int redirects = 0; ; redirects++)
			{
				HttpRequestMessage request = new HttpRequestMessage(method, uri);
				OnCommandSent(method + " " + uri.PathAndQuery);
				HttpResponseMessage response;
				try
				{
					response = http.Send(request, HttpCompletionOption.ResponseHeadersRead);
				}
				catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
				{
					log.Error(method + " " + uri + " failed", e);
					throw new FTPException(method + " " + uri.PathAndQuery + " failed: " + e.Message);
				}
				OnReplyReceived(StatusLine(response));
				int status = (int)response.StatusCode;
				if (status >= 300 && status < 400 && response.Headers.Location != null && redirects < 5)
				{
					uri = new Uri(uri, response.Headers.Location);
					response.Dispose();
					continue;
				}
				return response;
			}
		}

		private static void CheckStatus(HttpResponseMessage response)
		{
			if (!response.IsSuccessStatusCode)
				throw new FTPException(StatusLine(response) + " (" + response.RequestMessage.Method + " " +
					response.RequestMessage.RequestUri.AbsolutePath + ")", (int)response.StatusCode);
		}

		/// <summary>
		/// Throws if the server answered for a folder (it redirects a folder's path to the path
		/// with "/" appended).
		/// </summary>
		private static void CheckNotFolder(HttpResponseMessage response, string path)
		{
			if (response.RequestMessage.RequestUri.AbsolutePath.EndsWith("/"))
				throw new FTPException(path + " is a folder, not a file");
		}

		private static string StatusLine(HttpResponseMessage response)
		{
			return "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
		}

		/// <summary>
		/// Copies the body in TransferBufferSize blocks, at most MaxTransferRate bytes/sec,
		/// raising BytesTransferred every TransferNotifyInterval bytes if notify is set.
		/// </summary>
		private long Transfer(Stream source, Stream dest, string remoteFile, bool notify)
		{
			byte[] buf = new byte[transferBufferSize > 0 ? transferBufferSize : FTPClient.DEFAULT_BUFFER_SIZE];
			long count = 0;
			long sinceNotification = 0;
			cancelTransfer = false;
			throttler = maxTransferRate > 0 ? new BandwidthThrottler(maxTransferRate) : null;
			cancellation = new CancellationTokenSource();
			try
			{
				using (source)
				{
					while (true)
					{
						int n;
						try
						{
							n = source.ReadAsync(buf, 0, buf.Length, cancellation.Token).GetAwaiter().GetResult();
						}
						catch (OperationCanceledException)
						{
							if (!cancelTransfer)
								throw;
							n = 0;
						}
						if (cancelTransfer)
						{
							log.Info("Transfer has been cancelled by client request");
							throw new FTPTransferCancelledException("Transfer cancelled.", count);
						}
						if (n <= 0)
							break;
						dest.Write(buf, 0, n);
						count += n;
						sinceNotification += n;
						if (throttler != null)
							throttler.ThrottleTransfer(count);
						if (notify && BytesTransferred != null && sinceNotification >= transferNotifyInterval)
						{
							sinceNotification = 0;
							BytesTransferred(this, new BytesTransferredEventArgs(remoteFile, count, 0));
						}
					}
				}
				if (notify && BytesTransferred != null && sinceNotification > 0)
					BytesTransferred(this, new BytesTransferredEventArgs(remoteFile, count, 0));
				return count;
			}
			finally
			{
				throttler = null;
				cancellation.Dispose();
				cancellation = null;
			}
		}

		/// <summary>
		/// Closes the stream if this client opened it or CloseStreamsAfterTransfer is set.
		/// </summary>
		private void CloseAfterTransfer(Stream stream, string localPath)
		{
			try
			{
				if (stream != null && (closeStreamsAfterTransfer || localPath != null))
					stream.Close();
			}
			catch (Exception e)
			{
				log.Error("Failed to close the stream of a transfer", e);
			}
		}

		/// <summary>
		/// Checks the server's certificate as ServerValidation says: None accepts any,
		/// AutomaticNoNameCheck accepts a name mismatch, Callback asks ValidatingServer.
		/// </summary>
		private bool ValidateServer(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			switch (serverValidation)
			{
				case SecureFTPServerValidationType.None:
					return true;
				case SecureFTPServerValidationType.AutomaticNoNameCheck:
					return (errors & ~SslPolicyErrors.RemoteCertificateNameMismatch) == SslPolicyErrors.None;
				case SecureFTPServerValidationType.Callback:
					if (ValidatingServer == null)
						return errors == SslPolicyErrors.None;
					ServerValidationEventArgs e = new ServerValidationEventArgs();
					e.ServerCertificate = certificate == null ? null : new X509Certificate2(certificate);
					e.SslPolicyErrors = errors;
					ValidatingServer(this, e);
					return e.IsValid;
				default:
					return errors == SslPolicyErrors.None;
			}
		}

		private void OnCommandSent(string message)
		{
			if (CommandSent != null)
				CommandSent(this, new FTPMessageEventArgs(message));
		}

		private void OnReplyReceived(string message)
		{
			if (ReplyReceived != null)
				ReplyReceived(this, new FTPMessageEventArgs(message));
		}
	}
}
