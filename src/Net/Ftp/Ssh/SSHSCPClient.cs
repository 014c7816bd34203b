using System;
using System.Text;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Proxy;
using EnterpriseDT.Net.Ssh.SSHC;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Socks;
using EnterpriseDT.Net.Ssh;

namespace EnterpriseDT.Net.Ftp.Ssh
{
	/// <summary>
	/// SSHSCPClient is an implementation of a simple SCP client. It also
	/// supports connecting through SOCKS and proxy servers.
	/// </summary>
	public class SSHSCPClient : IExFileTransferClient, IFileTransferClient
	{
		// Logger
		static EnterpriseDT.Util.Debug.Logger log = EnterpriseDT.Util.Debug.Logger.GetLogger("SSHSCPClient");
		/// <summary>
		/// The log tag.
		/// </summary>
		protected ILogTag logTag = new LogTag("SSHSCPClient");

		/// <summary>
		/// The default monitor interval in bytes.
		/// Related to the property:
		/// <see cref="EnterpriseDT.Net.Ftp.Ssh.SSHSCPClient.TransferNotifyInterval"/>
		/// </summary>
		protected const int DEFAULT_MONITOR_INTERVAL = 4096;
		/// <summary>
		/// The default timeout for the client.
		/// Related to the property:
		/// <see cref="EnterpriseDT.Net.Ftp.Ssh.SSHSCPClient.Timeout"/>
		/// </summary>
		protected const  int DEFAULT_TIMEOUT = 120000;	// 2 Minutes
		/// <summary>
		/// The default buffer size for transfers.
		/// Related to the property:
		/// <see cref="EnterpriseDT.Net.Ftp.Ssh.SSHSCPClient.TransferBufferSize"/>
		/// </summary>
		protected const int DEFAULT_BUFFER_SIZE = 32700;

		/// <summary>
		/// The server specific considerations.
		/// Related to the property:
		/// <see cref="EnterpriseDT.Net.Ftp.Ssh.SSHSCPClient.ServerCompatibility"/>
		/// </summary>
		protected SecureFTPCompatibilityFlags compatFlags;

		/// <summary>
		/// Used to connect to an SSH server, authenticate, create a connection to 
		/// either a file to access or a new session to process a command.
		/// </summary>
		internal SecureShellClient sshClient;

		/// <summary>
		/// Used to validate a server.
		/// </summary>
		internal ServerValidator serverValidator;

		/// <summary>
		/// Used to maintain state information about an interactive authentication 
		/// prompt and to conduct an interactive authentication against a server.
		/// </summary>
		internal KbIntHandler kbiHandler;

		/// <summary>
		/// The amount of time in milliseconds after which an unsuccessful
		/// operation will be terminated automatically.
		/// Related to the property:
		/// <see cref="EnterpriseDT.Net.Ftp.Ssh.SSHSCPClient.Timeout"/>
		/// </summary>
		protected int timeout;
		/// <summary>
		/// The system-dependent send and receive TCP buffer size used for data socket.
		/// Related to the property:
		/// <see cref="EnterpriseDT.Net.Ftp.Ssh.SSHSCPClient.TCPBufferSize"/>
		/// </summary>
		protected int tcpBufferSize;

		/// <summary>
		/// The default port on which to connect to the server's control service.
		/// Related to the property:
		/// <see cref="EnterpriseDT.Net.Ftp.Ssh.SSHSCPClient.ControlPort"/>
		/// </summary>
		internal static int defaultControlPort = 22;

		// Related to the property ControlPort
		protected int controlPort;
		// Related to the property RemoteHost
		protected string remoteHost;
		// Related to the property ServerValidation
		protected SecureFTPServerValidationType serverValidation;
		// Related to the property KBIPrompts
		protected SSHAuthPrompt [] prompts;
		// Related to the property KnownHosts
		protected KnownHostsManager knownHostsManager;
		// Related to the property PreferredCompressionAlgorithms
		protected EnterpriseDT.Net.Ssh.SSHCompressionAlgorithm compressionAlg;

		// The IP address of the remote host
		protected string remoteIPAddress;
		// Current remote working directory
		protected string cwd;
		// Flag to allow cancelling a transfer
		protected bool cancelTransfer;
		// Flag to determine whether a transfer should resume or not (defaulted to false)
		protected bool resume;
		// Flag to determine whether a failed file should be deleted or not (defaulted to true)
		protected bool deleteOnFailure;
		// Flag to determine rate of notification during transfers
		protected long monitorInterval;	// Defaulted to 4096 bytes
		// Controls whether BytesTransferred events are triggered during dir listings
		protected bool transferNotifyListings;
		// Present file-transfer type (default = BINARY)
		protected FTPTransferType transferType;
		// Buffer size used for transferring data
		protected int transferBufferSize;
		// Controls whether or not streams are closed after transfering completes (default = true)
		protected bool closeStreamsAfterTransfer; 
		// The socks settings
		protected internal SocksContext socks;
		// Proxy server settings
		protected internal ProxySettings _proxySettings;
		// Controls whether detection of block mode is attempted
		protected bool detectTransferMode;
		// Controls the bandwidth
		protected BandwidthThrottler throttler = null;
		// Used to hold last file name transferred
		protected string lastFileTransferred;
		// Used to hold the last # of bytes transferred
		protected long lastBytesTransferred;
		// Socket used to communicate with server.
		protected StandardSocket socket = null;

		#region Event Handlers
		/// <summary>
		/// Event raised when a server's key is being validated.
		/// </summary>
		private ServerValidationHandler validatingServer;

		/// <summary>
		/// Event raised when a transfer starts.
		/// </summary>
		private TransferHandler transferStartedEx;
		/// <summary>
		/// Event raised when a transfer completes.
		/// </summary>
		private TransferHandler transferCompleteEx;
		/// <summary>
		/// Event raised when a transfer is cancelled.
		/// </summary>
		private TransferHandler transferCancelled;
		/// <summary>
		/// Event raised when bytes are transferred.
		/// </summary>
		private BytesTransferredHandler bytesTransferred;

		/// <summary>
		/// Event raised when a file transfer command has been sent to the server.
		/// </summary>
		private FTPMessageHandler commandSent;
		/// <summary>
		/// Event raised when a file transfer reply is received from the server.
		/// </summary>
		private FTPMessageHandler replyReceived;

		
		/// <summary>
		/// Event raised when a remote key is being validated.
		/// </summary>
		public event ServerValidationHandler ValidatingServer
		{
			add
			{
				// Lock-free add: the new delegate list is built and swapped in only if the field
				// still holds the list that was read. Otherwise the loop retries, so concurrent
				// subscribers are not lost.
				ServerValidationHandler inv = this.validatingServer;
				ServerValidationHandler newInv;
				do
				{
					newInv = inv;
					ServerValidationHandler combinedInv = (ServerValidationHandler)System.Delegate.Combine(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.validatingServer, combinedInv, newInv);
				}
				while (inv != newInv);
			}
			remove
			{
				// The same compare-and-swap retry loop as add, applied to Delegate.Remove.
				ServerValidationHandler inv = this.validatingServer;
				ServerValidationHandler newInv;
				do
				{
					newInv = inv;
					ServerValidationHandler combinedInv = (ServerValidationHandler)System.Delegate.Remove(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.validatingServer, combinedInv, newInv);
				}
				while (inv != newInv);
			}
		}

		/// <summary>
		/// Event raised when a transfer starts.
		/// </summary>
		public event TransferHandler TransferStartedEx
		{
			add
			{
				TransferHandler inv = this.transferStartedEx;
				TransferHandler newInv;
				do
				{
					newInv = inv;
					TransferHandler combinedInv = (TransferHandler)System.Delegate.Combine(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.transferStartedEx, combinedInv, newInv);
				}
				while (inv != newInv);
			}
			remove
			{
				TransferHandler inv = this.transferStartedEx;
				TransferHandler newInv;
				do
				{
					newInv = inv;
					TransferHandler combinedInv = (TransferHandler)System.Delegate.Remove(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.transferStartedEx, combinedInv, newInv);
				}
				while (inv != newInv);
			}
		}
		/// <summary>
		/// Event raised when a transfer completes.
		/// </summary>
		public event TransferHandler TransferCompleteEx
		{
			add
			{
				TransferHandler inv = this.transferCompleteEx;
				TransferHandler newInv;
				do
				{
					newInv = inv;
					TransferHandler combinedInv = (TransferHandler)System.Delegate.Combine(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.transferCompleteEx, combinedInv, newInv);
				}
				while (inv != newInv);
			}
			remove
			{
				TransferHandler inv = this.transferCompleteEx;
				TransferHandler newInv;
				do
				{
					newInv = inv;
					TransferHandler combinedInv = (TransferHandler)System.Delegate.Remove(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.transferCompleteEx, combinedInv, newInv);
				}
				while (inv != newInv);
			}
		}
		/// <summary>
		/// Event raised when a transfer is cancelled.
		/// </summary>
		public event TransferHandler TransferCancelled
		{
			add
			{
				TransferHandler inv = this.transferCancelled;
				TransferHandler newInv;
				do
				{
					newInv = inv;
					TransferHandler combinedInv = (TransferHandler)System.Delegate.Combine(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.transferCancelled, combinedInv, newInv);
				}
				while (inv != newInv);
			}
			remove
			{
				TransferHandler inv = this.transferCancelled;
				TransferHandler newInv;
				do
				{
					newInv = inv;
					TransferHandler combinedInv = (TransferHandler)System.Delegate.Remove(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.transferCancelled, combinedInv, newInv);
				}
				while (inv != newInv);
			}
		}
		/// <summary>
		/// Event raised when a bytes are transferred.
		/// </summary>
		public event BytesTransferredHandler BytesTransferred
		{
			add
			{
				BytesTransferredHandler inv = this.bytesTransferred;
				BytesTransferredHandler newInv;
				do
				{
					newInv = inv;
					BytesTransferredHandler combinedInv = (BytesTransferredHandler)System.Delegate.Combine(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.bytesTransferred, combinedInv, newInv);
				}
				while (inv != newInv);
			}
			remove
			{
				BytesTransferredHandler inv = this.bytesTransferred;
				BytesTransferredHandler newInv;
				do
				{
					newInv = inv;
					BytesTransferredHandler combinedInv = (BytesTransferredHandler)System.Delegate.Remove(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.bytesTransferred, combinedInv, newInv);
				}
				while (inv != newInv);
			}
		}
		/// <summary>
		/// Event raised when a file transfer command has been sent to the server.
		/// </summary>
		public event FTPMessageHandler CommandSent
		{
			add
			{
				FTPMessageHandler inv = this.commandSent;
				FTPMessageHandler newInv;
				do
				{
					newInv = inv;
					FTPMessageHandler combinedInv = (FTPMessageHandler)System.Delegate.Combine(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.commandSent, combinedInv, newInv);
				}
				while (inv != newInv);
			}
			remove
			{
				FTPMessageHandler inv = this.commandSent;
				FTPMessageHandler newInv;
				do
				{
					newInv = inv;
					FTPMessageHandler combinedInv = (FTPMessageHandler)System.Delegate.Remove(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.commandSent, combinedInv, newInv);
				}
				while (inv != newInv);
			}
		}
		/// <summary>
		/// Event raised when a file transfer reply is received from the server.
		/// </summary>
		public event FTPMessageHandler ReplyReceived
		{
			add
			{
				FTPMessageHandler inv = this.replyReceived;
				FTPMessageHandler newInv;
				do
				{
					newInv = inv;
					FTPMessageHandler combinedInv = (FTPMessageHandler)System.Delegate.Combine(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.replyReceived, combinedInv, newInv);
				}
				while (inv != newInv);
			}
			remove
			{
				FTPMessageHandler inv = this.replyReceived;
				FTPMessageHandler newInv;
				do
				{
					newInv = inv;
					FTPMessageHandler combinedInv = (FTPMessageHandler)System.Delegate.Remove(newInv, value);
					inv = System.Threading.Interlocked.CompareExchange(ref this.replyReceived, combinedInv, newInv);
				}
				while (inv != newInv);
			}
		}
		#endregion

