using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// A parsed request as web apps see it: method, URL, headers, cookies, query string and
	/// form. <see cref="HttpRequest"/> adds what the connection needs.
	/// </summary>
	internal class HttpListenerRequest
	{
		private readonly NameValueCollection headers = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
		private HttpInput queryString = HttpInput.Empty;
		private HttpForm form = HttpForm.EmptyForm;
		private RequestCookies cookies = new RequestCookies(null);
		private Uri url;
		private string rawMethod;
		private IPEndPoint remoteEndPoint;
		private string contentType;
		private Stream body;

		/// <summary>
		/// Request headers; names are matched without regard to case.
		/// </summary>
		public NameValueCollection Headers
		{
			get { return headers; }
		}

		/// <summary>
		/// Arguments of the query string.
		/// </summary>
		public HttpInput QueryString
		{
			get { return queryString; }
			set { queryString = value ?? HttpInput.Empty; }
		}

		/// <summary>
		/// Fields and files of the body.
		/// </summary>
		public HttpForm Form
		{
			get { return form; }
			set { form = value ?? HttpForm.EmptyForm; }
		}

		/// <summary>
		/// Cookies sent by the client.
		/// </summary>
		public RequestCookies Cookies
		{
			get { return cookies; }
			set { cookies = value; }
		}

		/// <summary>
		/// The full URL of the request (scheme, host from the Host header, path and query).
		/// </summary>
		public Uri Url
		{
			get { return url; }
			set { url = value; }
		}

		/// <summary>
		/// The method as sent, upper case (GET, HEAD, POST, PUT, ...).
		/// </summary>
		public string RawMethod
		{
			get { return rawMethod; }
			set { rawMethod = value; }
		}

		/// <summary>
		/// The client's address.
		/// </summary>
		public IPEndPoint RemoteEndPoint
		{
			get { return remoteEndPoint; }
			set { remoteEndPoint = value; }
		}
	
		/// <summary>
		/// Content type of the body, or null.
		/// </summary>
		public string ContentType
		{
			get { return contentType; }
			set { contentType = value; }
		}

		/// <summary>
		/// The body, positioned at its start, or null if there is none.
		/// </summary>
		public Stream Body
		{
			get { return body; }
			set { body = value; }
		}
	}
}
