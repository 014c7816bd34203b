/*
 * Runs the web apps of one shared running server over HTTP. The nested Server is an xUnit class
 * fixture built once for the class. It starts the base FTP test server with a configuration
 * callback that enables HTTP on the default and admin sites and adds folder nodes, plug-ins, web
 * apps and two authenticators. It also starts a local LDAP server on a free port. Each test makes
 * its own HTTP client per user with Basic credentials, sometimes alongside an FTP connection, and
 * checks both responses and effects on disk. Files and configuration changes stay on the shared
 * server from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Extensions.LDAP;
using EnterpriseDT.Net.FtpServer.SecurityServices;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The web apps of a running server over HTTP: custom commands at /api, shares (share API
	/// through /api, links at /share), a scripted folder at /scripted, the elFinder file manager
	/// at /fm, the admin API at /adminapi of the admin site, and users logged in through a
	/// script authenticator and an LDAP authenticator (a local slapd).
	/// </summary>
	public class WebAppTests : IClassFixture<WebAppTests.Server>
	{
		/// <summary>
		/// One instance for every test of the class, so files written and settings changed by a
		/// test remain for later ones.
		/// </summary>
		private readonly Server server;

		public WebAppTests(Server server)
		{
			this.server = server;
		}

		private HttpClient Client(string user, string password, int port = 0)
		{
			// one connection: the user session (and its sync token) lives as long as it
			HttpClient client = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = false, MaxConnectionsPerServer = 1 });
			// Port 0 means the default site's HTTP port; admin API tests pass the admin site's
			// port.
			client.BaseAddress = new Uri("http://127.0.0.1:" + (port == 0 ? server.HttpPort : port));
			client.Timeout = TimeSpan.FromSeconds(30);
			// A null user sends no Authorization header, giving an anonymous client.
			if (user != null)
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
					Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password)));
			return client;
		}

		private static JsonElement Json(HttpResponseMessage response)
		{
			// Does not look at the status; Get checks it first, and the upload in the file manager
			// test parses its reply directly.
			return JsonDocument.Parse(response.Content.ReadAsStringAsync().Result).RootElement;
		}

		private static JsonElement Get(HttpClient client, string url)
		{
			// Demands 200 before parsing, so an error status fails here rather than as a JSON
			// parse error.
			HttpResponseMessage response = client.GetAsync(url).Result;
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			return Json(response);
		}

		[Fact]
		public void CustomCommandXcrcGivesTheCrcOfSiteXcrc()
		{
			File.WriteAllText(Path.Combine(server.Home("alice"), "crc.txt"), "check me");
			string siteXcrc;
			using (FtpTestClient ftp = server.Connect())
			{
				ftp.LogIn("alice", Server.Password);
				// The FTP reply is "200 " followed by the checksum; the HTTP custom command gives
				// only the number, so the assertion prefixes it.
				siteXcrc = ftp.Send("SITE XCRC crc.txt");
			}
			using (HttpClient client = Client("alice", Server.Password))
			{
				JsonElement crc = Get(client, "/api?method=XCRC&path=crc.txt");
				Assert.Equal("200 " + crc.GetInt64(), siteXcrc);
			}
		}

		[Fact]
		public void ElFinderManagesTheHomeFolderOfALoggedInUser()
		{
			using (HttpClient client = Client("alice", Server.Password))
			{
				// the sync token of the session, as a page of the file manager hands it to its script
				string token = client.GetStringAsync("/fm/token.jss").Result;
				// Every connector call carries the token in the query; the last request of the
				// block shows a wrong token is refused even with valid Basic credentials.
				string connector = "/fm/elfinder?syncToken=" + token + "&cmd=";

				// The "open" command with init returns the working folder; its hash names the home
				// folder in later commands.
				string root = Get(client, connector + "open&init=1").GetProperty("cwd").GetProperty("hash").GetString();
				Get(client, connector + "mkdir&name=docs&target=" + root);
				Assert.True(Directory.Exists(Path.Combine(server.Home("alice"), "docs")));

				byte[] bytes = Encoding.UTF8.GetBytes("uploaded through elFinder");
				// Uploads go as a multipart POST, so the command, target and token are form fields
				// instead of query parameters.
				MultipartFormDataContent form = new MultipartFormDataContent();
				form.Add(new StringContent("upload"), "cmd");
				form.Add(new StringContent(root), "target");
				form.Add(new StringContent(token), "syncToken");
				form.Add(new ByteArrayContent(bytes), "upload[]", "up.txt");
				HttpResponseMessage uploaded = client.PostAsync("/fm/elfinder", form).Result;
				string file = Json(uploaded).GetProperty("added")[0].GetProperty("hash").GetString();
				Assert.Contains("up.txt", Get(client, connector + "ls&target=" + root).GetProperty("list").ToString());

				// A rename returns the renamed file under "added" with a new hash, which the
				// download and delete then use.
				string renamed = Get(client, connector + "rename&name=moved.txt&target=" + file)
					.GetProperty("added")[0].GetProperty("hash").GetString();
				Assert.Equal(bytes, client.GetByteArrayAsync(connector + "file&download=1&target=" + renamed).Result);
				Get(client, connector + "rm&targets[]=" + renamed);
				Assert.False(File.Exists(Path.Combine(server.Home("alice"), "moved.txt")));

				// Valid credentials but the wrong token gives 401, so the token is checked on its
				// own.
				Assert.Equal(HttpStatusCode.Unauthorized, client.GetAsync("/fm/elfinder?syncToken=wrong&cmd=open&init=1").Result.StatusCode);
			}
			using (HttpClient client = Client(null, null))
				Assert.Equal(HttpStatusCode.Unauthorized, client.GetAsync("/fm/elfinder?cmd=open&init=1").Result.StatusCode);
		}

		[Fact]
		public void SharedFileIsFetchedByItsLinkWithoutLogIn()
		{
			using (HttpClient client = Client("alice", Server.Password))
			{
				// the user's share folder is made when a first file is shared; the file is stored there
				string link = Get(client, "/api?method=ShareFile&path=report.bin").GetProperty("Result").GetString();
				// Under the share root there is one folder per site id and, inside it, the share
				// folders; Single throws unless exactly one exists.
				string folder = Directory.GetDirectories(Path.Combine(server.ShareRoot, SystemGuids.DefaultSite.ToString())).Single();
				// 3000 bytes whose values wrap through 0 to 255 and start again, written after the
				// share is made: the share exists before its file.
				byte[] bytes = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
				File.WriteAllBytes(Path.Combine(folder, "report.bin"), bytes);

				// The listing finds the share by the "report*" pattern and reports the file's size
				// on disk, 3000.
				JsonElement share = Get(client, "/api?method=ListShares&pattern=report*").GetProperty("Result")[0];
				Assert.Equal(link, share.GetProperty("sharePath").GetString());
				Assert.Equal(3000, share.GetProperty("actualFileSize").GetInt64());

				// The share code is the last path segment of the link.
				string code = link.Substring(link.LastIndexOf('/') + 1);
				using (HttpClient anonymous = Client(null, null))
				{
					Assert.Equal(bytes, anonymous.GetByteArrayAsync("/share/" + code).Result);
					// A code that no share was given answers 404.
					Assert.Equal(HttpStatusCode.NotFound, anonymous.GetAsync("/share/AAAAAAAAAAA").Result.StatusCode);
				}

				// a file of a known type (text/plain), named by its link and name, comes whole too
				link = Get(client, "/api?method=ShareFile&path=notes.txt").GetProperty("Result").GetString();
				File.WriteAllText(Path.Combine(folder, "notes.txt"), "shared notes");
				using (HttpClient anonymous = Client(null, null))
					Assert.Equal("shared notes", anonymous.GetStringAsync(link.Substring(link.IndexOf("/share/")) + "/notes.txt").Result);

				// a share password is stored salted: the same password gives two hashes
				Get(client, "/api?method=ShareFile&path=a.txt&password=pw&size=0");
				Get(client, "/api?method=ShareFile&path=b.txt&password=pw&size=0");
				string index = File.ReadAllText(Path.Combine(folder, "index.json"));
				// Picks out every "passwordHash" value in the share folder's index file: exactly
				// two entries, and they must differ although both passwords are the same.
				string[] hashes = System.Text.RegularExpressions.Regex.Matches(index, "\"passwordHash\":\\s*\"([^\"]+)\"").Select(m => m.Groups[1].Value).ToArray();
				Assert.Equal(2, hashes.Length);
				Assert.NotEqual(hashes[0], hashes[1]);
			}
		}

		[Fact]
		public void ScriptPageForwardsToTheIndexOfAFolder()
		{
			// the page forwards to a file that isn't there; the index of its folder answers
			using (HttpClient client = Client("alice", Server.Password))
				Assert.Equal("sub index", client.GetStringAsync("/fm/forward.jss").Result);
		}

		[Fact]
		public void ShareApiRefusesUsersWithoutSharing()
		{
			using (HttpClient client = Client("dave", Server.Password))
			{
				// Configure gives sharing only to one user row, not to this user, so the share API
				// answers with an error object instead of a result.
				JsonElement error = Get(client, "/api?method=ShareFile&path=x.txt").GetProperty("Error");
				Assert.Equal(103, error.GetProperty("code").GetInt32());
			}
		}

		[Fact]
		public void ScriptedFolderListsAndServesScriptAndDiskFiles()
		{
			using (HttpClient client = Client("alice", Server.Password))
			{
				// The listing joins the script's own note.txt entry with the disk entries of
				// base.getFileInfos, among them disk.txt written by the fixture's constructor.
				string listing = client.GetStringAsync("/scripted/").Result;
				Assert.Contains("note.txt", listing);
				Assert.Contains("disk.txt", listing);
				// The script's read gives "from " plus the session's user name for any path
				// containing note.txt.
				Assert.Equal("from alice", client.GetStringAsync("/scripted/note.txt").Result);

				// a file of the folder on disk comes whole, with its length
				HttpResponseMessage disk = client.GetAsync("/scripted/disk.txt").Result;
				Assert.Equal(server.DiskText.Length, disk.Content.Headers.ContentLength);
				Assert.Equal(server.DiskText, disk.Content.ReadAsStringAsync().Result);
			}
		}

		[Fact]
		public void AdminApiReadsAndSetsTheConfiguration()
		{
			using (HttpClient client = Client("admin", Server.Password, server.AdminHttpPort))
			{
				JsonElement sites = Get(client, "/adminapi/sites");
				Assert.Contains("Default Site", sites.EnumerateArray().Select(s => s.GetString()));
				Assert.Contains("alice", Get(client, "/adminapi/users").EnumerateArray().Select(u => u.GetString()));
				Assert.Equal("alice", Get(client, "/adminapi/users/alice").GetProperty("userName").GetString());

				// A JSON object of site properties to set; an unknown property name gives 400, as
				// the next request shows.
				HttpResponseMessage set = client.PostAsync("/adminapi/sites/Default%20Site",
					new StringContent("{\"welcomeMessage\":\"Set by the API\"}", Encoding.UTF8, "application/json")).Result;
				Assert.Equal(HttpStatusCode.OK, set.StatusCode);
				Assert.Equal("Set by the API", Get(client, "/adminapi/sites/Default%20Site").GetProperty("welcomeMessage").GetString());
				Assert.Equal(HttpStatusCode.BadRequest, client.PostAsync("/adminapi/sites/Default%20Site",
					new StringContent("{\"noSuchProperty\":1}", Encoding.UTF8, "application/json")).Result.StatusCode);
			}
			// saved in the configuration
			using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + server.ConfigPath))
			{
				connection.Open();
				using (var select = new System.Data.SQLite.SQLiteCommand("SELECT WelcomeMessage FROM Site WHERE SiteID=@id", connection))
				{
					select.Parameters.AddWithValue("@id", SystemGuids.DefaultSite);
					Assert.Equal("Set by the API", select.ExecuteScalar());
				}
			}
			// Clears the pools so this connection does not keep the configuration file open.
			System.Data.SQLite.SQLiteConnection.ClearAllPools();
		}

		[Fact]
		public void AdminApiRefusesNonAdminsAndWrongPasswords()
		{
			// alice is a user of the admin site, but not an administrator
			using (HttpClient client = Client("alice", Server.Password, server.AdminHttpPort))
				Assert.Equal(HttpStatusCode.Forbidden, client.GetAsync("/adminapi/sites").Result.StatusCode);
			// A wrong password gives 401, unlike the 403 above for a correct log-in without admin
			// rights.
			using (HttpClient client = Client("admin", "wrong", server.AdminHttpPort))
				Assert.Equal(HttpStatusCode.Unauthorized, client.GetAsync("/adminapi/sites").Result.StatusCode);
			using (HttpClient client = Client(null, null, server.AdminHttpPort))
				Assert.Equal(HttpStatusCode.Unauthorized, client.GetAsync("/adminapi/sites").Result.StatusCode);
		}

		[Fact]
		public void AuthenticatorUsersLogInOverHttpAsOverFtp()
		{
			// The script authenticator accepts names beginning with "js" whose password is "open-"
			// followed by the name.
			using (FtpTestClient ftp = server.Connect())
				Assert.StartsWith("230", ftp.LogIn("jsjoe", "open-jsjoe"));
			// One user through the script authenticator, one through LDAP; both reach the scripted
			// folder over HTTP.
			foreach (var login in new[] { ("jsjoe", "open-jsjoe"), ("lucy", "lucypw") })
			{
				using (HttpClient client = Client(login.Item1, login.Item2))
					Assert.Contains("note.txt", client.GetStringAsync("/scripted/").Result);
			}
			// A wrong password fails for both, and "other" fails the script's name check although
			// its password follows the "open-" rule.
			foreach (var login in new[] { ("jsjoe", "wrong"), ("lucy", "wrong"), ("other", "open-other") })
			{
				using (HttpClient client = Client(login.Item1, login.Item2))
					Assert.Equal(HttpStatusCode.Unauthorized, client.GetAsync("/scripted/").Result.StatusCode);
			}
		}

		/// <summary>
		/// The FTP test server with HTTP on the default site and the admin site, the web apps
		/// and authenticators of these tests, and a slapd with the user lucy.
		/// </summary>
		public class Server : FtpTestServer, IDisposable
		{
			/// <summary>
			/// getFileInfos puts one entry, note.txt of length 10, in front of the disk listing;
			/// read answers text only for paths containing note.txt and null for all others.
			/// </summary>
			internal const string Script =
				"function getFileInfos(path, pattern, session, node) {" +
				"  return [{ name: 'note.txt', length: 10 }].concat(base.getFileInfos()); }" +
				"function read(path, session, node) {" +
				"  return path.indexOf('note.txt') >= 0 ? { text: 'from ' + session.userName } : null; }";

			/// <summary>
			/// For example "jsjoe" passes the name check and logs in with "open-jsjoe".
			/// </summary>
			internal const string AuthenticatorScript =
				"function checkUserName(userName, vars) { return userName.indexOf('js') == 0; }" +
				"function authenticate(userName, password, vars) { return password == 'open-' + userName; }";

			/// <summary>
			/// Started in the constructor after the base server, stopped in Dispose after it.
			/// </summary>
			private readonly Slapd slapd;

			internal int HttpPort { get; private set; }
			internal int AdminHttpPort { get; private set; }
			internal string DiskText { get { return string.Join("\n", Enumerable.Range(0, 500).Select(i => "line " + i)); } }

			/// <summary>The disk folder of the share folders.</summary>
			internal string ShareRoot
			{
				// Must name the same folder that Configure uses as its share root, beside the
				// configuration file.
				get { return Path.Combine(Path.GetDirectoryName(ConfigPath), "share"); }
			}

			/// <summary>
			/// Chains to the private constructor so one free port reaches both the configuration
			/// callback and the LDAP server.
			/// </summary>
			public Server() : this(FreePort())
			{
			}

			/// <summary>
			/// The callback captures the port and runs inside the base constructor, before the LDAP
			/// server is started here.
			/// </summary>
			private Server(int ldapPort) : base(true, ds => Configure(ds, ldapPort))
			{
				slapd = new Slapd(ldapPort);
				// The "scripted" disk folder was made by AddNode during Configure.
				File.WriteAllText(Path.Combine(Path.GetDirectoryName(ConfigPath), "scripted", "disk.txt"), DiskText);
				// The ports are read back from the written configuration rather than chosen here.
				HttpPort = HttpServerTests.Server.ReadHttpPort(ConfigPath, SystemGuids.DefaultSite);
				AdminHttpPort = HttpServerTests.Server.ReadHttpPort(ConfigPath, SystemGuids.AdminSite);
				// Waits until both sites listen, so no test starts before HTTP is up.
				WaitForPort(HttpPort);
				WaitForPort(AdminHttpPort);
			}

			/// <summary>
			/// Hides the base Dispose; because the class lists IDisposable again, disposing the
			/// fixture through the interface calls this method, which stops the server and then the
			/// LDAP server.
			/// </summary>
			public new void Dispose()
			{
				base.Dispose();
				slapd.Dispose();
			}

			private static void Configure(ConfigDataSet ds, int ldapPort)
			{
				ConfigDataSet.SiteRow site = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
				ConfigDataSet.SiteRow adminSite = ds.Site.FindBySiteID(SystemGuids.AdminSite);
				site.HTTPEnabled = adminSite.HTTPEnabled = true;
				site.SharingEnabled = true;
				ConfigDataSet.UserRow alice = ds.User["alice"];
				alice.SharingEnabled = true;
				// Two levels above the disk path of the "alice" node, for example "/t/users/alice"
				// gives "/t"; all folders added below go there.
				string dir = Path.GetDirectoryName(Path.GetDirectoryName(ds.Node.Cast<ConfigDataSet.NodeRow>().Single(n => n.Name == "alice").Configuration));
				ConfigDataSet.NodeRow webFolder = AddNode(ds, Guid.NewGuid(), SystemGuids.WindowsFolder, "fm", Path.Combine(dir, "fm"), alice.UserID);
				// Writes the session's sync token as the page text; the file manager test fetches
				// it this way.
				File.WriteAllText(Path.Combine(webFolder.Configuration, "token.jss"), "response.SetResponseText(session.tags.syncToken);");
				File.WriteAllText(Path.Combine(webFolder.Configuration, "forward.jss"), "response.NextScriptPath = 'sub/missing.jss';");
				Directory.CreateDirectory(Path.Combine(webFolder.Configuration, "sub"));
				File.WriteAllText(Path.Combine(webFolder.Configuration, "sub", "index.jss"), "response.SetResponseText('sub index');");

				// custom commands (the share API among them) and the file manager
				AddPlugIn(ds, SqliteConfigStore.CustomCommandPlugInType, "Share API", "EnterpriseDT.Net.FtpServer.Extensions.Share.ShareAPI", null);
				// No folder: custom commands, the share API among them, are called at /api.
				AddWebApp(ds, site, SqliteConfigStore.WebAppPlugInType, "EnterpriseDT.Net.FtpServer.Http.WebApps.CustomCommandWebApp", null, "/api", Guid.NewGuid());
				AddWebApp(ds, site, SqliteConfigStore.WebAppPlugInType, "EnterpriseDT.Net.FtpServer.Extensions.ElFinder.ElFinderWebApp", webFolder, "/fm", Guid.NewGuid());

				// share folders: the users' share folders and the links' folder on one disk folder
				string shareRoot = Path.Combine(dir, "share");
				// The share sites folder and the shared files folder both map to the same disk
				// folder and use fixed system ids.
				AddNode(ds, SystemGuids.ShareSitesFolder, SystemGuids.WindowsFolder, "ShareSites", shareRoot, SystemGuids.AdminUser);
				ConfigDataSet.PlugInRow shareAdapter = AddPlugIn(ds, SqliteConfigStore.FileSystemPlugInType, "Share Folder",
					"EnterpriseDT.Net.FtpServer.Extensions.Share.ShareFolderAdapter", null);
				// A node type bound to the share adapter plug-in, used by the shared files node
				// below.
				ConfigDataSet.NodeTypeRow shareType = ds.NodeType.AddNodeTypeRow(Guid.NewGuid(), shareAdapter, "Share Folder", true, false, true, DateTime.Now, DateTime.Now, null);
				ConfigDataSet.NodeRow shareFolder = AddNode(ds, SystemGuids.ShareFolder, shareType.NodeTypeID, "SharedFiles", shareRoot, SystemGuids.AdminUser);
				AddWebApp(ds, site, SqliteConfigStore.WebAppPlugInType, "EnterpriseDT.Net.FtpServer.Extensions.Share.ShareWebApp", shareFolder, "/share", SystemGuids.ShareWebApp);

				// a scripted folder over a disk folder
				ConfigDataSet.PlugInRow scriptAdapter = AddPlugIn(ds, SqliteConfigStore.FileSystemPlugInType, "Scripted Folder",
					"EnterpriseDT.Net.FtpServer.Extensions.Javascript.FileSystemScript", Script);
				ConfigDataSet.NodeTypeRow scriptType = ds.NodeType.AddNodeTypeRow(Guid.NewGuid(), scriptAdapter, "Scripted Folder", true, false, true, DateTime.Now, DateTime.Now, null);
				ConfigDataSet.NodeRow scripted = AddNode(ds, Guid.NewGuid(), scriptType.NodeTypeID, "scripted", Path.Combine(dir, "scripted"), alice.UserID);
				// Serves the scripted node over HTTP, so the script's listing and reads answer
				// /scripted requests.
				AddWebApp(ds, site, SqliteConfigStore.WebAppPlugInType, "EnterpriseDT.Net.FtpServer.Http.FileServerExtension", scripted, "/scripted", Guid.NewGuid());

				// the admin API on the admin site: admin is an administrator, alice a user of the site
				ConfigDataSet.UserRow admin = ds.User.FindByUserID(SystemGuids.AdminUser);
				// Gives the admin user the shared test password, hashed with the user id as the
				// first argument.
				admin.PasswordHash = PasswordHelper.GetPasswordHash(admin.UserID.ToString(), Password);
				// The admin API plug-in already exists in the configuration and is looked up, not
				// added.
				HttpServerTests.Server.AddWebApp(ds, adminSite, ds.PlugIn.FindByPlugInID(SystemGuids.AdminAPI), null, "/adminapi", Guid.NewGuid());
				// Makes the user a member of the admin site without admin rights, which the 403
				// test relies on.
				ConfigDataSet.SiteUserRow aliceOnAdminSite = ds.SiteUser.NewSiteUserRow();
				aliceOnAdminSite.SiteID = adminSite.SiteID;
				aliceOnAdminSite.UserID = alice.UserID;
				aliceOnAdminSite.Enabled = true;
				aliceOnAdminSite.CreatedTime = aliceOnAdminSite.ModifiedTime = DateTime.Now;
				ds.SiteUser.AddSiteUserRow(aliceOnAdminSite);

				// users the script and LDAP authenticators accept log in as alice
				ConfigDataSet.PlugInRow script = AddPlugIn(ds, SqliteConfigStore.AuthenticationPlugInType, "Script Authenticator",
					"EnterpriseDT.Net.FtpServer.Extensions.Javascript.AuthenticatorScript", AuthenticatorScript);
				// Users this authenticator accepts are logged in on the default site as the
				// "alice" user row.
				ds.Authenticator.AddAuthenticatorRow(script, site, alice, true, null, DateTime.Now, DateTime.Now, null);
				ConfigDataSet.PlugInRow ldap = AddPlugIn(ds, SqliteConfigStore.AuthenticationPlugInType, "LDAP Authenticator",
					"EnterpriseDT.Net.FtpServer.Extensions.LDAP.LDAPAuthenticator", null);
				// The query's %UserName% stands for the name given at log-in, within the same base
				// as the bind account.
				LDAPAuthConfig ldapConfig = new LDAPAuthConfig
				{
					Server = "127.0.0.1",
					Port = ldapPort,
					SSL = false,
					UserName = "cn=admin,dc=example,dc=com",
					Password = "adminpw",
					Query = "uid=%UserName%,dc=example,dc=com"
				};
				// Stored serialized in the authenticator row, mapped to the same user row as the
				// script authenticator.
				ds.Authenticator.AddAuthenticatorRow(ldap, site, alice, true, ldapConfig.Serialize(), DateTime.Now, DateTime.Now, null);
			}

			private static ConfigDataSet.PlugInRow AddPlugIn(ConfigDataSet ds, int type, string name, string className, string configuration)
			{
				return HttpServerTests.Server.AddPlugIn(ds, type, name, className, configuration);
			}

			private static void AddWebApp(ConfigDataSet ds, ConfigDataSet.SiteRow site, int type, string className,
				ConfigDataSet.NodeRow folder, string path, Guid webAppID)
			{
				// The plug-in is named after the class name's last segment, e.g.
				// "...ElFinder.ElFinderWebApp" gives "ElFinderWebApp".
				HttpServerTests.Server.AddWebApp(ds, site, AddPlugIn(ds, type, className.Substring(className.LastIndexOf('.') + 1), className, null),
					folder, path, webAppID);
			}

			/// <summary>
			/// A top-level folder node on the disk folder (made here), owned by the user, in the
			/// users group, rwxr-xr-x.
			/// </summary>
			private static ConfigDataSet.NodeRow AddNode(ConfigDataSet ds, Guid id, Guid type, string name, string diskFolder, Guid owner)
			{
				// The disk folder is made before the node row so the adapter finds it when the
				// server starts.
				Directory.CreateDirectory(diskFolder);
				DateTime now = DateTime.Now;
				ConfigDataSet.NodeRow node = ds.Node.NewNodeRow();
				node.NodeID = id;
				node.NodeTypeID = type;
				node.Name = name;
				node.Configuration = diskFolder;
				node.Hidden = node.ShowRecursiveListing = node.System = false;
				node.Permissions = "rwxr-xr-x";
				node.OwnerID = owner;
				node.GroupID = SystemGuids.UsersGroup;
				node.CreatedTime = node.ModifiedTime = now;
				ds.Node.AddNodeRow(node);
				return node;
			}
		}
	}
}