		#region Event Raisers

		/// <summary>
		/// Raises a start of transfer event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnTransferStartedEx(TransferEventArgs e)
		{
			{
				if (transferStartedEx != null)
					transferStartedEx(this, e);
			}
		}
		/// <summary>
		/// Raises a transfer complete event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnTransferCompleteEx(TransferEventArgs e)
		{
			{
				if (transferCompleteEx != null)
					transferCompleteEx(this, e);
			}
		}
		/// <summary>
		/// Raises a transfer cancelled event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnTransferCancelled(TransferEventArgs e)
		{
			{
				if (transferCancelled != null)
					transferCancelled(this, e);
			}
		}

		/// <summary>
		/// Raises a bytes transferred event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnBytesTransferred(BytesTransferredEventArgs e)
		{
			{
				if (bytesTransferred != null)
					bytesTransferred(this, e);
			}
		}



		/// <summary>
		/// Raises a command sent event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnCommandSent(FTPMessageEventArgs e)
		{
			{
				if (commandSent != null)
					commandSent(this, e);
			}
		}
		/// <summary>
		/// Raises a reply received event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnReplyReceived(FTPMessageEventArgs e)
		{
			{
				if (replyReceived != null)
					replyReceived(this, e);
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Controls whether or not a file is deleted when a failure occurs while
		/// it is transferred. By default it is true.
		/// </summary>
		[
		System.ComponentModel.DefaultValueAttribute(true), 
		System.ComponentModel.CategoryAttribute("Transfer"), 
		System.ComponentModel.DescriptionAttribute("Controls whether or not a file is deleted when a failure occurs while it is transferred.")
		]
		public bool DeleteOnFailure
		{
			get { return deleteOnFailure; }
			set { deleteOnFailure = value; }
		}

		/// <summary>
		/// Controls whether or not streams are closed after a transfer has completed. 
		/// Default is true.
		/// </summary>
		[
		System.ComponentModel.DefaultValueAttribute(true), 
		System.ComponentModel.CategoryAttribute("Transfer"), 
		System.ComponentModel.DescriptionAttribute("Controls whether or not streams are closed after a transfer has completed"),
		]
		public bool CloseStreamsAfterTransfer
		{
			get { return closeStreamsAfterTransfer; }
			set { closeStreamsAfterTransfer = value; }
		}
		/// <summary>
		/// The amount of time in milliseconds after which an unsuccessful
		/// operation will be terminated automatically. The default is 120000 
		/// (2 minutes).
		/// </summary>
		public virtual int Timeout
		{
			get { return timeout;}
			set 
			{ 
				// The validator keeps its own copy of the timeout, so both are updated together.
				timeout = value; 
				serverValidator.Timeout = value; 
			}
		}
		/// <summary>
		/// The system-dependent send and receive TCP buffer size used for all data sockets. 
		/// </summary>
		[
		System.ComponentModel.DefaultValueAttribute(-1), 
		]
		public virtual int TCPBufferSize 
		{
			get { return tcpBufferSize; }
			set { tcpBufferSize = value; }
		}

		/// <summary>
		///  true to retry failed authentications (to accommodate users who mistype a 
		///  password, etc.), or false to immediately give up after losing a password guess.
		///  </summary>
		public bool RetryAuth
		{
			get { return serverValidator.GetRetryAuth();}
			set { serverValidator.SetRetryAuth(value); }
		}
		/// <summary>
		///  Showing hidden files is not supported; always false.
		///  </summary>
		public bool ShowHiddenFiles
		{
			get { return false; }
			set { throw new System.NotSupportedException("This operation is not currently supported."); }
		}


		/// <summary>
		/// Retrieves an array of strings containing the welcome message sent by 
		/// the server. Null if no welcome message was received.
		/// </summary>
		public string [] WelcomeMessage 
		{
			// The message is split on '\n' only, so any '\r' stays at the end of each line.
			get { var x = ((SSHConnectionBase)sshClient).GetWelcomeMessage(); return x==null ? null : x.Split('\n'); }
		}

		/// <summary>
		/// The number of bytes that have been transferred in the last file transfer. 
		/// Either uploaded or downloaded.
		/// </summary>
		public long LastBytesTransferred
		{
			get {return lastBytesTransferred;}
		}

		/// <summary>
		/// The full path of the last file/directory to be up/download from a server.
		/// </summary>
		public string LastFileTransferred
		{
			get {return lastFileTransferred;}
		}

		/// <summary>
		/// Returns <code>true</code> if the client is connected to the host, 
		/// <code>false</code> otherwise.
		/// </summary>
		public virtual bool IsConnected
		{
			get { return sshClient != null && !sshClient.IsClosed(); }
		}

		/// <summary>
		/// Tests whether a connection is still alive or not.
		/// </summary>
		/// <returns><code>true</code> if connection is alive, 
		/// <code>false</code> otherwise.</returns>
		public virtual bool TestConnection()
		{
			return IsConnected;
		}

		#endregion

		#region IFileTransferClient properties

		/// <summary>
		/// The type of file transfer to use. 
		/// </summary>
		[
		System.ComponentModel.DescriptionAttribute("The type of file transfer to use, i.e. BINARY or ASCII."),
		System.ComponentModel.CategoryAttribute("Transfer"),
		System.ComponentModel.DefaultValueAttribute(FTPTransferType.BINARY)
		]
		public virtual FTPTransferType TransferType
		{
			get { return transferType;}
			set 
			{ 
				// SCP copies bytes as they are, so only BINARY is accepted.
				if(value != FTPTransferType.BINARY)
					throw new System.NotSupportedException("ASCII transfers are not supported in SCP.");

				transferType = value;
				log.Debug("Set transfer type = " + value.ToString());
			}
		}

		/// <summary>
		/// The amount of data that should be transferred in one chunk. This is
		/// important in transfer monitoring, for example, since it determines
		/// how often monitoring events are triggered. The default is 32700 bytes.
		/// </summary>
		[
		System.ComponentModel.CategoryAttribute("Transfer"),
		System.ComponentModel.DefaultValueAttribute(DEFAULT_BUFFER_SIZE),
		System.ComponentModel.DescriptionAttribute("The size of the transfer buffer used, i.e. the size of each chunk")
		]
		public int TransferBufferSize
		{
			get { return transferBufferSize; }
			set 
			{ 
				if(value <= 0)
					throw new System.ArgumentException("TransferBufferSize must be greater than 0.");

				transferBufferSize = value; 
			}
		}

		/// <summary>
		/// The frequency with which <code>BytesTransferred</code> events are
		/// fired, in bytes.  By default <code>BytesTransferred</code> events
		/// are fired after each 4096 bytes are transferred.
		/// </summary>
		[
		System.ComponentModel.CategoryAttribute("Transfer"),
		System.ComponentModel.DefaultValueAttribute(DEFAULT_MONITOR_INTERVAL),
		System.ComponentModel.DescriptionAttribute("The frequency of transfer notifications in bytes")
		]
		public long TransferNotifyInterval
		{
			get { return monitorInterval; }
			set 
			{ 
				if(value <= 0)
					throw new System.ArgumentException("TransferNotifyInterval must be greater than 0.");

				monitorInterval = value; 
			}
		}

		/// <summary>
		/// Should the <code>BytesTransferred</code> events be triggered during
		/// directory listings, in addition to actual file transfers?
		/// </summary>
		[
		System.ComponentModel.DefaultValueAttribute(true), 
		System.ComponentModel.CategoryAttribute("Transfer"), 
		System.ComponentModel.DescriptionAttribute("Controls if BytesTransferred is triggered during directory listings.")
		]
		public bool TransferNotifyListings
		{
			get { return transferNotifyListings; }
			set { transferNotifyListings = value; }
		}

		/// <summary>
		/// Maximum transfer rate to use when interacting with the server in bytes/sec.
		/// Defaults to -1, which means no maximum rate. A value of zero or less
		/// removes any limit.
		/// </summary>
		[
		System.ComponentModel.DefaultValueAttribute(-1), 
		System.ComponentModel.DescriptionAttribute("Controls maximum transfer rate in bytes/sec."),
		System.ComponentModel.CategoryAttribute("Transfer")
		]
		public int MaxTransferRate
		{
			get
			{
				// Returns -1 when no limit is set.
				return throttler == null ? -1 : throttler.Threshold;
			}
			set
			{
				// Zero or a negative value removes the throttler entirely.
				if (value <= 0)
				{
					throttler = null;
					log.Debug("No limit now set on transfers");
				}
				else
				{
					log.Debug("Setting transfer limit of {0} bytes/sec", value);
					if (throttler == null)
						throttler = new BandwidthThrottler(value);
					else
						throttler.Threshold = value;
				}
			}
		}
		#endregion

		#region SSHSCPClient properties

		/// <summary>
		/// The settings used to connect through a SOCKs server.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Obsolete("Use ProxySettings")]
		public SocksContext SocksContext
		{
			get { return this.socks; }
			set
			{
				CheckConnection(false);
				this.socks = value;
			}

		}

		/// <summary>
		/// The settings used to connect through a proxy server.
		/// </summary>
		public ProxySettings ProxySettings
		{
			get { return _proxySettings; }
			set
			{
				CheckConnection(false);
				_proxySettings = value;
			}
		}

		/// <summary>
		/// Server specific considerations.
		/// </summary>
		public SecureFTPCompatibilityFlags ServerCompatibility
		{
			get { return compatFlags;}
			set
			{
				CheckConnection(false);
				compatFlags = value;
			}
		}
		/// <summary>
		/// The type of authentication being used.
		/// </summary>
		[
		System.ComponentModel.DescriptionAttribute("Current authentication type being used"),
		System.ComponentModel.CategoryAttribute("Authentication")
		]
		public EnterpriseDT.Net.Ssh.AuthenticationType AuthenticationMethod
		{
			get
			{
				return serverValidator.GetAuthenticationType();
			}
			set
			{
				serverValidator.SetAuthenticationType(value);
			}
		}
		/// <summary>
		/// The list of prompts to use for keyboard interactive authentication.
		/// </summary>
		[
		System.ComponentModel.DefaultValueAttribute(null), 
		System.ComponentModel.DescriptionAttribute("List of prompts used for keyboard interactive authentication"),
		System.ComponentModel.CategoryAttribute("Authentication")
		]
		public virtual SSHAuthPrompt [] KBIPrompts
		{
			get
			{
				return prompts;
			}
			set
			{
				prompts = value;
				kbiHandler.SetPrompts(value);
			}
		}
		/// <summary>
		/// The algorithm to be used for server authentication via public key.
		/// </summary>
		[
		System.ComponentModel.DescriptionAttribute("Preferred algorithms to use for server authentication via public key"),
		System.ComponentModel.CategoryAttribute("Authentication")
		]
		public EnterpriseDT.Net.Ssh.SSHPublicKeyAlgorithm PreferredHostKeyAlgorithms
		{
			get
			{
				return EnterpriseDT.Net.Ssh.SSHPublicKeyAlgorithmHelper.ConvertHelperToMethod(serverValidator.GetHostKeyAlgorithms());
			}
			set
			{
				CheckConnection(false);
				serverValidator.SetHostKeyAlgorithms(EnterpriseDT.Net.Ssh.SSHPublicKeyAlgorithmHelper.ConvertMethodToHelper(value));
			}
		}
		/// <summary>
		/// The algorithm to be used for data compression.
		/// </summary>
		[
		System.ComponentModel.DescriptionAttribute("Preferred algorithms to use for data compression"),
		System.ComponentModel.CategoryAttribute("Transfer")
		]
		public EnterpriseDT.Net.Ssh.SSHCompressionAlgorithm PreferredCompressionAlgorithms
		{
			get
			{
				return compressionAlg;
			}
			set
			{
				CheckConnection(false);
				this.compressionAlg = value;
				serverValidator.SetCompressionAlgorithms(EnterpriseDT.Net.Ssh.SSHCompressionAlgorithmHelper.ConvertMethodToHelper(value));
			}
		}
		/// <summary>
		/// The algorithm to be used for message authentication code.
		/// </summary>
		[
		System.ComponentModel.CategoryAttribute("Transfer"), 
		System.ComponentModel.DescriptionAttribute("Preferred MAC algorithms to use")
		]
		public EnterpriseDT.Net.Ssh.SSHMACAlgorithm PreferredMACAlgorithms
		{
			get
			{
				return EnterpriseDT.Net.Ssh.SSHMACAlgorithmHelper.ConvertHelperToMethod(
					serverValidator.GetMACAlgorithms());
			}
			set
			{
				CheckConnection(false);
				serverValidator.SetMACAlgorithms(EnterpriseDT.Net.Ssh.SSHMACAlgorithmHelper.ConvertMethodToHelper(value));
			}
		}
		/// <summary>
		/// The algorithm to be used for encryption.
		/// </summary>
		[
		System.ComponentModel.DescriptionAttribute("Preferred algorithms to use for encryption"),
		System.ComponentModel.CategoryAttribute("Authentication")
		]
		public EnterpriseDT.Net.Ssh.SSHCipherAlgorithm PreferredCipherAlgorithms
		{
			get
			{
				return EnterpriseDT.Net.Ssh.SSHCipherAlgorithmHelper.ConvertHelperToMethod(
					serverValidator.GetCipherAlgorithms());
			}
			set
			{
				CheckConnection(false);
				serverValidator.SetCipherAlgorithms(EnterpriseDT.Net.Ssh.SSHCipherAlgorithmHelper.ConvertMethodToHelper(value));
			}
		}
		/// <summary>
		/// The algorithm to be used for key exchange.
		/// </summary>
		[
		System.ComponentModel.DescriptionAttribute("Preferred key exchange methods to use"),
		System.ComponentModel.CategoryAttribute("Authentication")
		]
		public EnterpriseDT.Net.Ssh.SSHKeyExchangeMethod PreferredKeyExchangeMethods
		{
			get
			{
				return EnterpriseDT.Net.Ssh.SSHKeyExchangeMethodHelper.ConvertHelperToMethod(
					serverValidator.GetKeyExchangeMethods());
			}
			set
			{
				CheckConnection(false);
				serverValidator.SetKeyExchangeMethods(EnterpriseDT.Net.Ssh.SSHKeyExchangeMethodHelper.ConvertMethodToHelper(value));
			}
		}
		/// <summary>
		/// The private key file to use to authenticate with the SSH server.
		/// Leave this set to null and use <see cref="ClientPrivateKeyBytes"/> to authenticate using an in-memory 
		/// private key file.
		/// </summary>
		[
		System.ComponentModel.DefaultValueAttribute(null), 
		System.ComponentModel.DescriptionAttribute("Path of the private key file used to authenticate the client"),
		System.ComponentModel.CategoryAttribute("Authentication")
		]
		public string ClientPrivateKeyFile
		{
			get
			{
				return serverValidator.GetPrivateKeyFile();
			}
			set
			{
				CheckConnection(false);
				serverValidator.SetPrivateKeyFile(value);
			}
		}

		/// <summary>
		/// The private key file to use to authenticate with the SSH server, supplied as a byte array.
		/// Leave this set to null and use <see cref="ClientPrivateKeyFile"/> to authenticate using an on-disk 
		/// private key file.
		/// </summary>
		[
		System.ComponentModel.CategoryAttribute("Authentication"), 
		System.ComponentModel.DescriptionAttribute("Byte array containing the private key used to authenticate the client"),
		System.ComponentModel.DefaultValueAttribute(null)
		]
		public byte[] ClientPrivateKeyBytes
		{
			get
			{
				return serverValidator.GetPrivateKeyBytes();
			}
			set
			{
				CheckConnection(false);
				serverValidator.SetPrivateKeyBytes(value);
			}
		}

		/// <summary>
		/// Controls the way in which remote servers are validated by the client.
		/// </summary>
		[
		System.ComponentModel.DefaultValueAttribute(SecureFTPServerValidationType.None), 
		System.ComponentModel.CategoryAttribute("Authentication"), 
		System.ComponentModel.DescriptionAttribute("Controls the way in which remote servers are validated.")
		]
		public SecureFTPServerValidationType ServerValidation
		{
			get { return this.serverValidation; }
			set
			{
				CheckConnection(false);
				this.serverValidation = value;
			}
		}
		/// <summary>
		/// Manager of the list of known hosts used to authenticate the server.
		/// </summary>
		[
		System.ComponentModel.CategoryAttribute("Authentication"),
		System.ComponentModel.DescriptionAttribute("Manager of the list of known hosts used to authenticate the server")
		]
		public KnownHostsManager KnownHosts
		{
			get { return this.knownHostsManager; }
			set { knownHostsManager = value; }
		}
		/// <summary>
		/// Supplies the user name used to authenticate with the server when
		/// performing public key, password, or keyboard-interactive authentication 
		/// methods.
		/// </summary>
		[
		System.ComponentModel.CategoryAttribute("Authentication"),
		System.ComponentModel.DescriptionAttribute("User-name of account on the server."),
		System.ComponentModel.DefaultValueAttribute(null)
		]
		public string UserName
		{
			get
			{
				return serverValidator.UserName;
			}
			set
			{
				serverValidator.UserName = value;
			}
		}
		/// <summary>
		/// Supplies the password used to authenticate with the server when
		/// performing public key and password authentication methods.
		/// </summary>
		[
		System.ComponentModel.CategoryAttribute("Authentication"), 
		System.ComponentModel.DescriptionAttribute("Password of account on the server."),
		System.ComponentModel.DefaultValueAttribute(null)
		]
		public string Password
		{
			get
			{
				return serverValidator.Password;
			}
			set
			{
				serverValidator.Password = value;
			}
		}
		/// <summary>
		/// Supplies the private key passphrase.
		/// </summary>
		[
		System.ComponentModel.CategoryAttribute("Authentication"), 
		System.ComponentModel.DescriptionAttribute("Passphrase of private key file."),
		System.ComponentModel.DefaultValueAttribute(null)
		]
		public string ClientPrivateKeyPassphrase
		{
			get
			{
				return serverValidator.GetPrivateKeyPassphrase();
			}
			set
			{
				CheckConnection(false);
				serverValidator.SetPrivateKeyPassphrase(value);
			}
		}

		/// <summary>
		/// The remote host to connect to.
		/// </summary>
		public string RemoteHost
		{
			get { return remoteHost;}
			set 
			{
				CheckConnection(false);
				remoteHost = value;
			}
		}
		/// <summary>
		/// The port on which to connect to the server's control service. SSH uses 22 by default.
		/// </summary>
		public int ControlPort
		{
			set 
			{
				CheckConnection(false);
				controlPort = value;
			}
			get
			{
				return controlPort;
			}
		}

		/// <summary>
		/// Get or set the value of the client-side receive window size.
		/// </summary>
		public int WindowSize
		{
			get
			{
				return serverValidator.WindowSize;
			}
			set
			{
				CheckConnection(false);
				serverValidator.WindowSize = value;
			}
		}
		/// <summary>
		/// Get or set the value of the client-side maximum packet size.
		/// </summary>
		public int MaxPacketSize
		{
			get
			{
				return serverValidator.GetMaxPacketSize();
			}
			set
			{
				CheckConnection(false);
				serverValidator.SetMaxPacketSize(value);
			}
		}
		/// <summary>
		///	Get or set whether a window adjust should be sent by the client immediately
		///	after a new session is opened.
		/// </summary>
		public bool SendInitialWindowAdjust
		{
			get
			{
				return serverValidator.SendInitialWindowAdjust;
			}
			set
			{
				CheckConnection(false);
				serverValidator.SendInitialWindowAdjust = value;
			}
		}

		/// <summary>
		/// Used by the client to indicate whether or not a transfer is resuming.
		/// Returns true if it is resuming, false otherwise.
		/// </summary>
		public bool IsResuming
		{
			get {return resume;}
		}

		/// <summary>
		/// The log tag to use when logging events.
		/// </summary>
		public ILogTag LogTag
		{
			set { logTag = value; }
			get { return logTag; }
		}
		#endregion

		/// <summary>
		/// Creates a new SSHSCPClient instance.
		/// </summary>
		public SSHSCPClient()
		{
			timeout = DEFAULT_TIMEOUT;
			tcpBufferSize = -1;

			controlPort = defaultControlPort;
			cwd = "";
			deleteOnFailure = true;
			monitorInterval = DEFAULT_MONITOR_INTERVAL;
			transferType = FTPTransferType.BINARY;
			compressionAlg = EnterpriseDT.Net.Ssh.SSHCompressionAlgorithm.All;
			transferBufferSize = DEFAULT_BUFFER_SIZE;
			knownHostsManager = new KnownHostsManager();
			closeStreamsAfterTransfer=true;
			_proxySettings = new ProxySettings();
			InitKbiHandler();
			// The validator is created before any property that forwards to it can be used.
			// Password authentication is the default type.
			serverValidator = new ServerValidator();
			serverValidator.SetAuthenticationType(
				EnterpriseDT.Net.Ssh.AuthenticationType.Password);
			serverValidator.SetServerKeyCheckHandler(new
				ServerKeyCheckHandler(
				ValidateServerKey));
			// Gives the validator the same default timeout as the client.
			serverValidator.Timeout = timeout; 
		}

		private void InitKbiHandler()
		{
			kbiHandler = new KbIntHandler();
			kbiHandler.SetPrompts(prompts);
		}

		#region IFileTransferClient methods

		/// <summary>
		/// Establishes a connection to the host.
		/// </summary>
		public virtual void Connect()
		{
			// A fresh handler is made on each connect, so prompts installed by a previous
			// ValidateSettings call are not carried over.
			InitKbiHandler();

			CheckConnection(false);
			// Runs before any socket is opened, so missing credentials fail without network
			// traffic.
			ValidateSettings(serverValidator);

			socket = new StandardSocket(
				System.Net.Sockets.AddressFamily.InterNetwork,
				System.Net.Sockets.SocketType.Stream,
				System.Net.Sockets.ProtocolType.Tcp, logTag);

			if (commandSent != null)
				commandSent(this, new FTPMessageEventArgs("CONNECT "+remoteIPAddress));

			var proxy = CreateProxyInfo(socks, _proxySettings);

			ConnectSocket(socket, remoteHost, controlPort, proxy);

			try
			{
				try
				{
					sshClient = SecureShellClient.Open(
						serverValidator,
						kbiHandler,
						socket.Socket,
						logTag);

					// The connection is not closed automatically; it stays open until Quit or
					// QuitImmediately.
					sshClient.SetAutoClose(false);
				}
				catch(EnterpriseDT.Net.Ssh.Tallelio.SSHC.SSHAuthenticationException ae)
				{
					// Library exceptions are mapped to this product's exception types, keeping
					// only the message.
					throw new SFTPAuthenticationException(ae.Message);
				}
				catch(EnterpriseDT.Net.Ssh.Tallelio.SSHC.SSHException se)
				{
					throw new SFTPException(se.Message);
				}
				if (replyReceived != null)
					replyReceived(this, new FTPMessageEventArgs("OK"));
				log.Debug("Connected to SSH server");
			}
			catch (Exception ex)
			{
				log.Error("Failed to connect - closing connection", ex);
				// Any failure after the socket connected closes it, because no client exists yet
				// to own the socket.
				CloseSocket();
				throw;
			}
		}
		/// <summary>
		/// Sends a command to the ssh server and waits for it to complete.
		/// </summary>
		/// <returns>Any output from the command.</returns>
		public string ExecuteCommand(string command)
		{
			CheckConnection(true);
			log.Debug("ExecuteCommand("+command+")");

			StringChannelCallback cb = CreateChannelCallback();
			EnterpriseDT.Net.Ssh.Tallelio.SSHC.IChannel sess = sshClient.ExecCommand(cb, command);
			DateTime start = DateTime.Now;
			// Polls every 10 ms until the exec channel opens, limited by the client timeout.
			while (!cb.IsOpened())
			{
				log.Debug("Waiting for SSH exec channel to be opened");
				System.Threading.Thread.Sleep(10);
				CheckTimeout(start, "Timed out waiting for SSH exec channel to be opened");
			}
			
			start = DateTime.Now;
			while (!cb.IsComplete()) 
			{
				log.Debug("Waiting for command to complete");
				System.Threading.Thread.Sleep(50);
				// Stops waiting early if the SSH connection drops while the command runs.
				if (!TestConnection())
				{
					string msg = "Connection failed";
					log.Error(msg);
					throw new System.IO.IOException(msg);
				}
				CheckTimeout(start, "Timed out waiting for command to complete");
			}
			
			sess.Close();
			// A command counts as successful only when the remote side closed the channel.
			// Otherwise its output is raised as the error message.
			if (cb.IsRemoteClosed()) 					// was closed by the remote side
			{
				return cb.GetResult();
			}
			else  
			{
				throw new SFTPException(cb.GetResult());
			}
		}

		internal virtual StringChannelCallback CreateChannelCallback()
		{
			return new StringChannelCallback();			
		}

		/// <summary>
		/// Wraps a value in single quotes so the remote shell passes it on as one literal argument.
		/// </summary>
		/// <param name="arg">The argument to quote.</param>
		/// <returns>The quoted argument.</returns>
		private static string QuoteShellArgument(string arg)
		{
			// Wraps the value in single quotes and turns each embedded quote into '\'' (close the
			// quote, add an escaped quote, reopen it), so the remote shell sees one literal word.
			// For example, it's becomes 'it'\''s'.
			return "'" + arg.Replace("'", "'\\''") + "'";
		}

		internal void ForwardReplyReceived(object sender, FTPMessageEventArgs e)
		{
			if (replyReceived != null)
				replyReceived(this, e);
		}

		internal void ValidateSettings(ServerValidator validator)
		{
			StringBuilder sb = new StringBuilder("");
			if (validator.GetAuthenticationType() ==
				EnterpriseDT.Net.Ssh.AuthenticationType.PublicKey) 
			{
				if (this.ClientPrivateKeyPassphrase == null) 
				{
					sb.Append(
						"ClientPrivateKeyPassphrase property must be set " + 
						"to passphrase of the private key. ");
				}
				if (ClientPrivateKeyFile == null && 
					ClientPrivateKeyBytes == null)
				{
					sb.Append(
						"ClientPrivateKeyFile property must be set to the " + 
						"full path of the private key (or ClientPrivateKeyBytes must be set). ");
				}				
			}
			else if (validator.GetAuthenticationType() ==
				EnterpriseDT.Net.Ssh.AuthenticationType.PublicKeyAndPassword) 
			{
				if (this.Password == null) 
				{
					sb.Append(
						"Password property must be set. ");
				}
				if (this.ClientPrivateKeyPassphrase == null) 
				{
					sb.Append(
						"ClientPrivateKeyPassphrase property must be set " + 
						"to passphrase of the private key. ");
				}
				if (ClientPrivateKeyFile == null && 
					ClientPrivateKeyBytes == null)
				{
					sb.Append(
						"ClientPrivateKeyFile property must be set to the " + 
						"full path of the private key (or ClientPrivateKeyBytes must be set). ");
				}				
			}
			else if (validator.GetAuthenticationType() ==
				EnterpriseDT.Net.Ssh.AuthenticationType.Password) 
			{
				if (this.Password == null) 
				{
					sb.Append("Password property must be set. ");
				}
				if (this.UserName == null) 
				{
					sb.Append("UserName property must be set. ");
				}
				// With password authentication and no explicit prompts, a password prompt is also
				// installed, so a server that asks for keyboard-interactive login can still be
				// answered.
				if (this.Password != null && prompts == null)
				{
					log.Debug(
						"Setting up fallback kbi prompt based on supplied password");
					SSHAuthPrompt [] newPrompts = 
						new SSHAuthPrompt[1];
					newPrompts[0] = new SSHPasswordPrompt(this.Password);
					kbiHandler.SetPrompts(newPrompts);
				}
			}
			else if (validator.GetAuthenticationType() ==
				EnterpriseDT.Net.Ssh.AuthenticationType.KeyboardInteractive) 
			{
				if (this.UserName == null) 
				{
					sb.Append("UserName property must be set. ");
				}
				// Keyboard-interactive authentication needs either explicit prompts or a password
				// to build one from. Otherwise the settings are rejected.
				if (prompts == null)
				{
					if (this.Password != null)
					{
						log.Warn(
							"Setting up kbi prompt based on supplied password");
						SSHAuthPrompt [] newPrompts = 
							new SSHAuthPrompt[1];
						newPrompts[0] = new SSHPasswordPrompt(this.Password);
						kbiHandler.SetPrompts(newPrompts);
					}
					else
					{
						sb.Append("KBIPrompts property must be set for keyboard-interactive. ");
					}
				}
			}
			// All missing settings are collected first and reported together in one exception.
			if (sb.Length > 0) 
			{
				{
					log.Error(sb.ToString()); 
					throw new 
						EnterpriseDT.Net.Ssh.Tallelio.SSHC.SSHException(
						sb.ToString()); 
				}
			}
		}

		/// <summary>
		/// Does the requested proxy settings require a proxy server
		/// </summary>
		/// <param name="socks">Socks proxy</param>
		/// <param name="proxy">Proxy settings</param>
		/// <returns>An object describing the proxy; or null if no proxy.</returns>
		internal ProxyInfo CreateProxyInfo(
			SocksContext socks, EnterpriseDT.Net.Proxy.ProxySettings proxy)
		{
			// SOCKS settings take precedence over ProxySettings when both are present. Null means
			// connect directly.
			ProxyInfo p = null;
			if (socks != null)
			{
				p = ProxyInfoFactory.CreateFromSocks(
					socks);

				{
					System.Net.IPEndPoint endpoint = new System.Net.IPEndPoint(
						socks.ProxyAddress, socks.ProxyPort);
					p.SetEndPoint(endpoint);
				}
			}
			else if (proxy != null &&
				proxy.ProxyType != ProxyType.NoProxy)
			{
				p = ProxyInfoFactory.CreateFromProxySettings(
					proxy);

				{
					// The proxy host name is resolved here, so the end point holds an address.
					System.Net.IPEndPoint endpoint = new System.Net.IPEndPoint(
						HostNameResolver.GetAddress(proxy.ProxyAddress),
						proxy.ProxyPort);
					p.SetEndPoint(endpoint);
				}
			}
			return p;
		}

		/// <summary>
		/// Connects over a socket.
		/// If a socks server or proxy requires connection then connection will traverse
		/// this intermediary.
		/// </summary>
		/// <param name="socket">An unconnected socket.</param>
		/// <param name="host">Remote host.</param>
		/// <param name="controlPort">Remote port.</param>
		/// <param name="proxy">Firewall to connect through, or null.</param>
		/// <exception cref="System.Exception"></exception>
		internal void ConnectSocket(StandardSocket socket, string host, int controlPort, 
			ProxyInfo proxy)
		{
			if (proxy == null)
			{
				// A direct connection records the resolved address for use in host key checks.
				System.Net.IPAddress remoteAddress = HostNameResolver.GetAddress(remoteHost);
				remoteIPAddress = remoteAddress.ToString();
				
				if (log.DebugEnabled)
				{
					log.Debug("Connecting directly to SFTP server "+remoteIPAddress+":" + controlPort);
				}
				socket.Connect(new System.Net.IPEndPoint(remoteAddress, controlPort), timeout);
				if (log.DebugEnabled)
				{
					log.Debug("Connected successfully to SFTP server " + remoteIPAddress + ":" + controlPort);
				}
			}
			else
			{
				if (log.DebugEnabled)
				{
					log.Debug("Connecting to proxy " + proxy.GetEndPoint().Address?.ToString() + 
						":" + proxy.GetEndPoint().Port);
				}
				socket.Connect(proxy.GetEndPoint(), timeout);
				if (log.DebugEnabled)
				{
					log.Debug("Sending proxy connect request " + host + ":" + controlPort); 
				}

				// Through a proxy, the socket connects to the proxy, and the proxy is then asked
				// to open the tunnel to the target host and port.
				proxy.Connect(socket, host, controlPort);
			}
		}

		/// <summary>
		/// Closes down the socket, ending the SCP session. Once the connection has
		/// been quit it may be reused by calling connect() again.
		/// </summary>
		public virtual void Quit()
		{
			CheckConnection(true);
			log.Debug("Quit() called");
			if (commandSent != null)
				commandSent(this, new FTPMessageEventArgs("QUIT"));
			// Sends an SSH disconnect before closing, then clears the client so IsConnected
			// reports false.
			if (sshClient != null)
				sshClient.Disconnect("");
			if (replyReceived != null)
				replyReceived(this, new FTPMessageEventArgs("CLOSED OK"));
			if (sshClient != null)
				sshClient.Close();
			sshClient = null;
		}
		/// <summary>
		/// Closes down the socket, ending the SCP session immediately.
		/// </summary>
		public virtual void QuitImmediately()
		{
			// Unlike Quit, this needs no connection and sends no disconnect message, so it can be
			// used to tear down a half-open session.
			log.Debug("QuitImmediately() called");
			if (sshClient != null)
				sshClient.Close();
			sshClient = null;
			CloseSocket();
		}

		/// <summary>
		/// Downloads a file of name "remote" on the SCP host, saving it as a file of name 
		/// "local". If local is a directory, then file will 
		/// be saved using same filename as remote file and under directory denoted by local.
		/// Current remote directory is set with ChDir(string);
		/// </summary>
		/// <param name="local">The name under which to save the file downloaded.</param>
		/// <param name="remote">The name of the file to download.</param>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		public virtual void Get(string local, string remote)
		{
			log.Debug("Get("+local+","+remote+")");
			lastFileTransferred = remote;
			// When local is an existing directory, the file is saved under it using the remote
			// name.
			if (System.IO.Directory.Exists(local))
			{
				local = System.IO.Path.Combine(local, remote);
				log.Debug("Setting local path to " + local);
			}
			System.IO.FileInfo localFile = new System.IO.FileInfo(local);
			// Checked before opening, because FileMode.Create truncates an existing file.
			if (localFile.Exists && 
				(localFile.Attributes & System.IO.FileAttributes.ReadOnly) == 
				System.IO.FileAttributes.ReadOnly) 
			{
				throw new SFTPException(localFile.FullName + " is readonly - cannot write");
			}
      // FileMode.Create replaces any existing file. FileShare.Read lets other readers watch the
      // file while it is written.
      System.IO.FileStream fs = new System.IO.FileStream(localFile.FullName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
        Get(fs, local, remote);
		}

		/// <summary>
		/// Downloads a file of name "remote" on the SCP host to the output stream.
		/// Uses the current remote directory set with ChDir(string).
		/// No threading is involved - calling this method will pause the calling code
		/// until the transfer is complete.
		/// The stream is closed afterwards if CloseStreamsAfterTransfer is true.
		/// </summary>
		/// <param name="local">The output stream to use.</param>
		/// <param name="remote">The name of the remote file to download.</param>
		public void Get(System.IO.Stream local, string remote)
		{
			log.Debug("Get(stream,"+remote+")");
			Get(local, null, remote);
		}

		/// <summary>
		/// Fetchs remote file from host and delivers it as a byte array.
		/// </summary>
		/// <param name="remoteFile">Name of remote file to fetch.</param>
		/// <returns>Byte array (byte[]) containing contents of remote file fetched from host.</returns>
		public byte[] Get(string remoteFile)
		{
			using (System.IO.MemoryStream bout = new System.IO.MemoryStream())
			{
				// The MemoryStream must stay open after the transfer so its contents can be read,
				// so closing is switched off for this call and restored afterwards.
				bool saved = closeStreamsAfterTransfer;
				closeStreamsAfterTransfer = false;
				Get(bout, remoteFile);
				byte [] data = new byte[bout.Length];
				// GetBuffer can be longer than the data written, so only bout.Length bytes are
				// copied.
				Array.Copy(bout.GetBuffer(), 0, data, 0, bout.Length);
				closeStreamsAfterTransfer = saved;
				bout.Close();
				return data;
			}
		}

		/// <summary>
		/// Downloads a file of name "remote" on the SCP host to the given stream.
		/// Current remote directory is set with <see cref="EnterpriseDT.Net.Ftp.Ssh.SSHSCPClient.ChDir"/>.
		/// No threading is involved - calling this method will pause the calling code
		/// until the transfer is complete.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="local">Output stream to use.</param>
		/// <param name="localFile">Path of the local file behind the stream, or null.</param>
		/// <param name="remote">The name of the remote file to download.</param>
		internal virtual void Get(System.IO.Stream local, string localFile, string remote)
		{
			CheckConnection(true);
			lastFileTransferred = remote;

			if (commandSent != null)
				commandSent(this, new FTPMessageEventArgs("RETR " + remote));
			StreamConnection scp = new
				StreamConnection(
				kbiHandler);
			scp.SetStreamSetup(new
				EnterpriseDT.Net.Ftp.Ssh.Tallelio.Streams.SocketStreamSetup(
				EnterpriseDT.Net.Ftp.Ssh.Tallelio.Streams.SocketStreamSetup.Direction.
				Write,
				Timeout));

			// Path.Combine returns remote unchanged when remote is rooted, and returns remote
			// alone while cwd is still "". Backslashes are turned into forward slashes for the
			// remote side.
			string path = System.IO.Path.Combine(cwd, remote).Replace("\\", "/");
			// The path is quoted because it is passed to the remote shell as part of the scp
			// command line.
			string command = "scp -f " + QuoteShellArgument(path);

			ISCPChannel session =
				this.sshClient.OpenSCPChannel(
				scp, command);
			
			session.TransferBuffer = scp.GetTransferBuffer();
			DateTime start = DateTime.Now;
			// Data cannot be exchanged until the SCP channel reports it is open, so this waits for
			// it within the timeout.
			while (!scp.IsChannelOpen()) 
			{
				log.Info("Waiting for SCP channel to be opened");
				System.Threading.Thread.Sleep(10);
				CheckTimeout(start, "Timed out waiting for SSH exec channel to be opened");
			}

			System.Exception ioe = null;
			try 
			{
				if(transferStartedEx!=null) 
				{
					if(localFile!=null) 
					{
						TransferEventArgs args = new TransferEventArgs(localFile,remote,TransferDirection.DOWNLOAD,
							transferType);
						transferStartedEx(this,args);
						// A TransferStartedEx handler may change LocalFilePath. The changed path
						// is the one later deleted on failure and reported on completion.
						localFile = args.LocalFilePath;
					}
					else transferStartedEx(this,new TransferEventArgs(local,remote,TransferDirection.DOWNLOAD,
						transferType));
				
				}
				long fileSize = session.ReceiveFileSize();
				lastBytesTransferred = 0;
				long bytesSinceLastNotification = 0;
				byte [] buf = new byte[transferBufferSize];
				cancelTransfer = false;
				// The throttler is reset because lastBytesTransferred starts again from 0 for each
				// transfer, and ThrottleTransfer is given that running total.
				if(throttler!=null)
					throttler.Reset();
				// The loop stops once the received count reaches the size the server announced. A
				// zero-length file skips the loop and goes straight to completing the download.
				while (lastBytesTransferred < fileSize)
				{
					// Never asks for more than the bytes still expected, so data past the
					// announced size is not read. For example, a 70000-byte file with a 32700-byte
					// buffer is read as 32700, 32700 and then 4600.
					int n = session.Read(buf, 0, (int)((fileSize-lastBytesTransferred)<buf.Length?(fileSize-lastBytesTransferred):buf.Length ));
					// Cancellation is checked after a read returns, so the chunk just read is
					// dropped and never written to the stream.
					if (cancelTransfer)
					{
						log.Info("Transfer has been cancelled by client request");
						if (transferCancelled != null)
							transferCancelled(this, new TransferEventArgs(local,remote,TransferDirection.DOWNLOAD,
								transferType));
						throw new FTPTransferCancelledException("Transfer cancelled.", lastBytesTransferred);
					}
					// A -1 from the channel before the announced size has arrived is treated as a
					// failed transfer.
					if(n==-1) 
						throw new System.IO.IOException("SCP received an unexpected EOF");
					local.Write(buf,0,n);
					lastBytesTransferred+=n;

					bytesSinceLastNotification+=n;

					if(throttler!=null)
						throttler.ThrottleTransfer(lastBytesTransferred);
					if (bytesTransferred != null)
					{
						// The comparison is strictly greater than. With the defaults (32700-byte
						// chunks and a 4096-byte interval), every chunk fires an event. With
						// chunks of exactly 4096 bytes, an event fires every second chunk.
						if (bytesSinceLastNotification > monitorInterval)
						{
							bytesSinceLastNotification = 0;
							bytesTransferred(this, new BytesTransferredEventArgs(remote, lastBytesTransferred, 0));
						}
					}
				}				
				// Ack here
				session.CompleteDownload();
				// The channel is closed only after CompleteDownload has finished the SCP exchange.
				session.Close();
			}
			catch(System.Exception e) 
			{
				ioe = e;
			} 
			finally 
			{
				// The stream is closed before any delete on failure, so that the file can be
				// removed. When localFile is set, this class opened the stream, so it is closed
				// whatever CloseStreamsAfterTransfer says.
				try
				{
					if (local != null)
						if (closeStreamsAfterTransfer || localFile!=null)
							local.Close();
				}
				catch (System.Exception e)
				{
					log.Error("Failed to close output stream in Get()", e);
				}
				if (ioe != null)
				{
					log.Error("Caught exception", ioe);

					// Check for delete on failure
					if (deleteOnFailure && localFile!=null)
					{
						// Only a file at a known path is deleted. Downloads into a caller's stream
						// leave that stream's contents as they are.
						new System.IO.FileInfo(localFile).Delete();
					}

					throw ioe;
				}
				// Reached only when no exception was caught, because a failure is rethrown just
				// above. Completion events therefore mean the whole file arrived.
				if(transferCompleteEx!=null) {
					if(localFile!=null) transferCompleteEx(this,new TransferEventArgs(localFile,remote,
						TransferDirection.DOWNLOAD,transferType));
					else transferCompleteEx(this,new TransferEventArgs(local,remote,TransferDirection.DOWNLOAD,
						transferType));
				}
				if (replyReceived != null)
					replyReceived(this, new FTPMessageEventArgs("OK"));
			}
		}

		/// <summary>
		/// Uploads a file to the SCP host and saves it with the specified name.
		/// Uses the current remote directory set with ChDir(string).
		/// No threading is involved - calling this method will pause the calling code
		/// until the transfer is complete.
		/// </summary>
		/// <param name="localPath">Local file to put on SCP host.</param>
		/// <param name="remoteFile">Name for file on SCP host.</param>
		public virtual void Put(string localPath, string remoteFile)
		{
			System.IO.FileInfo localFile = new System.IO.FileInfo(localPath);
			log.Debug("Put("+localFile.FullName+","+remoteFile+")");
			lastFileTransferred = remoteFile;

			System.IO.Stream fin = null;
			try 
			{
				fin = new System.IO.FileStream(localFile.FullName,System.IO.FileMode.Open,System.IO.FileAccess.Read,
					System.IO.FileShare.Read);
			} 
			catch(System.Exception e)
			{
				string msg = "Failed to open file '"+localFile+"'";
				log.Error(msg, e);
				throw new FTPException(msg);
			}
			// The file length taken here is the size announced in the SCP header.
			UploadStream(fin, localPath, localFile.Length, remoteFile);
		}
		/// <summary>
		/// Uploads a file to the SCP host and saves it with the specified name.
		/// Uses the current remote directory set with ChDir(string).
		/// Appending is not supported by SCP so the append parameter must 
		/// always be set to false.
		/// No threading is involved - calling this method will pause the calling code
		/// until the transfer is complete.
		/// </summary>
		/// <param name="local">Local file to put on SCP host.</param>
		/// <param name="remote">Name for file on SCP host.</param>
		/// <param name="append">Must be false.</param>
		public virtual void Put(string local, string remote, bool append)
		{
			if (append)
				throw new System.NotSupportedException("Append is not supported in SCP.");

			System.IO.FileInfo localFile = new System.IO.FileInfo(local);
			log.Debug("Put("+localFile.FullName+","+remote+")");
			lastFileTransferred = remote;


			System.IO.Stream fin = null;
			try 
			{
				fin = new System.IO.FileStream(localFile.FullName,System.IO.FileMode.Open,System.IO.FileAccess.Read,
					System.IO.FileShare.Read);
			} 
			catch(System.Exception e)
			{
				string msg = "Failed to open file '"+local+"'";
				log.Error(msg, e);
				throw new FTPException(msg);
			}
            UploadStream(fin, local, localFile.Length, remote);
		}
		/// <summary>
		/// Uploading a stream is not supported.
		/// </summary>
		/// <param name="input">Byte stream to upload to SCP host.</param>
		/// <param name="remote">Name for file on SCP host.</param>
		/// <returns>Number of bytes uploaded.</returns>
		public virtual long Put(System.IO.Stream input, string remote)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}
		/// <summary>
		/// Uploading a stream is not supported.
		/// </summary>
		/// <param name="input">Byte stream to upload to SCP host.</param>
		/// <param name="remote">Name for file on SCP host.</param>
		/// <param name="append">Ignored - SCP does not support append.</param>
		/// <returns>Number of bytes uploaded.</returns>
		public virtual long Put(System.IO.Stream input, string remote, bool append)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}
		/// <summary>
		/// Uploads a byte array to a file with the name specified by the remote 
		/// parameter on the host.
		/// Uses the current remote directory set with ChDir(string).
		/// No threading is involved - calling this method will pause the calling code
		/// until the transfer is complete.
		/// </summary>
		/// <param name="bytes">The byte array to upload to the host.</param>
		/// <param name="remote">The name to give the file on the host.</param>
		public virtual void Put(byte[] bytes, string remote)
		{
			Put(bytes, remote, false);
		}
		/// <summary>
		/// Uploads a byte array to the server. Uploaded bytes will be stored
		/// in a file on the server with a name specified by 'remote'.
		/// Uses the current remote directory set with ChDir(string).
		/// The append flag must be false.
		/// No threading is involved - calling this method will pause the calling code
		/// until the transfer is complete.
		/// </summary>
		/// <param name="bytes">Bytes to upload.</param>
		/// <param name="remote">Name of file on server to save bytes to.</param>
		/// <param name="append">Must be false.</param>
		public virtual void Put(byte[] bytes, string remote, bool append)
		{
			if (append)
				throw new System.NotSupportedException("Append is not supported in SCP.");

			System.IO.MemoryStream fin = new System.IO.MemoryStream(bytes);
            // The array length is the size announced, so the whole array is sent.
            UploadStream(fin, null, bytes.Length, remote);
		}
		/// <summary>
		/// Uploads the specified stream of data to the host and saves it as a file with
		/// the specified remote name. Current remote directory conventions apply.
		/// No threading is involved - calling this method will pause the calling code
		/// until the transfer is complete.
		/// </summary>
		/// <param name="input">Data to save into remote file.</param>
		/// <param name="localFile">Path of the local file behind the stream, or null.</param>
		/// <param name="dataSize">Number of bytes to send.</param>
		/// <param name="remote">The path of the remote file.</param>
		/// <returns>Number of bytes transferred.</returns>
		private long UploadStream(System.IO.Stream input, string localFile, long dataSize, string remote)
		{
			CheckConnection(true);
			lastFileTransferred = remote;
			log.Debug("Remote path="+remote);

			StreamConnection scp = new
				StreamConnection(
				kbiHandler);
			scp.SetStreamSetup(new
				EnterpriseDT.Net.Ftp.Ssh.Tallelio.Streams.SocketStreamSetup(
				EnterpriseDT.Net.Ftp.Ssh.Tallelio.Streams.SocketStreamSetup.Direction.
				Write,
				Timeout));

			string path = System.IO.Path.Combine(cwd, remote).Replace("\\", "/");
			string command = "scp -t " + QuoteShellArgument(path);
			// The command above already holds the full path, and only the bare file name goes into
			// the SCP file header and the events. For example, dir/a.txt is sent in the header as
			// a.txt.
			remote = EnterpriseDT.Util.PathUtil.GetFileName(remote);

			ISCPChannel session =
				this.sshClient.OpenSCPChannel(
				scp, command);

			session.TransferBuffer = scp.GetTransferBuffer();
			DateTime start = DateTime.Now;
			while (!scp.IsChannelOpen()) 
			{
				log.Info("Waiting for SCP channel to be opened");
				System.Threading.Thread.Sleep(10);
				CheckTimeout(start, "Timed out waiting for SSH exec channel to be opened");
			}
			if (commandSent != null)
				commandSent(this, new FTPMessageEventArgs("STOR "+remote));
			try 
			{				
				if(transferStartedEx!=null) 
				{
					if(localFile!=null)
						transferStartedEx(this,new TransferEventArgs(localFile,remote,TransferDirection.UPLOAD,transferType));
					else transferStartedEx(this,new TransferEventArgs(input,remote,
						TransferDirection.UPLOAD,transferType));
				}
				// The server's acknowledgement must arrive before the header is sent. The header
				// announces dataSize, so the stream must supply exactly that many bytes.
				session.WaitForAck();
				session.SendFileHeader(remote, dataSize);
				cancelTransfer = false;
				if(throttler!=null)
					throttler.Reset();
				lastBytesTransferred = 0;
				byte[] buf = new byte[transferBufferSize];
				int n;
				long bytesSinceLastNotification = 0;
				// Reads until the stream reports no more data. Read may return fewer bytes than
				// the buffer holds, so only n bytes are sent each time.
				while((n = input.Read(buf,0,buf.Length)) > 0)
				{
					if (cancelTransfer)
					{
						log.Info("Transfer has been cancelled by client request");
						if (transferCancelled != null)
							transferCancelled(this, new TransferEventArgs(input,remote,TransferDirection.UPLOAD,
								transferType));
						throw new FTPTransferCancelledException("Transfer cancelled.", lastBytesTransferred);
					}
					session.Write(buf, 0, n);
					lastBytesTransferred+=n;
					bytesSinceLastNotification+=n;
					if(throttler!=null)
						throttler.ThrottleTransfer(lastBytesTransferred);
					if (bytesTransferred != null)
					{
						if (bytesSinceLastNotification > monitorInterval)
						{
							bytesSinceLastNotification = 0;
							bytesTransferred(this, new BytesTransferredEventArgs(remote, lastBytesTransferred, 0));
						}
					}
				}
				// ack
				session.CompleteUpload();
				session.Close();
			}
			finally 
			{
				// There is no catch here, so upload failures propagate after the stream is closed.
				// Completion events below are raised only when the try block finished.
				try 
				{
					if (input != null)
						if (closeStreamsAfterTransfer || localFile!=null)
							input.Close();
				} 
				catch(System.Exception e)
				{
					log.Error("Failed to close input stream in put()", e);
									
				}
			}
			// Reached only after a successful upload.
			if(transferCompleteEx!=null) 
			{
				if(localFile!=null)
					transferCompleteEx(this,new TransferEventArgs(localFile,remote,TransferDirection.UPLOAD,transferType));
				else transferCompleteEx(this,new TransferEventArgs(input,remote,TransferDirection.UPLOAD,
						transferType));
			}
			if (replyReceived != null)
				replyReceived(this, new FTPMessageEventArgs("OK"));
			return lastBytesTransferred;
		}

		/// <summary>
		/// Changes the current remote working directory up to the next highest server 
		/// directory level.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		public virtual void CdUp()
		{
			// Drops the last path segment. For example, "/a/b/" is trimmed to "/a/b" and then
			// becomes "/a".
			if (cwd != "/")
			{
				cwd = cwd.TrimEnd('/');
				int idx = cwd.LastIndexOf('/');
				if (idx > 0) 
				{
					cwd = cwd.Substring(0, idx);
				}
				else if (idx == 0)
				{
					cwd = "/";
				}
			}
		}

		/// <summary>
		/// Changes the client's current remote working directory.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="dir">The directory to change to.</param>
		public virtual void ChDir(string dir)
		{
			if (dir == null)
				throw new System.ArgumentNullException("dir");

			log.Debug("CurrentDir="+cwd+"; ChangeDir="+dir);

			// ".." goes up one level, a leading "/" replaces the directory, and anything else is
			// appended. Starting from the initial "", ChDir("x") gives "/x".
			if (dir == "..")
				this.CdUp();
			else if (dir.StartsWith("/"))
				this.cwd = dir;
			else if (cwd.EndsWith("/"))
				cwd += dir;
			else
				cwd = cwd + "/" + dir;
		}

		/// <summary>
		/// Gets a list of the current directory's file names.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <returns>Array of strings representing the file names.</returns>
		public virtual string[] Dir()
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Gets a list of given directory's file names.
		/// </summary>
		/// <param name="dirname">The directory to list.</param>
		/// <param name="full">Whether to return full listings.</param>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <returns>Array of strings representing the file names.</returns>
		public virtual string[] Dir(string dirname, bool full)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}
		/// <summary>
		/// Gets a list of given directory's file names.
		/// </summary>
		/// <param name="dirname">The directory to list.</param>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <returns>Array of strings representing the file names.</returns>
		public virtual string[] Dir(string dirname) 
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Gets the long directory listing for specified directory.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="dirname">The full path to the remote directory.</param>
		/// <returns>Array of FTPFile objects representing the requested directories 
		/// contents.</returns>
		public virtual FTPFile[] DirDetails(string dirname)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Gets detailed directory listing of current directory. 
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <returns>Array of FTPFile objects representing the current directory's contents.</returns>
		public virtual FTPFile[] DirDetails()
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Make a new directory on the SCP host.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="dir">Name of the directory to create.</param>
		public virtual void MkDir(string dir) 
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Returns the client's current working directory.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <returns>The current working directory.</returns>
		public virtual string Pwd()
		{
			return cwd;
		}

