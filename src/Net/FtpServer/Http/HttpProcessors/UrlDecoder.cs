/*
 * Reads an application/x-www-form-urlencoded body as text, splits it on '&' and '=', and adds each
 * URL-decoded name and value to the form it returns.
 */
namespace EnterpriseDT.Net.FtpServer.Http.HttpProcessors
{
	using System;
	using System.IO;
	using System.Text;
	using System.Web;

	/// <summary>
	/// Decodes application/x-www-form-urlencoded bodies.
	/// </summary>
	internal class UrlDecoder : HttpFormDecoder
	{
		/// <inheritdoc/>
		public bool CanParse(string contentType)
		{
			return contentType != null &&
				contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase);
		}

		/// <inheritdoc/>
		public HttpForm Decode(HttpServerContext context, HttpRequestVariables vars, Stream stream, string contentType, Encoding encoding)
		{
			string body;
			// The reader leaves the stream open, so the caller can seek the body back to its start
			// after decoding.
			using (StreamReader reader = new StreamReader(stream, encoding, false, 4096, true))
				body = reader.ReadToEnd();
			HttpForm form = new HttpForm(body);
			foreach (string pair in body.Split('&'))
			{
				if (pair.Length == 0)
					continue;
				int eq = pair.IndexOf('=');
				string name = eq < 0 ? pair : pair.Substring(0, eq);
				// A pair without '=' gets an empty value: "a&b=1" yields a="" and b="1".
				string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				name = HttpUtility.UrlDecode(name, encoding);
				// Pairs whose decoded name is empty, such as "=x", are dropped.
				if (name.Length == 0)
					continue;
				form.Add(name, HttpUtility.UrlDecode(value, encoding));
			}
			return form;
		}
	}
}
