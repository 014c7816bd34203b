using System;
using System.IO;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// A request as read from the connection: the parsed request plus its protocol version,
	/// connection mode and body.
	/// </summary>
	internal class HttpRequest : HttpListenerRequest, IDisposable
	{
		private string httpVersion;
		private ConnectionType connection = ConnectionType.NotSet;
		private long contentLength = -1;

		/// <summary>
		/// "HTTP/1.0" or "HTTP/1.1".
		/// </summary>
		public string HttpVersion
		{
			get { return httpVersion; }
			set { httpVersion = value; }
		}

		/// <summary>
		/// The Connection header of the request.
		/// </summary>
		public ConnectionType Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		/// <summary>
		/// Length of the body, or -1 if none was declared.
		/// </summary>
		public long ContentLength
		{
			get { return contentLength; }
			set { contentLength = value; }
		}

		/// <summary>
		/// The requested URL.
		/// </summary>
		public Uri UrlAsUri
		{
			get { return Url; }
		}

		/// <summary>
		/// Deletes the body and the temporary files of uploads.
		/// </summary>
		public void Dispose()
		{
			if (Body != null)
				Body.Dispose();
			Form.Dispose();
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			return RawMethod + " " + (Url != null ? Url.PathAndQuery : "") + " " + httpVersion;
		}
	}
}
