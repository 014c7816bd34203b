namespace EnterpriseDT.Net.Ftp.Http
{
	using System;
	using System.IO;
	using EnterpriseDT.Net.Proxy;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Util.Socks;

	/// <summary>
	/// HTTP(S) client behind a connection whose Protocol is HTTP. It keeps the connection
	/// settings; the transfers themselves are not part of this build.
	/// </summary>
	public class HTTPClient : IExFileTransferClient
	{
		private string remoteHost;
		private int controlPort = 80;
		private int timeout = FTPClient.DEFAULT_TIMEOUT;
		private int tcpBufferSize = -1;
		private FTPTransferType transferType = FTPTransferType.BINARY;
		private bool deleteOnFailure = true;
		private bool closeStreamsAfterTransfer = true;
		private int transferBufferSize = FTPClient.DEFAULT_BUFFER_SIZE;
		private long transferNotifyInterval = 4096;
		private bool transferNotifyListings;
		private int maxTransferRate = -1;
		private SocksContext socksContext;
		private ProxySettings proxySettings = new ProxySettings();
		private ILogTag logTag = new LogTag("HTTPClient");
		private SecureFTPServerValidationType serverValidation = SecureFTPServerValidationType.Automatic;

		public event FTPMessageHandler CommandSent;
		public event FTPMessageHandler ReplyReceived;
		public event BytesTransferredHandler BytesTransferred;
		public event ServerValidationHandler ValidatingServer;

		public string RemoteHost { get { return remoteHost; } set { remoteHost = value; } }
		public int ControlPort { get { return controlPort; } set { controlPort = value; } }
		public int Timeout { get { return timeout; } set { timeout = value; } }
		public int TCPBufferSize { get { return tcpBufferSize; } set { tcpBufferSize = value; } }
		public FTPTransferType TransferType { get { return transferType; } set { transferType = value; } }
		public bool DeleteOnFailure { get { return deleteOnFailure; } set { deleteOnFailure = value; } }
		public bool CloseStreamsAfterTransfer { get { return closeStreamsAfterTransfer; } set { closeStreamsAfterTransfer = value; } }
		public int TransferBufferSize { get { return transferBufferSize; } set { transferBufferSize = value; } }
		public long TransferNotifyInterval { get { return transferNotifyInterval; } set { transferNotifyInterval = value; } }
		public bool TransferNotifyListings { get { return transferNotifyListings; } set { transferNotifyListings = value; } }
		public int MaxTransferRate { get { return maxTransferRate; } set { maxTransferRate = value; } }
		public SocksContext SocksContext { get { return socksContext; } set { socksContext = value; } }
		public ProxySettings ProxySettings { get { return proxySettings; } set { proxySettings = value; } }
		public ILogTag LogTag { get { return logTag; } set { logTag = value; } }
		public SecureFTPServerValidationType ServerValidation { get { return serverValidation; } set { serverValidation = value; } }

		/// <summary>
		/// HTTP has no session, so the client is never connected between requests.
		/// </summary>
		public bool IsConnected
		{
			get { return false; }
		}

		public string[] WelcomeMessage
		{
			get { return null; }
		}

		public void Connect() { throw new NotImplementedException("issue 4"); }
		public void Quit() { throw new NotImplementedException("issue 4"); }
		public void QuitImmediately() { throw new NotImplementedException("issue 4"); }
		public string Pwd() { throw new NotImplementedException("issue 4"); }
		public void ChDir(string dir) { throw new NotImplementedException("issue 4"); }
		public void CdUp() { throw new NotImplementedException("issue 4"); }
		public string[] Dir(string dirname) { throw new NotImplementedException("issue 4"); }
		public FTPFile[] DirDetails(string dirname) { throw new NotImplementedException("issue 4"); }
		public void Get(string localPath, string remoteFile) { throw new NotImplementedException("issue 4"); }
		public void Get(Stream destStream, string remoteFile) { throw new NotImplementedException("issue 4"); }
		public void Put(string localPath, string remoteFile) { throw new NotImplementedException("issue 4"); }
		public long Put(Stream srcStream, string remoteFile) { throw new NotImplementedException("issue 4"); }
		public void Delete(string remoteFile) { throw new NotImplementedException("issue 4"); }
		public void Rename(string from, string to) { throw new NotImplementedException("issue 4"); }
		public void MkDir(string dir) { throw new NotImplementedException("issue 4"); }
		public void RmDir(string dir) { throw new NotImplementedException("issue 4"); }
		public long Size(string remoteFile) { throw new NotImplementedException("issue 4"); }
		public bool Exists(string remoteFile) { throw new NotImplementedException("issue 4"); }
		public DateTime ModTime(string remoteFile) { throw new NotImplementedException("issue 4"); }
		public void CancelTransfer() { throw new NotImplementedException("issue 4"); }
	}
}
