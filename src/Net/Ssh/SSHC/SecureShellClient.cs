namespace EnterpriseDT.Net.Ssh.SSHC
{
	using System;
	using System.Net.Sockets;
	using System.Text;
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
	/// connected socket.
	/// </summary>
	public class SecureShellClient : SSHConnectionBase
	{
		private static readonly Logger log = Logger.GetLogger("SecureShellClient");

		private bool autoClose = true;
		private bool closed;

		private SecureShellClient()
		{
		}

		/// <summary>
		/// Opens an SSH session over the connected socket.
		/// </summary>
		public static SecureShellClient Open(ServerValidator validator, KbIntHandler kbiHandler, Socket socket, ILogTag logTag)
		{
			// The SSH-2 client transport (key exchange, ciphers, user authentication) is not
			// part of this build.
			throw new NotImplementedException("issue 4");
		}

		public void SetAutoClose(bool autoClose)
		{
			this.autoClose = autoClose;
		}

		public IChannel ExecCommand(StringChannelCallback callback, string command)
		{
			throw new NotImplementedException("issue 4");
		}

		public ISCPChannel OpenSCPChannel(StreamConnection connection, string command)
		{
			throw new NotImplementedException("issue 4");
		}

		public void Disconnect(string message)
		{
			log.Debug("Disconnect: " + message);
			closed = true;
		}

		public void Close()
		{
			closed = true;
		}

		public bool IsClosed()
		{
			return closed;
		}
	}
}
