/*
 * Uses SecureFTPConnection in HTTP mode against the HTTP listener of the HttpServerTests fixture,
 * where /files maps to alice's home folder holding hello.txt. Tests cover downloads to a stream
 * and to a file, directory listing and navigation, size, existence and modification time, and the
 * errors for a bad password, a missing file and an upload. Events record the commands and replies
 * so that a request and its answer can be checked as a pair. A folder created in one test stays on
 * this class's shared server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EnterpriseDT.Net.Ftp;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// A SecureFTPConnection with Protocol HTTP against the server's own HTTP listener: the
	/// fixture of <see cref="HttpServerTests"/> (a file-server web app at /files bound to alice's
	/// home folder, which holds hello.txt).
	/// </summary>
	public class HttpClientTests : IClassFixture<HttpServerTests.Server>
	{
		private readonly HttpServerTests.Server server;

		public HttpClientTests(HttpServerTests.Server server)
		{
			this.server = server;
		}

		/// <summary>
		/// Builds an unconnected connection; with ServerDirectory set to "/files", a relative name
		/// like "hello.txt" is requested as "/files/hello.txt".
		/// </summary>
		private SecureFTPConnection Connection(string password)
		{
			SecureFTPConnection connection = new SecureFTPConnection();
			connection.Protocol = FileTransferProtocol.HTTP;
			connection.ServerAddress = "127.0.0.1";
			connection.ServerPort = server.HttpPort;
			connection.UserName = "alice";
			connection.Password = password;
			connection.ServerDirectory = "/files";
			connection.Timeout = 30000;
			return connection;
		}

		[Fact]
		public void GetDownloadsFileOfWebAppFolder()
		{
			using (SecureFTPConnection connection = Connection(FtpTestServer.Password))
			{
				List<string> messages = new List<string>();
				long notified = 0;
				// Commands and replies go into one list in order, so a reply can be found right
				// after its request.
				connection.CommandSent += (s, e) => messages.Add(e.Message);
				connection.ReplyReceived += (s, e) => messages.Add(e.Message);
				// Only the last byte count is kept; after the download it equals 15, the full
				// length of "hello over http".
				connection.BytesTransferred += (s, e) => notified = e.ByteCount;
				connection.TransferNotifyInterval = 4;
				connection.Connect();
				Assert.True(connection.IsConnected);
				Assert.Equal("/files", connection.ServerDirectory);

				MemoryStream data = new MemoryStream();
				// Keeps the caller's stream open after Get so its contents can still be checked
				// here.
				connection.CloseStreamsAfterTransfer = false;
				connection.ActiveClient.Get(data, "hello.txt");
				Assert.Equal("hello over http", Encoding.UTF8.GetString(data.ToArray()));
				Assert.Equal(15, notified);
				Assert.Contains("GET /files/hello.txt", messages);
				// The status line must be the very next message after the GET request.
				Assert.Equal("HTTP/1.1 200 OK", messages[messages.IndexOf("GET /files/hello.txt") + 1]);

				string local = Path.Combine(Path.GetTempPath(), "httpget-" + Guid.NewGuid().ToString("N"));
				try
				{
					// An absolute remote path works as well as a name relative to the current
					// directory.
					connection.ActiveClient.Get(local, "/files/hello.txt");
					Assert.Equal("hello over http", File.ReadAllText(local));
				}
				finally
				{
					File.Delete(local);
				}
				Assert.Equal(15, connection.ActiveClient.Size("hello.txt"));
				Assert.True(connection.ActiveClient.Exists("hello.txt"));
				connection.Close();
				Assert.False(connection.IsConnected);
			}
		}

		[Fact]
		public void DirDetailsListsFilesAndFoldersOfWebAppFolder()
		{
			// Created directly on disk in alice's home; the space in the name checks listing and
			// ChDir with spaces.
			Directory.CreateDirectory(Path.Combine(server.Home("alice"), "sub folder"));
			using (SecureFTPConnection connection = Connection(FtpTestServer.Password))
			{
				connection.Connect();
				FTPFile[] files = connection.ActiveClient.DirDetails(null);
				FTPFile hello = Assert.Single(files, f => f.Name == "hello.txt");
				Assert.False(hello.Dir);
				Assert.Equal(15, hello.Size);
				Assert.Equal("/files/hello.txt", hello.Path);
				// The file was written when the fixture started, so its time only needs to be
				// within ten minutes of now.
				Assert.True(Math.Abs((DateTime.Now - hello.LastModified).TotalMinutes) < 10);
				FTPFile sub = Assert.Single(files, f => f.Name == "sub folder");
				Assert.True(sub.Dir);
				// Exactly two entries: the file and the folder.
				Assert.Equal(2, files.Length);

				connection.ActiveClient.ChDir("sub folder");
				Assert.Empty(connection.ActiveClient.Dir(""));
				connection.ActiveClient.CdUp();
				// The asserted order puts the folder before the file.
				Assert.Equal(new[] { "sub folder", "hello.txt" }, connection.ActiveClient.Dir("/files/"));
				Assert.Equal(hello.LastModified, connection.ActiveClient.ModTime("hello.txt"));
			}
		}

		[Fact]
		public void MissingFileAndWrongPasswordFail()
		{
			using (SecureFTPConnection connection = Connection("wrong"))
			{
				// The wrong password fails in Connect, and the HTTP status 401 comes back as the
				// reply code.
				FTPException e = Assert.Throws<FTPException>(() => connection.Connect());
				Assert.Equal(401, e.ReplyCode);
				Assert.False(connection.IsConnected);
			}
			using (SecureFTPConnection connection = Connection(FtpTestServer.Password))
			{
				connection.Connect();
				string local = Path.Combine(Path.GetTempPath(), "httpget-" + Guid.NewGuid().ToString("N"));
				// A missing file gives 404 and leaves no local file behind.
				FTPException e = Assert.Throws<FTPException>(() => connection.ActiveClient.Get(local, "missing.txt"));
				Assert.Equal(404, e.ReplyCode);
				Assert.False(File.Exists(local));
				Assert.False(connection.ActiveClient.Exists("missing.txt"));
				// Uploading over this HTTP connection throws NotSupportedException.
				Assert.Throws<NotSupportedException>(() => connection.ActiveClient.Put(new MemoryStream(new byte[1]), "new.txt"));
			}
		}
	}
}
