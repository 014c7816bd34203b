// Stand-in for the HTTP abstraction of the dk.nita.saml20 SAML 2.0 library (OIOSAML.NET, ported
// without System.Web; not available as a package): the request, response, cookies and context the
// library's endpoint handlers work on, its runtime cache slot and its exception. The server's
// SamlRequest/SamlResponse/SamlContext (Extensions/Saml/SamlHttpContext.cs) derive from them.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace dk.nita.saml20
{
	/// <summary>
	/// A request to one of the library's endpoints.
	/// </summary>
	public abstract class SamlHttpRequest
	{
		/// <summary>Arguments of the query string.</summary>
		public abstract NameValueCollection QueryString { get; }

		/// <summary>Arguments of the query string and of the form body.</summary>
		public abstract NameValueCollection Params { get; }

		/// <summary>Request headers.</summary>
		public abstract NameValueCollection Headers { get; }

		/// <summary>The body.</summary>
		public abstract Stream InputStream { get; }

		/// <summary>The requested URL as sent.</summary>
		public abstract string RawUrl { get; }

		/// <summary>The method (GET, POST).</summary>
		public abstract string RequestType { get; }

		/// <summary>The requested URL.</summary>
		public abstract Uri Url { get; }

		/// <summary>The client's address.</summary>
		public abstract string UserHostAddress { get; }

		/// <summary>Cookies sent by the client.</summary>
		public abstract SamlHttpCookieCollection Cookies { get; }

		/// <summary>True over HTTPS.</summary>
		public abstract bool IsSecureConnection { get; }

		/// <summary>The client's User-Agent header.</summary>
		public abstract string UserAgent { get; }
	}

	/// <summary>
	/// The answer of one of the library's endpoints.
	/// </summary>
	public abstract class SamlHttpResponse
	{
		private readonly SamlHttpCookieCollection cookies = new SamlHttpCookieCollection();

		/// <summary>Creates the response to a request.</summary>
		protected SamlHttpResponse(SamlHttpRequest request)
		{
		}

		/// <summary>Content type of the body.</summary>
		public abstract string ContentType { get; set; }

		/// <summary>A stream that writes to the body.</summary>
		public abstract Stream OutputStream { get; }

		/// <summary>Encoding of the body.</summary>
		public abstract Encoding ContentEncoding { get; set; }

		/// <summary>Sends the client to another URL.</summary>
		public abstract void Redirect(string url);

		/// <summary>Sends the client to another URL.</summary>
		public abstract void Redirect(string url, bool endResponse);

		/// <summary>Finishes the response.</summary>
		public abstract void End();

		/// <summary>Adds a header.</summary>
		public abstract void AddHeader(string name, string value);

		/// <summary>Writes text to the body.</summary>
		public abstract void Write(string text);

		/// <summary>Cookies the response sets.</summary>
		public SamlHttpCookieCollection Cookies
		{
			get { return cookies; }
		}
	}

	/// <summary>
	/// The SameSite attribute of a cookie.
	/// </summary>
	public enum SameSiteMode
	{
		/// <summary>Sent with cross-site requests too.</summary>
		None,
		/// <summary>Sent with top-level cross-site navigation only.</summary>
		Lax,
		/// <summary>Sent with same-site requests only.</summary>
		Strict
	}

	/// <summary>
	/// A cookie of a request or a response.
	/// </summary>
	public class SamlHttpCookie
	{
		/// <summary>Creates a cookie.</summary>
		public SamlHttpCookie(string name, string value)
		{
			Name = name;
			Value = value;
			SameSite = SameSiteMode.Lax;
		}

		/// <summary>Name of the cookie.</summary>
		public string Name { get; set; }

		/// <summary>Value of the cookie.</summary>
		public string Value { get; set; }

		/// <summary>True if scripts may not read it.</summary>
		public bool HttpOnly { get; set; }

		/// <summary>True if it is sent over HTTPS only.</summary>
		public bool Secure { get; set; }

		/// <summary>Its SameSite attribute.</summary>
		public SameSiteMode SameSite { get; set; }
	}

	/// <summary>
	/// Cookies by name.
	/// </summary>
	public class SamlHttpCookieCollection : IEnumerable<SamlHttpCookie>
	{
		private readonly List<SamlHttpCookie> cookies = new List<SamlHttpCookie>();

		/// <summary>Adds a cookie, replacing one of the same name.</summary>
		public void Add(SamlHttpCookie cookie)
		{
			cookies.RemoveAll(c => c.Name == cookie.Name);
			cookies.Add(cookie);
		}

		/// <summary>The cookie of the name, or null.</summary>
		public SamlHttpCookie this[string name]
		{
			get { return cookies.Find(c => c.Name == name); }
		}

		/// <inheritdoc/>
		public IEnumerator<SamlHttpCookie> GetEnumerator()
		{
			return cookies.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// One request to the library: request, response and the cache of the library's state.
	/// </summary>
	public class SamlHttpContext
	{
		private readonly SamlHttpRequest request;
		private readonly SamlHttpResponse response;
		private readonly SamlCache cache;

		/// <summary>Creates the context of a request.</summary>
		public SamlHttpContext(SamlHttpRequest request, SamlHttpResponse response, SamlCache cache)
		{
			this.request = request;
			this.response = response;
			this.cache = cache;
		}

		/// <summary>Raised when a single log-out has logged the user out.</summary>
		public event EventHandler LoggedOut;

		/// <summary>The request.</summary>
		public SamlHttpRequest Request
		{
			get { return request; }
		}

		/// <summary>The response.</summary>
		public SamlHttpResponse Response
		{
			get { return response; }
		}

		/// <summary>The cache of the library's state.</summary>
		public SamlCache Cache
		{
			get { return cache; }
		}

		internal void OnLoggedOut()
		{
			EventHandler handler = LoggedOut;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Process-wide settings of the library.
	/// </summary>
	public static class SamlRuntime
	{
		/// <summary>The cache the library keeps its state in.</summary>
		public static SamlCache Cache { get; set; }
	}

	/// <summary>
	/// A SAML message or configuration the library refuses.
	/// </summary>
	public class SamlException : Exception
	{
		/// <summary>Creates the exception.</summary>
		public SamlException(string message) : base(message)
		{
		}
	}
}

// Namespaces of the library that the server imports but takes no type from.
namespace dk.nita.saml20.protocol.pages { }
namespace dk.nita.saml20.Specification.frej { }
namespace dk.nita.saml20.applications { }
namespace dk.nita.saml20.Bindings.HttpPost { }
namespace dk.nita.saml20.Bindings.HttpRedirect { }
namespace dk.nita.saml20.Schema.Protocol { }
