/*
 * Tests the LDAP authenticator plug-in against a slapd process, both directly through Initialize,
 * CheckUserName and Authenticate, and end to end through an FTP test server's FTP and HTTP Basic
 * log-ins. xUnit creates a new class instance for each test, so the slapd field starts a fresh
 * directory on a new free port every time, and Dispose stops it and deletes its folder. NewConfig
 * points the authenticator at that port, binding as the directory's root DN and building user DNs
 * from Query. InitInfo and LogIn give the authenticator the site setup and the log-in attempt it
 * reads, without a running server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Extensions.LDAP;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The LDAP authenticator plug-in against a real slapd (Debian's slapd package), started on a
	/// free loopback port with a directory holding one user.
	/// </summary>
	public class LDAPAuthenticatorTests : IDisposable
	{
		/// <summary>
		/// Started in the field initializer, so each test waits here until slapd listens.
		/// </summary>
		private readonly Slapd slapd = new Slapd(FtpTestServer.FreePort());

		public void Dispose()
		{
			slapd.Dispose();
		}

		private LDAPAuthConfig NewConfig()
		{
			// UserName and Password match rootdn and rootpw in the slapd.conf that Slapd writes.
			return new LDAPAuthConfig
			{
				Server = "127.0.0.1",
				Port = slapd.Port,
				SSL = false,
				// the service user the authenticator binds as first
				UserName = "cn=admin,dc=example,dc=com",
				Password = "adminpw",
				Query = "uid=%UserName%,dc=example,dc=com"
			};
		}

		private LDAPAuthenticator NewAuthenticator()
		{
			LDAPAuthenticator authenticator = new LDAPAuthenticator();
			// The configuration reaches the authenticator serialized, the way the server passes it
			// in.
			authenticator.Initialize(new InitInfo(NewConfig().Serialize()));
			return authenticator;
		}

		[Fact]
		public void ADirectoryUserLogsInAsItsMatchingUserOrAsTheAuthenticatorsUser()
		{
			LDAPAuthConfig config = NewConfig();
			config.UserMatching = true;
			// With UserMatching on, lena is matched to the user renamed ldap-lena, whose home is
			// still the node named dave. Max has no match, so max gets the authenticator's own
			// user, alice, and alice's home.
			using (LdapServer server = new LdapServer(config.Serialize()))
			{
				using (FtpTestClient client = server.Connect())
				{
					Assert.Equal("230 User lena logged in", client.LogIn("lena", "lenapw"));
					Assert.Equal("250 Directory changed to /Home/dave", client.Send("CWD ."));
				}
				using (FtpTestClient client = server.Connect())
				{
					Assert.Equal("230 User max logged in", client.LogIn("max", "maxpw"));
					Assert.Equal("250 Directory changed to /Home/alice", client.Send("CWD ."));
				}
				using (FtpTestClient client = server.Connect())
					Assert.Equal("530 Login incorrect", client.LogIn("max", "wrong"));

				// the same log-ins over HTTP Basic
				int port = HttpServerTests.Server.ReadHttpPort(server.ConfigPath, SystemGuids.DefaultSite);
				Assert.Equal(HttpStatusCode.OK, HttpGet(port, "lena:lenapw"));
				Assert.Equal(HttpStatusCode.Unauthorized, HttpGet(port, "lena:wrong"));
			}
		}

		/// <summary>The status of a GET of ldap-lena's home with the Basic credentials.</summary>
		private static HttpStatusCode HttpGet(int port, string credentials)
		{
			using (HttpClient client = new HttpClient())
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1:" + port + "/files/");
				request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));
				return client.SendAsync(request).Result.StatusCode;
			}
		}

		/// <summary>
		/// The test server with an LDAP authenticator on the default site that logs its users in
		/// as alice; dave is renamed ldap-lena, the user that matches the directory's lena, whose
		/// home is served over HTTP at /files.
		/// </summary>
		private class LdapServer : FtpTestServer
		{
			public LdapServer(string configuration) : base(true, ds => Configure(ds, configuration))
			{
			}

			private static void Configure(ConfigDataSet ds, string configuration)
			{
				DateTime now = DateTime.Now;
				// Only the user is renamed; its home node keeps the name dave, which the loop
				// below searches for.
				ds.User["dave"].UserName = "ldap-lena";
				ConfigDataSet.PlugInRow plugIn = ds.PlugIn.NewPlugInRow();
				plugIn.PlugInID = Guid.NewGuid();
				plugIn.PlugInTypeID = SqliteConfigStore.AuthenticationPlugInType;
				plugIn.Name = "LDAP";
				plugIn.ClassName = typeof(LDAPAuthenticator).FullName;
				plugIn.System = false;
				plugIn.CreatedTime = plugIn.ModifiedTime = now;
				ds.PlugIn.AddPlugInRow(plugIn);
				ConfigDataSet.SiteRow site = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
				// The authenticator is enabled on the default site, with alice as the user that
				// unmatched directory users log in as.
				ds.Authenticator.AddAuthenticatorRow(plugIn, site, ds.User["alice"], true, configuration, now, now, null);
				// Basic log-in must be on for HttpGet's Authorization header to be used.
				site.HTTPEnabled = site.HTTPBasicAuth = true;
				// Finds dave's home as the node named dave directly under the site's default home
				// folder and serves it at /files.
				foreach (ConfigDataSet.NodeRow node in ds.Node)
					if (node.Name == "dave" && !node.IsParentNodeIDNull() && node.ParentNodeID == site.DefaultHomeDirID)
						HttpServerTests.Server.AddFileServerWebApp(ds, site, node, "/files");
			}
		}

		[Fact]
		public void LogsInWithTheDirectoryPassword()
		{
			LDAPAuthenticator authenticator = NewAuthenticator();
			LogIn login = new LogIn("alice", "alicepw");
			// CheckUserName confirms that the user exists, and Authenticate then checks alicepw
			// against the directory.
			authenticator.CheckUserName(login);
			Assert.True(login.IsValidUserName);
			authenticator.Authenticate(login);
			Assert.True(login.IsCorrectPassword);
		}

		[Fact]
		public void RefusesAWrongPasswordAndNamesWithFilterCharacters()
		{
			LDAPAuthenticator authenticator = NewAuthenticator();
			LogIn login = new LogIn("alice", "wrong");
			// Authenticate alone, with a wrong password, sets neither flag.
			authenticator.Authenticate(login);
			Assert.False(login.IsCorrectPassword);
			Assert.False(login.IsValidUserName);

			// A name holding "," and "=" would change the DN built from Query, so Authenticate
			// throws rather than refusing normally.
			Assert.Throws<ArgumentException>(() => authenticator.Authenticate(new LogIn("alice,dc=example", "alicepw")));
		}

		/// <summary>What the server hands an authenticator when it is set up for a site.</summary>
		private class InitInfo : IAuthInitInfo
		{
			private readonly string configuration;
			/// <summary>
			/// Only Configuration carries data for these tests; the other members return fixed
			/// values.
			/// </summary>
			public InitInfo(string configuration) { this.configuration = configuration; }
			public Guid SiteID { get { return Guid.Empty; } }
			public string SiteName { get { return "test"; } }
			public Guid PlugInID { get { return Guid.Empty; } }
			public string PlugInName { get { return "LDAP"; } }
			public Guid LogInAsUserID { get { return Guid.Empty; } }
			public string LogInAsUserName { get; set; }
			public string Configuration { get { return configuration; } }
		}

		/// <summary>A password log-in attempt.</summary>
		private class LogIn : IAuthenticationInfo
		{
			/// <summary>
			/// The authenticator writes its results into the settable flags, such as
			/// IsValidUserName and IsCorrectPassword; the key members are empty because
			/// AuthenticationMethod is Password.
			/// </summary>
			public LogIn(string userName, string password) { UserName = userName; Password = password; }
			public string UserName { get; private set; }
			public bool IsValidUserName { get; set; }
			public string DefaultDomain { get { return null; } }
			public string HomeDirectory { get; set; }
			public IPEndPoint RemoteEndPoint { get { return null; } }
			public ISession Session { get { return null; } }
			public string SiteName { get { return "test"; } }
			public AuthenticationMethod AuthenticationMethod { get { return AuthenticationMethod.Password; } }
			public string Password { get; private set; }
			public bool IsCorrectPassword { get; set; }
			public bool MustChangePassword { get; set; }
			public bool IsValidKey { get; set; }
			public PublicKeyAlgorithm KeyAlgorithm { get { return default(PublicKeyAlgorithm); } }
			public byte[] KeyCheckData { get { return null; } }
			public byte[] SignatureBlob { get { return null; } }
			public List<string> Groups { get; } = new List<string>();
			public Dictionary<string, object> Tags { get; } = new Dictionary<string, object>();
		}
	}

	/// <summary>
	/// A slapd (Debian's slapd package) on a loopback port, with the directory
	/// dc=example,dc=com (admin cn=admin,dc=example,dc=com / adminpw) holding the users
	/// uid=alice (password alicepw) and uid=lucy (password lucypw).
	/// </summary>
	internal class Slapd : IDisposable
	{
		/// <summary>
		/// A unique folder for each instance holds the config, database, LDIF and pid file, so
		/// parallel or leftover instances never share files.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "slapd-" + Guid.NewGuid().ToString("N"));
		internal int Port { get; private set; }

		internal Slapd(int port)
		{
			Port = port;
			Directory.CreateDirectory(Path.Combine(dir, "db"));
			// The three schemas supply the inetOrgPerson class of the users; the pidfile path is
			// what Dispose reads to stop the process.
			File.WriteAllText(Path.Combine(dir, "slapd.conf"),
				"include /etc/ldap/schema/core.schema\n" +
				"include /etc/ldap/schema/cosine.schema\n" +
				"include /etc/ldap/schema/inetorgperson.schema\n" +
				"pidfile " + Path.Combine(dir, "slapd.pid") + "\n" +
				"modulepath /usr/lib/ldap\n" +
				"moduleload back_mdb\n" +
				"database mdb\n" +
				"suffix \"dc=example,dc=com\"\n" +
				"rootdn \"cn=admin,dc=example,dc=com\"\n" +
				"rootpw adminpw\n" +
				"directory " + Path.Combine(dir, "db") + "\n");
			// The base entry plus four users (alice, lucy, lena, max), each with a password of the
			// uid followed by "pw".
			File.WriteAllText(Path.Combine(dir, "data.ldif"),
				"dn: dc=example,dc=com\nobjectClass: dcObject\nobjectClass: organization\no: Example\ndc: example\n\n" +
				"dn: uid=alice,dc=example,dc=com\nobjectClass: inetOrgPerson\nuid: alice\ncn: Alice\nsn: A\nuserPassword: alicepw\n\n" +
				"dn: uid=lucy,dc=example,dc=com\nobjectClass: inetOrgPerson\nuid: lucy\ncn: Lucy\nsn: L\nuserPassword: lucypw\n\n" +
				"dn: uid=lena,dc=example,dc=com\nobjectClass: inetOrgPerson\nuid: lena\ncn: Lena\nsn: L\nuserPassword: lenapw\n\n" +
				"dn: uid=max,dc=example,dc=com\nobjectClass: inetOrgPerson\nuid: max\ncn: Max\nsn: M\nuserPassword: maxpw\n");
			// slapadd loads the LDIF into the database offline, before slapd is started on it.
			Exec("/usr/sbin/slapadd", "-f " + Path.Combine(dir, "slapd.conf") + " -l " + Path.Combine(dir, "data.ldif"));

			// slapd goes into the background once it listens
			Exec("/usr/sbin/slapd", "-f " + Path.Combine(dir, "slapd.conf") + " -h ldap://127.0.0.1:" + Port + "/");
			WaitForListener();
		}

		/// <summary>Waits (up to 20 s) until slapd accepts connections.</summary>
		private void WaitForListener()
		{
			// 100 tries with 200 ms sleeps after each refused connection gives about 20 s before
			// the test fails.
			for (int i = 0; i < 100; i++)
			{
				try
				{
					using (TcpClient client = new TcpClient())
					{
						client.Connect(IPAddress.Loopback, Port);
						return;
					}
				}
				catch (SocketException)
				{
					Thread.Sleep(200);
				}
			}
			Assert.Fail("slapd does not listen on port " + Port);
		}

		public void Dispose()
		{
			string pidFile = Path.Combine(dir, "slapd.pid");
			// With no pid file (for example, slapd never started), the folder is only deleted.
			if (File.Exists(pidFile))
			{
				// Trim drops the newline after the pid in the file.
				using (Process slapd = Process.GetProcessById(int.Parse(File.ReadAllText(pidFile).Trim())))
				{
					slapd.Kill();
					// Waiting for exit frees the database files before the folder is deleted.
					slapd.WaitForExit(10000);
				}
			}
			Directory.Delete(dir, true);
		}

		private static void Exec(string file, string args)
		{
			using (Process p = Process.Start(new ProcessStartInfo(file, args) { RedirectStandardError = true }))
			{
				// Reading stderr to the end before WaitForExit keeps a full pipe from blocking the
				// child; the text goes into the failure message.
				string err = p.StandardError.ReadToEnd();
				p.WaitForExit();
				Assert.True(p.ExitCode == 0, file + " failed: " + err);
			}
		}
	}
}
