/*
 * Drives FTP, SFTP, SCP and HTTP sessions against a test server configured by Server. It then
 * checks that their events reached each consumer: the SmtpSink that records e-mail subjects, the
 * process rules that append lines to RanFile, the audit log and the SQLite events database under
 * LogDir. The server turns on auditing and event recording, with one e-mail rule and three process
 * rules, and its constructor waits until the events table exists. Results can land after the
 * client call returns, so checks poll through Wait. Each instance puts a random tag in file names
 * and reads the audit log only from its length at construction, so tests sharing the fixture do
 * not see each other's records.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.ConfigSchema;
using EnterpriseDT.Net.FtpServer.Core;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The user events of FTP, SFTP, SCP and HTTP sessions reaching the triggers of `run`: an
	/// e-mail rule, process rules, the audit log and the events database.
	/// </summary>
	public class TriggerEventTests : IClassFixture<TriggerEventTests.Server>
	{
		/// <summary>
		/// The audit log and the events database are both read from this fixed folder.
		/// </summary>
		private const string LogDir = "/var/log/completeftp";

		private readonly Server server;
		private readonly OpenSsh ssh;
		private readonly string dir;
		/// <summary>
		/// Eight hex characters of a new GUID keep this test's file names apart from those of other
		/// tests on the same server.
		/// </summary>
		private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
		/// <summary>
		/// Length of the audit log when this test instance is built, or 0 if it is absent; Audit
		/// starts reading at this offset, so with a 5000-byte log only bytes after 5000 are seen.
		/// </summary>
		private readonly long auditStart = File.Exists(Path.Combine(LogDir, "Audit.log")) ? new FileInfo(Path.Combine(LogDir, "Audit.log")).Length : 0;

		public TriggerEventTests(Server server)
		{
			this.server = server;
			ssh = new OpenSsh(server.SshPort);
			dir = ssh.Dir;
		}

		[Fact]
		public void EmailRuleOnLogInSendsOneMessagePerLogInOfTheUsersItNames()
		{
			// the rule names bob only: dave's log-in sends nothing
			using (FtpTestClient ftp = server.Connect())
				Assert.StartsWith("230 ", ftp.LogIn("dave", FtpTestServer.Password));
			using (FtpTestClient ftp = server.Connect())
				Assert.StartsWith("230 ", ftp.LogIn("bob", FtpTestServer.Password));
			string output;
			Assert.True(ssh.Sftp("bob", FtpTestServer.Password, "ls\n", out output) == 0, output);

			Wait(() => server.Smtp.Subjects.Count >= 2);
			// The extra second gives an unwanted third message, such as one for dave, time to
			// arrive before the exact comparison.
			Thread.Sleep(1000);
			// Sorted because the FTP and SFTP log-ins may be mailed in either order; each subject
			// is the "%LoginUserName% %Protocol%" template filled in.
			Assert.Equal(new[] { "bob FTP", "bob SFTP" }, server.Smtp.Subjects.OrderBy(s => s));
		}

		[Fact]
		public void ProcessRuleRunsOnUploadsAndNewFoldersOverSftpAndHttp()
		{
			File.WriteAllText(Path.Combine(dir, tag + ".bin"), "by sftp");
			string output;
			Assert.True(ssh.Sftp("alice", FtpTestServer.Password, "put " + tag + ".bin\nmkdir " + tag + "\n", out output) == 0, output);
			using (HttpClient client = Http())
			{
				// token.jss, written by Configure, returns the session's sync token, which each
				// web app request then carries as syncToken.
				string token = client.GetStringAsync("/fm/token.jss").Result;
				// init=1 opens the root, and its cwd hash becomes the upload target.
				string root = Json(client.GetStringAsync("/fm/elfinder?cmd=open&init=1&syncToken=" + token).Result).GetProperty("cwd").GetProperty("hash").GetString();
				MultipartFormDataContent form = new MultipartFormDataContent();
				form.Add(new StringContent("upload"), "cmd");
				form.Add(new StringContent(root), "target");
				form.Add(new StringContent(token), "syncToken");
				form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("by http")), "upload[]", tag + ".txt");
				Assert.Equal(HttpStatusCode.OK, client.PostAsync("/fm/elfinder", form).Result.StatusCode);
			}

			// The first three lines come from the "all" rule for the SFTP upload, the new folder
			// and the HTTP upload; the fourth comes from the "txt" rule.
			string[] expected = { "UploadFile alice /Home/alice/" + tag + ".bin", "CreateFolder alice /Home/alice/" + tag,
				"UploadFile alice /Home/alice/" + tag + ".txt", "txt /Home/alice/" + tag + ".txt" };
			// Ran re-reads the file on every poll; the tag limits the match to this test's own
			// lines.
			Wait(() => expected.All(line => Ran().Contains(line)));
			// the "*.txt" path filter leaves the SFTP upload out
			Assert.DoesNotContain("txt /Home/alice/" + tag + ".bin", Ran());
		}

		[Fact]
		public void AuditLogAndEventDatabaseRecordLogInsAndTransfers()
		{
			// Takes the highest rowid before acting, with COALESCE giving 0 for an empty table, so
			// later queries see only rows this test added.
			long lastRow = Events("SELECT COALESCE(MAX(rowid), 0) FROM EventDatum").Single()[0] as long? ?? 0;
			using (FtpTestClient ftp = server.Connect())
				Assert.StartsWith("230 ", ftp.LogIn("alice", FtpTestServer.Password));
			File.WriteAllText(Path.Combine(dir, tag + ".bin"), "audited bytes");
			string output;
			Assert.True(ssh.Sftp("alice", FtpTestServer.Password, "put " + tag + ".bin\nget " + tag + ".bin back.bin\n", out output) == 0, output);
			// Written straight into alice's home so the HTTP download below has a file to fetch.
			File.WriteAllText(Path.Combine(server.Home("alice"), tag + ".web"), "web");
			using (HttpClient client = Http())
			{
				string token = client.GetStringAsync("/fm/token.jss").Result;
				// The target hash is "v1_" plus the path in base64url without padding; for example
				// "/a" encodes to "L2E=", trimmed to "L2E", giving "v1_L2E".
				string hash = "v1_" + Convert.ToBase64String(Encoding.UTF8.GetBytes("/" + tag + ".web")).TrimEnd('=').Replace('+', '-').Replace('/', '_');
				Assert.Equal("web", client.GetStringAsync("/fm/elfinder?cmd=file&download=1&syncToken=" + token + "&target=" + hash).Result);
			}

			string bin = "/Home/alice/" + tag + ".bin";
			// Audit fields are tab separated; 13 is the length of "audited bytes" and 3 the length
			// of "web", and the LogIn line carries ****** where a transfer has its path.
			string[] lines = { "alice\tLogIn\t******\tFTP\t", "alice\tUploadFile\t" + bin + "\t13\t",
				"alice\tDownloadFile\t" + bin + "\t13\t", "alice\tDownloadFile\t/Home/alice/" + tag + ".web\t3\t" };
			Wait(() => lines.All(line => Audit().Contains("\t127.0.0.1\t" + line)));

			// Columns are joined by spaces. The FTP LogIn has an empty path, which Events turns
			// into "", hence the double space. Success is stored as 1.
			string[] rows = { "LogIn alice FTP  0 1", "UploadFile alice SFTP " + bin + " 13 1", "DownloadFile alice SFTP " + bin + " 13 1",
				"DownloadFile alice HTTP /Home/alice/" + tag + ".web 3 1" };
			Func<List<string>> recorded = () => Events("SELECT EventType, UserName, Protocol, Path, BytesTransferred, Success FROM EventDatum WHERE rowid > " + lastRow)
				.Select(row => string.Join(" ", row)).ToList();
			Wait(() => rows.All(row => recorded().Contains(row)));
		}

		[Fact]
		public void FailedTransferIsMarkedAsFailure()
		{
			// SCP uploads of a whole file, then of one that announces 1000 bytes and ends after 10
			string output;
			// Speaks the SCP sink protocol directly by running scp -t over ssh. Each C line gives
			// mode, size and name, then the bytes. "abc" plus its terminating zero is a complete
			// 3-byte file, while the second header promises 1000 bytes and input ends after 10.
			ssh.Run("ssh", "alice", FtpTestServer.Password, null, "C0644 3 " + tag + ".ok\nabc\0C0644 1000 " + tag + ".cut\n0123456789", out output, "{user}", "scp -t /Home/alice");

			string path = "/Home/alice/" + tag + ".cut";
			// UploadFileFail with 10 shows the audit counts only the bytes that actually arrived.
			Wait(() => Audit().Contains("\talice\tUploadFileFail\t" + path + "\t10\t"));
			// SQLite integers come back as long, hence the casts; Success 0 marks the cut upload.
			Wait(() => Events("SELECT Success, BytesTransferred FROM EventDatum WHERE Path = '" + path + "'")
				.Any(row => (long)row[0] == 0 && (long)row[1] == 10));
			// the rule on failed uploads only
			Wait(() => Ran().Contains("failed " + path + " failure"));
			// The complete .ok upload is logged by the "all" rule, and the "failed" rule, whose
			// OnSuccess is false, must not run for it.
			Assert.Contains("UploadFile alice /Home/alice/" + tag + ".ok", Ran());
			Assert.DoesNotContain("failed /Home/alice/" + tag + ".ok success", Ran());
		}

		private HttpClient Http()
		{
			// One connection per server sends the token request and the later commands over a
			// single connection.
			HttpClient client = new HttpClient(new SocketsHttpHandler { MaxConnectionsPerServer = 1 });
			client.BaseAddress = new Uri("http://127.0.0.1:" + server.HttpPort);
			// Every request authenticates as alice with Basic credentials.
			client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
				Convert.ToBase64String(Encoding.UTF8.GetBytes("alice:" + FtpTestServer.Password)));
			return client;
		}

		private static JsonElement Json(string text)
		{
			return JsonDocument.Parse(text).RootElement;
		}

		/// <summary>What the audit log got since the test began.</summary>
		private string Audit()
		{
			// FileShare.ReadWrite allows opening the log while the server still holds it open for
			// writing.
			using (FileStream file = new FileStream(Path.Combine(LogDir, "Audit.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				file.Position = auditStart;
				return new StreamReader(file).ReadToEnd();
			}
		}

		/// <summary>The rows of a query of the events database.</summary>
		private static List<object[]> Events(string sql)
		{
			List<object[]> rows = new List<object[]>();
			// FailIfMissing makes Open throw instead of creating an empty database file.
			using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + Path.Combine(LogDir, "events.db") + ";FailIfMissing=True"))
			{
				connection.Open();
				using (var command = new System.Data.SQLite.SQLiteCommand(sql, connection))
				using (var reader = command.ExecuteReader())
					while (reader.Read())
					{
						object[] row = new object[reader.FieldCount];
						reader.GetValues(row);
						// DBNull becomes an empty string so rows can be joined into text and
						// compared.
						rows.Add(row.Select(v => v is DBNull ? "" : v).ToArray());
					}
			}
			// Clearing the pools closes the pooled connection, so no handle on events.db is kept
			// between queries.
			System.Data.SQLite.SQLiteConnection.ClearAllPools();
			return rows;
		}

		/// <summary>The lines the process rules wrote.</summary>
		private static string[] Ran()
		{
			return File.Exists(Server.RanFile) ? File.ReadAllLines(Server.RanFile) : new string[0];
		}

		/// <summary>
		/// Polls up to 100 times at 200 ms (about 20 seconds), then asserts the condition once more
		/// so a timeout fails the test.
		/// </summary>
		private static void Wait(Func<bool> condition)
		{
			for (int i = 0; i < 100 && !condition(); i++)
				Thread.Sleep(200);
			Assert.True(condition());
		}

		/// <summary>
		/// The test server with SFTP, SCP and HTTP on for the default site, the elFinder file
		/// manager at /fm, an SMTP sink, auditing and event recording on, an e-mail rule on LogIn
		/// for bob (enabled here), and process rules that write to <see cref="RanFile"/>: on
		/// uploads and new folders, on uploads of "*.txt", and on failed uploads.
		/// </summary>
		public class Server : FtpTestServer, IDisposable
		{
			internal static readonly string RanFile = Path.Combine(Path.GetTempPath(), "ran-" + Guid.NewGuid().ToString("N"));

			private static int sshPort;
			private static SmtpSink smtp;

			internal int SshPort { get { return sshPort; } }
			internal int HttpPort { get; private set; }
			internal SmtpSink Smtp { get { return smtp; } }

			public Server() : base(true, Configure)
			{
				// The HTTP port is read from the configuration at ConfigPath for the default site.
				HttpPort = HttpServerTests.Server.ReadHttpPort(ConfigPath, SystemGuids.DefaultSite);
				WaitForPort(sshPort);
				WaitForPort(HttpPort);
				// the event recorder has made its database
				Wait(() => File.Exists(Path.Combine(LogDir, "events.db")) && Events("SELECT COUNT(*) FROM sqlite_master WHERE name = 'EventDatum'").Single()[0].Equals(1L));
			}

			/// <summary>
			/// Stops the server through the base Dispose before the SMTP sink, then deletes the
			/// rule output file.
			/// </summary>
			public new void Dispose()
			{
				base.Dispose();
				smtp.Dispose();
				File.Delete(RanFile);
			}

			private static void Configure(ConfigDataSet ds)
			{
				// Configure is static, so the sink lives in a static field; it starts listening
				// here so its port can go into the global SMTP settings.
				smtp = new SmtpSink();
				ConfigDataSet.GlobalRow global = ds.Global[0];
				global.SmtpAddress = "127.0.0.1";
				global.SmtpPort = smtp.Port;
				global.AuditEnabled = global.EventRecordingEnabled = true;
				ConfigDataSet.SiteRow site = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
				site.SFTPEnabled = site.SCPEnabled = site.HTTPEnabled = true;
				sshPort = site.PortSFTP;
				ds.User["bob"].Enabled = true;

				ConfigDataSet.EmailNotificationRow mail = ds.EmailNotification.NewEmailNotificationRow();
				mail.EmailNotificationID = Guid.NewGuid();
				mail.Name = "log-ins";
				// Both OnSuccess and OnError are set, so any log-in outcome can send mail; the
				// rows below limit the rule to LogIn events of bob.
				mail.Enabled = mail.OnSuccess = mail.OnError = true;
				mail.From = "server@example.com";
				mail.To = "admin@example.com";
				mail.Subject = "%LoginUserName% %Protocol%";
				mail.Message = "%LoginUserName% logged in";
				mail.PathFilterInverse = mail.SiteFilterInverse = mail.UserFilterInverse = false;
				mail.RowOrder = 0;
				ds.EmailNotification.AddEmailNotificationRow(mail);
				ds.EmailNotificationEvent.AddEmailNotificationEventRow(mail, "LogIn");
				ds.EmailNotificationUser.AddEmailNotificationUserRow(mail, ds.User["bob"]);

				// "all" logs uploads and new folders, "txt" logs only uploads matching *.txt, and
				// "failed" has OnSuccess false, so it logs failed uploads only.
				AddRule(ds, "all", "%Event% %LoginUserName% %VirtualPath%", null, true, "UploadFile", "CreateFolder");
				AddRule(ds, "txt", "txt %VirtualPath%", "*.txt", true, "UploadFile");
				AddRule(ds, "failed", "failed %VirtualPath% %TransferStatus%", null, false, "UploadFile");

				// Two GetDirectoryName calls climb from alice's home directory to its grandparent,
				// where fm is made; for example, /tmp/x/Home/alice gives /tmp/x/fm.
				string fm = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(ds.Node.Cast<ConfigDataSet.NodeRow>().Single(n => n.Name == "alice").Configuration)), "fm");
				Directory.CreateDirectory(fm);
				// The script's body sets the response text to the session's sync token.
				File.WriteAllText(Path.Combine(fm, "token.jss"), "response.SetResponseText(session.tags.syncToken);");
				ConfigDataSet.NodeRow folder = ds.Node.NewNodeRow();
				folder.NodeID = Guid.NewGuid();
				folder.NodeTypeID = SystemGuids.WindowsFolder;
				folder.Name = "fm";
				folder.Configuration = fm;
				folder.Hidden = folder.ShowRecursiveListing = folder.System = false;
				folder.Permissions = "rwxr-xr-x";
				folder.OwnerID = ds.User["alice"].UserID;
				folder.GroupID = SystemGuids.UsersGroup;
				folder.CreatedTime = folder.ModifiedTime = DateTime.Now;
				ds.Node.AddNodeRow(folder);
				// Registers the ElFinderWebApp plug-in and mounts it on the fm folder at /fm for
				// the default site.
				HttpServerTests.Server.AddWebApp(ds, site, HttpServerTests.Server.AddPlugIn(ds, SqliteConfigStore.WebAppPlugInType, "ElFinderWebApp",
					"EnterpriseDT.Net.FtpServer.Extensions.ElFinder.ElFinderWebApp", null), folder, "/fm", Guid.NewGuid());
			}

			/// <summary>
			/// A shell rule on the events that appends the expanded line to the file; on successes
			/// and failures, or on failures only.
			/// </summary>
			private static void AddRule(ConfigDataSet ds, string name, string line, string pathFilter, bool onSuccess, params string[] events)
			{
				ConfigDataSet.ProcessRuleRow rule = ds.ProcessRule.NewProcessRuleRow();
				rule.ProcessRuleID = Guid.NewGuid();
				rule.Name = name;
				rule.Enabled = true;
				rule.ProcessType = ProcessType.Bat;
				// The expanded template is echoed and appended to RanFile, one line per run of the
				// rule.
				rule.Arguments = "echo \"" + line + "\" >> " + RanFile;
				if (pathFilter != null)
					rule.PathFilter = pathFilter;
				rule.PathFilterInverse = rule.SiteFilterInverse = rule.UserFilterInverse = false;
				rule.OnSuccess = onSuccess;
				rule.OnError = true;
				rule.RowOrder = 0;
				ds.ProcessRule.AddProcessRuleRow(rule);
				foreach (string type in events)
					ds.ProcessRuleEvent.AddProcessRuleEventRow(rule, type);
			}
		}

		/// <summary>
		/// An SMTP server that takes every message and keeps its subject.
		/// </summary>
		public class SmtpSink : IDisposable
		{
			/// <summary>
			/// Port 0 lets the system pick a free loopback port, read back through Port.
			/// </summary>
			private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			private readonly List<string> subjects = new List<string>();

			internal SmtpSink()
			{
				listener.Start();
				// A background thread does not keep the test process alive; it serves one client
				// at a time.
				new Thread(Run) { IsBackground = true }.Start();
			}

			internal int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

			internal List<string> Subjects { get { lock (subjects) return subjects.ToList(); } }

			private void Run()
			{
				try
				{
					while (true)
						using (TcpClient client = listener.AcceptTcpClient())
						{
							StreamReader reader = new StreamReader(client.GetStream());
							StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
							writer.WriteLine("220 sink");
							// Outside a message, every command gets 250 OK except DATA, which gets
							// 354 and switches to reading message lines.
							bool data = false;
							string line;
							while ((line = reader.ReadLine()) != null)
							{
								if (data)
								{
									// Only lines starting with "Subject: " are kept, with those 9
									// characters cut off.
									if (line.StartsWith("Subject: "))
										lock (subjects) subjects.Add(line.Substring(9));
									// A line holding only a dot ends the message; it is answered
									// with 250 OK and the loop goes back to reading commands.
									data = line != ".";
									if (!data)
										writer.WriteLine("250 OK");
								}
								else if (line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
								{
									writer.WriteLine("221 bye");
									break;
								}
								else
								{
									data = line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase);
									writer.WriteLine(data ? "354 go on" : "250 OK");
								}
							}
						}
				}
				catch (Exception)
				{
					// the listener was stopped
				}
			}

			public void Dispose()
			{
				// Stopping the listener makes AcceptTcpClient throw, which ends Run through its
				// catch.
				listener.Stop();
			}
		}
	}
}
