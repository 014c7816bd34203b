using System.CommandLine;
using System.CommandLine.IO;
using System.IO;
using EnterpriseDT.Net.FtpServer.Console;
using Xunit;

namespace FtpServer.Tests
{
	public class AdminCommandTreeTests
	{
		internal static string RepoFile(params string[] parts)
		{
			string dir = Directory.GetCurrentDirectory();
			while (dir != null && !Directory.Exists(Path.Combine(dir, "dist")))
				dir = Path.GetDirectoryName(dir);
			return Path.Combine(dir, Path.Combine(parts));
		}

		private static RootCommand BuildRoot()
		{
			var root = new RootCommand("test");
			JsonCommandLineBuilder.AddCommandsFromJSON(root,
				File.ReadAllText(RepoFile("dist", "usr", "lib", "completeftp", "adminCommands.json")));
			return root;
		}

		[Fact]
		public void HelpOnAnAdminGroupListsItsCommandsWithArgumentsAndOptions()
		{
			var console = new TestConsole();
			int code = BuildRoot().Invoke(new[] { "site", "ipfilter", "add", "--help" }, console);
			string output = console.Out.ToString();
			Assert.Equal(0, code);
			Assert.Contains("<siteName>", output);
			Assert.Contains("<host>", output);
			Assert.Contains("--action", output);
			Assert.Contains("--udsPath", output);

			console = new TestConsole();
			BuildRoot().Invoke(new[] { "user", "--help" }, console);
			output = console.Out.ToString();
			foreach (string command in new[] { "add", "list", "get", "set", "remove" })
				Assert.Contains("  " + command, output);
		}
	}
}
