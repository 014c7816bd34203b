/*
 * Exercises the client library's SFTP and SCP transports against a real OpenSSH sshd. SshServer
 * starts that daemon once per test class on a free loopback port, with its own host key and a
 * passphrase-protected key authorized for the current user. Each test builds a SecureFTPConnection
 * through NewConnection, which signs in by public key with host checking off. It then works in a
 * fresh folder from NewFolder and checks results through the client or directly on disk. Other
 * tests cover a key that is not authorized and host-key validation against the known-hosts list.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Net.Ssh;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The client library's SFTP and SCP transports (SecureFTPConnection over SSHFTPClient,
	/// SSHSCPClient and SecureShellClient) against a real OpenSSH server (Debian's
	/// openssh-server), started on a free loopback port and logging this user in by key.
	/// </summary>
	public class SshClientTests : IClassFixture<SshClientTests.SshServer>
	{
		private readonly SshServer server;

		public SshClientTests(SshServer server)
		{
			this.server = server;
		}

		/// <summary>
		/// Logs in as the account running the tests, with the passphrase NewKey gave both client
		/// keys; ServerValidation None skips host-key checks unless a test changes it.
		/// </summary>
		private SecureFTPConnection NewConnection(FileTransferProtocol protocol, string keyFile)
		{
			return new SecureFTPConnection
			{
				Protocol = protocol,
				ServerAddress = "127.0.0.1",
				ServerPort = server.Port,
				UserName = Environment.UserName,
				AuthenticationMethod = AuthenticationType.PublicKey,
				ClientPrivateKeyFile = keyFile,
				ClientPrivateKeyPassphrase = "key secret",
				ServerValidation = SecureFTPServerValidationType.None
			};
		}

		/// <summary>
		/// Downloads into memory and decodes as ASCII, which is enough for the short ASCII contents
		/// these tests use.
		/// </summary>
		private static string Download(IFileTransferClient client, string remote)
		{
			MemoryStream data = new MemoryStream();
			client.Get(data, remote);
			return Encoding.ASCII.GetString(data.ToArray());
		}

		[Fact]
		public void SftpPutsListsGetsRenamesAndDeletes()
		{
			string dir = server.NewFolder();
			using (SecureFTPConnection conn = NewConnection(FileTransferProtocol.SFTP, server.UserKey))
			{
				conn.Connect();
				conn.ServerDirectory = dir;
				Assert.Equal(dir, conn.ServerDirectory);
				IFileTransferClient client = conn.ActiveClient;
				client.Put(new MemoryStream(Encoding.ASCII.GetBytes("hello sftp")), "a.txt");
				// Single fails the test if the new folder holds anything besides the upload.
				FTPFile file = client.DirDetails("").Single();
				Assert.Equal("a.txt", file.Name);
				// 10 is the byte count of "hello sftp".
				Assert.Equal(10, file.Size);
				Assert.Equal("rw-r--r--", file.Permissions);
				client.Rename("a.txt", "b.txt");
				Assert.Equal("hello sftp", Download(client, "b.txt"));
				client.Delete("b.txt");
				Assert.Empty(client.Dir(""));
				conn.Close();
			}
		}

		[Fact]
		public void ScpPutsGetsAndRunsCommands()
		{
			string dir = server.NewFolder();
			using (SecureFTPConnection conn = NewConnection(FileTransferProtocol.SCP, server.UserKey))
			{
				conn.Connect();
				conn.ServerDirectory = dir;
				IFileTransferClient client = conn.ActiveClient;
				((SSHSCPClient)client).Put(Encoding.ASCII.GetBytes("hello scp"), "c.txt");
				// Reading straight from disk works because sshd runs on this machine and the
				// remote folder is a local path.
				Assert.Equal("hello scp", File.ReadAllText(Path.Combine(dir, "c.txt")));
				Assert.Equal("hello scp", Download(client, "c.txt"));
				// Runs ls over an SSH exec channel in the folder; the result keeps ls's trailing
				// newline.
				Assert.Equal("c.txt\n", conn.InvokeCommandSSH("ls", dir));
				// a file that isn't there: scp's own error reaches the caller
				Exception e = Assert.ThrowsAny<Exception>(() => Download(client, "missing.txt"));
				Assert.Contains("No such file", e.Message);
				conn.Close();
			}
		}

		[Fact]
		public void UnknownKeyIsRefused()
		{
			using (SecureFTPConnection conn = NewConnection(FileTransferProtocol.SFTP, server.OtherKey))
				Assert.Throws<SFTPAuthenticationException>(() => conn.Connect());
		}

		[Fact]
		public void HostKeyNotInKnownHostsIsRefused()
		{
			using (SecureFTPConnection conn = NewConnection(FileTransferProtocol.SFTP, server.UserKey))
			{
				// Automatic validation checks the host key against KnownHosts, which at this point
				// holds no entry for this server.
				conn.ServerValidation = SecureFTPServerValidationType.Automatic;
				Assert.ThrowsAny<Exception>(() => conn.Connect());
				Assert.False(conn.IsConnected);
				// once the server's key is known, the same check lets it in
				conn.KnownHosts.AddKnownHost("127.0.0.1", server.HostPublicKey);
				conn.Connect();
				Assert.True(conn.IsConnected);
				conn.Close();
			}
		}

		/// <summary>
		/// sshd on a free loopback port, with its own host key and an authorized key for this user.
		/// </summary>
		public class SshServer : IDisposable
		{
			/// <summary>
			/// A unique temp folder holds the keys, sshd_config, the pid file and every test
			/// folder; Dispose removes it recursively.
			/// </summary>
			private readonly string dir = Path.Combine(Path.GetTempPath(), "sshd-" + Guid.NewGuid().ToString("N"));
			private readonly Process sshd;
			private readonly StringBuilder log = new StringBuilder();

			public int Port { get; }
			public string UserKey { get; }
			public string OtherKey { get; }
			public string HostPublicKey { get; }

			/// <summary>
			/// xUnit's class fixture needs this public parameterless constructor; it adds no
			/// configuration lines.
			/// </summary>
			public SshServer() : this("")
			{
			}

			/// <summary>sshd with these configuration lines first (the first value of a setting wins).</summary>
			internal SshServer(string options)
			{
				Directory.CreateDirectory(dir);
				// The host key gets an empty passphrase so sshd can load it without a prompt.
				string hostKey = NewKey("host", "");
				UserKey = NewKey("user", "key secret");
				OtherKey = NewKey("other", "key secret");
				HostPublicKey = hostKey + ".pub";
				Port = FtpTestServer.FreePort();
				// StrictModes no lets sshd accept key files under the temp folder, and
				// PasswordAuthentication no with UsePAM no leaves the public key as the way in;
				// sftp runs in-process through internal-sftp.
				File.WriteAllText(Path.Combine(dir, "sshd_config"),
					options + "ListenAddress 127.0.0.1\nPort " + Port + "\nHostKey " + hostKey + "\n" +
					"AuthorizedKeysFile " + UserKey + ".pub\nPermitRootLogin prohibit-password\n" +
					"PasswordAuthentication no\nStrictModes no\nUsePAM no\nPidFile " + Path.Combine(dir, "sshd.pid") + "\n" +
					"Subsystem sftp internal-sftp\n");
				// sshd will not start without its privilege-separation folder /run/sshd.
				Directory.CreateDirectory("/run/sshd");
				// -D keeps sshd in the foreground so this Process is the daemon itself and Kill
				// stops it; -e sends its log to stderr, captured for the startup error message.
				sshd = Process.Start(new ProcessStartInfo("/usr/sbin/sshd", "-D -e -f " + Path.Combine(dir, "sshd_config"))
				{
					RedirectStandardError = true
				});
				sshd.ErrorDataReceived += (sender, e) => log.AppendLine(e.Data);
				sshd.BeginErrorReadLine();
				// Polls up to 100 times, 200 ms apart (about 20 seconds), until a TCP connect
				// succeeds; the first success returns from the constructor.
				for (int i = 0; i < 100; i++)
				{
					try
					{
						using (TcpClient client = new TcpClient())
						{
							client.Connect(IPAddress.Loopback, Port);
							return;
						}
					}
					catch (SocketException)
					{
						Thread.Sleep(200);
					}
				}
				throw new InvalidOperationException("sshd does not listen on port " + Port + ": " + log);
			}

			/// <summary>A folder of its own for one test.</summary>
			public string NewFolder()
			{
				return Directory.CreateDirectory(Path.Combine(dir, Guid.NewGuid().ToString("N"))).FullName;
			}

			private string NewKey(string name, string passphrase)
			{
				string path = Path.Combine(dir, name);
				// -N with the quoted passphrase sets the key's passphrase, an empty one giving an
				// unencrypted key; -q keeps ssh-keygen quiet.
				using (Process p = Process.Start(new ProcessStartInfo("ssh-keygen", "-q -t ed25519 -N \"" + passphrase + "\" -f " + path)))
					p.WaitForExit();
				return path;
			}

			/// <summary>
			/// Kills sshd and waits up to ten seconds for it to exit before deleting the folder and
			/// everything in it.
			/// </summary>
			public void Dispose()
			{
				sshd.Kill();
				sshd.WaitForExit(10000);
				Directory.Delete(dir, true);
			}
		}
	}
}
