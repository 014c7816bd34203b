/*
 * Runs the built FtpServer.dll through the dotnet host in a child process and checks its exit code
 * and the text on standard output and error. Run starts reading both streams asynchronously before
 * waiting, collects them after exit, and fails the test if the program takes longer than 60 s.
 * ServerRunTests reuses Run for the cluster commands.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// Runs the program from its Main, as a user would, and checks what it prints and returns.
	/// </summary>
	public class ProgramTests
	{
		internal static (int code, string stdout, string stderr) Run(params string[] args)
		{
			var info = new ProcessStartInfo("dotnet")
			{
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				RedirectStandardInput = true,
				UseShellExecute = false
			};
			// ArgumentList passes each argument separately, so paths need no manual quoting.
			info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "FtpServer.dll"));
			foreach (string arg in args)
				info.ArgumentList.Add(arg);
			using (Process process = Process.Start(info))
			{
				// Both pipes are drained at the same time; reading one to the end first could
				// block if the child fills the other.
				var stdout = process.StandardOutput.ReadToEndAsync();
				var stderr = process.StandardError.ReadToEndAsync();
				Assert.True(process.WaitForExit(60000), "program did not exit");
				// Once the process has exited, both reads complete, so .Result returns the full
				// text.
				return (process.ExitCode, stdout.Result, stderr.Result);
			}
		}

		[Fact]
		public void HelpListsConfigRunAndTheAdminGroups()
		{
			var (code, stdout, _) = Run("--help");
			Assert.Equal(0, code);
			// The two leading spaces and one trailing space match a command name at the start of a
			// help row, not a word inside a description.
			foreach (string command in new[] { "config", "run", "user", "group", "folder", "site", "passwordPolicy", "changes" })
				Assert.Contains("  " + command + " ", stdout);
			// cluster must not be listed as a command in the top-level help.
			Assert.DoesNotContain("  cluster", stdout);
		}

		[Fact]
		public void HelpOnAnAdminGroupListsItsCommandsWithArgumentsAndOptions()
		{
			var (groupCode, groupHelp, _) = Run("user", "--help");
			Assert.Equal(0, groupCode);
			Assert.Contains("add <userName> <props>", groupHelp);
			Assert.Contains("remove <userName>", groupHelp);

			var (code, stdout, _) = Run("site", "ipfilter", "add", "--help");
			Assert.Equal(0, code);
			Assert.Contains("<siteName>", stdout);
			Assert.Contains("<host>", stdout);
			Assert.Contains("--action", stdout);
			Assert.Contains("--udsPath", stdout);
		}

		[Fact]
		public void ClusterAloneSaysASubcommandIsRequired()
		{
			var (code, _, stderr) = Run("cluster");
			Assert.Equal(1, code);
			Assert.Contains("Required command was not provided", stderr);
		}

		[Fact]
		public void AdminCommandWithNoServerSaysItCannotReachIt()
		{
			// Nothing listens on this socket path, so the admin command is expected to fail with
			// exit code 1 and both lines on stderr.
			var (code, _, stderr) = Run("user", "list", "-u", Path.Combine(Path.GetTempPath(), "no-server-here.socket"));
			Assert.Equal(1, code);
			Assert.Contains("Error: Can't reach", stderr);
			Assert.Contains("Details: ", stderr);
		}

		[Fact]
		public void DebugFlagLogsToTheConsole()
		{
			string dir = Directory.CreateTempSubdirectory().FullName;
			var (code, quiet, _) = Run("config", "new", Path.Combine(dir, "quiet.db"));
			Assert.Equal(0, code);
			// Without -d the command prints nothing at all on standard output.
			Assert.Equal("", quiet);

			var (debugCode, stdout, _) = Run("-d", "config", "new", Path.Combine(dir, "debug.db"));
			Assert.Equal(0, debugCode);
			Assert.Contains("Creating configuration database", stdout);
			// With -d, no log line may carry an empty bracketed tag.
			Assert.DoesNotContain("[] ", stdout);
			Directory.Delete(dir, true);
		}
	}
}
