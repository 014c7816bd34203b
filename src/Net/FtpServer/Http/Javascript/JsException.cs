using System;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript {
	/// <summary>
	/// An error of the script host: a script lacks what the host needs from it.
	/// </summary>
	public class JsException : Exception {
		/// <summary>
		/// Creates the exception with its message.
		/// </summary>
		public JsException(string message) : base(message) {
		}
	}
}
