namespace EnterpriseDT.Net.Ftp
{
	using System;

	/// <summary>
	/// Base class of the errors raised by the file transfer clients.
	/// </summary>
	[Serializable]
	public class FileTransferException : Exception
	{
		/// <summary>
		/// The status or reply code, or -1 when there is none.
		/// </summary>
		private int replyCode = -1;

		public FileTransferException(string msg) : base(msg)
		{
		}

		public FileTransferException(string msg, Exception innerException) : base(msg, innerException)
		{
		}

		public FileTransferException(string msg, int replyCode) : base(msg)
		{
			this.replyCode = replyCode;
		}

		/// <summary>
		/// The status or reply code, or -1 when there is none.
		/// </summary>
		public int ReplyCode
		{
			get { return replyCode; }
		}
	}
}
