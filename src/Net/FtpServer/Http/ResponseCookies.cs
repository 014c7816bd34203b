using System;
using System.Collections;
using System.Collections.Generic;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// The cookies a response sets, by name. Adding a cookie with a name already present
	/// replaces it, so one Set-Cookie header is sent per name.
	/// </summary>
	public sealed class ResponseCookies : IEnumerable<ResponseCookie>
	{
		private readonly OrderedDictionary<string, ResponseCookie> cookies = new OrderedDictionary<string, ResponseCookie>();

		/// <summary>
		/// Adds the cookie, replacing any cookie of the same name.
		/// </summary>
		public void Add(ResponseCookie cookie)
		{
			if (cookie == null)
				throw new ArgumentNullException("cookie");
			lock (cookies)
			{
				cookies[cookie.Name] = cookie;
			}
		}

		/// <summary>
		/// The cookie of the given name, or null if none is set.
		/// </summary>
		public ResponseCookie this[string name]
		{
			get
			{
				lock (cookies)
				{
					ResponseCookie cookie;
					return cookies.TryGetValue(name, out cookie) ? cookie : null;
				}
			}
		}

		/// <summary>
		/// Number of cookies.
		/// </summary>
		public int Count
		{
			get { return cookies.Count; }
		}

		/// <summary>
		/// Removes all cookies.
		/// </summary>
		public void Clear()
		{
			lock (cookies)
			{
				cookies.Clear();
			}
		}

		/// <inheritdoc/>
		public IEnumerator<ResponseCookie> GetEnumerator()
		{
			List<ResponseCookie> copy;
			lock (cookies)
			{
				copy = new List<ResponseCookie>(cookies.Values);
			}
			return copy.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
