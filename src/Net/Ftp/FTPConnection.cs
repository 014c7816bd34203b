/*
 * Holds the settings and state of one file-transfer connection and forwards the operations and
 * most settings to a pluggable client. Connect runs validation, the Connecting event, the client
 * connect, an optional login and the Connected event, then changes to the saved initial directory;
 * one lock object serializes these steps and the other direct client calls. Events from the client
 * are re-raised with the connection as sender. Background tasks locate a public method by
 * identifier through reflection and run it on the thread pool, gated by a one-slot semaphore.
 * Settings are saved and loaded as XML through reflection and type converters.
 */
namespace EnterpriseDT.Net.Ftp
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Reflection;
	using System.Runtime.Serialization;
	using System.Text;
	using System.Threading;
	using System.Xml;
	using EnterpriseDT.Net.Proxy;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Util.Socks;

	/// <summary>
	/// An FTP connection: server and login settings, connect/login/close, the working
	/// directory, asynchronous tasks, events and saving the settings as XML.
	/// </summary>
	public class FTPConnection : Component, ISerializable, ICloneable
	{
		/// <summary>
		/// Shared by every instance; used for failures that are logged rather than thrown, such as
		/// errors from event handlers and from closing.
		/// </summary>
		private static readonly Logger log = Logger.GetLogger("FTPConnection");

		/// <summary>
		/// Held by Connect, Login, Close and the connected paths of ServerDirectory, so those calls
		/// on the client never overlap each other.
		/// </summary>
		protected internal object clientLock = new object();
		/// <summary>
		/// Master switch checked by every On* and ftpClient_* raiser before it raises anything.
		/// </summary>
		protected internal bool areEventsEnabled = true;
		/// <summary>
		/// Set only while ParseXml runs, so property setters used during loading raise no
		/// PropertyChanged.
		/// </summary>
		protected bool loadingProperties;
		protected string localDir;
		protected FileTransferProtocol ftpType = FileTransferProtocol.FTP;
		protected bool compressionPreferred_;

		/// <summary>
		/// The client behind the client-backed properties; a subclass can swap it, after which
		/// those properties read and write the new client.
		/// </summary>
		private IFileTransferClient activeClient;
		/// <summary>
		/// Null when the constructor receives a client that is not an FTPClient; members that use
		/// it directly check for null first.
		/// </summary>
		private FTPClient ftpClient;
		private string userName;
		private string password;
		/// <summary>
		/// Holds the ServerDirectory value set while disconnected; PostLogin changes to it after
		/// login and WriteXml saves it.
		/// </summary>
		private string initialDirectory;
		private bool autoLogin = true;
		private ILogTag logTag;
		private bool multiTransferSleepEnabled = true;
		private EventAggregator events;
		/// <summary>
		/// Initial and maximum count of one, so at most one non-parallel task from BeginTask runs
		/// at a time.
		/// </summary>
		private readonly SemaphoreSlim taskQueue = new SemaphoreSlim(1, 1);

		public event FTPMessageHandler CommandSent;
		public event FTPMessageHandler ReplyReceived;
		public event BytesTransferredHandler BytesTransferred;
		public event FTPConnectionEventHandler Connecting;
		public event FTPConnectionEventHandler Connected;
		public event FTPLogInEventHandler LoggingIn;
		public event FTPLogInEventHandler LoggedIn;
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Creates a connection over the given FTP client.
		/// </summary>
		public FTPConnection() : this(new FTPClient())
		{
		}

		/// <summary>
		/// The client is stored both as the active client and, when it is an FTPClient, as the FTP
		/// client.
		/// </summary>
		protected internal FTPConnection(IFileTransferClient client)
		{
			ftpClient = client as FTPClient;
			activeClient = client;
			logTag = new LogTag(GetType().Name);
			// The client's events are wired to handlers that raise this connection's events, so
			// subscribers see the connection as sender.
			client.CommandSent += new FTPMessageHandler(ftpClient_CommandSent);
			client.ReplyReceived += new FTPMessageHandler(ftpClient_ReplyReceived);
			client.BytesTransferred += new BytesTransferredHandler(ftpClient_BytesTransferred);
		}

		/// <summary>
		/// Binary (BinaryFormatter) deserialization is not available on this platform; connection
		/// settings are saved and loaded as XML with GetXml and ReadXml.
		/// </summary>
		protected FTPConnection(SerializationInfo info, StreamingContext context) : this(new FTPClient())
		{
			// Chaining to this(new FTPClient()) runs first, so a client is built before the
			// exception is thrown.
			throw new NotSupportedException("Binary deserialization of connections is not supported; use ReadXml");
		}

		/// <summary>
		/// Stores the connection settings as XML.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The whole settings set is stored as a single string entry produced by GetXml.
			info.AddValue("Xml", GetXml());
		}

		#region Clients

		/// <summary>
		/// The client that performs the operations for the current protocol.
		/// </summary>
		protected internal IFileTransferClient ActiveClient
		{
			get { return activeClient; }
			set { activeClient = value; }
		}

		/// <summary>
		/// Uses an "as" cast, so the result is null when the active client does not implement
		/// IExFileTransferClient.
		/// </summary>
		protected internal IExFileTransferClient ExActiveClient
		{
			get { return activeClient as IExFileTransferClient; }
		}

		/// <summary>
		/// The FTP/FTPS client.
		/// </summary>
		protected internal FTPClient FTPClientInternal
		{
			get { return ftpClient; }
		}

		/// <summary>
		/// Whether parallel transfers pause between blocks to share the line.
		/// </summary>
		protected internal bool MultiTransferSleepEnabled
		{
			get { return multiTransferSleepEnabled; }
			set { multiTransferSleepEnabled = value; }
		}

		/// <summary>
		/// The last reply of the FTP server that was not an error.
		/// </summary>
		public FTPReply LastValidReply
		{
			// A connection built over a non-FTP client has no FTP reply to report and returns
			// null.
			get { return ftpClient == null ? null : ftpClient.LastValidReply; }
		}

		protected void CheckConnection(bool shouldBeConnected)
		{
			// For example, a caller passing true while disconnected gets "has not been
			// established"; passing false while connected gets "not allowed while connected".
			if (shouldBeConnected && !IsConnected)
				throw new FTPException("The connection has not been established.");
			if (!shouldBeConnected && IsConnected)
				throw new FTPException("The operation is not allowed while connected.");
		}

		/// <summary>
		/// Throws when a method is used with the wrong protocol: ftpOnly methods need FTP/FTPS,
		/// the others SFTP.
		/// </summary>
		protected virtual void CheckFTPType(bool ftpOnly)
		{
			// When ftpOnly is false, any protocol other than SFTP throws.
			if (!ftpOnly && ftpType != FileTransferProtocol.SFTP)
				throw new FTPException("Method/property only valid for SFTP");
		}

		#endregion

		#region Properties

		public virtual string ServerAddress
		{
			get { return activeClient.RemoteHost; }
			// Raises PropertyChanged after the client has been updated; most other setters here
			// raise nothing.
			set { activeClient.RemoteHost = value; OnPropertyChanged("ServerAddress"); }
		}

		public virtual int ServerPort
		{
			get { return activeClient.ControlPort; }
			set { activeClient.ControlPort = value; OnPropertyChanged("ServerPort"); }
		}

		public virtual string UserName
		{
			get { return userName; }
			set { userName = value; }
		}

		[PasswordPropertyText(true)]
		public virtual string Password
		{
			get { return password; }
			set { password = value; }
		}

		public virtual FileTransferProtocol Protocol
		{
			get { return ftpType; }
			set
			{
				// Any value other than FTP throws before ftpType is changed, so the stored
				// protocol stays FTP.
				if (value != FileTransferProtocol.FTP)
					throw new FTPException("FTPConnection only supports FTP; use SecureFTPConnection for " + value);
				ftpType = value;
			}
		}

		public virtual int Timeout
		{
			get { return activeClient.Timeout; }
			set { activeClient.Timeout = value; }
		}

		public virtual int MaxTransferRate
		{
			get { return activeClient.MaxTransferRate; }
			set { activeClient.MaxTransferRate = value; }
		}

		public virtual bool CompressionPreferred
		{
			get { return compressionPreferred_; }
			set { compressionPreferred_ = value; }
		}

		public virtual bool CloseStreamsAfterTransfer
		{
			get { return activeClient.CloseStreamsAfterTransfer; }
			set { activeClient.CloseStreamsAfterTransfer = value; }
		}

		public virtual bool DeleteOnFailure
		{
			get { return activeClient.DeleteOnFailure; }
			set { activeClient.DeleteOnFailure = value; }
		}

		public virtual int TCPBufferSize
		{
			get { return activeClient.TCPBufferSize; }
			set { activeClient.TCPBufferSize = value; }
		}

		public virtual bool ShowHiddenFiles
		{
			get { return ftpClient != null && ftpClient.ShowHiddenFiles; }
			set { ftpClient.ShowHiddenFiles = value; }
		}

		public virtual int TransferBufferSize
		{
			get { return activeClient.TransferBufferSize; }
			set { activeClient.TransferBufferSize = value; }
		}

		public virtual long TransferNotifyInterval
		{
			get { return activeClient.TransferNotifyInterval; }
			set { activeClient.TransferNotifyInterval = value; }
		}

		public virtual bool TransferNotifyListings
		{
			get { return activeClient.TransferNotifyListings; }
			set { activeClient.TransferNotifyListings = value; }
		}

		public virtual FTPTransferType TransferType
		{
			get { return activeClient.TransferType; }
			set { activeClient.TransferType = value; }
		}

		public virtual FTPConnectMode ConnectMode
		{
			// Without an FTP client the getter reports PASV.
			get { return ftpClient == null ? FTPConnectMode.PASV : ftpClient.ConnectMode; }
			set { ftpClient.ConnectMode = value; }
		}

		/// <summary>
		/// Encoding of FTP commands and replies.
		/// </summary>
		public virtual Encoding CommandEncoding
		{
			// Null when there is no FTP client; WriteXml then leaves out the CommandEncoding
			// element.
			get { return ftpClient == null ? null : ftpClient.ControlEncoding; }
			set { ftpClient.ControlEncoding = value; }
		}

		public virtual string[] WelcomeMessage
		{
			get { return activeClient.WelcomeMessage; }
		}

		[Obsolete("Use ProxySettings")]
		public virtual SocksContext SocksProxySettings
		{
			get { return ExActiveClient.SocksContext; }
			set { ExActiveClient.SocksContext = value; }
		}

		public virtual ProxySettings ProxySettings
		{
			get { return ExActiveClient.ProxySettings; }
			set { ExActiveClient.ProxySettings = value; }
		}

		public virtual ILogTag LogTag
		{
			get { return logTag; }
			set { logTag = value; }
		}

		/// <summary>
		/// Log in automatically after connecting.
		/// </summary>
		public bool AutoLogin
		{
			get { return autoLogin; }
			set { autoLogin = value; }
		}

		public virtual string LocalDirectory
		{
			get { return localDir; }
			set { localDir = value; }
		}

		/// <summary>
		/// The working directory on the server. Before connecting it is the directory to
		/// change to after login.
		/// </summary>
		public virtual string ServerDirectory
		{
			get
			{
				// While connected the value comes from a PWD round trip to the server under the
				// client lock, not from initialDirectory.
				if (IsConnected)
				{
					lock (clientLock)
						return activeClient.Pwd();
				}
				return initialDirectory;
			}
			set
			{
				if (IsConnected)
				{
					lock (clientLock)
						activeClient.ChDir(value);
				}
				else
				{
					// Stored while disconnected and applied by PostLogin after the next login.
					initialDirectory = value;
				}
			}
		}

		public virtual bool IsConnected
		{
			get { return activeClient.IsConnected; }
		}

		internal virtual bool IsControlChannelSecure
		{
			get { return false; }
		}

		/// <summary>
		/// The aggregator gathering this connection's events.
		/// </summary>
		internal EventAggregator Events
		{
			get
			{
				// Created on first access through NewEventAggregator, which a subclass can
				// override to supply its own aggregator.
				if (events == null)
					events = NewEventAggregator();
				return events;
			}
		}

		internal virtual EventAggregator NewEventAggregator()
		{
			return new EventAggregator(this);
		}

		#endregion

		#region Connect, login, close

		public virtual void Connect()
		{
			lock (clientLock)
			{
				bool loggedIn = false;
				try
				{
					// A null, empty or all-space address fails before any event is raised; the
					// catch below still raises Connected with this error.
					if (ServerAddress == null || ServerAddress.Trim().Length == 0)
						throw new ArgumentNullException("ServerAddress");
					OnConnecting();
					activeClient.Connect();
					// Runs inside the try, so a failed login also closes the connection and
					// reports the failure through Connected.
					loggedIn = PerformAutoLogin();
					OnConnected(null);
				}
				catch (Exception e)
				{
					try
					{
						// Closes abruptly when a failure happens after the socket is up; errors
						// from that close are logged so the original exception is the one
						// rethrown.
						if (activeClient.IsConnected)
							Close(true);
					}
					catch (Exception ee)
					{
						log.Error(ee.Message, ee);
					}
					// Connected is raised both on success (error null) and on failure, where
					// IsConnected is usually false by then.
					OnConnected(e);
					throw;
				}
				// PostLogin runs after Connected has already been raised with no error, so a
				// failure here, such as a bad initial directory, propagates while the connection
				// stays open.
				if (loggedIn)
					PostLogin();
			}
		}

		/// <summary>
		/// Logs in when AutoLogin is set; returns whether it did.
		/// </summary>
		protected internal bool PerformAutoLogin()
		{
			// Returns false without contacting the server, so Connect then skips PostLogin.
			if (!autoLogin)
				return false;
			Login();
			return true;
		}

		/// <summary>
		/// Logs in with UserName and Password.
		/// </summary>
		public virtual void Login()
		{
			// Throws when the active client is not the FTP client, such as after a subclass
			// switches protocol.
			if (ftpClient == null || activeClient != ftpClient)
				throw new FTPException("Login is done while connecting for " + ftpType);
			lock (clientLock)
			{
				OnLoggingIn(userName, password, false);
				bool ok = false;
				try
				{
					ftpClient.Login(userName, password);
					ok = true;
				}
				finally
				{
					// In finally, so LoggedIn is raised on failure too, with hasLoggedIn false,
					// before the login exception propagates.
					OnLoggedIn(userName, password, ok);
				}
			}
		}

		/// <summary>
		/// Runs after login: asks the system type and changes to the initial directory.
		/// </summary>
		public virtual void PostLogin()
		{
			// The SYST reply is only logged; an FTPException from it is logged at debug level and
			// login continues.
			if (ftpClient != null && activeClient == ftpClient)
			{
				try
				{
					log.Debug("Server system type: " + ftpClient.GetSystemType());
				}
				catch (FTPException e)
				{
					log.Debug("SYST failed: " + e.Message);
				}
			}
			// Null or empty means no directory change; a failed change propagates to the caller.
			if (!string.IsNullOrEmpty(initialDirectory))
				activeClient.ChDir(initialDirectory);
		}

		public void Close()
		{
			Close(false);
		}

		/// <summary>
		/// Closes the connection; abruptly drops it without QUIT.
		/// </summary>
		public virtual void Close(bool abruptly)
		{
			lock (clientLock)
			{
				if (abruptly)
				{
					// Drops the connection without sending QUIT and returns without any fallback.
					activeClient.QuitImmediately();
					return;
				}
				try
				{
					activeClient.Quit();
				}
				catch (Exception e)
				{
					// Any failure of the polite QUIT, for example a dead socket, falls back to
					// closing abruptly so the connection ends up closed.
					log.Warn("Quit failed - closing abruptly: " + e.Message);
					activeClient.QuitImmediately();
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Only an explicit dispose while connected closes the link; any close error is logged
			// at debug level so disposal continues.
			if (disposing && IsConnected)
			{
				try
				{
					Close(true);
				}
				catch (Exception e)
				{
					log.Debug("Close on dispose failed: " + e.Message);
				}
			}
			base.Dispose(disposing);
		}

		public virtual string GetURL()
		{
			return GetURL(true, true, true);
		}

		public virtual string GetURL(bool includeDirectory, bool includeUserName, bool includePassword)
		{
			StringBuilder url = new StringBuilder("ftp://");
			if (includeUserName)
			{
				url.Append(userName);
				if (includePassword)
					url.Append(":" + password);
				url.Append("@");
			}
			url.Append(ServerAddress);
			// The port is added only when it differs from FTPClient.DEFAULT_PORT.
			if (ServerPort != FTPClient.DEFAULT_PORT)
				url.Append(":" + ServerPort);
			// While connected each ServerDirectory read here is a separate PWD round trip to the
			// server.
			if (includeDirectory && ServerDirectory != null)
			{
				if (!ServerDirectory.StartsWith("/"))
					url.Append("/");
				url.Append(ServerDirectory);
			}
			return url.ToString();
		}

		#endregion

		#region Events

		protected internal void OnPropertyChanged(string propertyName)
		{
			// loadingProperties keeps XML loading from raising a PropertyChanged for each property
			// it sets.
			if (areEventsEnabled && !loadingProperties && PropertyChanged != null)
				InvokeEventHandler(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}

		protected internal void OnConnecting()
		{
			if (areEventsEnabled && Connecting != null)
				InvokeEventHandler(Connecting, this, new FTPConnectionEventArgs(ServerAddress, ServerPort, false, null));
		}

		protected internal void OnConnected(Exception error)
		{
			if (areEventsEnabled && Connected != null)
				InvokeEventHandler(Connected, this, new FTPConnectionEventArgs(ServerAddress, ServerPort, IsConnected, error));
		}

		protected internal void OnLoggingIn(string user, string pwd, bool hasLoggedIn)
		{
			if (areEventsEnabled && LoggingIn != null)
				InvokeEventHandler(LoggingIn, this, new FTPLogInEventArgs(user, pwd, hasLoggedIn));
		}

		protected internal void OnLoggedIn(string user, string pwd, bool hasLoggedIn)
		{
			if (areEventsEnabled && LoggedIn != null)
				InvokeEventHandler(LoggedIn, this, new FTPLogInEventArgs(user, pwd, hasLoggedIn));
		}

		protected internal void ftpClient_CommandSent(object sender, FTPMessageEventArgs e)
		{
			if (areEventsEnabled && CommandSent != null)
				InvokeEventHandler(CommandSent, this, e);
		}

		protected internal void ftpClient_ReplyReceived(object sender, FTPMessageEventArgs e)
		{
			if (areEventsEnabled && ReplyReceived != null)
				InvokeEventHandler(ReplyReceived, this, e);
		}

		protected internal void ftpClient_BytesTransferred(object sender, BytesTransferredEventArgs e)
		{
			if (areEventsEnabled && BytesTransferred != null)
				InvokeEventHandler(BytesTransferred, this, e);
		}

		protected internal void OnProxySettingsChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("ProxySettings");
		}

		/// <summary>
		/// Calls an event handler synchronously; an exception thrown by the handler is logged.
		/// </summary>
		protected internal void InvokeEventHandler(Delegate handler, object sender, EventArgs e)
		{
			InvokeEventHandler(true, true, handler, sender, e);
		}

		/// <summary>
		/// Calls an event handler, waiting for it when synchronous is set (otherwise on the
		/// thread pool). With catchErrors an exception from the handler is logged rather than
		/// passed on.
		/// </summary>
		protected internal void InvokeEventHandler(bool synchronous, bool catchErrors, Delegate handler, object sender, EventArgs e)
		{
			// A null handler is a no-op in both synchronous and queued modes.
			if (handler == null)
				return;
			ThreadStart call = delegate
			{
				try
				{
					handler.DynamicInvoke(sender, e);
				}
				catch (TargetInvocationException ex)
				{
					// Only a synchronous call without catchErrors rethrows the handler's inner
					// exception; every other combination, including every queued call, ends in the
					// log.
					if (!catchErrors || !synchronous)
					{
						if (synchronous)
							throw ex.InnerException ?? ex;
					}
					log.Error("Event handler failed", ex.InnerException ?? ex);
				}
			};
			// Queued calls return at once, so the caller cannot observe when or whether the
			// handler ran.
			if (synchronous)
				call();
			else
				ThreadPool.QueueUserWorkItem(delegate { call(); });
		}

		#endregion

		#region Asynchronous tasks

		/// <summary>
		/// Starts the method identified by id (marked with MethodIdentifierAttribute, or else
		/// the public method of that name) on the thread pool. Tasks run one at a time in the
		/// order they were begun, unless parallel is set.
		/// </summary>
		protected internal IAsyncResult BeginTask(MethodIdentifier id, bool parallel, AsyncCallback callback, object state, object[] args)
		{
			// The method is resolved before anything is queued, so an unknown identifier throws to
			// the caller rather than inside the task.
			MethodInfo method = FindTaskMethod(id, args);
			FTPTask task = new FTPTask(id, callback, state);
			ThreadPool.QueueUserWorkItem(delegate
			{
				// Non-parallel tasks block a pool thread here until the previous one releases the
				// semaphore; parallel ones skip the gate and can run alongside it.
				if (!parallel)
					taskQueue.Wait();
				object result = null;
				Exception error = null;
				try
				{
					result = method.Invoke(this, args);
				}
				catch (TargetInvocationException e)
				{
					// Reflection wraps the method's own exception, so the inner one is unwrapped
					// and handed to the task as the error.
					error = e.InnerException ?? e;
				}
				catch (Exception e)
				{
					error = e;
				}
				finally
				{
					// Released in finally, so a failing task does not block the tasks waiting
					// behind it.
					if (!parallel)
						taskQueue.Release();
				}
				// Runs after the semaphore is released, so the next queued task can start before
				// this task's callback finishes.
				task.Complete(result, error);
			});
			return task;
		}

		private MethodInfo FindTaskMethod(MethodIdentifier id, object[] args)
		{
			// Null args count as zero arguments; matching uses the argument count only, not the
			// argument types.
			int count = args == null ? 0 : args.Length;
			MethodInfo byName = null;
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				// A method carrying the attribute with the same identifier and argument count is
				// returned at once, ahead of any name match.
				foreach (MethodIdentifierAttribute a in m.GetCustomAttributes(typeof(MethodIdentifierAttribute), true))
					if (a.Identifier == id && a.ArgumentTypes.Length == count)
						return m;
				// The name fallback keeps the last public method with that name and count; for
				// example, a name match on Close with one argument picks Close(bool) rather than
				// Close().
				if (m.Name == id.ToString() && m.GetParameters().Length == count)
					byName = m;
			}
			if (byName == null)
				throw new FTPException("No method for task " + id);
			return byName;
		}

		/// <summary>
		/// Checks that an IAsyncResult was returned by the Begin method of the given operation.
		/// </summary>
		protected internal void CheckAsyncResult(IAsyncResult asyncResult, MethodIdentifier id)
		{
			// Any IAsyncResult not created by BeginTask fails the cast and is rejected.
			FTPTask task = asyncResult as FTPTask;
			if (task == null)
				throw new ArgumentException("asyncResult was not returned by this connection");
			if (task.MethodIdentifier != id)
				throw new ArgumentException("asyncResult belongs to " + task.MethodIdentifier + ", not " + id);
		}

		#endregion

		#region XML

		/// <summary>
		/// Protocol is listed first because loading it can switch the active client, and the
		/// client-backed properties that follow must be set on the new client.
		/// </summary>
		private static readonly string[] baseXmlProperties = {
			"Protocol", "ServerAddress", "ServerPort", "UserName", "Password", "AutoLogin", "Timeout",
			"ConnectMode", "TransferType", "LocalDirectory", "MaxTransferRate", "CompressionPreferred",
			"TCPBufferSize", "TransferBufferSize", "TransferNotifyInterval", "TransferNotifyListings",
			"ShowHiddenFiles", "DeleteOnFailure", "CloseStreamsAfterTransfer"
		};

		/// <summary>
		/// Returns the connection settings as an XML document.
		/// </summary>
		public string GetXml()
		{
			StringWriter sw = new StringWriter();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(sw, settings))
			{
				// The root element is named after the runtime type; ParseXml does not check that
				// name, so one subclass can load another's settings.
				writer.WriteStartElement(GetType().Name);
				WriteXml(writer);
				writer.WriteEndElement();
			}
			return sw.ToString();
		}

		/// <summary>
		/// Loads connection settings from an XML document made by GetXml.
		/// </summary>
		public void ReadXml(string xml)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, DTDs or entities that point to external resources are not fetched
			// while parsing.
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			ParseXml(doc.DocumentElement);
		}

		public virtual void WriteXml(XmlWriter writer)
		{
			foreach (string name in baseXmlProperties)
				SerializeProperty(writer, name);
			// Saves the stored initial directory rather than querying the server, so saving while
			// connected needs no round trip.
			if (initialDirectory != null)
				writer.WriteElementString("ServerDirectory", initialDirectory);
			if (CommandEncoding != null)
				writer.WriteElementString("CommandEncoding", CommandEncoding.WebName);
			ProxySettings proxy = ProxySettings;
			// Proxy settings are written only when a proxy type other than NoProxy is set.
			if (proxy != null && proxy.ProxyType != ProxyType.NoProxy)
			{
				writer.WriteStartElement("ProxySettings");
				foreach (string name in new string[] { "ProxyType", "ProxyAddress", "ProxyPort", "UserName", "Password" })
					SerializeProperty(writer, name, proxy);
				writer.WriteEndElement();
			}
		}

		protected virtual void ParseXml(XmlElement element)
		{
			// Restores the previous flag rather than false, so a nested load keeps PropertyChanged
			// suppressed until the outer one ends.
			bool wasLoading = loadingProperties;
			loadingProperties = true;
			try
			{
				foreach (string name in baseXmlProperties)
					DeserializeProperty(element, name);
				XmlNode dir = element.SelectSingleNode("ServerDirectory");
				// Unlike the other settings, a missing ServerDirectory element clears the stored
				// directory rather than leaving it.
				initialDirectory = dir == null ? null : dir.InnerText;
				XmlNode enc = element.SelectSingleNode("CommandEncoding");
				// Skipped without an FTP client, whose setter is the only place the encoding is
				// kept; an unknown name throws from Encoding.GetEncoding.
				if (enc != null && ftpClient != null)
					CommandEncoding = Encoding.GetEncoding(enc.InnerText);
				XmlElement proxyNode = element.SelectSingleNode("ProxySettings") as XmlElement;
				if (proxyNode != null)
				{
					// A fresh settings object is filled and assigned as a whole; without a
					// ProxySettings element the current proxy stays unchanged.
					ProxySettings proxy = new ProxySettings();
					foreach (string name in new string[] { "ProxyType", "ProxyAddress", "ProxyPort", "UserName", "Password" })
						DeserializeProperty(proxyNode, name, proxy);
					ProxySettings = proxy;
				}
			}
			finally
			{
				loadingProperties = wasLoading;
			}
		}

		protected internal void SerializeProperty(XmlWriter writer, string name)
		{
			SerializeProperty(writer, name, this);
		}

		/// <summary>
		/// Writes the named property of target as an element holding its invariant string form.
		/// Null values are not written.
		/// </summary>
		protected internal void SerializeProperty(XmlWriter writer, string name, object target)
		{
			if (target == null)
				return;
			PropertyInfo prop = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			// A missing or write-only property is an error when saving, while loading the same
			// name simply skips it.
			if (prop == null || !prop.CanRead)
				throw new FTPException("No property " + name + " to save");
			object value = prop.GetValue(target, null);
			// Null values produce no element, so loading later leaves that property as it is.
			if (value == null)
				return;
			// The type converter gives culture-independent text, for example 21 becomes "21" and
			// an enum becomes its member name.
			TypeConverter converter = TypeDescriptor.GetConverter(prop.PropertyType);
			writer.WriteElementString(name, converter.ConvertToInvariantString(value));
		}

		protected internal void DeserializeProperty(XmlElement element, string name)
		{
			DeserializeProperty(element, name, this);
		}

		/// <summary>
		/// Sets the named property of target from the element of that name, when present.
		/// </summary>
		protected internal void DeserializeProperty(XmlElement element, string name, object target)
		{
			// Looks only among the direct children of element with that name; absent elements
			// leave the property unchanged.
			XmlNode node = element.SelectSingleNode(name);
			if (node == null || target == null)
				return;
			PropertyInfo prop = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			// A property that is missing or read-only on target is skipped silently.
			if (prop == null || !prop.CanWrite)
				return;
			TypeConverter converter = TypeDescriptor.GetConverter(prop.PropertyType);
			// Text that the converter cannot parse, such as "abc" for an int property, throws from
			// the converter.
			prop.SetValue(target, converter.ConvertFromInvariantString(node.InnerText), null);
		}

		/// <summary>
		/// Returns a new, unconnected connection with the same settings.
		/// </summary>
		public virtual object Clone()
		{
			// Needs a public parameterless constructor on the runtime type; the copy gets only
			// what the XML round trip carries, so no client connection or event subscribers.
			FTPConnection copy = (FTPConnection)Activator.CreateInstance(GetType());
			copy.ReadXml(GetXml());
			return copy;
		}

		#endregion
	}

	/// <summary>
	/// A connection whose client can be switched between protocols (FTP/FTPS, SFTP, SCP, HTTP).
	/// </summary>
	public class ExFTPConnection : FTPConnection
	{
		/// <summary>
		/// Kept alongside the FTP client from the base constructor; Protocol decides which of the
		/// two is active.
		/// </summary>
		protected internal Http.HTTPClient httpClient;

		protected internal ExFTPConnection(IFileTransferClient client) : base(client)
		{
			// Wired to the same handlers as the FTP client, so both clients raise this
			// connection's events, whichever is active.
			httpClient = new Http.HTTPClient();
			httpClient.CommandSent += new FTPMessageHandler(ftpClient_CommandSent);
			httpClient.ReplyReceived += new FTPMessageHandler(ftpClient_ReplyReceived);
			httpClient.BytesTransferred += new BytesTransferredHandler(ftpClient_BytesTransferred);
		}

		/// <summary>
		/// Chains to the base constructor, which throws NotSupportedException.
		/// </summary>
		protected ExFTPConnection(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public override FileTransferProtocol Protocol
		{
			get { return ftpType; }
			set
			{
				// Changing protocol while connected throws, so the active client is never swapped
				// under an open connection.
				CheckConnection(false);
				// Settings made through client-backed properties stay with the client they were
				// set on, so after a switch those properties show the other client's values.
				if (value == FileTransferProtocol.HTTP)
					ActiveClient = httpClient;
				else if (value == FileTransferProtocol.FTP)
					ActiveClient = FTPClientInternal;
				else
					throw new FTPException("ExFTPConnection supports FTP and HTTP; use SecureFTPConnection for " + value);
				ftpType = value;
			}
		}
	}
}
