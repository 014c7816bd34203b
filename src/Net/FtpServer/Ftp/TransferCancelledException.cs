namespace EnterpriseDT.Net.FtpServer.Ftp {

	using System;

	/// <summary>
	/// Exception thrown when transfer is cancelled by ABOR. Used internally.
	/// </summary>
	public class TransferCancelledException: Exception {

		/// <summary>
		/// <see cref="TransferCancelledException"/> constructor.
		/// </summary>
		public TransferCancelledException() {
		}
	}
}
