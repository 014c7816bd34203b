/*
 * Drives an FTP session as a client. Connect opens the control socket (directly, through a SOCKS
 * context or through proxy settings) and reads the 220 greeting. Every command then goes through
 * SendCommand, which writes one line and reads the reply with ReadReply; ValidateReply turns an
 * unexpected code into an FTPException. Listings and file transfers all pass through Transfer,
 * which opens a passive data socket before sending the data command, copies bytes with optional
 * throttling and progress events, and then reads the final reply. FTPFileParser turns LIST lines
 * into FTPFile objects for DirDetails.
 */
namespace EnterpriseDT.Net.Ftp
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using System.Text.RegularExpressions;
	using EnterpriseDT.Net.Proxy;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Util.Socks;

	/// <summary>
	/// FTP client (RFC 959): a control connection sending commands and reading replies, and
	/// passive-mode data connections for listings and transfers.
	/// </summary>
	public class FTPClient : IExFileTransferClient
	{
		private static readonly Logger log = Logger.GetLogger("FTPClient");

		public const int DEFAULT_PORT = 21;
		public const int DEFAULT_TIMEOUT = 120000;
		public const int DEFAULT_BUFFER_SIZE = 32700;

		protected string remoteHost;
		protected int controlPort = DEFAULT_PORT;
		protected int timeout = DEFAULT_TIMEOUT;
		protected int tcpBufferSize = -1;
		protected Encoding controlEncoding;
		protected StandardSocket controlSocket;
		protected Stream controlStream;
		protected FTPReply lastValidReply;
		protected FTPReply lastReply;
		protected string[] welcomeMessage;
		protected FTPTransferType transferType = FTPTransferType.BINARY;
		protected FTPConnectMode connectMode = FTPConnectMode.PASV;
		protected bool deleteOnFailure = true;
		protected bool closeStreamsAfterTransfer = true;
		protected int transferBufferSize = DEFAULT_BUFFER_SIZE;
		/// <summary>
		/// Number of bytes between BytesTransferred events during a transfer.
		/// </summary>
		protected long transferNotifyInterval = 4096;
		protected bool transferNotifyListings;
		protected bool showHiddenFiles;
		protected BandwidthThrottler throttler;
		protected SocksContext socksContext;
		protected ProxySettings proxySettings = new ProxySettings();
		protected ILogTag logTag = new LogTag("FTPClient");
		protected SecureFTPServerValidationType serverValidation = SecureFTPServerValidationType.Automatic;
		protected SecureFTPCompatibilityFlags compatFlags = SecureFTPCompatibilityFlags.Standard;
		/// <summary>
		/// Volatile because CancelTransfer and QuitImmediately may set it from another thread while
		/// Transfer's copy loop reads it.
		/// </summary>
		protected volatile bool cancelTransfer;
		/// <summary>
		/// Held by SendCommand so that each command and the reply it reads stay paired when several
		/// threads share one client.
		/// </summary>
		private readonly object commandLock = new object();

		public event FTPMessageHandler CommandSent;
		public event FTPMessageHandler ReplyReceived;
		public event BytesTransferredHandler BytesTransferred;
		public event ServerValidationHandler ValidatingServer;

		public string RemoteHost
		{
			get { return remoteHost; }
			// CheckConnection(false) throws once connected, so the host can only change between
			// sessions.
			set { CheckConnection(false); remoteHost = value; }
		}

		public int ControlPort
		{
			get { return controlPort; }
			set { CheckConnection(false); controlPort = value; }
		}

		public virtual int Timeout
		{
			get { return timeout; }
			// Besides storing the value for later sockets, it updates the receive and send
			// timeouts of a control socket that is already open.
			set
			{
				timeout = value;
				if (controlSocket != null)
				{
					controlSocket.Socket.ReceiveTimeout = value;
					controlSocket.Socket.SendTimeout = value;
				}
			}
		}

		public int TCPBufferSize
		{
			get { return tcpBufferSize; }
			set { tcpBufferSize = value; }
		}

		/// <summary>
		/// Encoding of commands and replies (null means UTF-8).
		/// </summary>
		public Encoding ControlEncoding
		{
			get { return controlEncoding; }
			set { controlEncoding = value; }
		}

		protected Encoding Enc
		{
			// The encoding is built without a byte-order mark, so no BOM bytes are written before
			// command text.
			get { return controlEncoding ?? new UTF8Encoding(false); }
		}

		public virtual bool IsConnected
		{
			get { return controlSocket != null && controlSocket.Socket.Connected; }
		}

		public string[] WelcomeMessage
		{
			get { return welcomeMessage; }
		}

		public FTPReply LastValidReply
		{
			get { return lastValidReply; }
		}

		public FTPTransferType TransferType
		{
			get { return transferType; }
			set
			{
				// The server is told only when connected and the type really changes. If the reply
				// is not 200, ValidateReply throws before the field is assigned, so the stored
				// type keeps matching the server.
				if (IsConnected && value != transferType)
					ValidateReply(SendCommand(value == FTPTransferType.ASCII ? "TYPE A" : "TYPE I"), "200");
				transferType = value;
			}
		}

		public FTPConnectMode ConnectMode
		{
			get { return connectMode; }
			set { connectMode = value; }
		}

		public bool DeleteOnFailure
		{
			get { return deleteOnFailure; }
			set { deleteOnFailure = value; }
		}

		public bool CloseStreamsAfterTransfer
		{
			get { return closeStreamsAfterTransfer; }
			set { closeStreamsAfterTransfer = value; }
		}

		public int TransferBufferSize
		{
			get { return transferBufferSize; }
			set { transferBufferSize = value; }
		}

		public long TransferNotifyInterval
		{
			get { return transferNotifyInterval; }
			set { transferNotifyInterval = value; }
		}

		public bool TransferNotifyListings
		{
			get { return transferNotifyListings; }
			set { transferNotifyListings = value; }
		}

		/// <summary>
		/// Include hidden files in listings (sends "LIST -a").
		/// </summary>
		public bool ShowHiddenFiles
		{
			get { return showHiddenFiles; }
			set { showHiddenFiles = value; }
		}

		public int MaxTransferRate
		{
			get { return throttler == null ? -1 : throttler.Threshold; }
			set
			{
				// Zero or a negative rate drops the throttler entirely, and the getter then
				// reports -1.
				if (value <= 0)
					throttler = null;
				else if (throttler == null)
					throttler = new BandwidthThrottler(value);
				else
					throttler.Threshold = value;
			}
		}

		public SocksContext SocksContext
		{
			get { return socksContext; }
			set { socksContext = value; }
		}

		public ProxySettings ProxySettings
		{
			get { return proxySettings; }
			set { proxySettings = value; }
		}

		public ILogTag LogTag
		{
			get { return logTag; }
			set { logTag = value; }
		}

		public SecureFTPServerValidationType ServerValidation
		{
			get { return serverValidation; }
			set { serverValidation = value; }
		}

		public SecureFTPCompatibilityFlags ServerCompatibility
		{
			get { return compatFlags; }
			set { compatFlags = value; }
		}

		protected void RaiseValidatingServer(ServerValidationEventArgs e)
		{
			if (ValidatingServer != null)
				ValidatingServer(this, e);
		}

		protected bool HasValidatingServerHandler
		{
			get { return ValidatingServer != null; }
		}

		protected void CheckConnection(bool shouldBeConnected)
		{
			if (shouldBeConnected && !IsConnected)
				throw new FTPException("The FTP client has not yet connected to the server.  The requested action cannot be performed until after a connection has been established.");
			if (!shouldBeConnected && IsConnected)
				throw new FTPException("The FTP client has already been connected to the server.  The requested action must be performed before a connection is established.");
		}

		/// <summary>
		/// Opens a TCP connection to host:port, directly or through the configured proxy.
		/// </summary>
		protected StandardSocket OpenSocket(string host, int port)
		{
			// The SOCKS context, when set, wins over ProxySettings. Through either kind of proxy
			// the TCP connection goes to the proxy's endpoint, and proxy.Connect then negotiates
			// the tunnel to host:port.
			StandardSocket socket = new StandardSocket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp, logTag);
			ProxyInfo proxy = null;
			if (socksContext != null)
			{
				proxy = ProxyInfoFactory.CreateFromSocks(socksContext);
				proxy.SetEndPoint(new IPEndPoint(socksContext.ProxyAddress, socksContext.ProxyPort));
			}
			else if (proxySettings != null && proxySettings.ProxyType != ProxyType.NoProxy)
			{
				proxy = ProxyInfoFactory.CreateFromProxySettings(proxySettings);
				proxy.SetEndPoint(new IPEndPoint(HostNameResolver.GetAddress(proxySettings.ProxyAddress), proxySettings.ProxyPort));
			}
			if (proxy == null)
			{
				socket.Connect(new IPEndPoint(HostNameResolver.GetAddress(host), port), timeout);
			}
			else
			{
				socket.Connect(proxy.GetEndPoint(), timeout);
				proxy.Connect(socket, host, port);
			}
			// The timeout bounds both the connect and every later read and write. With
			// tcpBufferSize left at its default of -1, the OS buffer sizes stay unchanged.
			socket.Socket.ReceiveTimeout = timeout;
			socket.Socket.SendTimeout = timeout;
			if (tcpBufferSize > 0)
			{
				socket.Socket.ReceiveBufferSize = tcpBufferSize;
				socket.Socket.SendBufferSize = tcpBufferSize;
			}
			return socket;
		}

		/// <summary>
		/// Connects the control channel and reads the server's greeting.
		/// </summary>
		public virtual void Connect()
		{
			CheckConnection(false);
			if (remoteHost == null)
				throw new FTPException("RemoteHost is not set");
			log.Debug("Connecting to " + remoteHost + ":" + controlPort);
			OnCommandSent("CONNECT " + remoteHost + ":" + controlPort);
			// The NetworkStream is created with ownsSocket false, so CloseControl closes the
			// socket separately from the stream.
			controlSocket = OpenSocket(remoteHost, controlPort);
			try
			{
				controlStream = new NetworkStream(controlSocket.Socket, false);
				OnControlConnected();
				FTPReply reply = ReadReply();
				ValidateReply(reply, "220");
				welcomeMessage = reply.ReplyData;
			}
			catch (Exception)
			{
				// Any failure after the socket opens, including a greeting other than 220, closes
				// it again. IsConnected is then false and Connect may be called again.
				CloseControl();
				throw;
			}
		}

		/// <summary>
		/// Called once the control socket is connected, before the greeting is read.
		/// </summary>
		protected virtual void OnControlConnected()
		{
		}

		/// <summary>
		/// Errors from disposing the stream are only logged, so the socket is still closed and both
		/// fields are always cleared.
		/// </summary>
		protected void CloseControl()
		{
			try
			{
				if (controlStream != null)
					controlStream.Dispose();
			}
			catch (Exception e)
			{
				log.Debug("Closing control stream: " + e.Message);
			}
			if (controlSocket != null)
				controlSocket.Close();
			controlStream = null;
			controlSocket = null;
		}

		/// <summary>
		/// Logs in with USER and PASS.
		/// </summary>
		public virtual void Login(string user, string password)
		{
			// A 230 reply straight after USER means the server needs no password. Otherwise a 331
			// is required before PASS, and PASS must then be answered with 230 or 202.
			FTPReply reply = SendCommand("USER " + user);
			if (reply.ReplyCode == "230")
				return;
			ValidateReply(reply, "331");
			reply = SendCommand("PASS " + password);
			ValidateReply(reply, "230", "202");
		}

		protected void OnCommandSent(string cmd)
		{
			if (CommandSent != null)
				CommandSent(this, new FTPMessageEventArgs(cmd));
		}

		/// <summary>
		/// Sends a command and returns the server's reply (which may be an error reply).
		/// </summary>
		public virtual FTPReply SendCommand(string command)
		{
			lock (commandLock)
			{
				CheckConnection(true);
				// The password is masked both in the debug log and in the CommandSent event, but
				// the real command is what gets written to the stream.
				string logged = command.StartsWith("PASS ") ? "PASS ********" : command;
				log.Debug("---> " + logged);
				OnCommandSent(logged);
				byte[] b = Enc.GetBytes(command + "\r\n");
				controlStream.Write(b, 0, b.Length);
				controlStream.Flush();
				// The reply is returned without validation, so callers such as Exists can inspect
				// error codes without catching an exception.
				return ReadReply();
			}
		}

		/// <summary>
		/// Reads one byte at a time up to LF and strips a trailing CR. At end of stream a partial
		/// line is returned, but an empty one throws because the server has closed the control
		/// connection.
		/// </summary>
		private string ReadLine()
		{
			MemoryStream line = new MemoryStream();
			while (true)
			{
				int c = controlStream.ReadByte();
				if (c < 0)
				{
					if (line.Length == 0)
						throw new FTPException("Control connection closed by the server");
					break;
				}
				if (c == '\n')
					break;
				line.WriteByte((byte)c);
			}
			return Enc.GetString(line.ToArray()).TrimEnd('\r');
		}

		/// <summary>
		/// Reads a (possibly multi-line) reply.
		/// </summary>
		protected FTPReply ReadReply()
		{
			string first = ReadLine();
			// Blank or too-short lines are skipped until one that can carry a three-digit code
			// arrives.
			while (first.Length < 3)
				first = ReadLine();
			string code = first.Substring(0, 3);
			List<string> data = new List<string>();
			string last = first;
			data.Add(first.Length > 4 ? first.Substring(4) : "");
			// A hyphen after the code starts a multi-line reply, which ends at a line of the same
			// code followed by a space, or at a line that is the bare code. For "230-Welcome" then
			// "230 Logged in", data is ["Welcome", "Logged in"] and ReplyText is "Logged in".
			if (first.Length > 3 && first[3] == '-')
			{
				while (true)
				{
					last = ReadLine();
					if (last.Length >= 4 && last.StartsWith(code) && last[3] == ' ')
					{
						data.Add(last.Substring(4));
						break;
					}
					if (last == code)
						break;
					data.Add(last);
				}
			}
			foreach (string l in data)
				log.Debug("<--- " + l);
			if (ReplyReceived != null)
				ReplyReceived(this, new FTPMessageEventArgs(code + " " + string.Join("\n", data)));
			// ReplyText comes from the last line only, while ReplyData keeps every line.
			string text = last.Length > 4 ? last.Substring(4) : "";
			lastReply = new FTPReply(code, text, data.ToArray());
			return lastReply;
		}

		/// <summary>
		/// Throws an FTPException unless the reply has one of the expected codes.
		/// </summary>
		public FTPReply ValidateReply(FTPReply reply, params string[] expected)
		{
			foreach (string e in expected)
				if (reply.ReplyCode == e)
				{
					// lastValidReply changes only here, while lastReply is replaced by every reply
					// that is read.
					lastValidReply = reply;
					return reply;
				}
			throw new FTPException(reply);
		}

		/// <summary>
		/// Sends a SITE command.
		/// </summary>
		public virtual FTPReply Site(string command)
		{
			return ValidateReply(SendCommand("SITE " + command), "200", "202", "250");
		}

		/// <summary>
		/// Returns the server's system type (SYST).
		/// </summary>
		public virtual string GetSystemType()
		{
			return ValidateReply(SendCommand("SYST"), "215").ReplyText;
		}

		public virtual void Quit()
		{
			try
			{
				if (IsConnected)
					ValidateReply(SendCommand("QUIT"), "221", "226");
			}
			finally
			{
				// The control connection is closed even when QUIT fails or is answered with an
				// unexpected code.
				CloseControl();
			}
		}

		public virtual void QuitImmediately()
		{
			// No QUIT is sent. Setting the flag makes a running Transfer loop stop at its next
			// block.
			cancelTransfer = true;
			CloseControl();
		}

		public virtual string Pwd()
		{
			string text = ValidateReply(SendCommand("PWD"), "257").ReplyText;
			// The path lies between the first and last double quotes, and a doubled quote inside
			// it stands for one quote character. For example, a reply of "/a ""b""" is current
			// gives /a "b". Without a quoted part, the whole text is returned.
			int a = text.IndexOf('"');
			int b = text.LastIndexOf('"');
			if (a >= 0 && b > a)
				return text.Substring(a + 1, b - a - 1).Replace("\"\"", "\"");
			return text;
		}

		public virtual void ChDir(string dir)
		{
			ValidateReply(SendCommand("CWD " + dir), "200", "250");
		}

		public virtual void CdUp()
		{
			ValidateReply(SendCommand("CDUP"), "200", "250");
		}

		public virtual void MkDir(string dir)
		{
			ValidateReply(SendCommand("MKD " + dir), "200", "250", "257");
		}

		public virtual void RmDir(string dir)
		{
			ValidateReply(SendCommand("RMD " + dir), "200", "250", "257");
		}

		public virtual void Delete(string remoteFile)
		{
			ValidateReply(SendCommand("DELE " + remoteFile), "200", "250");
		}

		public virtual void Rename(string from, string to)
		{
			ValidateReply(SendCommand("RNFR " + from), "350");
			ValidateReply(SendCommand("RNTO " + to), "200", "250");
		}

		public virtual long Size(string remoteFile)
		{
			string text = ValidateReply(SendCommand("SIZE " + remoteFile), "213").ReplyText.Trim();
			// SIZE's number is parsed with the invariant culture; a non-numeric reply throws
			// FormatException.
			return long.Parse(text, CultureInfo.InvariantCulture);
		}

		public virtual bool Exists(string remoteFile)
		{
			// SIZE is tried first and MDTM second. Any reply other than 213 to both counts as not
			// existing; no exception is raised for error replies.
			FTPReply reply = SendCommand("SIZE " + remoteFile);
			if (reply.ReplyCode == "213")
				return true;
			reply = SendCommand("MDTM " + remoteFile);
			return reply.ReplyCode == "213";
		}

		public virtual DateTime ModTime(string remoteFile)
		{
			string text = ValidateReply(SendCommand("MDTM " + remoteFile), "213").ReplyText.Trim();
			// Only the first 14 characters, yyyyMMddHHmmss, are parsed, so a fractional-seconds
			// suffix is dropped. The time is read as UTC.
			if (text.Length > 14)
				text = text.Substring(0, 14);
			return DateTime.ParseExact(text, "yyyyMMddHHmmss", CultureInfo.InvariantCulture,
				DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
		}

		public virtual void CancelTransfer()
		{
			cancelTransfer = true;
			// Cancelling the throttler ends a sleep in progress, so the copy loop reaches its own
			// cancel check without waiting out the rate limit.
			if (throttler != null)
				throttler.Cancel();
		}

		/// <summary>
		/// Opens a passive data connection (EPSV, falling back to PASV).
		/// </summary>
		protected virtual StandardSocket OpenDataSocket()
		{
			if (connectMode != FTPConnectMode.PASV)
				throw new FTPException("Only passive mode data connections are supported");
			// EPSV is sent whatever the reply; any code other than 229 falls back to PASV.
			FTPReply reply = SendCommand("EPSV");
			string host = remoteHost;
			int port;
			if (reply.ReplyCode == "229")
			{
				// Matches the EPSV form in which the same delimiter appears three times before the
				// port and once after it. For "(|||6446|)", the port is 6446 and the host stays
				// RemoteHost.
				Match m = Regex.Match(reply.ReplyText, @"\((.)\1\1(\d+)\1\)");
				if (!m.Success)
					throw new FTPException("Unrecognised EPSV reply: " + reply.ReplyText);
				port = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
			}
			else
			{
				reply = ValidateReply(SendCommand("PASV"), "227");
				Match m = Regex.Match(reply.ReplyText, @"(\d+),(\d+),(\d+),(\d+),(\d+),(\d+)");
				if (!m.Success)
					throw new FTPException("Unrecognised PASV reply: " + reply.ReplyText);
				string ip = m.Groups[1].Value + "." + m.Groups[2].Value + "." + m.Groups[3].Value + "." + m.Groups[4].Value;
				// The last two numbers are the port's high and low bytes: for 19 and 137 the port
				// is 19*256+137 = 5001.
				port = int.Parse(m.Groups[5].Value) * 256 + int.Parse(m.Groups[6].Value);
				// A private or unroutable address in the reply is replaced by the control host.
				if (ip != "0.0.0.0" && (proxySettings == null || proxySettings.ProxyType == ProxyType.NoProxy) && socksContext == null)
					host = ip;
			}
			return OpenSocket(host, port);
		}

		/// <summary>
		/// Wraps a data connection's stream (e.g. in TLS or compression).
		/// </summary>
		protected virtual Stream WrapDataStream(Stream stream, bool upload)
		{
			return stream;
		}

		private void EnsureType()
		{
			ValidateReply(SendCommand(transferType == FTPTransferType.ASCII ? "TYPE A" : "TYPE I"), "200");
		}

		/// <summary>
		/// Runs a data command: opens the data connection, sends the command and copies the
		/// data to or from the given stream.
		/// </summary>
		protected long Transfer(string command, Stream local, bool upload, string remote, bool notify)
		{
			cancelTransfer = false;
			// Passive mode needs the data socket opened before the command is sent. The outer
			// finally closes it even if the command is rejected.
			StandardSocket data = OpenDataSocket();
			long count = 0;
			try
			{
				FTPReply reply = SendCommand(command);
				// 125 or 150 is the preliminary reply; anything else throws before any data is
				// copied.
				ValidateReply(reply, "125", "150");
				Stream ds = WrapDataStream(new NetworkStream(data.Socket, false), upload);
				try
				{
					byte[] buf = new byte[transferBufferSize > 0 ? transferBufferSize : DEFAULT_BUFFER_SIZE];
					if (throttler != null)
						throttler.Reset();
					long lastNotify = 0;
					int n;
					Stream src = upload ? local : ds;
					Stream dst = upload ? ds : local;
					while ((n = src.Read(buf, 0, buf.Length)) > 0)
					{
						// Cancellation is checked after each read and before writing that block,
						// and the exception carries the count of bytes written so far.
						if (cancelTransfer)
							throw new FTPTransferCancelledException("Transfer cancelled.", count);
						dst.Write(buf, 0, n);
						count += n;
						// count is cumulative since throttler.Reset, matching ThrottleTransfer's
						// bytes-since-start rule.
						if (throttler != null)
							throttler.ThrottleTransfer(count);
						// An event fires each time at least transferNotifyInterval bytes have
						// passed since the last one. With 4096 and 32700-byte blocks, this means
						// every block.
						if (notify && BytesTransferred != null && count - lastNotify >= transferNotifyInterval)
						{
							lastNotify = count;
							BytesTransferred(this, new BytesTransferredEventArgs(remote, count, 0));
						}
					}
					dst.Flush();
				}
				finally
				{
					// The data stream and socket are closed before the final reply is read,
					// because for an upload the closing connection is what marks the end of the
					// file for the server.
					ds.Dispose();
					data.Close();
				}
				ValidateReply(ReadReply(), "226", "250");
				if (notify && BytesTransferred != null)
					BytesTransferred(this, new BytesTransferredEventArgs(remote, count, 0));
				return count;
			}
			finally
			{
				data.Close();
			}
		}

		private string[] ListLines(string command)
		{
			FTPTransferType saved = transferType;
			// Listings are always fetched in ASCII. The finally block sends the TYPE for
			// transferType again so the server's mode matches the stored field.
			ValidateReply(SendCommand("TYPE A"), "200");
			try
			{
				MemoryStream ms = new MemoryStream();
				try
				{
					Transfer(command, ms, false, null, transferNotifyListings);
				}
				catch (FTPException e)
				{
					// An empty directory may be answered with 450/550 instead of an empty list.
					if (e.ReplyCode == 450 || e.ReplyCode == 550)
						return new string[0];
					throw;
				}
				string text = Enc.GetString(ms.ToArray());
				List<string> lines = new List<string>();
				// Splitting on LF and trimming CR handles both line-ending styles, and blank lines
				// are dropped.
				foreach (string l in text.Split('\n'))
				{
					string t = l.TrimEnd('\r');
					if (t.Length > 0)
						lines.Add(t);
				}
				return lines.ToArray();
			}
			finally
			{
				transferType = saved;
				EnsureType();
			}
		}

		public virtual string[] Dir(string dirname)
		{
			return ListLines(string.IsNullOrEmpty(dirname) ? "NLST" : "NLST " + dirname);
		}

		public virtual FTPFile[] DirDetails(string dirname)
		{
			string cmd = showHiddenFiles ? "LIST -a" : "LIST";
			if (!string.IsNullOrEmpty(dirname))
				cmd += " " + dirname;
			List<FTPFile> files = new List<FTPFile>();
			foreach (string line in ListLines(cmd))
			{
				FTPFile f = FTPFileParser.Parse(line);
				// Lines FTPFileParser cannot read, plus the . and .. entries, are left out.
				if (f != null && f.Name != "." && f.Name != "..")
				{
					// Path joins the listed directory and the name with one slash, so "pub/" and
					// "a.txt" give "pub/a.txt".
					f.Path = string.IsNullOrEmpty(dirname) ? f.Name : dirname.TrimEnd('/') + "/" + f.Name;
					files.Add(f);
				}
			}
			return files.ToArray();
		}

		public virtual void Get(Stream destStream, string remoteFile)
		{
			EnsureType();
			try
			{
				Transfer("RETR " + remoteFile, destStream, false, remoteFile, true);
			}
			finally
			{
				// The caller's stream is closed even if the transfer fails, unless
				// CloseStreamsAfterTransfer is off.
				if (closeStreamsAfterTransfer)
					destStream.Close();
			}
		}

		public virtual void Get(string localPath, string remoteFile)
		{
			bool ok = false;
			// FileMode.Create truncates an existing local file. If the transfer throws, the
			// partial file is deleted when DeleteOnFailure is on.
			using (FileStream fs = new FileStream(localPath, FileMode.Create, FileAccess.Write))
			{
				try
				{
					EnsureType();
					Transfer("RETR " + remoteFile, fs, false, remoteFile, true);
					ok = true;
				}
				finally
				{
					fs.Close();
					if (!ok && deleteOnFailure)
						File.Delete(localPath);
				}
			}
		}

		public virtual long Put(Stream srcStream, string remoteFile)
		{
			EnsureType();
			try
			{
				return Transfer("STOR " + remoteFile, srcStream, true, remoteFile, true);
			}
			finally
			{
				if (closeStreamsAfterTransfer)
					srcStream.Close();
			}
		}

		/// <summary>
		/// Appends the stream's content to the server file (APPE); returns the bytes sent.
		/// </summary>
		public virtual long Append(Stream srcStream, string remoteFile)
		{
			EnsureType();
			try
			{
				return Transfer("APPE " + remoteFile, srcStream, true, remoteFile, true);
			}
			finally
			{
				if (closeStreamsAfterTransfer)
					srcStream.Close();
			}
		}

		public virtual void Put(string localPath, string remoteFile)
		{
			// The local file is opened before any command is sent, so a missing file throws
			// without touching the server.
			using (FileStream fs = new FileStream(localPath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				EnsureType();
				Transfer("STOR " + remoteFile, fs, true, remoteFile, true);
			}
		}
	}

	/// <summary>
	/// Parses lines of FTP LIST output (Unix "ls -l" and Windows/IIS formats).
	/// </summary>
	internal static class FTPFileParser
	{
		/// <summary>
		/// Groups: 1 is the type character, 2 the nine permission characters, 3 the owner, 4 the
		/// group, 5 the size, 6 to 8 the month, day and either time or year, and 9 the name (with
		/// any link target).
		/// </summary>
		private static readonly Regex unix = new Regex(
			@"^([\-dlbcps])([\-rwxsStT]{9})\S*\s+\d+\s+(\S+)\s+(\S+)\s+(\d+)\s+(\w{3})\s+(\d{1,2})\s+(\d{1,2}:\d{2}|\d{4})\s+(.+)$");
		private static readonly Regex windows = new Regex(
			@"^(\d{2}-\d{2}-\d{2,4})\s+(\d{1,2}:\d{2}[AP]M)\s+(<DIR>|\d+)\s+(.+)$", RegexOptions.IgnoreCase);

		internal static FTPFile Parse(string line)
		{
			Match m = unix.Match(line);
			if (m.Success)
			{
				string name = m.Groups[9].Value;
				string linked = null;
				bool link = m.Groups[1].Value == "l";
				if (link)
				{
					// A symbolic link's name is split at the first " -> "; the part after it
					// becomes LinkedName.
					int arrow = name.IndexOf(" -> ");
					if (arrow > 0)
					{
						linked = name.Substring(arrow + 4);
						name = name.Substring(0, arrow);
					}
				}
				DateTime modified = ParseUnixDate(m.Groups[6].Value, m.Groups[7].Value, m.Groups[8].Value);
				FTPFile f = new FTPFile(line, name, long.Parse(m.Groups[5].Value, CultureInfo.InvariantCulture),
					m.Groups[1].Value == "d", modified);
				f.IsLink = link;
				f.LinkedName = linked;
				f.Owner = m.Groups[3].Value;
				f.Group = m.Groups[4].Value;
				f.Permissions = m.Groups[2].Value;
				return f;
			}
			m = windows.Match(line);
			if (m.Success)
			{
				DateTime modified;
				// If the date does not parse, modified stays at DateTime.MinValue and the entry is
				// still returned.
				DateTime.TryParse(m.Groups[1].Value + " " + m.Groups[2].Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out modified);
				bool dir = m.Groups[3].Value.ToUpperInvariant() == "<DIR>";
				// Directories are given size 0 because the line shows <DIR> in place of a size.
				return new FTPFile(line, m.Groups[4].Value, dir ? 0 : long.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture), dir, modified);
			}
			return null;
		}

		private static DateTime ParseUnixDate(string month, string day, string timeOrYear)
		{
			int mon = DateTime.ParseExact(month, "MMM", CultureInfo.InvariantCulture).Month;
			int d = int.Parse(day, CultureInfo.InvariantCulture);
			if (timeOrYear.Contains(":"))
			{
				string[] hm = timeOrYear.Split(':');
				DateTime now = DateTime.Now;
				DateTime t = new DateTime(now.Year, mon, d, int.Parse(hm[0]), int.Parse(hm[1]), 0);
				// Listings show the time only for dates within the last six months.
				if (t > now.AddDays(2))
					t = t.AddYears(-1);
				return t;
			}
			// Entries with a year and no time get midnight on that day.
			return new DateTime(int.Parse(timeOrYear, CultureInfo.InvariantCulture), mon, d);
		}
	}
}
