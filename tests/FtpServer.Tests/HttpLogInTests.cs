using System;
using System.Linq;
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
	/// Log-ins that last across HTTP requests by the session cookie, on the server of
	/// <see cref="HttpServerTests"/> with its site in form log-in mode (not Basic).
	/// </summary>
	public class HttpLogInTests : IClassFixture<HttpLogInTests.Server>
	{
		private readonly Server server;

		public HttpLogInTests(Server server)
		{
			this.server = server;
		}

		/// <summary>A client of its own connections, keeping cookies in the given jar.</summary>
		private HttpClient Client(CookieContainer cookies)
		{
			HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = cookies ?? new CookieContainer() });
			client.BaseAddress = new Uri("http://127.0.0.1:" + server.HttpPort);
			client.Timeout = TimeSpan.FromSeconds(30);
			return client;
		}

		[Fact]
		public void LogInLastsByCookieAcrossConnectionsUntilLogout()
		{
			CookieContainer cookies = new CookieContainer();
			Uri site = new Uri("http://127.0.0.1:" + server.HttpPort + "/");
			using (HttpClient client = Client(cookies))
			{
				HttpResponseMessage refused = client.GetAsync("/files/hello.txt").Result;
				Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
				Assert.Empty(refused.Headers.WwwAuthenticate);

				HttpRequestMessage basic = new HttpRequestMessage(HttpMethod.Get, "/files/hello.txt");
				basic.Headers.Authorization = new AuthenticationHeaderValue("Basic",
					Convert.ToBase64String(Encoding.UTF8.GetBytes("alice:" + FtpTestServer.Password)));
				Assert.Equal(HttpStatusCode.OK, client.SendAsync(basic).Result.StatusCode);
			}
			string sessionCookie = cookies.GetCookieHeader(site);
			Assert.StartsWith("HttpSessionId=", sessionCookie);

			using (HttpClient client = Client(cookies))
			{
				HttpResponseMessage response = client.GetAsync("/files/hello.txt").Result;
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				Assert.Equal("hello over http", response.Content.ReadAsStringAsync().Result);
				client.GetAsync("/Logout").Wait();
			}
			Assert.Equal("", cookies.GetCookieHeader(site));

			using (HttpClient client = Client(null))
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, "/files/hello.txt");
				request.Headers.Add("Cookie", sessionCookie);
				Assert.Equal(HttpStatusCode.Unauthorized, client.SendAsync(request).Result.StatusCode);
			}
		}

		/// <summary>
		/// The server of <see cref="HttpServerTests"/> with its site in form log-in mode.
		/// </summary>
		public class Server : HttpServerTests.Server
		{
			public Server() : base(Configure)
			{
			}

			private static void Configure(ConfigDataSet ds)
			{
				ConfigDataSet.SiteRow site = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
				site.HTTPBasicAuth = false;
			}
		}
	}
}
