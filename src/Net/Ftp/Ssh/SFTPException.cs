namespace EnterpriseDT.Net.Ftp.Ssh
{
    using System.Runtime.CompilerServices;
    using System;
    using System.IO;

	/// <summary>
	/// This class represents a file transfer error detected by SFTPClient
	/// and derived classes.
	/// </summary>
	[Serializable]
	public class SFTPException : FTPException
	{

		/// <summary>
		/// Construct a new exception.
		/// </summary>
		/// <param name="msg">A detailed description of the exception.</param>
		public SFTPException(String msg) : base(msg)
		{
		}


		/// <summary>
		/// Construct a new exception.
		/// </summary>
		/// <param name="msg">A detailed description of the exception.</param>
		/// <param name="error">The underlying exception.</param>
		public SFTPException(String msg, Exception error) : base(msg, error)
		{
		}


		/// <summary>
		/// Construct a new exception.
		/// </summary>
		/// <param name="msg">A detailed description of the exception.</param>
		/// <param name="code">The status code.</param>
		public SFTPException(String msg, int code) : base(msg, code)
		{
		}

	}


	/// <summary>
	/// The connection to the SFTP server failed.
	/// </summary>
	[Serializable]
	public class SFTPConnectException :SFTPException
	{
		/// <summary>
		/// Holds the server's reply text as passed in; it may be null.
		/// </summary>
		private System.String serverReply;

		/// <summary>
		/// Construct a new exception.
		/// </summary>
		/// <param name="msg">A detailed description of the exception.</param>
		/// <param name="serverReply">The reply from the server.</param>
		public SFTPConnectException(String msg, String serverReply) : base(msg)
		{
			this.serverReply = serverReply;
		}

		/// <summary>
		/// Get the reply from the server.
		/// </summary>
		public string ServerReply
		{
            get { return serverReply; }
		}
	}

	/// <summary>
	/// Authentication failed.
	/// </summary>
	[Serializable]
	public class SFTPAuthenticationException : SFTPException
	{
		/// <summary>
		/// Construct a new exception.
		/// </summary>
		/// <param name="msg">A detailed description of the exception.</param>
		public SFTPAuthenticationException(String msg) : base(msg)
		{
		}
	}

	/// <summary>
	/// The operation requested was attempted on a closed connection.
	/// </summary>
	[Serializable]
	public class SFTPClosedException : SFTPException
	{
		/// <summary>
		/// Construct a new exception.
		/// </summary>
		/// <param name="msg">A detailed description of the exception.</param>
		public SFTPClosedException(String msg) : base(msg)
		{
		}
	}

	/// <summary>
	/// Data read did not match what was expected.
	/// </summary>
	[Serializable]
	public class SFTPReadMismatchException : IOException
	{
		/// <summary>
		/// Construct a new exception.
		/// </summary>
		/// <param name="msg">A detailed description of the exception.</param>
		public SFTPReadMismatchException(String msg) : base(msg)
		{
		}
	}
}
