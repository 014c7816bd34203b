using System.Collections.Generic;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Streaming a body straight to the connection.
	/// </summary>
	internal partial class HttpResponse
	{
		/// <summary>
		/// True for the answer to a HEAD request: headers only.
		/// </summary>
		internal bool HeadOnly { get; set; }

		/// <summary>
		/// Writes part of the body to the connection, sending the headers first if they have
		/// not been sent. Used for bodies too large to buffer (files), after the status, length
		/// and headers are set. The answer to a HEAD request gets the headers alone.
		/// </summary>
		public void WriteContent(byte[] buf, int offset, int count)
		{
			if (!SendingHeader)
				SendHeaders(new Dictionary<string, string>());
			if (!HeadOnly)
				Write(buf, offset, count);
		}
	}
}