		/// <summary>
		/// Removes given directory from host.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="path">Name of directory to remove from host.</param>
		public virtual void RmDir(string path)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Generate a 32-bit CRC of a local file.
		/// </summary>
		/// <remarks>
		/// The CRC takes into account all bytes from the offset specified.
		/// CRC calculation is implemented using the methods supplied by
		/// EnterpriseDT.Util.CRC32. 
		/// </remarks>
		/// <param name="path">Full path to local file.</param>
		/// <param name="offset">Starting location in bytes. Default is 0.</param>
		/// <param name="length">Total bytes of file to calculate. Default is -1 (whole file).</param>
		/// <returns>Calculated CRC value.</returns>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		public uint GetLocalCRC(string path, long offset = 0, int length = -1)
		{
			var crc32 = new EnterpriseDT.Util.CRC32();
			return crc32.CalculateCRC(path, offset, length);
		}

		/// <summary>
		/// Retrieving a CRC of a remote file is not supported.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="path">The full path to the file on the server.</param>
		/// <param name="offset">Offset of file.</param>
		/// <param name="length">Length to calculate.</param>
		/// <returns>Calculated CRC value.</returns>
		public virtual uint GetRemoteCRC(string path, long offset = 0, int length = -1)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Deletes the specified file from the SCP host.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="path">Name of file to delete.</param>
		public virtual void Delete(string path)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Gets the modification time of specified file from host.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="path">Name of file whose modification time is requrested.</param>
		/// <returns>The last modified time as a Date object.</returns>
		public virtual System.DateTime ModTime(string path)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Sets the modification time for specified file on host.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="path">Name of file whose modification time is requrested.</param>
		/// <param name="modTime">The last modified time as a Date object.</param>
		public virtual void SetModTime(string path, System.DateTime modTime)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Rename the specified file in the server.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="from">Old name of file on host.</param>
		/// <param name="to">New name of file on host.</param>
		public virtual void Rename(string from, string to)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Tests whether the file exists in the SCP host.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="path">Path to the file to check.</param>
		/// <returns><code>true</code> if the file exists, <code>false</code> otherwise.</returns>
		public virtual bool Exists(string path)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Size of specified file in bytes.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="path">Name of file. Naming convensions apply.</param>
		/// <returns>Current size of specified file in bytes.</returns>
		public virtual long Size(string path) 
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// If called before the completion of a transfer specifing that it 
		/// should resume, the transfer reverts back to ordinary transfer.
		/// </summary>
		public void CancelResume() 
		{
			resume = false;
		}

