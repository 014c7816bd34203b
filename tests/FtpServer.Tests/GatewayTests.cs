/*
 * Tests gateway folders, which pass file operations on to an SFTP server, driven by OpenSSH's sftp
 * client and by HTTP. The fixture's static Configure runs inside the base constructor before the
 * server process starts. It creates the Linux user gwtest and its remote folder, starts an sshd
 * through SshClientTests.SshServer, and then adds a gateway plug-in and node type, three gateway
 * folders, an HTTP web app and a gateway authenticator for alice. Static fields carry the sshd and
 * the ports from Configure to the instance. Because the sshd runs on the same machine, the tests
 * seed and check files directly in the remote folder on disk.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Extensions.Gateway;
using EnterpriseDT.Net.Ssh;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The test server with SFTP on and gateway folders over SFTP: /GW on a local sshd as the
	/// Linux user gwtest, /GWU on the connection of a user logged in by the gateway
	/// authenticator (against the same sshd, logged in as alice), and /SELF on this server's own
	/// SFTP port as dave. The gateway folders show the folder "remote" of gwtest's home; a
	/// file-server web app at /gw serves /GW over HTTP.
	/// </summary>
	public class GatewayTestServer : FtpTestServer, IDisposable
	{
		internal const string RemoteUser = "gwtest";
		internal const string RemotePassword = "gw-secret1";

		/// <summary>
		/// Set by the static Configure and taken over by the constructor, since Configure cannot
		/// reach instance fields.
		/// </summary>
		private static SshClientTests.SshServer starting;
		private static int sshPort;
		private static int httpPort;
		private readonly SshClientTests.SshServer sshd;

		internal int SshPort
		{
			get { return sshPort; }
		}

		internal int HttpPort
		{
			get { return httpPort; }
		}

		/// <summary>The remote folder of the gateway folders (on the sshd's side).</summary>
		internal string Remote { get; } = "/home/" + RemoteUser + "/remote";

		public GatewayTestServer() : base(true, Configure)
		{
			sshd = starting;
			// The base constructor waits only for the FTP and implicit FTPS ports, so this one
			// also waits for the SFTP port that Configure enabled.
			WaitForPort(sshPort);
		}

		private static void Run(string program, string input, params string[] args)
		{
			// Stdin is redirected only when input is given. It is written and then closed so the
			// program sees end of input.
			ProcessStartInfo info = new ProcessStartInfo(program) { RedirectStandardInput = input != null };
			foreach (string arg in args)
				info.ArgumentList.Add(arg);
			using (Process process = Process.Start(info))
			{
				if (input != null)
				{
					process.StandardInput.Write(input);
					process.StandardInput.Close();
				}
				process.WaitForExit();
			}
		}

		private static void Configure(ConfigDataSet ds)
		{
			// the remote side: a Linux user with a password, and sshd taking passwords
			Run("useradd", null, "-m", "-s", "/bin/sh", RemoteUser);
			Run("chpasswd", RemoteUser + ":" + RemotePassword + "\n");
			string remote = "/home/" + RemoteUser + "/remote";
			// The remote folder is emptied and recreated, so files from an earlier run don't show
			// up in listings.
			if (Directory.Exists(remote))
				Directory.Delete(remote, true);
			Directory.CreateDirectory(remote);
			// Chowned to gwtest so that writes through its SFTP log-in succeed.
			Run("chown", null, RemoteUser, remote);
			// Password authentication is turned on because every gateway connection here logs in
			// with a password.
			starting = new SshClientTests.SshServer("PasswordAuthentication yes\n");

			ConfigDataSet.SiteRow site = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
			site.SFTPEnabled = site.HTTPEnabled = true;
			sshPort = site.PortSFTP;
			httpPort = site.PortHTTP;
			ConfigDataSet.PlugInRow plugIn = HttpServerTests.Server.AddPlugIn(ds, 0, "Gateway Folder",
				typeof(GatewayFileSystemAdapter).FullName, null);
			DateTime now = DateTime.Now;
			ConfigDataSet.NodeTypeRow type = ds.NodeType.AddNodeTypeRow(Guid.NewGuid(), plugIn, "Gateway Folder", true, false, true, now, now, null);
			// GW connects with fixed credentials as gwtest and starts in the remote folder. It is
			// also the folder that the /gw web app serves.
			ConfigDataSet.NodeRow gateway = AddFolder(ds, type, "GW", Connection(starting.Port, RemoteUser, RemotePassword, remote), null);
			HttpServerTests.Server.AddFileServerWebApp(ds, site, gateway, "/gw");
			// GWU has no connection of its own, so it uses the logged-in user's gateway log-in,
			// mapped to the remote folder.
			AddFolder(ds, type, "GWU", null, remote);
			// SELF connects back to this server's own SFTP port as dave with no directory, so it
			// shows whatever that log-in starts in. The test expects dave's home files.
			AddFolder(ds, type, "SELF", Connection(sshPort, "dave", Password, null), null);

			ConfigDataSet.PlugInRow authenticator = HttpServerTests.Server.AddPlugIn(ds, 3, "Gateway",
				typeof(GatewayAuthenticator).FullName, null);
			GatewayDataSet settings = new GatewayDataSet();
			// This connection carries no user name or password, so the credentials of the user
			// logging in are the ones tried against the sshd.
			settings.Authenticator.AddAuthenticatorRow(Guid.NewGuid(), "sshd", Connection(starting.Port, null, null, null));
			ConfigDataSet.AuthenticatorRow row = ds.Authenticator.NewAuthenticatorRow();
			row.PlugInID = authenticator.PlugInID;
			row.SiteID = site.SiteID;
			row.UserID = ds.User["alice"].UserID;
			row.Enabled = true;
			// The gateway settings are stored as XML in the authenticator row's Configuration.
			row.Configuration = settings.GetXml();
			row.CreatedTime = row.ModifiedTime = now;
			ds.Authenticator.AddAuthenticatorRow(row);
		}

		/// <summary>
		/// The connection XML of an SFTP connection to the port on this machine, starting in the
		/// directory (or the log-in's).
		/// </summary>
		private static string Connection(int port, string user, string password, string directory)
		{
			// Host keys are not validated on these connections.
			SecureFTPConnection connection = new SecureFTPConnection
			{
				Protocol = FileTransferProtocol.SFTP,
				ServerAddress = "127.0.0.1",
				ServerPort = port,
				AuthenticationMethod = AuthenticationType.Password,
				ServerValidation = SecureFTPServerValidationType.None,
				ServerDirectory = directory
			};
			// With no user the XML carries no credentials, as the authenticator's connection
			// needs.
			if (user != null)
			{
				connection.UserName = user;
				connection.Password = password;
			}
			return connection.GetXml();
		}

		/// <summary>
		/// A top-level gateway folder that everyone may use: on the connection, or, with none, on
		/// the user's own gateway log-in, showing the directory (or the connection's).
		/// </summary>
		private static ConfigDataSet.NodeRow AddFolder(ConfigDataSet ds, ConfigDataSet.NodeTypeRow type, string name, string connection, string directory)
		{
			GatewayDataSet settings = new GatewayDataSet();
			GatewayDataSet.NodeRow setting = settings.Node.NewNodeRow();
			setting.NodeID = Guid.NewGuid();
			// The unused setting gets an empty string rather than being left unset.
			setting.UseSpecifiedConnection = connection != null;
			setting.SpecifiedConnection = connection ?? "";
			setting.MapToSpecificDir = directory != null;
			setting.SpecifiedDir = directory ?? "";
			settings.Node.AddNodeRow(setting);

			ConfigDataSet.NodeRow node = ds.Node.NewNodeRow();
			node.NodeID = Guid.NewGuid();
			node.NodeTypeID = type.NodeTypeID;
			node.Name = name;
			node.Configuration = settings.GetXml();
			node.Permissions = "rwxrwxrwx";
			node.OwnerID = SystemGuids.AdminUser;
			node.GroupID = SystemGuids.UsersGroup;
			node.Hidden = node.ShowRecursiveListing = node.System = false;
			node.CreatedTime = node.ModifiedTime = DateTime.Now;
			ds.Node.AddNodeRow(node);
			return node;
		}

		/// <summary>
		/// Calls the base's public Dispose (which kills the server and deletes its folder), then
		/// stops the sshd, then removes the remote folder. The Linux user is left in place.
		/// </summary>
		void IDisposable.Dispose()
		{
			Dispose();
			sshd.Dispose();
			Directory.Delete(Remote, true);
		}
	}

	/// <summary>
	/// Gateway folders over SFTP, driven by Debian's OpenSSH sftp client against `run`.
	/// </summary>
	public class GatewayTests : IClassFixture<GatewayTestServer>
	{
		private readonly GatewayTestServer server;
		private readonly OpenSsh ssh;
		private readonly string dir;

		public GatewayTests(GatewayTestServer server)
		{
			this.server = server;
			ssh = new OpenSsh(server.SshPort);
			dir = ssh.Dir;
		}

		[Fact]
		public void GatewayFolderListsReadsAndWritesTheRemoteFolder()
		{
			File.WriteAllText(Path.Combine(server.Remote, "far.txt"), "far away");
			byte[] data = new byte[200000];
			new Random(1).NextBytes(data);
			File.WriteAllBytes(Path.Combine(dir, "up.bin"), data);
			string output;
			// After the script, only made/moved.bin should remain remotely: up.bin is renamed,
			// del.bin is uploaded and then removed, and gone is created and removed.
			int code = ssh.Sftp("alice", FtpTestServer.Password, "ls /GW\nget /GW/far.txt far.txt\nput up.bin /GW/up.bin\nmkdir /GW/made\n" +
				"mkdir /GW/gone\nrmdir /GW/gone\nrename /GW/up.bin /GW/made/moved.bin\nget /GW/made/moved.bin back.bin\n" +
				"put up.bin /GW/del.bin\nrm /GW/del.bin\n", out output);

			Assert.True(code == 0, output);
			Assert.Contains("far.txt", output);
			Assert.Equal("far away", File.ReadAllText(Path.Combine(dir, "far.txt")));
			Assert.Equal(data, File.ReadAllBytes(Path.Combine(server.Remote, "made", "moved.bin")));
			Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "back.bin")));
			Assert.False(File.Exists(Path.Combine(server.Remote, "up.bin")));
			Assert.False(File.Exists(Path.Combine(server.Remote, "del.bin")));
			Assert.False(Directory.Exists(Path.Combine(server.Remote, "gone")));
		}

		[Fact]
		public void GatewayFolderFileDownloadsOverHttp()
		{
			File.WriteAllText(Path.Combine(server.Remote, "web.txt"), "far over http");
			using (HttpClient client = new HttpClient())
			{
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
					Convert.ToBase64String(Encoding.UTF8.GetBytes("alice:" + FtpTestServer.Password)));
				// The /gw web app is bound to the GW node, so a file written to the remote folder
				// is served at the matching path.
				Assert.Equal("far over http", client.GetStringAsync("http://127.0.0.1:" + server.HttpPort + "/gw/web.txt").Result);
			}
		}

		[Fact]
		public void GatewayAuthenticatorLogsInTheRemoteUserWithTheRemotePassword()
		{
			File.WriteAllText(Path.Combine(server.Remote, "mine.txt"), "remote user's");
			string output;
			// Logs in to this server as gwtest with the sshd password, which the gateway
			// authenticator checks against the sshd. The same name with a wrong password must then
			// fail with a nonzero exit code.
			int code = ssh.Sftp(GatewayTestServer.RemoteUser, GatewayTestServer.RemotePassword, "ls /GWU\nget /GWU/mine.txt mine.txt\n", out output);

			Assert.True(code == 0, output);
			Assert.Contains("mine.txt", output);
			Assert.Equal("remote user's", File.ReadAllText(Path.Combine(dir, "mine.txt")));
			Assert.NotEqual(0, ssh.Sftp(GatewayTestServer.RemoteUser, "wrong-password", "ls /GWU\n", out output));
			Assert.Contains("Permission denied", output);
		}

		[Fact]
		public void GatewayFolderOnThisServersOwnSftpPortShowsAnotherUsersFiles()
		{
			// dave's home node points at Home("dave"), and SELF reaches it through dave's SFTP
			// log-in.
			File.WriteAllText(Path.Combine(server.Home("dave"), "daves.txt"), "dave's file");
			string output;
			int code = ssh.Sftp("alice", FtpTestServer.Password, "ls /SELF\nget /SELF/daves.txt daves.txt\n", out output);

			Assert.True(code == 0, output);
			Assert.Contains("daves.txt", output);
			Assert.Equal("dave's file", File.ReadAllText(Path.Combine(dir, "daves.txt")));
		}

		[Fact]
		public void MissingRemoteFileAnswersNotFound()
		{
			string output;
			// Both commands carry "-" so sftp runs the second one after the first fails. The exit
			// code is therefore not checked, only the messages.
			ssh.Sftp("alice", FtpTestServer.Password, "-get /GW/missing.txt missing.txt\n-ls /GW/missing.txt\n", out output);

			// both ask the file's attributes first, answered SSH_FX_NO_SUCH_FILE
			Assert.Contains("File \"/GW/missing.txt\" not found", output);
			Assert.Contains("Can't ls: \"/GW/missing.txt\" not found", output);
		}
	}
}
