using System;
using System.Web;
using System.Text.RegularExpressions;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Static helper methods for HTTP server code
	/// </summary>
	public static class HttpHelper
	{	
		/// <summary>
		/// Supported version string. Since we don't use I/O streams,
		/// most of HTTP/1.1 isn't supported.
		/// </summary>
		public const string HTTP09 = "HTTP/0.9";
		
		/// <summary>
		/// Supported version string. Since we don't use I/O streams,
		/// most of HTTP/1.1 isn't supported.
		/// </summary>
		public const string HTTP10 = "HTTP/1.0";
			
		/// <summary>
		/// Supported version string. Since we don't use I/O streams,
		/// most of HTTP/1.1 isn't supported.
		/// </summary>
		public const string HTTP11 = "HTTP/1.1";
		        
		/// <summary>
		/// Static method to process a query string. The return
		/// value is an list of name/value pairs.
		/// </summary>
		/// <param name="queryString">query string of form: ?name1=value1&name2=value2... </param>
		/// <returns>list of parameter name/value pairs</returns>
		public static HttpInput ParseQueryString(string queryString) 
	    {
	        if (queryString == null)
	        {
	            throw new ArgumentNullException("queryString");
	        }
	        // Empty input returns the shared HttpInput.Empty instead of a new instance.
	        if (queryString == string.Empty)
	            return HttpInput.Empty;

	        // The raw string, including any leading "?", is recorded before trimming.
	        HttpInput queryParms = new HttpInput("QueryString", queryString);

	        queryString = queryString.TrimStart('?', '&');
	        // A name runs up to the next & or =. The value is optional and also stops at the next
	        // & or =. For example, "a=1&b&c=x=y" gives a:1, b:"", c:x and y:"". Decoding happens
	        // after splitting, so %26 and %3D stay inside names and values.
	        Regex r = new Regex(@"(?<name>[^&\=]+)(?:\=(?<value>[^&\=]+)?)?");
	        foreach (Match m in r.Matches(queryString))
	        {
	            string name = m.Groups["name"].Value;
	            // An unmatched value group yields an empty string.
	            string value = m.Groups["value"] != null ? m.Groups["value"].Value : "";
				queryParms.Add(HttpUtility.UrlDecode(name), HttpUtility.UrlDecode(value));
	        }

		    return queryParms;
		}
	}
}