		/// <summary>
		/// Causes the transfer progress to immediately cease during a transfer.
		/// </summary>
		public void CancelTransfer()
		{
			// Cancels the throttler as well as setting the flag that the transfer loops check
			// after each chunk.
			if(throttler!=null)
				throttler.Cancel();
			cancelTransfer = true;
		}

		/// <summary>
		///  Resuming transfers is not supported for SCP.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		public virtual void Resume()
		{
			throw new System.NotSupportedException("Resume not supported for SCP transfers");
		}

		/// <summary>
		/// Resuming transfers is not supported for SCP.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="offset">The position at which to resume.</param>
		public virtual void ResumeDownload(long offset)
		{
			throw new System.NotSupportedException("Resume not supported for SCP transfers");
		}

		/// <summary>
		/// Whether or not detection of the transfer mode is attempted.
		/// Cannot be set for SCP transfers.
		/// </summary>
		public virtual bool DetectTransferMode
		{
			set { throw new System.NotSupportedException("Not supported in SCP transfers"); }
			get { return detectTransferMode; }
		}

		/// <summary>
		/// Gets the long directory listing of given directory.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="directory">The directory to list.</param>
		/// <param name="includeSubdirectories">If true then all subdirectories are included in the output.</param>
		/// <returns>Array of FTPFile objects representing the requested directories 
		/// contents.</returns>
		public virtual FTPFile[] DirDetails(string directory, bool includeSubdirectories)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Gets the long directory listing of specified directory.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="dirname">The full path to the remote directory.</param>
		/// <param name="dirListCallback">Callback to interrogate with each file to decide whether or not 
		/// to keep it. If null then all files are retained.</param>
		/// <returns>Filtered array of FTPFile objects matching the criteria in the callback.</returns>
		public virtual FTPFile[] DirDetails(string dirname, 
			FTPFileCallback dirListCallback)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}
		/// <summary>
		/// Deletes all files that match the specified filter.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="wildcard">A wildcard pattern to match, e.g. "*.txt".</param>
		public virtual void MultipleDelete(string wildcard)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Deletes all files that match the specified filter.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="filter">A callback that decides whether or not to delete a given file. May be null to target all files.</param>
		public virtual void MultipleDelete(FileFilter filter)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Recursively deletes files within a remote directory that matches the filter.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="remoteDir">The remote root of files to delete.</param>
		/// <param name="wildcard">A wildcard filter to match.</param>
		/// <param name="recurse">Whether or not to recurse below the supplied directory or not.</param>
		public virtual void MultipleDelete(string remoteDir, string wildcard, bool recurse)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}


		/// <summary>
		/// Recursively deletes files within a remote directory that matches the filter.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="remoteDir">The remote root of files to delete.</param>
		/// <param name="filter">A filter to match. May be null to target all files.</param>
		/// <param name="recurse">Whether or not to recurse below the supplied directory or not.</param>
		public virtual void MultipleDelete(string remoteDir, FileFilter filter, bool recurse)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Deletes the given remote directory and all directories below it.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="remoteDir">The remote directory that will be deleted recursively.</param>
		public virtual void MultipleDeleteDirectories(string remoteDir)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Transfers files within the given directory that matches the supplied wildcard
		/// filter to the server.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="localDir">A local directory from which files will be matched and PUT onto the server.</param>
		/// <param name="wildcard">A wildcard pattern to match, e.g. "*.txt".</param>
		public virtual void MultiplePut(string localDir, string wildcard)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Transfers files within the given directory that matches the supplied filter
		/// to the server.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="localDir">A local directory from which files will be matched and PUT onto the server.</param>
		/// <param name="filter">A callback that decides whether or not to transfer a given file. May be null to target all files.</param>
		public virtual void MultiplePut(string localDir, FileFilter filter)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Transfers files in the local base directory that match the supplied wildcard
		/// to the server by PUT.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="localDir">A local directory from which files will be matched and PUT onto the server.</param>
		/// <param name="remoteDir">A remote directory to receive files.</param>
		/// <param name="wildcard">A wildcard pattern to match, e.g. "*.txt".</param>
		/// <param name="recurse">Whether or not to recurse below the supplied directory or not.</param>
		public virtual void MultiplePut(string localDir, string remoteDir, string wildcard, bool recurse)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Transfers files in the local base directory that match the supplied filter
		/// to the server by PUT.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="localDir">A local directory from which files will be matched and PUT onto the server.</param>
		/// <param name="remoteDir">A remote directory to receive files.</param>
		/// <param name="filter">A callback that decides whether or not to transfer a given file. May be null to target all files.</param>
		/// <param name="recurse">Whether or not to recurse below the supplied directory or not.</param>
		public virtual void MultiplePut(string localDir, string remoteDir, FileFilter filter, bool recurse)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Transfers files within the current remote directory matching the supplied wildcard
		/// to the local machine.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="localDir">A local directory to receive files.</param>
		/// <param name="wildcard">A wildcard pattern to match, e.g. "*.txt".</param>
		public virtual void MultipleGet(string localDir, string wildcard)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Transfers files within the current remote directory matching the supplied filter
		/// to the local machine.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="localDir">A local directory to receive files.</param>
		/// <param name="filter">A callback that decides whether or not to transfer a given file. May be null to target all files.</param>
		public virtual void MultipleGet(string localDir, FileFilter filter)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Transfers files within the given remote directory matching the supplied wildcard
		/// to the local machine.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="localDir">A local directory to receive files.</param>
		/// <param name="remoteDir">A remote directory to retrieve files from.</param>
		/// <param name="wildcard">A wildcard pattern to match, e.g. "*.txt".</param>
		/// <param name="recurse">Whether or not to recurse below the supplied directory or not.</param>
		public virtual void MultipleGet(string localDir, string remoteDir, string wildcard, bool recurse)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		/// <summary>
		/// Transfers files within the given remote directory matching the supplied filter
		/// to the local machine.
		/// </summary>
		/// <exception cref="System.Exception">If there are any problems.</exception>
		/// <param name="localDir">A local directory to receive files.</param>
		/// <param name="remoteDir">A remote directory to retrieve files from.</param>
		/// <param name="filter">A callback that decides whether or not to transfer a given file. May be null to target all files.</param>
		/// <param name="recurse">Whether or not to recurse below the supplied directory or not.</param>
		public virtual void MultipleGet(string localDir, string remoteDir, FileFilter filter, bool recurse)
		{
			throw new System.NotSupportedException("This operation is not currently supported.");
		}

		#endregion

		#region Protected methods
		/// <summary>
		/// Checks to see whether the client is connected to the server or not.
		/// Takes note of whether or not the client should currently be 
		/// connected or not to determine whether or not to throw an exception.
		/// </summary>
		/// <param name="shouldBeConnected">If the client should currently
		/// be connected then true, otherwise false.
		/// </param>
		protected void CheckConnection(bool shouldBeConnected)
		{
			// Settings that affect the handshake call this with false, so they can only be changed
			// while disconnected.
			if (shouldBeConnected && !IsConnected)
			{
				throw new SFTPException("The SFTP client has not yet connected to the server."
					+ "  The requested action cannot be performed until after a connection has been established.");
			}
			if (!shouldBeConnected && IsConnected)
			{
				throw new SFTPException("The SFTP client has already been connected to the server."
					+ "  The requested action must be performed before a connection is established.");
			}
		}

		/// <summary>
		/// Checks to see whether a timeout has expired.
		/// </summary>
		/// <param name="start">The start time.</param>
		/// <param name="msg">The message to report on timeout.</param>
		/// <exception cref="System.Exception">if the timeout has occurred.</exception>
		protected void CheckTimeout(DateTime start, string msg)
		{
			// A timeout of zero or less turns off these polling time limits.
			if ((System.DateTime.Now - start).TotalMilliseconds > timeout && timeout > 0)
			{
				log.Error(msg);
				throw new SFTPException(msg);
			}
		}

		/// <summary>
		/// Closes the socket.
		/// </summary>
		protected void CloseSocket()
		{
			try
			{
				// Disconnect socket
				if (socket != null)
					socket.Close();
			}
			catch (Exception)
			{
			}
			socket = null;
		}

		#endregion

		internal bool ValidateServerKey(EnterpriseDT.Net.Ssh.Tallelio.SSHC.ServerKeyArguments args)
		{
			EnterpriseDT.Net.Ssh.Tallelio.PKI.PublicKey hostKey = args.GetHostKey();
			string keyType = EnterpriseDT.Net.Ssh.Tallelio.PKI.SSHPublicKeySpec.SSHPublicKeyToString(
				hostKey.KeyAlgorithm);

			// This is called during the key exchange, and returning false rejects the server. None
			// accepts any host key.
			switch(serverValidation)
			{
				case SecureFTPServerValidationType.None:
					return true;
				case SecureFTPServerValidationType.Automatic:
					return ValidateKeyAutomatic(hostKey, keyType);
				case SecureFTPServerValidationType.AutomaticNoNameCheck:
					log.Debug("HostKeyChecker checking for " + keyType + 
						" public key matching supplied public key");
					// This mode matches the key against every stored key of the same type,
					// whatever host it was stored for.
					foreach (EnterpriseDT.Net.Ssh.Tallelio.PKI.PublicKey key in knownHostsManager.GetHostKeys(keyType))
					{
						if (key.Equals(hostKey))
							return true;
					}
					log.Error("No stored public key matches supplied public key");
					return false;
				case SecureFTPServerValidationType.Callback:
					log.Debug("HostKeyChecker checking public key via callback");
					if (validatingServer != null)
					{
						EnterpriseDT.Net.Ftp.ServerValidationEventArgs e = 
							new ServerValidationEventArgs();
						e.SSHPublicKey = hostKey;
						// IsValid starts as true when the key is already known for this address or
						// host name. The handler may still change it before the result is read.
						if (knownHostsManager.IsKeyLoaded(remoteIPAddress, hostKey) || 
							knownHostsManager.IsKeyLoaded(remoteHost, hostKey))
						{
							e.IsValid = true;
						}
						validatingServer(this, e);
						return e.IsValid;
					}
					else
					{
						log.Error(
							"ValidatingServer event must be set for SecureFTPServerValidationType.Callback");
						// Callback mode without a handler rejects every server.
						return false;
					}
				default:
					log.Error("Invalid server validation type: "+serverValidation.ToString());
					return false;
			}
		}
		/// <summary>
		/// Validates a public key against the list of known hosts
		/// </summary>
		/// <param name="hostKey">The host key to validate</param>
		/// <param name="keyType">The type of the key</param>
		/// <returns>true if a stored key for the host matches</returns>
		private bool ValidateKeyAutomatic(
			EnterpriseDT.Net.Ssh.Tallelio.PKI.PublicKey hostKey, string keyType)
		{
			log.Debug(
				"HostKeyChecker checking for " + keyType + 
				" public key of '" + remoteHost + "'");
			bool foundMatch = false;
			EnterpriseDT.Net.Ssh.Tallelio.PKI.PublicKey key = 
				knownHostsManager.GetHostKey(
				remoteHost, keyType);
			// The stored key is looked up by host name first, then by the resolved IP address.
			if (key == null)
			{
				key = knownHostsManager.GetHostKey(
					remoteIPAddress, 
					keyType);
			}
			if (key == null)
			{
				log.Error(
					"No " + 
					keyType + 
					" public key found for host '" + 
					remoteHost + 
					"'");
			}
			else
			{
				if (!key.Equals(hostKey))
				{
					log.Error(
						"Stored public key for host '" + 
						remoteHost + 
						"' does not match supplied key");
				}
				else
				{
					foundMatch = true;
				}
			}
			return foundMatch;
		}
	}
}
