/*
 * Builds and sends HTTP responses through an HttpRequestContext, and parses and holds request
 * cookies. A response either fills an in-memory buffer and calls Send, which writes the headers
 * and then replays the buffer, or calls SendHeaders itself and streams the body with Write,
 * optionally chunked. Headers set through SendHeader or the content properties take precedence
 * over those passed in when the headers are sent, and cookies are appended as Set-Cookie lines.
 * SendHeaders may run only once per response, and Write throws until it has run.
 */
using System;
using System.IO;
using System.Web;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Http
{
	internal partial class HttpResponse : IDisposable
	{
		static Logger log = Logger.GetLogger("HttpResponse");
		private Stream outputStream;
		private long contentLength;
		private string contentType=null;
		private string contentLocation=null;
		private string contentDisposition=null;
		private string contentTransferEncoding=null;
		private bool chunkedEncoding=false;
		private bool contentTypeSet=false;
		private string httpVersion;
		private Encoding encoding = Encoding.UTF8;
		private int keepAliveTimeout=20;
		private bool sendingHeader=false;
		private bool sentAnything=false;
		private HttpStatusCode status=HttpStatusCode.OK;
		private readonly ResponseCookies cookies = new ResponseCookies();
		private readonly NameValueCollection customHeaders = new NameValueCollection();
		private readonly HttpRequestContext cc;
		private string statusDescription = null;

		public HttpResponse(HttpRequestContext cc, HttpRequest req)
		{
			// Body bytes collect here until Send copies them to the context. SendHeaders also uses
			// the buffer's length as a fallback Content-Length.
			outputStream = new MemoryStream();
			httpVersion = req.HttpVersion;
			if(httpVersion == null || httpVersion.Length == 0)
				throw new ArgumentException("HttpVersion in HttpRequest cannot be empty.");
			this.StatusCode = HttpStatusCode.OK;
			this.cc = cc;
			this.Connection = req.Connection;
			// An unset Connection becomes KeepAlive for "HTTP/1.1" and Close for every other
			// version string.
			if(this.Connection == ConnectionType.NotSet)
			{
				if(this.httpVersion == "HTTP/1.1")
					this.Connection = ConnectionType.KeepAlive;
				else
					this.Connection = ConnectionType.Close;
			}
			log.Debug("Version: {0}, connection: {1}", this.httpVersion, this.Connection);
		}

		internal HttpResponse(HttpRequestContext cc, string httpVersion, ConnectionType connection)
		{
			outputStream = new MemoryStream();
			this.StatusCode = HttpStatusCode.OK;
			this.cc = cc;
			this.httpVersion = httpVersion;
			this.Connection = connection;
		}

		internal bool ContentTypeSet
		{
			get { return contentTypeSet; }
			set { contentTypeSet = value; }
		}

		/// <summary>
		/// Returns the low-level output stream.
		/// </summary>
		public Stream OutputStream
		{
			get { return outputStream; }
			set { outputStream = value; }
		}

		public HttpRequestContext RequestContext
		{
			get { return cc; }
		}

		public string HttpVersion
		{
			get { return httpVersion; }
			set { httpVersion = value; }
		}

		public ConnectionType Connection { get; set; }

		public Encoding Encoding
		{
			get
			{
				return encoding;
			}
			set
			{
				encoding = value;
			}
		}

		public int KeepAliveTimeout
		{
			get { return keepAliveTimeout; }
			set { keepAliveTimeout = value; }
		}

		public HttpStatusCode StatusCode
		{
			get { return status; }
			set { status = value; }
		}

		public string StatusDescription
		{
			get { return statusDescription; }
			set { statusDescription = value; }
		}

		public long ContentLength
		{
			get { return contentLength; }
			set { contentLength = value; }
		}

		public string ContentType
		{
			get { return contentType; }
			set { contentType = value; contentTypeSet = true; }
		}

		public void SendAttachment(string filename, string contentType)
		{
			this.ContentType = contentType != null ? contentType : "application/octet-stream";
			string escapedFilename = Uri.EscapeDataString(filename);
			ContentDisposition = string.Format("attachment; filename=\"{0}\"; filename*=UTF-8''{0}", escapedFilename);
		}

		public string ContentDisposition
		{
			get { return contentDisposition; }
			set { contentDisposition = value; }
		}

		public string ContentLocation
		{
			get { return contentLocation; }
			set { contentLocation = value; }
		}

		public string ContentTransferEncoding
		{
			get { return contentTransferEncoding; }
			set { contentTransferEncoding = value; }
		}

		public bool SendingHeader
		{
			get { return sendingHeader; }
			set { sendingHeader = value; }
		}

		public bool SentAnything
		{
			get { return sentAnything; }
			set { sentAnything = value; }
		}

		public bool Chunked
		{
			get { return chunkedEncoding; }
			set { chunkedEncoding = value; }
		}

		public ResponseCookies Cookies
		{
			get { return cookies; }
		}

		public bool IgnoreWrite
		{
			// True when there is no context or its data socket is marked disconnected. Setting it
			// writes the inverse into the context.
			get { return cc == null || !cc.DataSocketConnected; }
			set { if(cc != null) cc.DataSocketConnected = !value; }
		}

		/// <summary>
		/// Throws once the headers have gone out. A repeated name replaces the earlier value.
		/// </summary>
		public void SendHeader(string name, string value)
		{
			if(sendingHeader)
				throw new InvalidOperationException("Headers have already been sent.");
			// Each CR must follow a whitespace character, and each LF must follow a CR. The first
			// character is not checked because the loop starts at index 1.
			for(int i = 1 ; i < value.Length ; i++)
			{
				if(value[i] == '\r' && !char.IsWhiteSpace(value[i-1]))
					throw new ArgumentException("New line in value do not start with a white space.");
				if(value[i] == '\n' && value[i-1] != '\r')
					throw new ArgumentException("Invalid new line sequence, should be \\r\\n (crlf).");
			}
			customHeaders[name] = value;
		}

		public void SendHeaders(OrderedDictionary<string, string> headers)
		{
			foreach (string name in headers.Keys)
			{
				SendHeader(name, headers[name]);
			}
		}

		/// <summary>
		/// Sends the headers if they have not gone out yet, then copies the whole buffer to the
		/// context. A second call throws.
		/// </summary>
		public void Send(Dictionary<string, string> headers)
		{
			if(!sendingHeader)
				SendHeaders(headers);
			if(sentAnything)
				throw new InvalidOperationException("Everything has already been sent.");
			// With an empty body nothing is copied and sentAnything stays false. A Close
			// connection is still signalled to the context.
			if(outputStream.Length == 0)
			{
				if(this.Connection == ConnectionType.Close)
					cc.SocketError(SocketError.Success);
				
				return;
			}
			outputStream.Flush();
			outputStream.Seek(0, SeekOrigin.Begin);
			// Reads the buffer back from position 0 in blocks, after the Seek, until Read returns
			// 0.
			byte[] arr = new byte[4196];
			int count = outputStream.Read(arr, 0, 4196);
			while(count > 0)
			{
				cc.SendData(arr, 0, count);
				count = outputStream.Read(arr, 0, 4196);
			}
			if(this.Connection == ConnectionType.Close)
				cc.SocketError(SocketError.Success);

			sentAnything = true;
		}

		/// <summary>
		/// Writes straight to the context, bypassing the buffer. It needs SendHeaders to have run
		/// first.
		/// </summary>
		public void Write(byte[] buf, int offset, int count)
		{
			if(!sendingHeader)
				throw new InvalidOperationException("Headers not sent.");
			sentAnything = true;
			// In chunked mode each call becomes one chunk. For count 255 it sends "FF\r\n", then
			// the 255 bytes, then "\r\n".
			if(chunkedEncoding)
				cc.SendData(string.Format("{0:X}\r\n", count));
			cc.SendData(buf, offset, count);
			if(chunkedEncoding)
				cc.SendData("\r\n");
		}

		public void Write(byte[] buf)
		{
			Write(buf, 0, buf.Length);
		}

		/// <summary>
		/// Sends the response header of an HTTP request.
		/// </summary>
		public void SendHeaders(Dictionary<string, string> headers)
		{
			// The flag is set before the HTTP/0.9 early return, so even a 0.9 response counts as
			// having sent its headers.
			if(sendingHeader)
				throw new InvalidOperationException("Headers have already been sent.");
			sendingHeader = true;
			if(this.httpVersion == "HTTP/0.9")
			{
				log.Debug("HTTP 0.9 returns no headers");
				return;
			}
			if(customHeaders["Date"] == null)
				customHeaders["Date"] = DateTime.UtcNow.ToString("r");
			if(customHeaders["Content-Length"] == null)
			{
				// A ContentLength of 0 means the buffer's current length is used, for example
				// "120" for 120 buffered bytes. A negative value leaves the header out.
				if(contentLength >= 0)
				{
					customHeaders["Content-Length"] = (contentLength==0 ? outputStream.Length : contentLength).ToString();
				}
			}
			if(customHeaders["Content-Type"] == null)
			{
				if(ContentType != null)
					customHeaders["Content-Type"] = ContentType;
			}
			if(customHeaders["Content-Disposition"] == null)
			{
				if(ContentDisposition != null)
					customHeaders["Content-Disposition"] = ContentDisposition;
			}
			if(customHeaders["Content-Location"] == null)
			{
				if(ContentLocation != null)
					customHeaders["Content-Location"] = ContentLocation;
			}
			if(customHeaders["Content-Transfer-Encoding"] == null)
			{
				if(ContentTransferEncoding != null)
					customHeaders["Content-Transfer-Encoding"] = ContentTransferEncoding;
			}
			// Any of these error statuses forces the connection closed, overriding what the
			// request asked for.
			if(StatusCode == HttpStatusCode.BadRequest || //(400)
				StatusCode == HttpStatusCode.RequestTimeout || //(408)
				StatusCode == HttpStatusCode.LengthRequired || //(411)
				StatusCode == HttpStatusCode.RequestEntityTooLarge || //(413)
				StatusCode == HttpStatusCode.RequestUriTooLong || //(414)
				StatusCode == HttpStatusCode.InternalServerError || //(500)
				StatusCode == HttpStatusCode.NotImplemented || //(501)
				StatusCode == HttpStatusCode.ServiceUnavailable) //(503)
			{
				Connection = ConnectionType.Close;
				log.Debug("Status: {0}. Setting connection to {1}", StatusCode, Connection);
			}
			if(Connection == ConnectionType.KeepAlive)
			{
				// With the default timeout of 20 this gives "timeout=20, max=400", because max is
				// twenty times the timeout.
				customHeaders["Keep-Alive"] = "timeout=" + keepAliveTimeout.ToString() + ", max=" + (keepAliveTimeout*20).ToString();
				customHeaders["Connection"] = "Keep-Alive";
			}
			else if(Connection == ConnectionType.Close)
			{
				customHeaders["Connection"] = "close";
			}
			if(chunkedEncoding)
			{
				customHeaders["Transfer-Encoding"] = "chunked";
			}
			// Caller headers only fill names that are still empty, so values set earlier always
			// win.
			foreach (string name in headers.Keys)
			{
				if(customHeaders[name] == null)
					customHeaders[name] = headers[name];
			}
			StringBuilder sb = new StringBuilder();
			log.Debug("Sending response: {0} {1} {2}", httpVersion, (int)status, statusDescription);
			// Without a description the enum name is used, for example "HTTP/1.1 404 NotFound".
			sb.AppendFormat("{0} {1} {2}\r\n", httpVersion, (int)status, string.IsNullOrEmpty(statusDescription) ? status.ToString() : statusDescription);

			for(int i = 0 ; i < customHeaders.Count ; i++)
			{
				string headerName = customHeaders.AllKeys[i];
				string[] values = customHeaders.GetValues(i);
				if(values == null)
					continue;
				foreach (string value in values)
				{
					// remove \r \n since this may break the format
					sb.AppendFormat("{0}: {1}\r\n", headerName, value.Replace("\r", "").Replace("\n", ""));
				}
			}

			// Each cookie becomes its own Set-Cookie line, after all other headers, followed by
			// the blank line that ends the header block.
			foreach (ResponseCookie cookie in cookies)
			{
				sb.AppendFormat("Set-Cookie: {0}\r\n", cookie);
			}
			sb.Append("\r\n");
			log.All("{0}", sb);
			cc.BeginSendData(Encoding.GetBytes(sb.ToString()));
		}

		/// <summary>
		/// Sends a temporary redirect to another Uri.
		/// </summary>
		/// <param name="url">Uri to send</param>
		public void SendRedirect(Uri url)
		{
			StatusCode = HttpStatusCode.Found;
			Location = url.ToString();
		}

		/// <summary>
		/// Sends a temporary redirect to another Uri.
		/// </summary>
		/// <param name="url">Uri as string to send</param>
		public void SendRedirect(string url)
		{
			StatusCode = HttpStatusCode.Found;
			Location = url;
		}

		public string Location
		{
			// NameValueCollection lookups ignore case, so this is the same entry as a "Location"
			// header.
			get { return customHeaders["location"]; }
			private set { customHeaders["location"] = value; }
		}

		/// <summary>
		/// Returns a string representation of this object.
		/// </summary>
		/// <returns>A string representation of this object.</returns>
		public override string ToString()
		{
			// "P" means the session cookie has an expiry, as Refresh sets for persistent sessions.
			// "S" means its expiry is MinValue, a browser-session cookie. "-" means no session
			// cookie is set.
			ResponseCookie cookie = cookies[HttpSessionManager.GetSessionTag(cc.IsSecure)];
			bool headerSent = cookie != null;
			bool newHeader = headerSent && cookie.Expires > DateTime.MinValue;
			return string.Format("{0}: [{1}]", 
				StatusCode, headerSent? (newHeader? "P" : "S") : "-");
		}

		public void Dispose()
		{
			// Closes the body buffer, so the response can't be sent after this.
			outputStream.Close();
			cookies.Clear();
			customHeaders.Clear();
		}
	}

	/// <summary>
	/// One name and value pair parsed from a request's Cookie header. The name must be non-empty
	/// and the content non-null.
	/// </summary>
	public class RequestCookie
	{
		private readonly string name;
		private string value;

		public RequestCookie(string id, string content)
		{
			if(string.IsNullOrEmpty(id))
				throw new ArgumentNullException("id");
			if(content == null)
				throw new ArgumentNullException("content");
			this.name = id;
			this.value = content;
		}

		public override string ToString()
		{
			// Both parts are URL-encoded, and each pair ends with "; " so that pairs can be joined
			// directly.
			return string.Format("{0}={1}; ", HttpUtility.UrlEncode(name), HttpUtility.UrlEncode(value));
		}

		public string Name
		{
			get { return name; }
		}

		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}

	/// <summary>
	/// Cookies from one request, keyed by name. For a duplicate name the later one replaces the
	/// earlier.
	/// </summary>
	public sealed class RequestCookies : IEnumerable<RequestCookie>
	{
		private readonly IDictionary<string, RequestCookie> list = new Dictionary<string, RequestCookie>();

		public RequestCookies(string cookies)
		{
			if(string.IsNullOrEmpty(cookies))
				return;
			// Splits on ';' and then at the first '=', so "x=a=b" gives name "x" and value "a=b".
			foreach (string cookie in cookies.Split(';'))
			{
				int idx = cookie.IndexOf('=');
				// Skips pieces with no '=', a leading '=' or a trailing '='. For "a=1; b=; =c"
				// only "a" is added.
				if(idx > 0 && idx < cookie.Length-1 && cookie.Substring(0, idx).Trim().Length > 0)
				{
					Add(new RequestCookie(
						cookie.Substring(0, idx).Trim(),
						cookie.Substring(++idx).Trim()));
				}
			}
		}

		internal void Add(RequestCookie cookie)
		{
			if(cookie == null)
				throw new ArgumentNullException("cookie");
			if(cookie.Name == null || cookie.Name.Trim() == string.Empty)
				throw new ArgumentException("Name must be specified.");
			if(cookie.Value == null || cookie.Value.Trim() == string.Empty)
				throw new ArgumentException("Content must be specified.");
			// Replaces any cookie that already has the same name instead of throwing on the
			// duplicate key.
			if(list.ContainsKey(cookie.Name))
				list[cookie.Name] = cookie;
			else
				list.Add(cookie.Name, cookie);
		}

		public int Count
		{
			get { return list.Count; }
		}

		public RequestCookie this[string id]
		{
			get {
				if(!list.ContainsKey(id))
					return null;
				return list[id];
			}
		}

#region IEnumerator

		public IEnumerator GetEnumerator()
		{
			return list.Values.GetEnumerator();
		}

		public void Clear()
		{
			list.Clear();
		}

		IEnumerator<RequestCookie> IEnumerable<RequestCookie>.GetEnumerator()
		{
			return list.Values.GetEnumerator();
		}

		public void Remove(string cookieName)
		{
			lock (list)
			{
				if(!list.ContainsKey(cookieName))
					return;
				list.Remove(cookieName);
			}
		}
#endregion
	}

	/// <summary>
	/// Carries whether a cleared session ended by expiry, as opposed to being cleared some other
	/// way.
	/// </summary>
	public class HttpSessionClearedArgs
	{
		private readonly bool expired;
		public HttpSessionClearedArgs(bool expired)
		{
			this.expired = expired;
		}

		public bool Expired
		{
			get { return expired; }
		}
	}
}
