/*
 * Runs the OpenSSH command-line clients through OpenSsh against the server's own SFTP, SCP and
 * terminal services. SshTestServer, built on FtpTestServer, sets these up in the static Configure
 * passed to the base constructor. Configure generates three key pairs with ssh-keygen, stores the
 * RSA and ECDSA public keys on alice, sets which SSH services bob and dave may use, and adds a
 * read-only /pub folder. It also saves the SFTP port in a static field so the constructor can wait
 * on it. Each test gets a fresh OpenSsh working folder, runs a client and checks its exit code,
 * printed output and the files on disk.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The test server with SFTP, SCP and the terminal on for the default site: alice may use
	/// all three and has an RSA and an ECDSA key; bob (enabled here) has no terminal; dave has
	/// only the terminal. "/pub" is a folder the users may read but not write.
	/// </summary>
	public class SshTestServer : FtpTestServer
	{
		/// <summary>
		/// One randomly named key folder per process, shared by every instance; it also holds the
		/// directory behind /pub.
		/// </summary>
		private static readonly string keyDir = Path.Combine(Path.GetTempPath(), "sshkeys-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// Filled by the static Configure and read by the constructor and SshPort, so it cannot be
		/// an instance field set later.
		/// </summary>
		private static int sshPort;

		internal int SshPort
		{
			get { return sshPort; }
		}

		public SshTestServer() : base(true, Configure)
		{
			// Waits on the SFTP port that Configure recorded before any test runs.
			WaitForPort(sshPort);
		}

		/// <summary>The private key file of the given name (rsa, ecdsa or other).</summary>
		internal static string Key(string name)
		{
			return Path.Combine(keyDir, name);
		}

		private static void Configure(ConfigDataSet ds)
		{
			Directory.CreateDirectory(keyDir);
			PublicKeyFactory factory = new PublicKeyFactory();
			// Each entry is a file name and a key type; "other" is an RSA key never stored on a
			// user, used to check refusal. -N with an empty argument leaves the keys unencrypted
			// so the clients need no passphrase.
			foreach (string[] key in new[] { new[] { "rsa", "rsa" }, new[] { "ecdsa", "ecdsa" }, new[] { "other", "rsa" } })
				Process.Start("ssh-keygen", new[] { "-q", "-t", key[1], "-N", "", "-f", Key(key[0]) }).WaitForExit();
			ConfigDataSet.SiteRow site = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
			site.SFTPEnabled = site.SCPEnabled = site.SSHTerminalEnabled = true;
			sshPort = site.PortSFTP;
			ConfigDataSet.UserRow alice = ds.User["alice"];
			alice.SSHTerminalEnabled = true;
			// Only the rsa and ecdsa public keys reach alice's columns, so the server has no
			// record of the "other" key.
			alice.SSHPublicKeyRSA = factory.GetBlobForKeys(new[] { factory.GeneratePublicKey(File.ReadAllBytes(Key("rsa") + ".pub")) });
			alice.SSHPublicKeyECDSA = factory.GetBlobForKeys(new[] { factory.GeneratePublicKey(File.ReadAllBytes(Key("ecdsa") + ".pub")) });
			ds.User["bob"].Enabled = true;
			ConfigDataSet.UserRow dave = ds.User["dave"];
			// dave keeps only the terminal, so his SCP exec and SFTP subsystem requests are
			// refused.
			dave.SFTPEnabled = dave.SCPEnabled = false;
			dave.SSHTerminalEnabled = true;

			ConfigDataSet.NodeRow pub = ds.Node.NewNodeRow();
			pub.NodeID = Guid.NewGuid();
			pub.NodeTypeID = SystemGuids.WindowsFolder;
			pub.Name = "pub";
			pub.Configuration = Path.Combine(keyDir, "pub");
			Directory.CreateDirectory(pub.Configuration);
			// r-xr-xr-x denies writes to owner, group and others alike, so even alice cannot put
			// or mkdir under /pub.
			pub.Permissions = "r-xr-xr-x";
			pub.OwnerID = SystemGuids.AdminUser;
			pub.GroupID = SystemGuids.AdminsGroup;
			pub.Hidden = pub.ShowRecursiveListing = pub.System = false;
			pub.CreatedTime = pub.ModifiedTime = DateTime.Now;
			ds.Node.AddNodeRow(pub);
		}
	}

	/// <summary>
	/// SFTP, SCP and the terminal shell of `run`, driven by Debian's OpenSSH client (sftp, scp,
	/// ssh); passwords go in through SSH_ASKPASS.
	/// </summary>
	public class SshServerTests : IClassFixture<SshTestServer>
	{
		private readonly SshTestServer server;
		private readonly OpenSsh ssh;
		private readonly string dir;

		public SshServerTests(SshTestServer server)
		{
			this.server = server;
			// xUnit builds one class instance per test, so each test gets its own empty OpenSsh
			// working folder.
			ssh = new OpenSsh(server.SshPort);
			dir = ssh.Dir;
		}

		[Fact]
		public void SftpListsPutsGetsMakesRenamesAndRemoves()
		{
			string home = server.Home("alice");
			File.WriteAllText(Path.Combine(home, "old.txt"), "old");
			// Seed 1 makes the same 200000 bytes on every run; the round trip is compared byte for
			// byte.
			byte[] data = new byte[200000];
			new Random(1).NextBytes(data);
			File.WriteAllBytes(Path.Combine(dir, "up.bin"), data);
			string output;
			// The batch lists, uploads, downloads under a new name, makes two folders and removes
			// one, moves the upload into the kept folder, deletes old.txt and lists the moved
			// file; sftp -b stops at the first failing command, so exit code 0 means every step
			// worked.
			int code = ssh.Sftp("alice", FtpTestServer.Password,
				"ls\nput up.bin\nget up.bin down.bin\nmkdir made\nmkdir gone\nrmdir gone\nrename up.bin made/moved.bin\nrm old.txt\nls made\n", out output);

			// Passing the output as the message shows the client's own text when the exit code is
			// not 0.
			Assert.True(code == 0, output);
			Assert.Contains("old.txt", output);
			Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "down.bin")));
			Assert.Equal(data, File.ReadAllBytes(Path.Combine(home, "made", "moved.bin")));
			Assert.Contains("moved.bin", output);
			Assert.False(File.Exists(Path.Combine(home, "old.txt")));
			Assert.False(Directory.Exists(Path.Combine(home, "gone")));
		}

		[Fact]
		public void SftpRefusesWritesWherePermissionsForbid()
		{
			File.WriteAllText(Path.Combine(dir, "x.txt"), "x");
			string output;
			// A leading "-" tells sftp batch mode to carry on past a failing command, so both
			// refusals are printed and ls still runs.
			ssh.Sftp("alice", FtpTestServer.Password, "-put x.txt /pub/x.txt\n-mkdir /pub/made\nls /pub\n", out output);

			// the file system's permission refusal reaches the client as SSH_FX_PERMISSION_DENIED
			Assert.Equal(2, output.Split("Permission denied").Length - 1);
			// The directory behind /pub stays empty, so neither refused write left anything
			// behind.
			Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(Path.GetDirectoryName(SshTestServer.Key("rsa")), "pub")));
		}

		[Fact]
		public void WrongPasswordAndExpiredUserAreRefused()
		{
			string output;
			Assert.NotEqual(0, ssh.Sftp("alice", "wrong", "ls\n", out output));
			Assert.Contains("Permission denied", output);
			// carol is refused even with the shared password.
			Assert.NotEqual(0, ssh.Sftp("carol", FtpTestServer.Password, "ls\n", out output));
			Assert.Contains("Permission denied", output);
		}

		[Fact]
		public void StoredRsaAndEcdsaKeysLogInAndAnotherKeyIsRefused()
		{
			File.WriteAllText(Path.Combine(server.Home("alice"), "key.txt"), "k");
			string output;
			// A null password with a key file makes OpenSsh turn password authentication off, so
			// success can only come from the stored key.
			Assert.True(ssh.Sftp("alice", null, "ls\n", out output, SshTestServer.Key("rsa")) == 0, output);
			Assert.Contains("key.txt", output);
			Assert.True(ssh.Sftp("alice", null, "ls\n", out output, SshTestServer.Key("ecdsa")) == 0, output);
			Assert.Contains("key.txt", output);
			Assert.NotEqual(0, ssh.Sftp("alice", null, "ls\n", out output, SshTestServer.Key("other")));
			Assert.Contains("Permission denied", output);
		}

		[Fact]
		public void ScpUploadsAndDownloads()
		{
			File.WriteAllText(Path.Combine(dir, "scp.txt"), "by scp");
			string output;
			// -O makes scp use the legacy SCP protocol instead of SFTP, so the server's SCP
			// service is the one tested.
			Assert.True(ssh.Run("scp", "alice", null, SshTestServer.Key("rsa"), null, out output, "-O", "scp.txt", "{user}:scp.txt") == 0, output);
			Assert.Equal("by scp", File.ReadAllText(Path.Combine(server.Home("alice"), "scp.txt")));
			Assert.True(ssh.Run("scp", "alice", null, SshTestServer.Key("rsa"), null, out output, "-O", "{user}:scp.txt", "back.txt") == 0, output);
			Assert.Equal("by scp", File.ReadAllText(Path.Combine(dir, "back.txt")));
		}

		[Fact]
		public void ScpAndSftpOffAreRefused()
		{
			File.WriteAllText(Path.Combine(dir, "no.txt"), "no");
			string output;
			Assert.NotEqual(0, ssh.Run("scp", "dave", FtpTestServer.Password, null, null, out output, "-O", "no.txt", "{user}:no.txt"));
			// This is OpenSSH's message when the server refuses to run the scp command for dave.
			Assert.Contains("exec request failed", output);
			Assert.False(File.Exists(Path.Combine(server.Home("dave"), "no.txt")));
			Assert.NotEqual(0, ssh.Sftp("dave", FtpTestServer.Password, "ls\n", out output));
			Assert.Contains("subsystem request failed", output);
		}

		[Fact]
		public void TerminalShellAnswersAnExpressionAndExitsWithZero()
		{
			string output;
			// Up, then Down past the newest entry, brings back the unsent "1" and keeps the history:
			// two Ups after running it recall 7*7 again
			int code = ssh.Run("ssh", "alice", null, SshTestServer.Key("rsa"), "6*7\n7*7\n1\u001b[A\u001b[B\u001b[B\u001b[B\n\u001b[A\u001b[A\nexit\n", out output, "-tt", "{user}");

			Assert.True(code == 0, output);
			// The user name followed by @ appearing shows the shell started for alice.
			Assert.Contains("alice@", output);
			Assert.Contains("42", output);
			// Two lines of 49 come from 7*7 typed and then recalled. The "1" line prints 1, not
			// 49, so the count of two also shows that Down restored the unsent text rather than
			// leaving 7*7 in place.
			Assert.Equal(2, output.Split('\n').Count(line => line.Trim() == "49"));
		}

		[Fact]
		public void ShellIsRefusedWithTerminalOff()
		{
			string output;
			// bob has no terminal, so the pseudo-terminal request that -tt forces is refused and
			// no prompt appears.
			Assert.NotEqual(0, ssh.Run("ssh", "bob", FtpTestServer.Password, null, null, out output, "-tt", "{user}"));
			Assert.Contains("PTY allocation request failed", output);
			Assert.DoesNotContain("bob@", output);
		}
	}
}
