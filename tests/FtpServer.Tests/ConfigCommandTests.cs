/*
 * Checks the program's config and cluster commands through ProgramTests.Run, which gives back the
 * exit code, stdout and stderr, and then inspects the database files that result. config new is
 * run with an explicit path, with the default path and on a file that already exists. A new
 * database is also loaded by Server, changed, saved and reopened through ConfigStore. cluster
 * build is checked for one copy per local IPv4 address, for refusing to overwrite an existing copy
 * and for bad address lists.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The jobs of the configuration database: `config new`, loading and saving through the
	/// store and the server, and `cluster build`.
	/// </summary>
	// Both classes use the default configuration path /var/lib/completeftp/config/config.db, so
	// they must not run at the same time.
	[Collection("DefaultConfigPath")]
	public class ConfigCommandTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets its own uniquely named temp
		/// folder.
		/// </summary>
		private readonly string dir = Directory.CreateTempSubdirectory("configcmd-").FullName;

		public void Dispose()
		{
			// The SQLite pools are cleared first, so no pooled connection still holds a database
			// file open when the folder is deleted.
			Devart.Data.SQLite.SQLiteConnection.ClearAllPools(true);
			Directory.Delete(dir, true);
		}

		/// <summary>Two IPv4 addresses of this machine; adds 127.0.0.2 to lo when there is only one.</summary>
		private static string[] TwoLocalAddresses()
		{
			string[] addresses = LocalAddresses();
			if (addresses.Length < 2)
			{
				using (Process ip = Process.Start("ip", "addr add 127.0.0.2/8 dev lo"))
					ip.WaitForExit();
				addresses = LocalAddresses();
			}
			Assert.True(addresses.Length >= 2, "this machine needs two IPv4 addresses");
			return addresses.Take(2).ToArray();
		}

		private static string[] LocalAddresses()
		{
			// Distinct stops an address that shows up on more than one interface from counting
			// twice toward the two needed.
			return NetworkInterface.GetAllNetworkInterfaces()
				.SelectMany(ni => ni.GetIPProperties().UnicastAddresses)
				.Where(ua => ua.Address.AddressFamily == AddressFamily.InterNetwork)
				.Select(ua => ua.Address.ToString())
				.Distinct()
				.ToArray();
		}

		[Fact]
		public void ConfigNewCreatesTheDatabase()
		{
			string path = Path.Combine(dir, "sub", "config.db");
			var (code, stdout, stderr) = ProgramTests.Run("config", "new", path);
			Assert.Equal(0, code);
			// A successful run prints nothing on either stream.
			Assert.Equal("", stdout + stderr);
			// The new database's version, formatted as three parts, must be 24.0.0.
			Assert.Equal("24.0.0", ConfigStore.GetVersion(path, "{0}.{1}.{2}"));
		}

		[Fact]
		public void ConfigNewWithoutPathWritesTheDefaultPath()
		{
			string path = "/var/lib/completeftp/config/config.db";
			string saved = Path.Combine(dir, "saved.db");
			// Any real database at the default path is moved aside here. The finally block deletes
			// the test's file and moves the original back, even when an assertion fails.
			if (File.Exists(path))
				File.Move(path, saved);
			try
			{
				var (code, _, stderr) = ProgramTests.Run("config", "new");
				Assert.Equal(0, code);
				Assert.Equal("", stderr);
				Assert.True(File.Exists(path));
			}
			finally
			{
				File.Delete(path);
				if (File.Exists(saved))
					File.Move(saved, path);
			}
		}

		[Fact]
		public void ConfigNewOnAnExistingFileSaysSoAndLeavesItAlone()
		{
			string path = Path.Combine(dir, "config.db");
			File.WriteAllText(path, "not a database");
			var (code, stdout, stderr) = ProgramTests.Run("config", "new", path);
			// Exit code 1 and a single error line on stderr; the existing file's content is left
			// untouched.
			Assert.Equal(1, code);
			Assert.Equal("Error: The configuration file " + path + " already exists" + Environment.NewLine, stderr);
			Assert.Equal("", stdout);
			Assert.Equal("not a database", File.ReadAllText(path));
		}

		[Fact]
		public void NewConfigLoadsInTheServerAndKeepsWhatTheStoreSaves()
		{
			string path = Path.Combine(dir, "config.db");
			Assert.Equal(0, ProgramTests.Run("config", "new", path).code);

			Server server = new Server(path);
			ConfigDataSet config = server.ConfigStore.Config;
			Assert.Equal(Environment.MachineName, config.MachineServerRow.MachineName);
			Assert.Equal(SystemGuids.DefaultSite, Assert.Single(config.NonSystemSites).SiteID);
			config.Site.FindBySiteID(SystemGuids.DefaultSite).PortFTP = 2121;
			// A separate ConfigStore then reopens the file, so the 2121 it reads must come from
			// disk, not from this server's memory.
			server.ConfigStore.SaveConfig(null, false, true, true);

			ConfigStore reopened = new ConfigStore(path);
			Assert.Equal(2121, reopened.Config.Site.FindBySiteID(SystemGuids.DefaultSite).PortFTP);
		}

		[Fact]
		public void ClusterBuildWritesOneCopyPerAddress()
		{
			string[] ips = TwoLocalAddresses();
			string template = Path.Combine(dir, "config.db");
			ConfigCreator.Create(template);

			// The template is written directly by ConfigCreator, and only the build step goes
			// through the command line.
			var (code, stdout, stderr) = ProgramTests.Run("cluster", "build", template, ips[0], ips[1]);
			Assert.Equal(0, code);
			Assert.Equal("", stderr);
			for (int i = 0; i < 2; i++)
			{
				// Each copy sits next to the template and is named config-<ip>.db. stdout must
				// list its path and the machine ID "ID:<ip>".
				string copy = Path.Combine(dir, "config-" + ips[i] + ".db");
				Assert.Contains("\"configPath\": \"" + copy + "\"", stdout);
				Assert.Contains("\"machineID\": \"ID:" + ips[i] + "\"", stdout);

				ConfigStore store = new ConfigStore(copy, "ID:" + ips[i], false);
				ConfigDataSet config = store.Config;
				// Servers are named in address order, starting at 1: ips[0] gives "Server 1".
				Assert.Equal("Server " + (i + 1), config.MachineServerRow.Name);
				foreach (ConfigDataSet.SiteRow site in config.Site)
				{
					// Every site in a copy must listen on FTP, SFTP and HTTP at that node's
					// address alone.
					Assert.Equal(new[] { ips[i] }, site.FTPInterfaces);
					Assert.Equal(new[] { ips[i] }, site.SFTPInterfaces);
					Assert.Equal(new[] { ips[i] }, site.HTTPInterfaces);
				}
			}
		}

		[Fact]
		public void ClusterBuildRefusesAnExistingCopyUnlessOverwriting()
		{
			string[] ips = TwoLocalAddresses();
			string template = Path.Combine(dir, "config.db");
			ConfigCreator.Create(template);
			string copy = Path.Combine(dir, "config-" + ips[0] + ".db");
			File.WriteAllText(copy, "old");

			var (code, stdout, stderr) = ProgramTests.Run("cluster", "build", template, ips[0], ips[1]);
			// The existing copy is reported on stderr, yet the exit code stays 0, nothing goes to
			// stdout and the file keeps "old".
			Assert.Equal(0, code);
			Assert.Equal("", stdout);
			Assert.Equal("Error: Node configuration file already exists: " + copy + Environment.NewLine, stderr);
			Assert.Equal("old", File.ReadAllText(copy));

			// With --overwrite the same build replaces the placeholder with a real database of
			// version 24.0.0.
			var (_, written, errors) = ProgramTests.Run("cluster", "build", template, ips[0], ips[1], "--overwrite");
			Assert.Equal("", errors);
			Assert.Contains(copy, written);
			Assert.Equal("24.0.0", ConfigStore.GetVersion(copy, "{0}.{1}.{2}"));
		}

		[Theory]
		[InlineData("127.0.0.1", null, "At least two IP addresses are required.")]
		[InlineData("127.0.0.1", "203.0.113.7", "One or more IP addresses do not exist on the local machine.")]
		public void ClusterBuildSaysWhatIsWrongWithTheAddresses(string ip1, string ip2, string error)
		{
			string template = Path.Combine(dir, "config.db");
			ConfigCreator.Create(template);
			string[] args = ip2 == null ? new[] { "cluster", "build", template, ip1 } : new[] { "cluster", "build", template, ip1, ip2 };

			var (code, stdout, stderr) = ProgramTests.Run(args);
			Assert.Equal(0, code);
			Assert.Equal("", stdout);
			Assert.Equal("Error: " + error + Environment.NewLine, stderr);
			Assert.Single(Directory.GetFiles(dir));
		}
	}
}
