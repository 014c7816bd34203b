/*
 * Starts the built program as a child process with `run` or `cluster run` and checks its log, its
 * listening sockets and its exit code. Each test makes its own configuration databases in a temp
 * folder with ConfigCreator and sets site ports by SQL. ServerProcess launches the program,
 * collects both output streams into one buffer, and polls it for expected text. Servers are
 * stopped by sending SIGINT or SIGTERM through libc kill. `ss -ltnH` shows which address:port
 * pairs are listening.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Devart.Data.SQLite;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Config.ADO;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// Starts the server as a process (`run`, `cluster run`) on configuration databases made by
	/// `config new`, with free ports, and stops it with a signal.
	/// </summary>
	// Both classes use the default configuration path /var/lib/completeftp/config/config.db, so
	// they must not run at the same time.
	[Collection("DefaultConfigPath")]
	public class ServerRunTests : IDisposable
	{
		/// <summary>
		/// These are the Linux signal numbers passed to kill.
		/// </summary>
		private const int SIGINT = 2;
		private const int SIGTERM = 15;

		/// <summary>
		/// Calls libc's kill(pid, sig), which returns 0 when the signal was sent.
		/// </summary>
		[DllImport("libc", SetLastError = true)]
		private static extern int kill(int pid, int sig);

		/// <summary>
		/// The folder holds the test's databases and cluster file and is the server processes'
		/// working directory.
		/// </summary>
		private readonly string dir = Directory.CreateTempSubdirectory("serverrun-").FullName;

		public void Dispose()
		{
			// Closes pooled SQLite connections left by Execute and by in-process servers, so the
			// folder can be deleted.
			SQLiteConnection.ClearAllPools(true);
			Directory.Delete(dir, true);
		}

		/// <summary>The ports a test gives the two sites of a new configuration.</summary>
		private class Ports
		{
			/// <summary>
			/// Five separately probed free ports, one for each listener port that NewConfig writes.
			/// </summary>
			internal int AdminSftp = FreePort(), Ftp = FreePort(), Sftp = FreePort(), Http = FreePort(), Https = FreePort();
		}

		private static int FreePort()
		{
			// A dual-mode socket on the IPv6 any address probes the port for both IPv4 and IPv6 at
			// once.
			TcpListener probe = new TcpListener(IPAddress.IPv6Any, 0);
			probe.Server.DualMode = true;
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private static void Execute(string path, string sql, params (string name, object value)[] values)
		{
			// Each call opens its own connection for one statement. The values are bound as named
			// parameters, not spliced into the SQL.
			using (var connection = (SQLiteConnection)SQLiteConnectionFactory.CreateConnection(path))
			{
				connection.Open();
				var command = new SQLiteCommand(sql, connection);
				foreach (var (name, value) in values)
					command.Parameters.AddWithValue(name, value);
				command.ExecuteNonQuery();
			}
		}

		/// <summary>A new configuration whose sites listen on the given ports.</summary>
		private string NewConfig(string name, Ports ports)
		{
			// The site named Admin gets only an SFTP port, while Default Site gets FTP, SFTP, HTTP
			// and HTTPS ports.
			string path = Path.Combine(dir, name);
			ConfigCreator.Create(path);
			Execute(path, "UPDATE Site SET PortSFTP = @sftp WHERE Name = @name", ("@sftp", ports.AdminSftp), ("@name", "Admin"));
			Execute(path, "UPDATE Site SET PortFTP = @ftp, PortSFTP = @sftp, PortHTTP = @http, PortHTTPS = @https WHERE Name = @name",
				("@ftp", ports.Ftp), ("@sftp", ports.Sftp), ("@http", ports.Http), ("@https", ports.Https), ("@name", "Default Site"));
			return path;
		}

		/// <summary>The program running as a server, with what it has printed so far.</summary>
		private class ServerProcess : IDisposable
		{
			private readonly Process process;
			private readonly StringBuilder output = new StringBuilder();

			internal ServerProcess(string workDir, params string[] args)
			{
				// SIGINT goes back to its default action, in case this test runs where it is ignored.
				var info = new ProcessStartInfo("env")
				{
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					RedirectStandardInput = true,
					UseShellExecute = false,
					WorkingDirectory = workDir
				};
				info.ArgumentList.Add("--default-signal=INT");
				info.ArgumentList.Add("dotnet");
				info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "FtpServer.dll"));
				foreach (string arg in args)
					info.ArgumentList.Add(arg);
				process = new Process { StartInfo = info };
				// Lines from the two streams arrive on other threads, so appends and reads of
				// Output lock the same builder. Null Data marks the end of a stream.
				process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
				process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
				process.Start();
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();
			}

			internal string Output
			{
				get { lock (output) return output.ToString(); }
			}

			internal bool WaitFor(string text)
			{
				// Polls every 100 ms up to 600 times (about 60 s) and stops early if the process
				// exits. The check after the loop catches text printed just before exit.
				for (int i = 0; i < 600 && !process.HasExited; i++)
				{
					if (Output.Contains(text))
						return true;
					Thread.Sleep(100);
				}
				return Output.Contains(text);
			}

			/// <summary>Sends the signal and returns the exit code.</summary>
			internal int Signal(int signal)
			{
				Assert.Equal(0, kill(process.Id, signal));
				// The timed wait returns when the process ends. The untimed WaitForExit after it
				// also waits until the redirected output has been read, so Output holds the last
				// lines.
				Assert.True(process.WaitForExit(30000), "server did not stop");
				process.WaitForExit();
				return process.ExitCode;
			}

			internal int WaitForExit()
			{
				Assert.True(process.WaitForExit(60000), "program did not exit");
				process.WaitForExit();
				return process.ExitCode;
			}

			public void Dispose()
			{
				// Kills a server that a failed assertion left running.
				if (!process.HasExited)
					process.Kill();
				process.Dispose();
			}
		}

		/// <summary>The local addresses with ports that TCP sockets listen on (`ss -ltn`).</summary>
		private static List<string> Listening()
		{
			var info = new ProcessStartInfo("ss", "-ltnH") { RedirectStandardOutput = true, UseShellExecute = false };
			using (Process ss = Process.Start(info))
			{
				string text = ss.StandardOutput.ReadToEnd();
				ss.WaitForExit();
				return text.Split('\n', StringSplitOptions.RemoveEmptyEntries)
					.Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries)[3]).ToList();
			}
		}

		private static bool IsListening(List<string> listening, string address, int port)
		{
			return listening.Contains(address + ":" + port);
		}

		[Theory]
		[InlineData(SIGINT)]
		[InlineData(SIGTERM)]
		public void RunStartsEverySiteListenerAndStopsOnSignal(int signal)
		{
			// The theory runs once per signal, and both signals must lead to exit code 0 with a
			// clean log.
			Ports ports = new Ports();
			string config = NewConfig("config.db", ports);
			using (var server = new ServerProcess(dir, "run", "--config-path", config))
			{
				Assert.True(server.WaitFor("Press Ctrl+C to stop"), server.Output);
				string log = server.Output;
				Assert.Contains("Config version = 24.0.0", log);
				Assert.Contains("Software version = 24.0.0", log);
				Assert.Contains("Developer Mode", log);
				Assert.Contains("Site started Admin", log);
				Assert.Contains("Site started Default Site", log);
				Assert.Contains("Server running", log);

				List<string> listening = Listening();
				// All five ports are expected to be listening on the IPv4 any address.
				foreach (int port in new[] { ports.AdminSftp, ports.Ftp, ports.Sftp, ports.Http, ports.Https })
					Assert.True(IsListening(listening, "0.0.0.0", port), "nothing listens on port " + port);

				Assert.Equal(0, server.Signal(signal));
				Assert.Contains("Server stopped.", server.Output);
				Assert.DoesNotContain("Exception", server.Output);
			}
		}

		[Fact]
		public void RunWithoutAConfigFileSaysItCannotFindIt()
		{
			// Asserts that no configuration sits at the default path, since this test expects the
			// missing-file error.
			Assert.False(File.Exists(Path.Combine(PathManager.GetPath(AppDir.VarDir), "config.db")));
			using (var server = new ServerProcess(dir, "run", "--config-path", Path.Combine(dir, "missing.db")))
			{
				Assert.Equal(1, server.WaitForExit());
				Assert.Contains("Cannot find config file", server.Output);
			}
		}

		[Fact]
		public void RunRefusesAConfigurationOfAnotherVersion()
		{
			string config = NewConfig("old.db", new Ports());
			// Only Major changes, so the stored version reads 23.0.0 against the software's
			// 24.0.0.
			Execute(config, "UPDATE Version SET Major = @major", ("@major", 23));
			using (var server = new ServerProcess(dir, "run", "--config-path", config))
			{
				Assert.Equal(1, server.WaitForExit());
				Assert.Contains("The version of the configuration file, 23.0.0, does not match the version of the server software, 24.0.0.", server.Output);
				Assert.DoesNotContain("Server running", server.Output);
			}
		}

		[Fact]
		public void EditionHoldsBackTheListenersItDoesNotInclude()
		{
			Ports ports = new Ports();
			string config = NewConfig("free.db", ports);
			// Stores 0 as the edition; the comments below state which listeners the test then
			// expects.
			Execute(config, "UPDATE Version SET Edition = @edition", ("@edition", 0));
			using (var server = new ServerProcess(dir, "run", "--config-path", config))
			{
				Assert.True(server.WaitFor("Press Ctrl+C to stop"), server.Output);
				List<string> listening = Listening();
				// FTP is in every edition; the system site's SFTP listens whatever the edition.
				Assert.True(IsListening(listening, "0.0.0.0", ports.Ftp));
				Assert.True(IsListening(listening, "0.0.0.0", ports.AdminSftp));
				// HTTP(S) needs at least the trial edition, SFTP on a user site the enterprise one.
				Assert.False(IsListening(listening, "0.0.0.0", ports.Http));
				Assert.False(IsListening(listening, "0.0.0.0", ports.Https));
				Assert.False(IsListening(listening, "0.0.0.0", ports.Sftp));
				Assert.Contains("HTTP not available on site Default Site", server.Output);
				Assert.Equal(0, server.Signal(SIGTERM));
			}
		}

		[Fact]
		public void AnActivationKeyThatDoesNotVerifyLeavesTheServerInDeveloperMode()
		{
			Ports ports = new Ports();
			string config = NewConfig("keyed.db", ports);
			// The key has the right shape but does not verify, and the server is expected to keep
			// serving in Developer Mode.
			Execute(config, "UPDATE Server SET ActivationKey = @key", ("@key", "0123-4567-89AB-CDEF"));
			using (var server = new ServerProcess(dir, "run", "--config-path", config))
			{
				Assert.True(server.WaitFor("Press Ctrl+C to stop"), server.Output);
				Assert.Contains("No valid license found - running in Developer Mode.  License message: The activation key could not be verified", server.Output);
				Assert.DoesNotContain("license found for owner", server.Output);
				Assert.True(IsListening(Listening(), "0.0.0.0", ports.Ftp));
				Assert.Equal(0, server.Signal(SIGINT));
			}
		}

		[Fact]
		public void StopRunsTwiceWithoutError()
		{
			string config = NewConfig("twice.db", new Ports());
			// The server runs in-process here, and the second Stop must not throw.
			var server = new EnterpriseDT.Net.FtpServer.Core.Server(config);
			server.Start();
			server.Stop();
			server.Stop();
		}

		private static void EnsureLocalAddress(string address)
		{
			bool present = NetworkInterface.GetAllNetworkInterfaces()
				.SelectMany(ni => ni.GetIPProperties().UnicastAddresses)
				.Any(ua => ua.Address.ToString() == address);
			if (!present)
			{
				using (Process ip = Process.Start("ip", new[] { "addr", "add", address + "/8", "dev", "lo" }))
				{
					ip.WaitForExit();
				}
			}
		}

		[Fact]
		public void ClusterRunsTheServersThatClusterBuildDefines()
		{
			EnsureLocalAddress("127.0.0.2");
			Ports ports = new Ports();
			string template = NewConfig("node.db", ports);
			// cluster build prints a definition for the two addresses on stdout, which is saved as
			// the file that cluster run reads.
			var (code, definition, _) = ProgramTests.Run("cluster", "build", template, "127.0.0.1", "127.0.0.2");
			Assert.Equal(0, code);
			string clusterFile = Path.Combine(dir, "cluster.json");
			File.WriteAllText(clusterFile, definition);

			using (var cluster = new ServerProcess(dir, "cluster", "run", clusterFile))
			{
				Assert.True(cluster.WaitFor("Press Ctrl+C to stop"), cluster.Output);
				Assert.Contains("Server running: Server 1", cluster.Output);
				Assert.Contains("Server running: Server 2", cluster.Output);
				List<string> listening = Listening();
				foreach (string address in new[] { "127.0.0.1", "127.0.0.2" })
				{
					foreach (int port in new[] { ports.AdminSftp, ports.Ftp, ports.Sftp, ports.Http, ports.Https })
						Assert.True(IsListening(listening, address, port), "nothing listens on " + address + ":" + port);
				}
				// Each node binds its own address, so nothing is expected on the any address.
				Assert.False(IsListening(listening, "0.0.0.0", ports.Ftp));
				Assert.Equal(0, cluster.Signal(SIGINT));
			}
		}

		[Fact]
		public void ClusterRunSaysWhichFieldAServerLacks()
		{
			string clusterFile = Path.Combine(dir, "cluster.json");
			// The server entry has only configPath. Validation is expected to name machineID as
			// missing, print the message on stdout and exit with code 1.
			File.WriteAllText(clusterFile, "{\"servers\":[{\"configPath\":\"" + Path.Combine(dir, "node.db") + "\"}]}");
			var (code, stdout, _) = ProgramTests.Run("cluster", "run", clusterFile);
			Assert.Equal(1, code);
			Assert.Contains("Validation failed: A server is missing 'machineID'.", stdout);
		}
	}
}
