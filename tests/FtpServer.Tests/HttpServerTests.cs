using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// Files served over HTTP by a running server: the default site has HTTP on a free port,
	/// Basic log-in and a file-server web app at /files bound to the home folder of user alice.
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

				// a pair without a name in the Cookie header is passed over, not the request
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, "/files/hello.txt");
				request.Headers.TryAddWithoutValidation("Cookie", "a=1; =c");
				Assert.Equal("hello over http", client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);

				// a file changed since the If-Modified-Since time comes whole; one not changed since, as 304
				request = new HttpRequestMessage(HttpMethod.Get, "/files/hello.txt");
				request.Headers.IfModifiedSince = DateTimeOffset.UtcNow.AddDays(-1);
				Assert.Equal("hello over http", client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
				request = new HttpRequestMessage(HttpMethod.Get, "/files/hello.txt");
				request.Headers.IfModifiedSince = DateTimeOffset.UtcNow.AddDays(1);
				Assert.Equal(HttpStatusCode.NotModified, client.SendAsync(request).Result.StatusCode);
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

		[Fact]
		public void HeadAnswersWithHeadersAlone()
		{
			// the next answer on the same connection must follow the headers directly
			using (System.Net.Sockets.TcpClient tcp = new System.Net.Sockets.TcpClient("127.0.0.1", server.HttpPort))
			{
				string headers = "HTTP/1.1\r\nHost: x\r\nAuthorization: Basic " +
					Convert.ToBase64String(Encoding.UTF8.GetBytes("alice:" + Server.Password)) + "\r\n";
				byte[] requests = Encoding.ASCII.GetBytes("HEAD /files/missing.txt " + headers + "\r\n" +
					"HEAD /files/ " + headers + "\r\n" + "GET /nowhere " + headers + "Connection: close\r\n\r\n");
				tcp.GetStream().Write(requests, 0, requests.Length);
				string answers = new StreamReader(tcp.GetStream(), Encoding.ASCII).ReadToEnd();
				string[] parts = answers.Split("\r\n\r\n");
				Assert.StartsWith("HTTP/1.1 404", parts[0]);
				Assert.StartsWith("HTTP/1.1 200", parts[1]);
				Assert.StartsWith("HTTP/1.1 404", parts[2]);
			}
		}

		/// <summary>
		/// The FTP test server with HTTP on the default site and a file-server web app at /files
		/// bound to alice's home folder, which holds hello.txt.
		/// </summary>
		public class Server : FtpTestServer
		{
			internal int HttpPort { get; private set; }

			public Server() : this(null)
			{
			}

			/// <summary>The server with more configuration done after its own.</summary>
			protected Server(Action<ConfigDataSet> configure) : base(true, ds => { Configure(ds); configure?.Invoke(ds); })
			{
				HttpPort = ReadHttpPort(ConfigPath, SystemGuids.DefaultSite);
				WaitForPort(HttpPort);
			}

			/// <summary>The HTTP port of the site in the configuration.</summary>
			internal static int ReadHttpPort(string configPath, Guid siteID)
			{
				int port;
				using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + configPath))
				{
					connection.Open();
					using (var select = new System.Data.SQLite.SQLiteCommand("SELECT PortHTTP FROM Site WHERE SiteID=@id", connection))
					{
						select.Parameters.AddWithValue("@id", siteID);
						port = Convert.ToInt32(select.ExecuteScalar());
					}
				}
				System.Data.SQLite.SQLiteConnection.ClearAllPools();
				return port;
			}

			private static void Configure(ConfigDataSet ds)
			{
				ConfigDataSet.SiteRow site = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
				site.HTTPEnabled = true;
				site.HTTPBasicAuth = true;
				ConfigDataSet.NodeRow home = null;
				foreach (ConfigDataSet.NodeRow node in ds.Node)
					if (node.Name == "alice" && !node.IsParentNodeIDNull() && node.ParentNodeID == site.DefaultHomeDirID)
						home = node;
				File.WriteAllText(Path.Combine(home.Configuration, "hello.txt"), "hello over http");
				AddFileServerWebApp(ds, site, home, "/files");
			}

			/// <summary>
			/// A file-server web app plug-in (or one of the given class), a web app of it bound to
			/// the folder node (if any) and its path on the site.
			/// </summary>
			internal static void AddFileServerWebApp(ConfigDataSet ds, ConfigDataSet.SiteRow site, ConfigDataSet.NodeRow folder, string path,
				string className = "EnterpriseDT.Net.FtpServer.Http.FileServerExtension")
			{
				ConfigDataSet.PlugInRow plugIn = AddPlugIn(ds, SqliteConfigStore.WebAppPlugInType,
					className.Substring(className.LastIndexOf('.') + 1), className, null);
				AddWebApp(ds, site, plugIn, folder, path, Guid.NewGuid());
			}

			/// <summary>A plug-in row of the class, with the configuration (or none).</summary>
			internal static ConfigDataSet.PlugInRow AddPlugIn(ConfigDataSet ds, int type, string name, string className, string configuration)
			{
				DateTime now = DateTime.Now;
				ConfigDataSet.PlugInRow plugIn = ds.PlugIn.NewPlugInRow();
				plugIn.PlugInID = Guid.NewGuid();
				plugIn.PlugInTypeID = type;
				plugIn.Name = name;
				plugIn.ClassName = className;
				if (configuration != null)
					plugIn.Configuration = configuration;
				plugIn.System = false;
				plugIn.CreatedTime = plugIn.ModifiedTime = now;
				ds.PlugIn.AddPlugInRow(plugIn);
				return plugIn;
			}

			/// <summary>
			/// A web app of the plug-in, bound to the folder node (or none), at its path on the
			/// site.
			/// </summary>
			internal static void AddWebApp(ConfigDataSet ds, ConfigDataSet.SiteRow site, ConfigDataSet.PlugInRow plugIn,
				ConfigDataSet.NodeRow folder, string path, Guid webAppID)
			{
				DateTime now = DateTime.Now;
				ConfigDataSet.WebAppRow webApp = ds.WebApp.NewWebAppRow();
				webApp.WebAppID = webAppID;
				webApp.PlugInID = plugIn.PlugInID;
				webApp.Name = plugIn.Name + " " + path;
				if (folder != null)
					webApp.NodeID = folder.NodeID;
				webApp.System = false;
				webApp.CreatedTime = webApp.ModifiedTime = now;
				ds.WebApp.AddWebAppRow(webApp);
				ds.SiteWebApp.AddSiteWebAppRow(site, webApp, path, true, now, now, null);
			}
		}
	}
}
