using EnterpriseDT.Net.FtpServer.Core;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The test server with a script in the configuration of the "Script Command" plug-in.
	/// </summary>
	public class ScriptCommandServer : FtpTestServer
	{
		public ScriptCommandServer() : base(true, ds => ds.PlugIn.FindByPlugInID(SystemGuids.ScriptCommandPlugIn).Configuration =
			"function greet(name) { return 'Hello ' + name; }\n" +
			"function _helper() { return 1; }\n" +
			"function fail() { throw new Error('no way'); }\n")
		{
		}
	}

	/// <summary>
	/// SITE commands run by the functions of a custom-command script.
	/// </summary>
	public class ScriptCommandTests : IClassFixture<ScriptCommandServer>
	{
		private readonly ScriptCommandServer server;

		public ScriptCommandTests(ScriptCommandServer server)
		{
			this.server = server;
		}

		[Fact]
		public void RunsScriptFunctionsAsSiteCommands()
		{
			using (FtpTestClient client = server.Connect())
			{
				Assert.StartsWith("230 ", client.LogIn("alice", FtpTestServer.Password));
				Assert.Equal("200 Hello bob", client.Send("SITE GREET bob"));
				Assert.Equal("500 SITE _HELPER: command not recognized", client.Send("SITE _HELPER"));
				Assert.StartsWith("550 SITE FAIL failed: Javascript exception: ", client.Send("SITE FAIL"));
			}
		}
	}
}
