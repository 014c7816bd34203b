using System.Collections.Generic;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Fixed values of the HTTP server.
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// Content types the server itself uses for the pages it makes, by extension (no dot).
		/// Files are typed by the site's MIME-type table instead.
		/// </summary>
		internal static readonly Dictionary<string, string> MIME_TYPES = new Dictionary<string, string>
		{
			{ "html", "text/html" },
			{ "txt", "text/plain" },
			{ "json", "application/json" },
			{ "js", "application/javascript" },
		};
	}
}
