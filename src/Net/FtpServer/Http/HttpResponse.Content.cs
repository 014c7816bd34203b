using System.Collections.Generic;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Streaming a body straight to the connection.
	/// </summary>
	internal partial class HttpResponse
	{
		/// <summary>
		/// Writes part of the body to the connection, sending the headers first if they have
		/// not been sent. Used for bodies too large to buffer (files), after the status, length
		/// and headers are set.
		/// </summary>
		public void WriteContent(byte[] buf, int offset, int count)
		{
			if (!SendingHeader)
				SendHeaders(new Dictionary<string, string>());
			Write(buf, offset, count);
		}
	}
}
