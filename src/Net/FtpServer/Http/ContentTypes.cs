using System;
using System.Collections;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Represents a set of content types sent by a HTTP user agent
	/// </summary>
	public class ContentTypes : IEnumerable
	{
		private readonly string[] contentTypes;
		
		/// <summary>
		/// Construct with collection of content types as specified
		/// by an HTTP agent in request headers
		/// </summary>
		/// <param name="types">semi-colon-delimited content types</param>
		public ContentTypes(string types)
		{
		    // A missing header is treated as accepting HTML only.
		    if (types == null)
		    {
		        contentTypes = new []{ ContentType.Html };
		        return;
		    }

			// Entries are not trimmed and empty entries are kept. For example, "text/html; q=0.9"
			// gives "text/html" and " q=0.9".
			contentTypes = types.Split(';');
		}
		
		/// <summary>
		/// The first content type listed
		/// </summary>
		public string First
		{
			get
			{
				if (contentTypes.Length == 0)
				{
					return string.Empty;
				}
				return contentTypes[0];
			}
		}

		/// <summary>
		/// Retrieve the content type that contains the specified type
		/// string.
		/// </summary>
		/// <param name="type"></param>
		/// <returns>The content type matching the type string, or the empty string if not found</returns>
		public string this[string type]
		{
			get
			{
				// Uses a substring match and returns the first hit in header order, e.g. "html"
				// finds "text/html". A null type throws from string.Contains.
				foreach (string contentType in contentTypes)
				{
					if (contentType.Contains(type))
					{
						return contentType;
					}
				}
				return string.Empty;				
			}
		}
		
		///<summary>
		/// Retrieve an enumerator over our content types
		///</summary>
		///<returns>An enumerator</returns>
		public IEnumerator GetEnumerator()
		{
			return contentTypes.GetEnumerator();
		}

        /// <summary>
        /// Does this object contain the specified content type?
        /// A content type matches if it contains the given string.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool Contains(string type)
        {
            // Uses the same substring rule and null behaviour as the indexer.
            foreach (string contentType in contentTypes)
            {
                if (contentType.Contains(type))
                {
                    return true;
                }
            }
            return false;
        }
	}
}
