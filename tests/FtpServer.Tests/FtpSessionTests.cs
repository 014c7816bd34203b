using System;
using System.IO;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// FTP and FTPS sessions of a server started with `run`, through a socket.
	/// </summary>
	public class FtpSessionTests : IClassFixture<FtpTestServer>
	{
		private readonly FtpTestServer server;

		public FtpSessionTests(FtpTestServer server)
		{
			this.server = server;
		}

		[Fact]
		public void LogsInWithTheRightPassword()
		{
			using (FtpTestClient client = server.Connect())
			{
				Assert.StartsWith("220 ", client.Greeting);
				Assert.Equal("331 Password required for alice", client.Send("USER alice"));
				Assert.Equal("230 User alice logged in", client.Send("PASS " + FtpTestServer.Password));
			}
		}
	}
}
