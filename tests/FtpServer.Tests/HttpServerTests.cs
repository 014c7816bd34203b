using System;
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
using EnterpriseDT.Net.FtpServer.SecurityServices;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// Files served over HTTP by a running server: the default site has HTTP on a free port
	/// and a file-server web app at /files bound to the home folder of user alice.
	/// </summary>
	public class HttpServerTests : IClassFixture<HttpServerTests.Server>
	{
		private readonly Server server;

		public HttpServerTests(Server server)
		{
			this.server = server;
		}

		private HttpClient Client(string user, string password)
		{
			HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
			client.BaseAddress = new Uri("http://127.0.0.1:" + server.HttpPort);
			client.Timeout = TimeSpan.FromSeconds(30);
			if (user != null)
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
					Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password)));
			return client;
		}

		[Fact]
		public void GetDownloadsFileOfWebAppFolder()
		{
			using (HttpClient client = Client("alice", Server.Password))
			{
				HttpResponseMessage response = client.GetAsync("/files/hello.txt").Result;
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				Assert.Equal("text/plain", response.Content.Headers.ContentType.MediaType);
				Assert.Equal("hello over http", response.Content.ReadAsStringAsync().Result);
			}
		}

		[Fact]
		public void GetWithoutValidCredentialsIsRefused()
		{
			// anonymous HTTP is off on a new site, so the web app asks for a log-in
			using (HttpClient client = Client(null, null))
			{
				HttpResponseMessage response = client.GetAsync("/files/hello.txt").Result;
				Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
				Assert.Equal("Basic", Assert.Single(response.Headers.WwwAuthenticate).Scheme);
			}
			using (HttpClient client = Client("alice", "wrong"))
				Assert.Equal(HttpStatusCode.Unauthorized, client.GetAsync("/files/hello.txt").Result.StatusCode);
			using (HttpClient client = Client("alice", Server.Password))
				Assert.Equal(HttpStatusCode.NotFound, client.GetAsync("/files/missing.txt").Result.StatusCode);
		}

		/// <summary>
		/// A server started with `run` on its own temp configuration (all sites on free ports,
		/// only HTTP of the default site enabled).
		/// </summary>
		public class Server : IDisposable
		{
			internal const string Password = "secret1";

			private readonly string dir = Path.Combine(Path.GetTempPath(), "httptest-" + Guid.NewGuid().ToString("N"));
			private readonly Process process;

			internal int HttpPort { get; private set; }

			public Server()
			{
				Directory.CreateDirectory(dir);
				string configPath = Path.Combine(dir, "config.db");
				ConfigCreator.Create(configPath);
				ConfigStore store = new ConfigStore(configPath);
				ConfigDataSet ds = store.ConfigData;
				foreach (ConfigDataSet.SiteRow site in ds.Site)
				{
					site.PortFTP = FreePort();
					site.PortFTPSImplicit = FreePort();
					site.PortSFTP = FreePort();
					site.PortHTTP = FreePort();
					site.PortHTTPS = FreePort();
					site.FTPEnabled = site.FTPSEnabled = site.FTPSImplicitEnabled = false;
					site.SFTPEnabled = site.HTTPSEnabled = false;
					site.HTTPEnabled = site.SiteID == SystemGuids.DefaultSite;
				}
				ConfigDataSet.SiteRow defaultSite = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
				HttpPort = defaultSite.PortHTTP;
				ConfigDataSet.NodeRow home = AddUser(ds, defaultSite, "alice");
				File.WriteAllText(Path.Combine(home.Configuration, "hello.txt"), "hello over http");
				AddFileServerWebApp(ds, defaultSite, home, "/files");
				store.Save(null, false);
				Devart.Data.SQLite.SQLiteConnection.ClearAllPools(true);

				var info = new ProcessStartInfo("dotnet")
				{
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					UseShellExecute = false
				};
				info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "FtpServer.dll"));
				info.ArgumentList.Add("run");
				info.ArgumentList.Add("--config-path");
				info.ArgumentList.Add(configPath);
				process = Process.Start(info);
				process.OutputDataReceived += (s, e) => { };
				process.ErrorDataReceived += (s, e) => { };
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();
				WaitForPort(HttpPort);
			}

			/// <summary>
			/// A user of the site with a home folder node (owner-only permissions) in the temp
			/// folder.
			/// </summary>
			private ConfigDataSet.NodeRow AddUser(ConfigDataSet ds, ConfigDataSet.SiteRow site, string name)
			{
				DateTime now = DateTime.Now;
				ConfigDataSet.UserRow user = ds.User.NewUserRow();
				user.UserID = Guid.NewGuid();
				user.UserName = user.FullName = name;
				user.PasswordHash = PasswordHelper.GetPasswordHash(user.UserID.ToString(), Password);
				user.AuthenticationTypeID = AuthenticationTypeID.DEFAULT.ID;
				user.AuthorizationTypeID = AuthorizationTypeID.DEFAULT.ID;
				user.Enabled = true;
				user.System = false;
				user.FTPEnabled = user.FTPSEnabled = user.SFTPEnabled = user.SCPEnabled = true;
				user.HTTPEnabled = user.HTTPSEnabled = true;
				user.SSHTerminalEnabled = user.SSHForwardingEnabled = false;
				user.JSSEnabled = user.SharingEnabled = false;
				user.FileEncryptionMode = (int)FileEncryptionMode.Inherit;
				user.HomeDirIsRoot = user.ReportDecryptedSize = user.TwoFactorAuthEnabled = false;
				user.LanguageID = "en";
				user.CreatedTime = user.ModifiedTime = now;
				ds.User.AddUserRow(user);

				string path = Path.Combine(dir, "home", name);
				Directory.CreateDirectory(path);
				ConfigDataSet.NodeRow node = ds.Node.NewNodeRow();
				node.NodeID = Guid.NewGuid();
				node.ParentNodeID = site.DefaultHomeDirID;
				node.NodeTypeID = SystemGuids.WindowsFolder;
				node.Name = name;
				node.Configuration = path;
				node.Hidden = node.ShowRecursiveListing = node.System = false;
				node.Permissions = "700";
				node.OwnerID = user.UserID;
				node.GroupID = SystemGuids.UsersGroup;
				node.CreatedTime = node.ModifiedTime = now;
				ds.Node.AddNodeRow(node);

				ConfigDataSet.SiteUserRow siteUser = ds.SiteUser.NewSiteUserRow();
				siteUser.SiteID = site.SiteID;
				siteUser.UserID = user.UserID;
				siteUser.NodeID = node.NodeID;
				siteUser.Enabled = true;
				siteUser.CreatedTime = siteUser.ModifiedTime = now;
				ds.SiteUser.AddSiteUserRow(siteUser);
				return node;
			}

			/// <summary>
			/// A file-server web app plug-in, a web app of it bound to the folder node and its
			/// path on the site.
			/// </summary>
			private static void AddFileServerWebApp(ConfigDataSet ds, ConfigDataSet.SiteRow site, ConfigDataSet.NodeRow folder, string path)
			{
				DateTime now = DateTime.Now;
				ConfigDataSet.PlugInRow plugIn = ds.PlugIn.NewPlugInRow();
				plugIn.PlugInID = Guid.NewGuid();
				plugIn.PlugInTypeID = SqliteConfigStore.WebAppPlugInType;
				plugIn.Name = "File Server";
				plugIn.ClassName = "EnterpriseDT.Net.FtpServer.Http.FileServerExtension";
				plugIn.System = false;
				plugIn.CreatedTime = plugIn.ModifiedTime = now;
				ds.PlugIn.AddPlugInRow(plugIn);

				ConfigDataSet.WebAppRow webApp = ds.WebApp.NewWebAppRow();
				webApp.WebAppID = Guid.NewGuid();
				webApp.PlugInID = plugIn.PlugInID;
				webApp.Name = "Files";
				webApp.NodeID = folder.NodeID;
				webApp.System = false;
				webApp.CreatedTime = webApp.ModifiedTime = now;
				ds.WebApp.AddWebAppRow(webApp);
				ds.SiteWebApp.AddSiteWebAppRow(site, webApp, path, true, now, now, null);
			}

			private static int FreePort()
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				return port;
			}

			private void WaitForPort(int port)
			{
				DateTime end = DateTime.Now.AddSeconds(60);
				while (DateTime.Now < end && !process.HasExited)
				{
					try
					{
						using (TcpClient client = new TcpClient())
						{
							client.Connect(IPAddress.Loopback, port);
							return;
						}
					}
					catch (SocketException)
					{
						Thread.Sleep(200);
					}
				}
				throw new InvalidOperationException("The server did not listen on port " + port);
			}

			public void Dispose()
			{
				if (!process.HasExited)
					process.Kill(true);
				process.WaitForExit(10000);
				process.Dispose();
				Devart.Data.SQLite.SQLiteConnection.ClearAllPools(true);
				if (Directory.Exists(dir))
					Directory.Delete(dir, true);
			}
		}
	}
}
