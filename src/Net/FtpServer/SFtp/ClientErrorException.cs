using System;

namespace EnterpriseDT.Net.FtpServer.SFtp
{
	/// <summary>
	/// Exception signalling an error caused by the client.
	/// </summary>
	public class ClientErrorException : Exception
    {
		/// <summary>
		/// Carries only a message; there is no constructor that takes an inner exception.
		/// </summary>
		public ClientErrorException(string message) : base(message) { }
    }
}
