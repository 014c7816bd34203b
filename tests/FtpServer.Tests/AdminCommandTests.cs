/*
 * Integration tests that start the server as its own dotnet process on a fresh configuration
 * database and admin socket, then drive it only through the program's command line, with -u
 * pointing at that socket. AdminServer creates the database with "config new", gives every site
 * free loopback ports, launches the server and waits until its output reports the admin channel
 * started. Dispose kills the process, then deletes the temporary directory and the pipe socket
 * file. AdminCommandTests share one server through a class fixture, so users, groups and rules
 * pile up across its tests and each test uses its own names. The restart and password-policy
 * classes build a fresh server for each test.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// A server started with the admin channel on its own config database (free ports) and
	/// socket; admin commands go to it through the program's command line.
	/// </summary>
	public sealed class AdminServer : IDisposable
	{
		/// <summary>
		/// Temporary directory that holds the database and the socket; Dispose deletes it with its
		/// contents.
		/// </summary>
		private readonly string dir;
		/// <summary>
		/// Null while stopped; Stop returns early on null, so Stop followed by Dispose kills the
		/// process only once.
		/// </summary>
		private Process process;

		public AdminServer()
		{
			dir = Directory.CreateTempSubdirectory("admin").FullName;
			DbPath = Path.Combine(dir, "config.db");
			// The random part keeps the pipe file that Dispose derives from this path distinct
			// between servers, since that file lives in the shared temp directory and not in dir.
			SocketPath = Path.Combine(dir, "admin-" + Guid.NewGuid().ToString("N") + ".socket");
			// stderr is the assertion message, so a failed database creation shows its reason.
			var (code, _, stderr) = ProgramTests.Run("config", "new", DbPath);
			Assert.True(code == 0, stderr);
			// Done before Start, so the server process finds the rewritten ports and not defaults
			// that another test server may already hold.
			SetFreePorts(DbPath);
			Start();
		}

		public string DbPath { get; }

		public string SocketPath { get; }

		/// <summary>Runs an admin command against this server.</summary>
		public (int code, string stdout, string stderr) Run(params string[] args)
		{
			// -u is appended after the command's own arguments, so every command goes to this
			// server's socket.
			var all = new List<string>(args) { "-u", SocketPath };
			return ProgramTests.Run(all.ToArray());
		}

		/// <summary>Runs an admin command that must succeed, and returns what it printed.</summary>
		public string Ok(params string[] args)
		{
			var (code, stdout, stderr) = Run(args);
			Assert.True(code == 0, string.Join(" ", args) + ": " + stderr);
			return stdout;
		}

		/// <summary>The FTP port of the default site.</summary>
		public int FtpPort()
		{
			// Reads the database file directly, not through an admin command; the site row with
			// System=0 is taken as the default site.
			using (var connection = new SQLiteConnection("Data Source=" + DbPath))
			{
				connection.Open();
				using (var select = new SQLiteCommand("SELECT PortFTP FROM Site WHERE System=0", connection))
				{
					int port = Convert.ToInt32(select.ExecuteScalar());
					// Clearing the pools lets go of pooled connections that would keep the
					// database file open, so Dispose can delete the directory.
					SQLiteConnection.ClearAllPools();
					return port;
				}
			}
		}

		/// <summary>Runs an admin command with -j and parses its JSON output.</summary>
		public JsonElement Json(params string[] args)
		{
			// -j goes last; Ok asserts a zero exit code first, so a failing command fails the test
			// before any JSON parsing.
			var all = new List<string>(args) { "-j" };
			return JsonDocument.Parse(Ok(all.ToArray())).RootElement;
		}

		public void Start()
		{
			// Runs the built server assembly from the test output directory through dotnet, with
			// both output streams redirected.
			var info = new ProcessStartInfo("dotnet")
			{
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false
			};
			info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "FtpServer.dll"));
			foreach (string arg in new[] { "run", "--config-path", DbPath, "--enable-uds", "--uds-path", SocketPath })
				info.ArgumentList.Add(arg);
			process = Process.Start(info);
			// Set by the first stdout line that contains the admin-channel message; the wait gives
			// up after 60 seconds and fails the test.
			var started = new ManualResetEventSlim();
			process.OutputDataReceived += (s, e) =>
			{
				if (e.Data != null && e.Data.Contains("Admin channel started"))
					started.Set();
			};
			// The empty handler plus BeginErrorReadLine keeps stderr drained, so the server cannot
			// block on a full pipe.
			process.ErrorDataReceived += (s, e) => { };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			Assert.True(started.Wait(60000), "server did not start its admin channel");
		}

		public void Stop()
		{
			if (process == null)
				return;
			// Kills the whole process tree, then waits up to 30 seconds for it to exit.
			process.Kill(true);
			process.WaitForExit(30000);
			process.Dispose();
			process = null;
		}

		public void Dispose()
		{
			Stop();
			// Runs after Stop, so the process no longer has files in the directory open.
			Directory.Delete(dir, true);
			// the socket at the path where the client's named pipe lives
			File.Delete(Path.Combine(Path.GetTempPath(),
				"CoreFxPipe_" + EnterpriseDT.Net.FtpServer.Console.NamedPipeChannelClient.ConvertPathToPipeName(SocketPath)));
		}

		/// <summary>
		/// Gives every Site row five new ports: FTP, implicit FTPS, SFTP, HTTP and HTTPS.
		/// </summary>
		private static void SetFreePorts(string dbPath)
		{
			using (var connection = new SQLiteConnection("Data Source=" + dbPath))
			{
				connection.Open();
				// Row ids are read to the end and the reader is closed before any update runs on
				// the same connection.
				var rowIds = new List<long>();
				using (var select = new SQLiteCommand("SELECT rowid FROM Site", connection))
				using (var reader = select.ExecuteReader())
					while (reader.Read())
						rowIds.Add(reader.GetInt64(0));
				foreach (long rowId in rowIds)
				{
					using (var update = new SQLiteCommand("UPDATE Site SET PortFTP=@ftp, PortFTPSImplicit=@ftps, PortSFTP=@sftp, " +
						"PortHTTP=@http, PortHTTPS=@https WHERE rowid=@id", connection))
					{
						foreach (string name in new[] { "@ftp", "@ftps", "@sftp", "@http", "@https" })
							update.Parameters.AddWithValue(name, FreePort());
						update.Parameters.AddWithValue("@id", rowId);
						update.ExecuteNonQuery();
					}
				}
			}
			SQLiteConnection.ClearAllPools();
		}

		/// <summary>
		/// Binding port 0 lets the operating system pick an unused loopback port; the listener is
		/// stopped so the server can bind that port later.
		/// </summary>
		private static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint) probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}
	}

	/// <summary>
	/// Each admin command group, through the real channel: command line, socket, executor,
	/// adminCommands.js, configuration API, database.
	/// </summary>
	public class AdminCommandTests : IClassFixture<AdminServer>
	{
		/// <summary>
		/// One fixture instance for all tests of this class.
		/// </summary>
		private readonly AdminServer server;

		public AdminCommandTests(AdminServer server)
		{
			this.server = server;
		}

		[Fact]
		public void UsersAreAddedListedShownChangedAndRemoved()
		{
			Assert.Equal("Changes saved", server.Ok("user", "add", "uma", "fullName=Uma One", "password=Secret123!").Trim());
			// A flag option, where the first add uses key=value arguments.
			server.Ok("user", "add", "ulf", "--enabled", "false");

			var names = new List<string>();
			foreach (JsonElement u in server.Json("user", "list").EnumerateArray())
				names.Add(u.GetProperty("userName").GetString());
			Assert.Contains("uma", names);
			Assert.Contains("ulf", names);

			string yaml = server.Ok("user", "get", "uma");
			Assert.Contains("userName: uma", yaml);
			Assert.Contains("fullName: Uma One", yaml);
			Assert.False(server.Json("user", "get", "ulf").GetProperty("enabled").GetBoolean());

			server.Ok("user", "set", "ulf", "enabled=true", "email=ulf@example.com");
			JsonElement ulf = server.Json("user", "get", "ulf");
			Assert.True(ulf.GetProperty("enabled").GetBoolean());
			Assert.Equal("ulf@example.com", ulf.GetProperty("email").GetString());

			server.Ok("user", "remove", "ulf");
			// Without -j the output is YAML-like text, so the test looks for "userName: name"
			// lines.
			Assert.DoesNotContain("userName: ulf", server.Ok("user", "list"));
		}

		[Fact]
		public void AUserAddedByTheAdminCommandsLogsInAndWritesInItsOwnHome()
		{
			// A random suffix, because the shared server and the home directory on disk outlive
			// this test.
			string name = "fay" + Guid.NewGuid().ToString("N").Substring(0, 8);
			server.Ok("user", "add", name, "password=Secret123!");
			int port = server.FtpPort();
			string home = Path.Combine("/var/lib/completeftp/users", name);
			try
			{
				using (var client = new FtpTestClient(port, false))
				{
					// 230 means the login succeeded, 257 that the directory was created.
					Assert.StartsWith("230", client.LogIn(name, "Secret123!"));
					Assert.StartsWith("257", client.Send("MKD made"));
				}
				Assert.True(Directory.Exists(Path.Combine(home, "made")));
			}
			finally
			{
				// The finally block removes the home directory even when an assertion failed.
				if (Directory.Exists(home))
					Directory.Delete(home, true);
			}
		}

		[Fact]
		public void RemovingAUserThatDoesNotExistPrintsTheErrorAndExits2()
		{
			// Errors exit with code 2, print nothing on stdout and print "Error: ..." on stderr.
			var (code, stdout, stderr) = server.Run("user", "remove", "nobody-here");
			Assert.Equal(2, code);
			Assert.Equal("", stdout);
			Assert.Equal("Error: Unknown user nobody-here", stderr.Trim());
		}

		[Fact]
		public void GroupsAreAddedWithMembersAndRemoved()
		{
			server.Ok("user", "add", "gus");
			server.Ok("group", "add", "builders");
			server.Ok("group", "member", "add", "builders", "gus");
			// Member lists print one "- name" line per member.
			Assert.Equal("- gus", server.Ok("group", "member", "list", "builders").Trim());
			JsonElement group = server.Json("group", "get", "builders");
			Assert.Equal("builders", group.GetProperty("name").GetString());
			Assert.Equal("gus", group.GetProperty("members")[0].GetString());
			Assert.Contains("name: builders", server.Ok("group", "list"));

			server.Ok("group", "member", "remove", "builders", "gus");
			Assert.Equal(0, server.Json("group", "get", "builders").GetProperty("members").GetArrayLength());
			server.Ok("group", "remove", "builders");
			Assert.DoesNotContain("name: builders", server.Ok("group", "list"));
		}

		[Fact]
		public void FoldersAreAddedListedAndRemoved()
		{
			string mapped = Directory.CreateTempSubdirectory("adminfolder").FullName;
			JsonElement added = server.Json("folder", "add", "/Mapped", mapped);
			Assert.Equal("/Mapped", added.GetProperty("path").GetString());
			Assert.Equal(mapped, added.GetProperty("mappingPath").GetString());
			server.Ok("folder", "add", "/Plain");
			server.Ok("folder", "add", "/Plain/Inner");

			string top = server.Ok("folder", "list");
			Assert.Contains("path: /Mapped", top);
			Assert.Contains("path: /Plain", top);
			// Without --all only top-level folders are listed.
			Assert.DoesNotContain("/Plain/Inner", top);
			Assert.Contains("path: /Plain/Inner", server.Ok("folder", "list", "--all"));

			// A folder with sub-folders is refused with code 2 unless --recursive is given.
			var (code, _, stderr) = server.Run("folder", "remove", "/Plain");
			Assert.Equal(2, code);
			Assert.Contains("has sub-folders", stderr);
			server.Ok("folder", "remove", "/Plain", "--recursive");
			server.Ok("folder", "remove", "/Mapped");
			string after = server.Ok("folder", "list", "--all");
			Assert.DoesNotContain("/Plain", after);
			Assert.DoesNotContain("/Mapped", after);
			// A non-recursive delete, which works only because the mapped directory was left
			// empty.
			Directory.Delete(mapped);
		}

		[Fact]
		public void SitesAreListedShownAndChanged()
		{
			var names = new List<string>();
			foreach (JsonElement s in server.Json("site", "list").EnumerateArray())
				names.Add(s.GetProperty("name").GetString());
			// Exactly two sites, in this order.
			Assert.Equal(new[] { "Default Site", "Admin" }, names);
			// Before welcomeMessage is set, the greeting names the site.
			using (var client = new FtpTestClient(server.FtpPort(), false))
				Assert.Equal("220 Default Site ready", client.Greeting);

			server.Ok("site", "set", "Default Site", "welcomeMessage=Welcome to the tests", "maxConnections=7");
			// A new connection shows the changed welcome message without a restart.
			using (var client = new FtpTestClient(server.FtpPort(), false))
				Assert.Equal("220 Welcome to the tests", client.Greeting);
			JsonElement site = server.Json("site", "get", "Default Site");
			Assert.Equal("Welcome to the tests", site.GetProperty("welcomeMessage").GetString());
			Assert.Equal(7, site.GetProperty("maxConnections").GetInt32());
			Assert.True(site.GetProperty("ftpEnabled").GetBoolean());
		}

		[Fact]
		public void IPFilterRulesAreAddedListedAndRemoved()
		{
			server.Ok("user", "add", "ivy");
			JsonElement deny = server.Json("site", "ipfilter", "add", "Default Site", "10.1.0.0/16", "--action", "deny");
			Assert.Equal("Deny", deny.GetProperty("action").GetString());
			// Without --action the rule defaults to Allow, as the next line checks.
			JsonElement allow = server.Json("site", "ipfilter", "add", "Default Site", "192.0.2.7", "--userName", "ivy");
			Assert.Equal("Allow", allow.GetProperty("action").GetString());
			Assert.Equal("ivy", allow.GetProperty("userName").GetString());

			string list = server.Ok("site", "ipfilter", "list", "Default Site");
			Assert.Contains("host: 10.1.0.0/16", list);
			Assert.Contains("host: 192.0.2.7", list);

			// Rules are removed by the id that the add command returned in its JSON.
			server.Ok("site", "ipfilter", "remove", "Default Site", deny.GetProperty("id").GetString());
			list = server.Ok("site", "ipfilter", "list", "Default Site");
			Assert.DoesNotContain("10.1.0.0/16", list);
			Assert.Contains("192.0.2.7", list);

			// a range in the second octet still leaves the last octet to compare: 127.0-1.0.2 is not this client
			string near = server.Json("site", "ipfilter", "add", "Default Site", "127.0-1.0.2", "--action", "deny").GetProperty("id").GetString();
			// The finally block removes the rule, so it cannot affect later tests on the shared
			// server.
			try
			{
				using (var client = new FtpTestClient(server.FtpPort(), false))
					Assert.StartsWith("220", client.Greeting);
			}
			finally
			{
				server.Ok("site", "ipfilter", "remove", "Default Site", near);
			}
		}

		[Fact]
		public void PasswordPolicyIsShownAndSet()
		{
			// The policy stays on the shared server for later tests in this class.
			server.Ok("passwordPolicy", "set", "minLength=10", "special=true");
			JsonElement policy = server.Json("passwordPolicy", "get");
			Assert.Equal(10, policy.GetProperty("minLength").GetInt32());
			Assert.True(policy.GetProperty("special").GetBoolean());
			Assert.Contains("minLength: 10", server.Ok("passwordPolicy", "get"));
		}

		[Fact]
		public void QuietLeavesOutTheSuccessMessage()
		{
			Assert.Equal("", server.Ok("user", "add", "quinn", "-q"));
			// Nothing is left to apply because the add was already saved.
			Assert.Equal("No changes.", server.Ok("changes", "apply").Trim());
		}

		[Fact]
		public void AnUnknownPropertyIsAnErrorAndChangesNothing()
		{
			// The unknown property fails with code 2, and the following get shows that it was not
			// added.
			var (code, _, stderr) = server.Run("passwordPolicy", "set", "noSuchSetting=1");
			Assert.Equal(2, code);
			Assert.Equal("Error: The password policy has no property noSuchSetting", stderr.Trim());
			Assert.False(server.Json("passwordPolicy", "get").TryGetProperty("noSuchSetting", out _));
		}
	}

	/// <summary>
	/// What the admin commands change is saved in the configuration database.
	/// </summary>
	public class AdminChangeSavingTests : IDisposable
	{
		/// <summary>
		/// xUnit creates this class for each test, so every test gets a new server that Dispose
		/// stops.
		/// </summary>
		private readonly AdminServer server = new AdminServer();

		[Fact]
		public void AServerRestartedOnTheDatabaseShowsTheChanges()
		{
			server.Ok("user", "add", "rita", "fullName=Rita Restart");
			server.Ok("group", "add", "restarters");
			server.Ok("group", "member", "add", "restarters", "rita");
			server.Ok("passwordPolicy", "set", "minLength=13");

			// Restarts on the same database and socket path, so the values read afterwards can
			// only come from the database.
			server.Stop();
			server.Start();

			Assert.Equal("Rita Restart", server.Json("user", "get", "rita").GetProperty("fullName").GetString());
			Assert.Equal("rita", server.Json("group", "get", "restarters").GetProperty("members")[0].GetString());
			Assert.Equal(13, server.Json("passwordPolicy", "get").GetProperty("minLength").GetInt32());
		}

		public void Dispose()
		{
			server.Dispose();
		}
	}

	/// <summary>
	/// The password policy applies to the passwords that the admin commands and SITE CPWD set.
	/// </summary>
	public class PasswordPolicyTests : IDisposable
	{
		private readonly AdminServer server = new AdminServer();
		/// <summary>
		/// Random per test; Dispose removes the matching home directory.
		/// </summary>
		private readonly string name = "pat" + Guid.NewGuid().ToString("N").Substring(0, 8);

		[Fact]
		public void APasswordShorterThanThePolicysMinimumIsRefused()
		{
			server.Ok("passwordPolicy", "set", "minLength=10");
			// The same message comes from admin add, admin set and, after "550 SITE CPWD failed:
			// ", from the FTP command.
			const string error = "Error: The password must be at least 10 characters.";
			var (code, _, stderr) = server.Run("user", "add", name, "password=abc");
			Assert.Equal(2, code);
			Assert.Equal(error, stderr.Trim());
			// A refused add leaves no user behind.
			Assert.DoesNotContain(name, server.Ok("user", "list"));

			server.Ok("user", "add", name, "password=longenough1");
			(code, _, stderr) = server.Run("user", "set", name, "password=short");
			Assert.Equal(2, code);
			Assert.Equal(error, stderr.Trim());
			using (var client = new FtpTestClient(server.FtpPort(), false))
			{
				// The rejected set left the earlier password in place.
				Assert.StartsWith("230 ", client.LogIn(name, "longenough1"));
				Assert.Equal("550 SITE CPWD failed: The password must be at least 10 characters.", client.Send("SITE CPWD abc"));
			}
		}

		[Fact]
		public void WithStoredPasswordsOffOnlyTheHashIsKept()
		{
			server.Ok("passwordPolicy", "set", "storePasswords=false");
			server.Ok("user", "add", name, "password=firstpass1");
			Assert.Equal(JsonValueKind.Null, server.Json("user", "get", name).GetProperty("password").ValueKind);
			server.Ok("user", "set", name, "password=secondpass2");
			Assert.Equal(JsonValueKind.Null, server.Json("user", "get", name).GetProperty("password").ValueKind);
			using (var client = new FtpTestClient(server.FtpPort(), false))
				Assert.StartsWith("230 ", client.LogIn(name, "secondpass2"));

			// After storePasswords is turned back on, the next password set is returned in plain
			// text.
			server.Ok("passwordPolicy", "set", "storePasswords=true");
			server.Ok("user", "set", name, "password=thirdpass3");
			Assert.Equal("thirdpass3", server.Json("user", "get", name).GetProperty("password").GetString());
		}

		public void Dispose()
		{
			server.Dispose();
			// Deleted after the server stops, because the login above may have created the home
			// directory.
			string home = Path.Combine("/var/lib/completeftp/users", name);
			if (Directory.Exists(home))
				Directory.Delete(home, true);
		}
	}
}
