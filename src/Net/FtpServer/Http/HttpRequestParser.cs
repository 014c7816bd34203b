using System;
using System.IO;
using System.Net;
using System.Text;
using EnterpriseDT.Net.FtpServer.Http.HttpProcessors;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Reads one request (request line, headers and a Content-Length body) from a connection
	/// and decodes its query string, cookies and form.
	/// </summary>
	internal class HttpRequestParser
	{
		private static readonly Logger log = Logger.GetLogger("HttpRequestParser");

		/// <summary>
		/// Longest request line plus headers accepted.
		/// </summary>
		internal const int MaxHeaderLength = 64 * 1024;

		/// <summary>
		/// Bodies longer than this are kept in a temporary file rather than in memory.
		/// </summary>
		internal const int MaxMemoryBody = 1024 * 1024;

		private readonly HttpFormProcessor formProcessor = new HttpFormProcessor();
		private readonly HttpServerContext serverContext;

		/// <summary>
		/// Creates a parser that decodes url-encoded and multipart forms.
		/// </summary>
		internal HttpRequestParser()
		{
			formProcessor.Add(new UrlDecoder());
			formProcessor.Add(new MultipartDecoder());
			serverContext = new HttpServerContext(Path.GetTempPath());
		}

		/// <summary>
		/// Reads the next request, or returns null if the client closed the connection before
		/// sending one.
		/// </summary>
		/// <param name="stream">stream from the client</param>
		/// <param name="secure">true for HTTPS (sets the URL scheme)</param>
		/// <param name="remoteEndPoint">the client's address</param>
		internal HttpRequest Parse(Stream stream, bool secure, IPEndPoint remoteEndPoint)
		{
			string head = ReadHead(stream);
			if (head == null)
				return null;
			string[] lines = head.Split(new string[] { "\r\n" }, StringSplitOptions.None);
			string[] requestLine = lines[0].Split(' ');
			if (requestLine.Length != 3 || !requestLine[2].StartsWith("HTTP/"))
				throw new BadRequestException("Invalid request line: " + lines[0]);

			HttpRequest request = new HttpRequest();
			request.RawMethod = requestLine[0].ToUpperInvariant();
			request.HttpVersion = requestLine[2];
			request.RemoteEndPoint = remoteEndPoint;
			string lastName = null;
			for (int i = 1; i < lines.Length; i++)
			{
				string line = lines[i];
				if (line.Length == 0)
					continue;
				// A line starting with white space continues the previous header.
				if ((line[0] == ' ' || line[0] == '\t') && lastName != null)
				{
					request.Headers[lastName] = request.Headers[lastName] + " " + line.Trim();
					continue;
				}
				int colon = line.IndexOf(':');
				if (colon <= 0)
					throw new BadRequestException("Invalid header line: " + line);
				lastName = line.Substring(0, colon).Trim();
				request.Headers.Add(lastName, line.Substring(colon + 1).Trim());
			}

			string connection = request.Headers["Connection"];
			if (connection != null)
			{
				if (connection.IndexOf("close", StringComparison.OrdinalIgnoreCase) >= 0)
					request.Connection = ConnectionType.Close;
				else if (connection.IndexOf("keep-alive", StringComparison.OrdinalIgnoreCase) >= 0)
					request.Connection = ConnectionType.KeepAlive;
			}

			string host = request.Headers["Host"];
			if (string.IsNullOrEmpty(host))
			{
				if (request.HttpVersion == HttpHelper.HTTP11)
					throw new BadRequestException("Missing Host header");
				host = "localhost";
			}
			string target = requestLine[1];
			Uri url;
			if (target.StartsWith("/"))
			{
				if (!Uri.TryCreate((secure ? "https://" : "http://") + host + target, UriKind.Absolute, out url))
					throw new BadRequestException("Invalid request target: " + target);
			}
			else if (!Uri.TryCreate(target, UriKind.Absolute, out url))
				throw new BadRequestException("Invalid request target: " + target);
			request.Url = url;
			request.QueryString = HttpHelper.ParseQueryString(url.Query);
			request.Cookies = new RequestCookies(request.Headers["Cookie"]);
			request.ContentType = request.Headers["Content-Type"];

			if (request.Headers["Transfer-Encoding"] != null)
				throw new HttpException(HttpStatusCode.LengthRequired, "Chunked request bodies are not supported");
			string length = request.Headers["Content-Length"];
			if (length != null)
			{
				long contentLength;
				if (!long.TryParse(length, out contentLength) || contentLength < 0)
					throw new BadRequestException("Invalid Content-Length: " + length);
				request.ContentLength = contentLength;
				request.Body = ReadBody(stream, contentLength);
			}
			if (request.Body != null && request.RawMethod == "POST")
			{
				request.Form = formProcessor.Decode(serverContext, new HttpRequestVariables(request.ContentLength),
					request.ContentType, request.Body, GetEncoding(request.ContentType));
				request.Body.Seek(0, SeekOrigin.Begin);
			}
			log.Debug("{0}", request);
			return request;
		}

		/// <summary>
		/// Reads up to and including the blank line after the headers. Bytes are read one at a
		/// time so that nothing of a following request is consumed.
		/// </summary>
		private static string ReadHead(Stream stream)
		{
			MemoryStream head = new MemoryStream();
			int matched = 0;
			while (true)
			{
				int b = stream.ReadByte();
				if (b < 0)
				{
					if (head.Length == 0)
						return null;
					throw new BadRequestException("Connection closed inside the request headers");
				}
				// Blank lines before the request line are ignored.
				if (head.Length == 0 && (b == '\r' || b == '\n'))
					continue;
				head.WriteByte((byte)b);
				if (head.Length > MaxHeaderLength)
					throw new HttpException(HttpStatusCode.RequestHeaderFieldsTooLarge, "Request headers too long");
				matched = (b == "\r\n\r\n"[matched]) ? matched + 1 : (b == '\r' ? 1 : 0);
				if (matched == 4)
					break;
			}
			return Encoding.UTF8.GetString(head.GetBuffer(), 0, (int)head.Length - 4);
		}

		private static Stream ReadBody(Stream stream, long length)
		{
			Stream body = length > MaxMemoryBody
				? (Stream)new FileStream(Path.Combine(Path.GetTempPath(), "body-" + Guid.NewGuid().ToString("N")),
					FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None, 65536, FileOptions.DeleteOnClose)
				: new MemoryStream();
			byte[] buffer = new byte[65536];
			long remaining = length;
			while (remaining > 0)
			{
				int n = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, remaining));
				if (n <= 0)
				{
					body.Dispose();
					throw new BadRequestException("Connection closed inside the request body");
				}
				body.Write(buffer, 0, n);
				remaining -= n;
			}
			body.Seek(0, SeekOrigin.Begin);
			return body;
		}

		private static Encoding GetEncoding(string contentType)
		{
			string charset = contentType != null ? MultipartDecoder.GetParameter(contentType, "charset") : null;
			if (charset != null)
			{
				try
				{
					return Encoding.GetEncoding(charset);
				}
				catch (ArgumentException)
				{
				}
			}
			return Encoding.UTF8;
		}
	}
}
