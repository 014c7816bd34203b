namespace EnterpriseDT.Net.Ftp
{
	using System;
	using System.IO;
	using EnterpriseDT.Net.Ssh.Tallelio.PKI;

	/// <summary>
	/// File transfer protocols of a connection.
	/// </summary>
	public enum FileTransferProtocol
	{
		FTP,
		FTPSExplicit,
		FTPSImplicit,
		SFTP,
		SCP,
		HTTP
	}

	/// <summary>
	/// FTP representation type (TYPE A / TYPE I).
	/// </summary>
	public enum FTPTransferType
	{
		ASCII,
		BINARY
	}

	/// <summary>
	/// FTP data connection mode.
	/// </summary>
	public enum FTPConnectMode
	{
		PASV,
		ACTIVE
	}

	/// <summary>
	/// Direction of a transfer.
	/// </summary>
	public enum TransferDirection
	{
		UPLOAD,
		DOWNLOAD
	}

	/// <summary>
	/// Line terminator of text files on the server.
	/// </summary>
	public enum LineTerminatorType
	{
		Automatic,
		Windows,
		Unix
	}

	/// <summary>
	/// How the server's certificate or host key is checked.
	/// </summary>
	public enum SecureFTPServerValidationType
	{
		None,
		Automatic,
		AutomaticNoNameCheck,
		Callback
	}

	/// <summary>
	/// Work-arounds for servers that deviate from the standards.
	/// </summary>
	[Flags]
	public enum SecureFTPCompatibilityFlags
	{
		Standard = 0,
		DisableSSLClosure = 1,
		DisableWaitForServerSSLClose = 2,
		DisableControlSSLClosure = 4,
		DisableDataSSLClosure = 8
	}

	/// <summary>
	/// Decides whether a listed file is kept.
	/// </summary>
	public delegate bool FTPFileCallback(FTPFile file);

	/// <summary>
	/// Decides whether a local file (full path) is included.
	/// </summary>
	public delegate bool FileFilter(string path);

	/// <summary>
	/// A reply of an FTP server: the three-digit code, the text of the last line and all lines.
	/// </summary>
	public class FTPReply
	{
		private string replyCode;
		private string replyText;
		private string[] replyData;

		public FTPReply(string replyCode, string replyText, string[] replyData)
		{
			this.replyCode = replyCode;
			this.replyText = replyText;
			this.replyData = replyData;
		}

		/// <summary>
		/// The three-digit reply code, e.g. "230".
		/// </summary>
		public string ReplyCode
		{
			get { return replyCode; }
		}

		/// <summary>
		/// The text after the code on the last line.
		/// </summary>
		public string ReplyText
		{
			get { return replyText; }
		}

		/// <summary>
		/// The text of all lines (without the codes of the first and last lines).
		/// </summary>
		public string[] ReplyData
		{
			get { return replyData; }
		}

		public override string ToString()
		{
			return replyCode + " " + replyText;
		}
	}

	/// <summary>
	/// An error reply or protocol failure of an FTP server.
	/// </summary>
	[Serializable]
	public class FTPException : FileTransferException
	{
		public FTPException(string msg) : base(msg)
		{
		}

		public FTPException(string msg, Exception innerException) : base(msg, innerException)
		{
		}

		public FTPException(string msg, int replyCode) : base(msg, replyCode)
		{
		}

		public FTPException(FTPReply reply) : base(reply.ReplyText, ParseCode(reply.ReplyCode))
		{
		}

		private static int ParseCode(string code)
		{
			int c;
			return int.TryParse(code, out c) ? c : -1;
		}
	}

	/// <summary>
	/// A transfer was cancelled.
	/// </summary>
	[Serializable]
	public class FTPTransferCancelledException : FTPException
	{
		private long bytesTransferred;

		public FTPTransferCancelledException(string msg, long bytesTransferred) : base(msg)
		{
			this.bytesTransferred = bytesTransferred;
		}

		public long BytesTransferred
		{
			get { return bytesTransferred; }
		}
	}

	/// <summary>
	/// Base of the event arguments of the file transfer clients.
	/// </summary>
	public class FTPEventArgs : EventArgs
	{
	}

	/// <summary>
	/// A command sent or a reply received.
	/// </summary>
	public class FTPMessageEventArgs : FTPEventArgs
	{
		private string message;

		public FTPMessageEventArgs(string message)
		{
			this.message = message;
		}

		public string Message
		{
			get { return message; }
		}
	}

	public delegate void FTPMessageHandler(object sender, FTPMessageEventArgs e);

	/// <summary>
	/// The start, end or cancellation of a transfer.
	/// </summary>
	public class TransferEventArgs : FTPEventArgs
	{
		private string localFilePath;
		private Stream localStream;
		private string remoteFilename;
		private TransferDirection direction;
		private FTPTransferType transferType;

		public TransferEventArgs(string localFilePath, string remoteFilename, TransferDirection direction, FTPTransferType transferType)
		{
			this.localFilePath = localFilePath;
			this.remoteFilename = remoteFilename;
			this.direction = direction;
			this.transferType = transferType;
		}

		public TransferEventArgs(Stream localStream, string remoteFilename, TransferDirection direction, FTPTransferType transferType)
		{
			this.localStream = localStream;
			this.remoteFilename = remoteFilename;
			this.direction = direction;
			this.transferType = transferType;
		}

		/// <summary>
		/// Local file path, or null when the transfer is from or to a stream.
		/// </summary>
		public string LocalFilePath
		{
			get { return localFilePath; }
		}

		public Stream LocalStream
		{
			get { return localStream; }
		}

		public string RemoteFilename
		{
			get { return remoteFilename; }
		}

		public TransferDirection Direction
		{
			get { return direction; }
		}

		public FTPTransferType TransferType
		{
			get { return transferType; }
		}
	}

	public delegate void TransferHandler(object sender, TransferEventArgs e);

	/// <summary>
	/// Progress of a transfer.
	/// </summary>
	public class BytesTransferredEventArgs : FTPEventArgs
	{
		private string remoteFile;
		private long byteCount;
		private long resumeOffset;

		public BytesTransferredEventArgs(string remoteFile, long byteCount, long resumeOffset)
		{
			this.remoteFile = remoteFile;
			this.byteCount = byteCount;
			this.resumeOffset = resumeOffset;
		}

		public string RemoteFile
		{
			get { return remoteFile; }
		}

		public long ByteCount
		{
			get { return byteCount; }
		}

		public long ResumeOffset
		{
			get { return resumeOffset; }
		}
	}

	public delegate void BytesTransferredHandler(object sender, BytesTransferredEventArgs e);

	/// <summary>
	/// Asks the application whether the server (its certificate or SSH host key) is trusted.
	/// Set IsValid to accept it.
	/// </summary>
	public class ServerValidationEventArgs : FTPEventArgs
	{
		public ServerValidationEventArgs()
		{
		}

		public PublicKey SSHPublicKey { get; set; }

		public System.Security.Cryptography.X509Certificates.X509Certificate2 ServerCertificate { get; set; }

		public System.Net.Security.SslPolicyErrors SslPolicyErrors { get; set; }

		public bool IsValid { get; set; }
	}

	public delegate void ServerValidationHandler(object sender, ServerValidationEventArgs e);

	/// <summary>
	/// A file or directory in a server listing.
	/// </summary>
	public class FTPFile
	{
		public FTPFile(string raw, string name, long size, bool isDir, DateTime lastModified)
		{
			Raw = raw;
			Name = name;
			Size = size;
			Dir = isDir;
			LastModified = lastModified;
		}

		public string Raw { get; private set; }
		public string Name { get; set; }
		public string Path { get; set; }
		public long Size { get; set; }
		public bool Dir { get; set; }
		public bool IsLink { get; set; }
		public string LinkedName { get; set; }
		public DateTime LastModified { get; set; }
		public string Owner { get; set; }
		public string Group { get; set; }

		/// <summary>
		/// Unix permission string such as "rwxr-xr-x", or null.
		/// </summary>
		public string Permissions { get; set; }

		public override string ToString()
		{
			return Raw ?? Name;
		}
	}

	/// <summary>
	/// A file transfer client (FTP, FTPS, SFTP, SCP or HTTP) behind a connection.
	/// </summary>
	public interface IFileTransferClient
	{
		string RemoteHost { get; set; }
		int ControlPort { get; set; }
		int Timeout { get; set; }
		bool IsConnected { get; }
		string[] WelcomeMessage { get; }
		FTPTransferType TransferType { get; set; }
		bool DeleteOnFailure { get; set; }
		bool CloseStreamsAfterTransfer { get; set; }
		int TransferBufferSize { get; set; }
		long TransferNotifyInterval { get; set; }
		bool TransferNotifyListings { get; set; }
		int MaxTransferRate { get; set; }
		int TCPBufferSize { get; set; }

		void Connect();
		void Quit();
		void QuitImmediately();
		string Pwd();
		void ChDir(string dir);
		void CdUp();
		string[] Dir(string dirname);
		FTPFile[] DirDetails(string dirname);
		void Get(string localPath, string remoteFile);
		void Get(Stream destStream, string remoteFile);
		void Put(string localPath, string remoteFile);
		long Put(Stream srcStream, string remoteFile);
		void Delete(string remoteFile);
		void Rename(string from, string to);
		void MkDir(string dir);
		void RmDir(string dir);
		long Size(string remoteFile);
		bool Exists(string remoteFile);
		DateTime ModTime(string remoteFile);
		void CancelTransfer();

		event FTPMessageHandler CommandSent;
		event FTPMessageHandler ReplyReceived;
		event BytesTransferredHandler BytesTransferred;
	}

	/// <summary>
	/// A file transfer client with proxy, logging and server validation settings.
	/// </summary>
	public interface IExFileTransferClient : IFileTransferClient
	{
		EnterpriseDT.Util.Socks.SocksContext SocksContext { get; set; }
		EnterpriseDT.Net.Proxy.ProxySettings ProxySettings { get; set; }
		EnterpriseDT.Util.Debug.ILogTag LogTag { get; set; }
		SecureFTPServerValidationType ServerValidation { get; set; }

		event ServerValidationHandler ValidatingServer;
	}
}
