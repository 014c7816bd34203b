namespace EnterpriseDT.Net.Ssh.SSHC
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading.Tasks;
	using EnterpriseDT.Net.Ftp.Ssh;
	using EnterpriseDT.Net.Ssh.Tallelio.PKI;
	using Renci.SshNet;
	using Renci.SshNet.Common;
	using EnterpriseDT.Net.Ftp.Ssh.Tallelio.Streams;
	using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
	using EnterpriseDT.Util.Debug;

	/// <summary>
	/// Called with the server's host key during key exchange; returns true to trust it.
	/// </summary>
	public delegate bool ServerKeyCheckHandler(ServerKeyArguments args);

	/// <summary>
	/// Settings an SSH client session is opened with: credentials, algorithm preferences
	/// (ordered SSH names), window and packet sizes, and the host key check.
	/// </summary>
	public class ServerValidator
	{
		private AuthenticationType authenticationType = AuthenticationType.Password;
		private ServerKeyCheckHandler serverKeyCheckHandler;
		private bool retryAuth;
		private string[] hostKeyAlgorithms = SSHPublicKeyAlgorithmHelper.ConvertMethodToHelper(SSHPublicKeyAlgorithm.ALL);
		private string[] compressionAlgorithms = SSHCompressionAlgorithmHelper.ConvertMethodToHelper(SSHCompressionAlgorithm.All);
		private string[] macAlgorithms = SSHMACAlgorithmHelper.ConvertMethodToHelper(SSHMACAlgorithm.All);
		private string[] cipherAlgorithms = SSHCipherAlgorithmHelper.ConvertMethodToHelper(SSHCipherAlgorithm.All);
		private string[] keyExchangeMethods = SSHKeyExchangeMethodHelper.ConvertMethodToHelper(SSHKeyExchangeMethod.All);
		private string privateKeyFile;
		private byte[] privateKeyBytes;
		private string privateKeyPassphrase;
		private int maxPacketSize = 32768;

		public int Timeout { get; set; }
		public bool SendInitialWindowAdjust { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public int WindowSize { get; set; } = 131072;

		public AuthenticationType GetAuthenticationType() { return authenticationType; }
		public void SetAuthenticationType(AuthenticationType type) { authenticationType = type; }

		public ServerKeyCheckHandler GetServerKeyCheckHandler() { return serverKeyCheckHandler; }
		public void SetServerKeyCheckHandler(ServerKeyCheckHandler handler) { serverKeyCheckHandler = handler; }

		public bool GetRetryAuth() { return retryAuth; }
		public void SetRetryAuth(bool retry) { retryAuth = retry; }

		public string[] GetHostKeyAlgorithms() { return hostKeyAlgorithms; }
		public void SetHostKeyAlgorithms(string[] names) { hostKeyAlgorithms = names; }

		public string[] GetCompressionAlgorithms() { return compressionAlgorithms; }
		public void SetCompressionAlgorithms(string[] names) { compressionAlgorithms = names; }

		public string[] GetMACAlgorithms() { return macAlgorithms; }
		public void SetMACAlgorithms(string[] names) { macAlgorithms = names; }

		public string[] GetCipherAlgorithms() { return cipherAlgorithms; }
		public void SetCipherAlgorithms(string[] names) { cipherAlgorithms = names; }

		public string[] GetKeyExchangeMethods() { return keyExchangeMethods; }
		public void SetKeyExchangeMethods(string[] names) { keyExchangeMethods = names; }

		public string GetPrivateKeyFile() { return privateKeyFile; }
		public void SetPrivateKeyFile(string file) { privateKeyFile = file; }

		public byte[] GetPrivateKeyBytes() { return privateKeyBytes; }
		public void SetPrivateKeyBytes(byte[] bytes) { privateKeyBytes = bytes; }

		public string GetPrivateKeyPassphrase() { return privateKeyPassphrase; }
		public void SetPrivateKeyPassphrase(string passphrase) { privateKeyPassphrase = passphrase; }

		public int GetMaxPacketSize() { return maxPacketSize; }
		public void SetMaxPacketSize(int size) { maxPacketSize = size; }
	}

	/// <summary>
	/// Answers keyboard-interactive prompts from a list of prompt/response pairs.
	/// </summary>
	public class KbIntHandler
	{
		private SSHAuthPrompt[] prompts;

		public void SetPrompts(SSHAuthPrompt[] prompts)
		{
			this.prompts = prompts;
		}

		public SSHAuthPrompt[] GetPrompts()
		{
			return prompts;
		}

		/// <summary>
		/// Returns the responses to the server's prompts, or null when a prompt has no answer.
		/// </summary>
		public string[] GetResponses(string[] serverPrompts)
		{
			string[] r = new string[serverPrompts.Length];
			for (int i = 0; i < serverPrompts.Length; i++)
			{
				if (prompts == null)
					return null;
				foreach (SSHAuthPrompt p in prompts)
					if (p != null && p.Matches(serverPrompts[i]))
					{
						r[i] = p.Response;
						break;
					}
				if (r[i] == null)
					return null;
			}
			return r;
		}
	}

	/// <summary>
	/// Collects the text output of an exec channel.
	/// </summary>
	public class StringChannelCallback
	{
		private StringBuilder result = new StringBuilder();
		private bool opened, complete, remoteClosed;
		private readonly object sync = new object();

		public bool IsOpened() { lock (sync) return opened; }
		public bool IsComplete() { lock (sync) return complete; }
		public bool IsRemoteClosed() { lock (sync) return remoteClosed; }
		public string GetResult() { lock (sync) return result.ToString(); }

		public void OnOpened() { lock (sync) opened = true; }

		public void OnData(byte[] data, int offset, int length)
		{
			lock (sync) result.Append(Encoding.UTF8.GetString(data, offset, length));
		}

		public void OnClosed(bool byRemote)
		{
			lock (sync)
			{
				complete = true;
				remoteClosed = byRemote;
			}
		}
	}

	/// <summary>
	/// Stream state of an SCP transfer channel.
	/// </summary>
	public class StreamConnection
	{
		private KbIntHandler kbiHandler;
		private SocketStreamSetup setup;
		private byte[] transferBuffer = new byte[32768];
		private volatile bool channelOpen;

		public StreamConnection(KbIntHandler kbiHandler)
		{
			this.kbiHandler = kbiHandler;
		}

		public void SetStreamSetup(SocketStreamSetup setup)
		{
			this.setup = setup;
		}

		public SocketStreamSetup GetStreamSetup()
		{
			return setup;
		}

		public byte[] GetTransferBuffer()
		{
			return transferBuffer;
		}

		public bool IsChannelOpen()
		{
			return channelOpen;
		}

		public void OnChannelOpened()
		{
			channelOpen = true;
		}
	}

	/// <summary>
	/// An SCP transfer channel (the "scp -f" / "scp -t" protocol).
	/// </summary>
	public interface ISCPChannel
	{
		byte[] TransferBuffer { set; }

		/// <summary>
		/// Reads the "C" header of the file being downloaded and returns its size.
		/// </summary>
		long ReceiveFileSize();

		/// <summary>
		/// Reads file data; returns -1 at the end of the file.
		/// </summary>
		int Read(byte[] buffer, int offset, int length);

		void CompleteDownload();

		void WaitForAck();

		void SendFileHeader(string name, long size);

		void Write(byte[] buffer, int offset, int length);

		void CompleteUpload();

		void Close();
	}

	/// <summary>
	/// Base of SSH client connections.
	/// </summary>
	public abstract class SSHConnectionBase
	{
		protected string welcomeMessage;

		/// <summary>
		/// The server's authentication banner, or null.
		/// </summary>
		public string GetWelcomeMessage()
		{
			return welcomeMessage;
		}
	}

	/// <summary>
	/// An SSH-2 client connection: key exchange, user authentication and channels over a
	/// connected socket. The SSH protocol itself is SSH.NET's; because SSH.NET opens its own
	/// connection, it is pointed at a loopback relay that carries its bytes over the socket.
	/// </summary>
	public class SecureShellClient : SSHConnectionBase
	{
		private static readonly Logger log = Logger.GetLogger("SecureShellClient");

		private ServerValidator validator;
		private KbIntHandler kbiHandler;
		private SshClient client;
		private SftpClient sftpClient;
		private bool autoClose = true;
		private bool closed;

		private SecureShellClient(ServerValidator validator, KbIntHandler kbiHandler)
		{
			this.validator = validator;
			this.kbiHandler = kbiHandler;
		}

		/// <summary>
		/// Opens an SSH session over the connected socket.
		/// </summary>
		public static SecureShellClient Open(ServerValidator validator, KbIntHandler kbiHandler, Socket socket, ILogTag logTag)
		{
			SecureShellClient c = new SecureShellClient(validator, kbiHandler);
			c.client = c.Connect(socket, info => new SshClient(info));
			return c;
		}

		/// <summary>
		/// Opens an SFTP session, with the same settings, over a second connected socket.
		/// </summary>
		public SftpClient OpenSFTPChannel(Socket socket)
		{
			sftpClient = Connect(socket, info => new SftpClient(info));
			return sftpClient;
		}

		private T Connect<T>(Socket socket, Func<ConnectionInfo, T> create) where T : BaseClient
		{
			TcpListener relay = new TcpListener(IPAddress.Loopback, 0);
			relay.Start();
			Relay(relay, socket);
			T c = create(CreateConnectionInfo(((IPEndPoint)relay.LocalEndpoint).Port));
			c.HostKeyReceived += delegate(object sender, HostKeyEventArgs e)
			{
				PublicKey key = new PublicKeyFactory().GetKeyFromBlob(e.HostKey, null);
				e.CanTrust = validator.GetServerKeyCheckHandler()(new ServerKeyArguments(key));
			};
			try
			{
				c.Connect();
				return c;
			}
			catch (SshAuthenticationException e)
			{
				c.Dispose();
				throw new SSHAuthenticationException(e.Message);
			}
			catch (Exception e) when (e is SshException || e is SocketException || e is ProxyException)
			{
				c.Dispose();
				throw new SSHException(e.Message, e);
			}
			finally
			{
				relay.Stop();
			}
		}

		/// <summary>
		/// Carries the bytes of the first connection to the relay over the socket, both ways.
		/// </summary>
		private static async void Relay(TcpListener relay, Socket socket)
		{
			try
			{
				using (NetworkStream local = new NetworkStream(await relay.AcceptSocketAsync(), true))
				using (NetworkStream remote = new NetworkStream(socket, true))
				{
					relay.Stop();
					await Task.WhenAny(local.CopyToAsync(remote), remote.CopyToAsync(local));
				}
			}
			catch (Exception e)
			{
				log.Debug("SSH relay closed: " + e.Message);
				socket.Close();
			}
		}

		/// <summary>
		/// The validator's user, authentication, algorithms and timeout as SSH.NET settings.
		/// </summary>
		private ConnectionInfo CreateConnectionInfo(int port)
		{
			string user = validator.UserName;
			List<AuthenticationMethod> methods = new List<AuthenticationMethod>();
			AuthenticationType type = validator.GetAuthenticationType();
			if (type == AuthenticationType.PublicKey || type == AuthenticationType.PublicKeyAndPassword)
			{
				PrivateKeyFile key = validator.GetPrivateKeyBytes() != null ?
					new PrivateKeyFile(new MemoryStream(validator.GetPrivateKeyBytes()), validator.GetPrivateKeyPassphrase()) :
					new PrivateKeyFile(validator.GetPrivateKeyFile(), validator.GetPrivateKeyPassphrase());
				methods.Add(new PrivateKeyAuthenticationMethod(user, key));
			}
			if (type == AuthenticationType.Password || type == AuthenticationType.PublicKeyAndPassword)
				methods.Add(new PasswordAuthenticationMethod(user, validator.Password ?? ""));
			if (type == AuthenticationType.KeyboardInteractive)
			{
				KeyboardInteractiveAuthenticationMethod kbi = new KeyboardInteractiveAuthenticationMethod(user);
				kbi.AuthenticationPrompt += delegate(object sender, AuthenticationPromptEventArgs e)
				{
					string[] requests = e.Prompts.Select(p => p.Request).ToArray();
					string[] responses = kbiHandler.GetResponses(requests) ?? new string[requests.Length];
					for (int i = 0; i < requests.Length; i++)
						e.Prompts[i].Response = responses[i] ?? "";
				};
				methods.Add(kbi);
			}
			ConnectionInfo info = new ConnectionInfo(IPAddress.Loopback.ToString(), port, user, methods.ToArray());
			if (validator.Timeout > 0)
				info.Timeout = TimeSpan.FromMilliseconds(validator.Timeout);
			Keep(info.KeyExchangeAlgorithms, validator.GetKeyExchangeMethods());
			Keep(info.HostKeyAlgorithms, validator.GetHostKeyAlgorithms());
			Keep(info.Encryptions, validator.GetCipherAlgorithms());
			Keep(info.HmacAlgorithms, validator.GetMACAlgorithms());
			Keep(info.CompressionAlgorithms, validator.GetCompressionAlgorithms());
			info.AuthenticationBanner += delegate(object sender, AuthenticationBannerEventArgs e)
			{
				welcomeMessage = e.BannerMessage;
			};
			return info;
		}

		/// <summary>
		/// Drops the algorithms that the client's settings don't name.
		/// </summary>
		private static void Keep<T>(IDictionary<string, T> algorithms, string[] names)
		{
			if (names != null)
				foreach (string name in algorithms.Keys.Where(n => !names.Contains(n)).ToList())
					algorithms.Remove(name);
		}

		public void SetAutoClose(bool autoClose)
		{
			this.autoClose = autoClose;
		}

		/// <summary>
		/// Runs a command in an exec channel; its output goes to the callback.
		/// </summary>
		public IChannel ExecCommand(StringChannelCallback callback, string command)
		{
			CommandChannel channel = new CommandChannel(client.CreateCommand(command));
			channel.Command.ExecuteAsync().ContinueWith(t =>
			{
				byte[] output = Encoding.UTF8.GetBytes(channel.Command.Result + channel.Command.Error);
				callback.OnData(output, 0, output.Length);
				callback.OnClosed(!t.IsFaulted && !t.IsCanceled && channel.Command.ExitStatus == 0);
			});
			callback.OnOpened();
			return channel;
		}

		/// <summary>
		/// Runs an "scp -f" or "scp -t" command and returns the channel that speaks its protocol.
		/// </summary>
		public ISCPChannel OpenSCPChannel(StreamConnection connection, string command)
		{
			SCPChannel channel = new SCPChannel(client.CreateCommand(command));
			connection.OnChannelOpened();
			return channel;
		}

		public void Disconnect(string message)
		{
			log.Debug("Disconnect: " + message);
			Close();
		}

		public void Close()
		{
			closed = true;
			if (sftpClient != null)
				sftpClient.Dispose();
			client.Dispose();
		}

		public bool IsClosed()
		{
			return closed || !client.IsConnected;
		}

		/// <summary>
		/// An exec channel running one command.
		/// </summary>
		private class CommandChannel : IChannel
		{
			internal readonly SshCommand Command;

			internal CommandChannel(SshCommand command)
			{
				Command = command;
			}

			public void Close()
			{
				Command.Dispose();
			}
		}

		/// <summary>
		/// The SCP protocol over the input and output of an "scp -f" or "scp -t" command: each
		/// step is answered with a 0 byte, or with 1 or 2 and an error line.
		/// </summary>
		private class SCPChannel : ISCPChannel
		{
			private SshCommand command;
			private Task execution;
			private Stream input, output;

			internal SCPChannel(SshCommand command)
			{
				this.command = command;
				execution = command.ExecuteAsync();
				input = command.CreateInputStream();
				output = command.OutputStream;
			}

			public byte[] TransferBuffer { set { } }

			public long ReceiveFileSize()
			{
				SendAck();
				string header = ReadLine(ReadByte());
				if (!header.StartsWith("C"))
					throw new SSHException(header.Substring(1));
				SendAck();
				return long.Parse(header.Split(' ')[1]);
			}

			public int Read(byte[] buffer, int offset, int length)
			{
				int n = output.Read(buffer, offset, length);
				return n == 0 ? -1 : n;
			}

			public void CompleteDownload()
			{
				WaitForAck();
				SendAck();
			}

			public void WaitForAck()
			{
				int b = ReadByte();
				if (b != 0)
					throw new SSHException(ReadLine(b).Substring(1));
			}

			public void SendFileHeader(string name, long size)
			{
				byte[] header = Encoding.UTF8.GetBytes("C0644 " + size + " " + name + "\n");
				Write(header, 0, header.Length);
				WaitForAck();
			}

			public void Write(byte[] buffer, int offset, int length)
			{
				input.Write(buffer, offset, length);
				input.Flush();
			}

			public void CompleteUpload()
			{
				SendAck();
				WaitForAck();
			}

			public void Close()
			{
				input.Dispose();
				try
				{
					execution.Wait();
				}
				catch (AggregateException e)
				{
					log.Debug("SCP command ended: " + e.InnerException.Message);
				}
				command.Dispose();
			}

			private void SendAck()
			{
				Write(new byte[] { 0 }, 0, 1);
			}

			private int ReadByte()
			{
				int b = output.ReadByte();
				if (b < 0)
					throw new SSHException("SCP channel closed: " + command.Error);
				return b;
			}

			/// <summary>
			/// Reads the rest of a line that began with the given byte.
			/// </summary>
			private string ReadLine(int first)
			{
				List<byte> line = new List<byte> { (byte)first };
				for (int b = ReadByte(); b != '\n'; b = ReadByte())
					line.Add((byte)b);
				return Encoding.UTF8.GetString(line.ToArray());
			}
		}
	}
}
