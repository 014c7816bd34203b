/*
 * Drives a real server process over loopback sockets with FtpTestClient and compares exact reply
 * lines. One server is shared by every test in a class, so effects carry over between tests: files
 * written into alice's home stay there, and a password change stays in force. That is why the
 * password-change test uses dave. A second fixture type, built with password changes forbidden,
 * gets its own server through its own test class.
 */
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

		/// <summary>
		/// Asserts the 230 reply so that a test using this helper starts from a logged-in session.
		/// </summary>
		private FtpTestClient LogIn(string user = "alice")
		{
			FtpTestClient client = server.Connect();
			Assert.StartsWith("230 ", client.LogIn(user, FtpTestServer.Password));
			return client;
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

		/// <summary>
		/// Each row has a different cause: a wrong password and an unknown user get the same
		/// generic reply, while disabled and expired accounts get their own.
		/// </summary>
		[Theory]
		[InlineData("alice", "wrong", "530 Login incorrect")]
		[InlineData("nobody", FtpTestServer.Password, "530 Login incorrect")]
		[InlineData("bob", FtpTestServer.Password, "530 User bob is disabled")]
		[InlineData("carol", FtpTestServer.Password, "530 Account of user carol has expired")]
		public void RefusesLogIn(string user, string password, string reply)
		{
			using (FtpTestClient client = server.Connect())
			{
				Assert.Equal(reply, client.LogIn(user, password));
				// After a refused log-in the session stays logged out, so other commands are still
				// refused.
				Assert.Equal("530 Please log in with USER and PASS", client.Send("CWD /"));
			}
		}

		[Fact]
		public void ClosesTheSessionAfterThreeFailedLogIns()
		{
			using (FtpTestClient client = server.Connect())
			{
				// Three wrong passwords in a row; after the third, the server drops the
				// connection.
				for (int i = 0; i < 3; i++)
					Assert.StartsWith("530 ", client.LogIn("alice", "wrong"));
				// IsClosedByServer reads one byte; end of stream or an IOException both count as
				// closed.
				Assert.True(client.IsClosedByServer());
			}
		}

		[Fact]
		public void LogsInOverExplicitFtpsWithPbszOnlyAfterAuthTls()
		{
			using (FtpTestClient client = server.Connect())
			{
				// PBSZ before AUTH TLS gets 503, and a second AUTH TLS on a secured connection
				// gets 503 too.
				Assert.Equal("503 Security exchange must be completed first (AUTH TLS)", client.Send("PBSZ 0"));
				Assert.Equal("234 AUTH TLS successful", client.Send("AUTH TLS"));
				// The handshake has to start right after the 234 reply and before the next command
				// is written.
				client.StartTls();
				Assert.Equal("200 PBSZ 0 command successful", client.Send("PBSZ 0"));
				Assert.Equal("503 Connection already secured", client.Send("AUTH TLS"));
				Assert.Equal("230 User alice logged in", client.LogIn("alice", FtpTestServer.Password));
			}
		}

		[Fact]
		public void LogsInOverImplicitFtps()
		{
			// Connect(true) uses the implicit port and handshakes before reading the greeting.
			using (FtpTestClient client = server.Connect(true))
			{
				Assert.True(client.IsSecure);
				Assert.StartsWith("220 ", client.Greeting);
				// PBSZ is accepted without AUTH TLS because the connection has been TLS from the
				// start.
				Assert.Equal("200 PBSZ 0 command successful", client.Send("PBSZ 0"));
				Assert.Equal("230 User alice logged in", client.LogIn("alice", FtpTestServer.Password));
			}
		}

		[Fact]
		public void ReportsSystemClientAndServerIdentity()
		{
			using (FtpTestClient client = LogIn())
			{
				Assert.Equal("215 UNIX Type: L8", client.Send("SYST"));
				Assert.Equal("200 Client test client 1.0", client.Send("CLNT test client 1.0"));
				string identity = client.Send("CSID");
				Assert.Matches("^200 Name=.+; Version=24\\.0\\.0; Vendor=EnterpriseDT; CaseSensitive=1; DirSep=/;$", identity);
				// Client details sent with CSID leave the server's identity reply unchanged.
				Assert.Equal(identity, client.Send("CSID Name=test; Version=1.0;"));
			}
		}

		[Fact]
		public void MakesFoldersInTheHomeFolderAndChangesIntoThem()
		{
			using (FtpTestClient client = LogIn())
			{
				// MKD works relative to the home folder, and the reply quotes the name as given.
				Assert.Equal("257 \"made\" created", client.Send("MKD made"));
				Assert.True(Directory.Exists(Path.Combine(server.Home("alice"), "made")));
				Assert.Equal("550 made: Folder already exists", client.Send("MKD made"));
				// The reply shows the virtual path: each user's home node sits under /Home and is
				// named after the user.
				Assert.Equal("250 Directory changed to /Home/alice/made", client.Send("CWD made"));
				Assert.Equal("550 missing: No such file or folder", client.Send("CWD missing"));
			}
		}

		[Fact]
		public void CpwdChangesThePasswordForTheNextLogIn()
		{
			// Dave is used so that alice's password stays valid for the other tests on this shared
			// server.
			using (FtpTestClient client = LogIn("dave"))
			{
				Assert.Equal("200 CPWD successful", client.Send("SITE CPWD changed2"));
				Assert.Equal("221 Goodbye", client.Send("QUIT"));
			}
			// A fresh connection proves the change persisted: the old password is refused and the
			// new one accepted.
			using (FtpTestClient client = server.Connect())
			{
				Assert.Equal("530 Login incorrect", client.LogIn("dave", FtpTestServer.Password));
				Assert.Equal("230 User dave logged in", client.LogIn("dave", "changed2"));
			}
		}

		[Fact]
		public void XcrcGivesTheCrcOfAFileInTheHomeFolder()
		{
			// Written straight into the native home folder, so the file is visible over FTP
			// without an upload.
			File.WriteAllText(Path.Combine(server.Home("alice"), "crc.txt"), "hello world\n");
			using (FtpTestClient client = LogIn())
			{
				Assert.Equal("200 2936552237", client.Send("SITE XCRC crc.txt"));
				// An absolute virtual path works as well as a relative one; offset 0 and length 5
				// restrict the CRC to the first five bytes.
				Assert.Equal("200 907060870", client.Send("SITE XCRC /Home/alice/crc.txt 0 5"));
				Assert.Equal("550 SITE XCRC failed: File not found: none.txt", client.Send("SITE XCRC none.txt"));
			}
		}

		[Fact]
		public void SiteHelpListsTheCustomCommandsAndUnknownOnesAreRefused()
		{
			using (FtpTestClient client = LogIn())
			{
				string help = client.Send("SITE HELP");
				Assert.StartsWith("214-", help);
				// ReadReply joins the lines of a multi-line reply with '\n', so each help entry is
				// matched between newlines.
				Assert.Contains("\n214- CPWD newpassword\n", help);
				Assert.Contains("\n214- XCRC file-path offset length\n", help);
				Assert.Equal("500 SITE NOSUCH: command not recognized", client.Send("SITE NOSUCH"));
			}
		}

		[Fact]
		public void ErrorPathsGetTheirReplyCodes()
		{
			using (FtpTestClient client = server.Connect())
			{
				// Checks run before log-in: PASS without USER, an unknown command, an unsupported
				// AUTH type and USER with no argument.
				Assert.Equal("503 Log in with USER first", client.Send("PASS x"));
				Assert.Equal("502 XYZZY command not implemented", client.Send("XYZZY"));
				Assert.Equal("504 AUTH KERBEROS not supported", client.Send("AUTH KERBEROS"));
				Assert.Equal("501 Syntax error, command unrecognized", client.Send("USER"));
				Assert.StartsWith("230 ", client.LogIn("alice", FtpTestServer.Password));
				Assert.Equal("503 Already logged in", client.Send("USER alice"));
			}
		}

		[Fact]
		public void QuitClosesTheSession()
		{
			using (FtpTestClient client = LogIn())
			{
				Assert.Equal("221 Goodbye", client.Send("QUIT"));
				Assert.True(client.IsClosedByServer());
			}
		}
	}

	/// <summary>
	/// A server whose settings forbid users to change their passwords.
	/// </summary>
	public class FtpTestServerNoPasswordChange : FtpTestServer
	{
		/// <summary>
		/// Passing false turns off AllowChangePassword in the global settings.
		/// </summary>
		public FtpTestServerNoPasswordChange() : base(false)
		{
		}
	}

	/// <summary>
	/// A separate class is needed because xUnit creates one fixture per fixture type, which gives
	/// this class a server of its own.
	/// </summary>
	public class FtpPasswordChangeForbiddenTests : IClassFixture<FtpTestServerNoPasswordChange>
	{
		private readonly FtpTestServer server;

		public FtpPasswordChangeForbiddenTests(FtpTestServerNoPasswordChange server)
		{
			this.server = server;
		}

		[Fact]
		public void CpwdIsRefusedAndThePasswordStays()
		{
			using (FtpTestClient client = server.Connect())
			{
				Assert.StartsWith("230 ", client.LogIn("alice", FtpTestServer.Password));
				Assert.Equal("550 SITE CPWD failed: Changing passwords not permitted", client.Send("SITE CPWD other1"));
			}
			// Logging in again with the original password shows that the refused CPWD changed
			// nothing.
			using (FtpTestClient client = server.Connect())
				Assert.StartsWith("230 ", client.LogIn("alice", FtpTestServer.Password));
		}
	}
}
