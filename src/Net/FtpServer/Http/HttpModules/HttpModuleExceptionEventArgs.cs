namespace EnterpriseDT.Net.FtpServer.Http.HttpModules {
	
	using System;

	/// <summary>
	/// Exception event arguments.
	/// </summary>
	public class HttpModuleExceptionEventArgs : EventArgs {

		/// <summary>
		/// Private member variables
		/// </summary>
		private readonly Exception exception;

		/// <summary>
		/// Creates an instance of HttpModuleExceptionEventArgs.
		/// </summary>
		/// <param name="e"></param>
		public HttpModuleExceptionEventArgs(Exception e) {
			// The exception is stored as given and null is not rejected, so handlers reading
			// Exception must allow for null.
			this.exception = e;
		}

		/// <summary>
		/// <see cref="Exception"/> occoured.
		/// </summary>
		public Exception Exception {
			get { return exception; }
		}
	}
}
