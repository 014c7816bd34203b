/*
 * Tests form log-in and SAML sign-on over HTTP against one server fixture shared by the whole
 * class. The nested Server builds on the HttpServerTests fixture: it turns off Basic log-in on the
 * default site, adds a SAML web app at /Saml and enables the SAML authenticator with an identity
 * provider made from a certificate generated in the test. Every test builds new HttpClient
 * instances through Client, so a log-in survives from one client to the next only through the
 * CookieContainer passed in. SignOn drives a sign-on: it takes the request ID from the
 * /Saml/Authenticate redirect, has IdentityProvider build a signed response to it and posts that
 * to /Saml/Login.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Extensions.Saml;
using SamlIdp;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// Log-ins that last across HTTP requests by the session cookie, and SAML single sign-on
	/// with the stand-in identity provider (stubs/SamlIdp), on the server of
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
			// Redirects are not followed, so tests can check the 302 Found and its Location
			// themselves. A null jar gives this client a private empty one, so no earlier cookie
			// reaches the server.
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
				// With HTTPBasicAuth off, a request without a session is refused with 401 but no
				// WWW-Authenticate challenge.
				HttpResponseMessage refused = client.GetAsync("/files/hello.txt").Result;
				Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
				Assert.Empty(refused.Headers.WwwAuthenticate);

				Assert.Contains("<form", client.GetAsync("/Login/").Result.Content.ReadAsStringAsync().Result);
				// what the log-in page sends
				Assert.Equal(HttpStatusCode.Unauthorized, LogInPage(client, "wrong").StatusCode);
				// A failed log-in must leave the jar empty: no session cookie for wrong
				// credentials.
				Assert.Equal("", cookies.GetCookieHeader(site));
				Assert.Equal(HttpStatusCode.OK, LogInPage(client, FtpTestServer.Password).StatusCode);
			}
			// The cookie is read after the first client is disposed, so the next client proves the
			// log-in lasts by cookie rather than by connection.
			string sessionCookie = cookies.GetCookieHeader(site);
			Assert.StartsWith("HttpSessionId=", sessionCookie);

			using (HttpClient client = Client(cookies))
			{
				HttpResponseMessage response = client.GetAsync("/files/hello.txt").Result;
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				Assert.Equal("hello over http", response.Content.ReadAsStringAsync().Result);
				Assert.Equal(HttpStatusCode.OK, client.GetAsync("/Logout/").Result.StatusCode);
			}
			// Logout removes the cookie from the jar.
			Assert.Equal("", cookies.GetCookieHeader(site));

			// Replaying the saved cookie by hand on a client without the jar shows that logout
			// also ended the session on the server, not only in the jar.
			using (HttpClient client = Client(null))
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, "/files/hello.txt");
				request.Headers.Add("Cookie", sessionCookie);
				Assert.Equal(HttpStatusCode.Unauthorized, client.SendAsync(request).Result.StatusCode);
			}
		}

		/// <summary>The log-in page's request: alice's name and the password as Basic credentials.</summary>
		private static HttpResponseMessage LogInPage(HttpClient client, string password)
		{
			// GET /Login/ with a Basic Authorization header, the same request the log-in form's
			// page makes.
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, "/Login/");
			request.Headers.Authorization = new AuthenticationHeaderValue("Basic",
				Convert.ToBase64String(Encoding.UTF8.GetBytes("alice:" + password)));
			return client.SendAsync(request).Result;
		}

		[Fact]
		public void SamlAuthenticateRedirectsToIdentityProvider()
		{
			using (HttpClient client = Client(null))
			{
				HttpResponseMessage response = client.GetAsync("/Saml/Authenticate").Result;
				Assert.Equal(HttpStatusCode.Found, response.StatusCode);
				string location = response.Headers.Location.OriginalString;
				// A redirect-binding request: the SAMLRequest query plus a Signature parameter,
				// aimed at the identity provider's sign-on URL.
				Assert.StartsWith(Server.IdpSignOnUrl + "?SAMLRequest=", location);
				Assert.Contains("&Signature=", location);
				Assert.StartsWith("_", IdentityProvider.GetRequestId(location));
			}
		}

		[Fact]
		public void SamlLoginGivesSessionCookieOfTheUser()
		{
			CookieContainer cookies = new CookieContainer();
			using (HttpClient client = Client(cookies))
			{
				// A valid sign-on: audience is the site, expiry an hour ahead, response unaltered;
				// the server answers with a redirect to /Login.
				HttpResponseMessage response = SignOn(client, server.SiteUrl, DateTime.UtcNow.AddHours(1), false);
				Assert.Equal(HttpStatusCode.Found, response.StatusCode);
				Assert.Equal("/Login", response.Headers.Location.OriginalString);
			}
			// A new client with the same jar is logged in, so the session cookie set by the SAML
			// post carries the user.
			using (HttpClient client = Client(cookies))
			{
				Assert.Equal(HttpStatusCode.OK, client.GetAsync("/Login/").Result.StatusCode);
				HttpResponseMessage listing = client.GetAsync("/files/").Result;
				Assert.Equal(HttpStatusCode.OK, listing.StatusCode);
				Assert.Contains("hello.txt", listing.Content.ReadAsStringAsync().Result);
			}
		}

		[Theory]
		[InlineData("signature")]
		[InlineData("audience")]
		[InlineData("expiry")]
		public void SamlResponseIsRefused(string fault)
		{
			CookieContainer cookies = new CookieContainer();
			using (HttpClient client = Client(cookies))
			{
				// Each case breaks one thing. For "expiry", NotOnOrAfter is 10 minutes in the past
				// (AddMinutes(-10)); otherwise it is 60 minutes ahead. For "audience", a foreign
				// audience replaces SiteUrl. For "signature", the XML is changed after signing.
				HttpResponseMessage response = SignOn(client, fault == "audience" ? "https://other.example" : server.SiteUrl,
					DateTime.UtcNow.AddMinutes(fault == "expiry" ? -10 : 60), fault == "signature");
				Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
				// A refused response must leave no session behind, so /files/ still answers 401.
				Assert.Equal(HttpStatusCode.Unauthorized, client.GetAsync("/files/").Result.StatusCode);
			}
		}

		[Fact]
		public void SamlMetadataDescribesTheServiceProvider()
		{
			using (HttpClient client = Client(null))
			{
				HttpResponseMessage response = client.GetAsync("/Saml/Metadata").Result;
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				// Whitespace is kept so the XML stays exactly as it was signed; reformatting would
				// break the digest check.
				XmlDocument metadata = new XmlDocument { PreserveWhitespace = true };
				metadata.LoadXml(response.Content.ReadAsStringAsync().Result);
				Assert.Equal(server.SiteUrl, metadata.DocumentElement.GetAttribute("entityID"));
				XmlNamespaceManager ns = new XmlNamespaceManager(metadata.NameTable);
				ns.AddNamespace("md", "urn:oasis:names:tc:SAML:2.0:metadata");
				Assert.Equal(server.SiteUrl + "/Saml/Login",
					metadata.SelectSingleNode("//md:AssertionConsumerService/@Location", ns).Value);
				// CheckSignature() with no argument verifies against the key in the signature's
				// own KeyInfo.
				SignedXml signed = new SignedXml(metadata);
				signed.LoadXml((XmlElement)metadata.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
				Assert.True(signed.CheckSignature());
			}
		}

		/// <summary>
		/// Starts a SAML sign-on and posts the identity provider's response for alice (for the
		/// audience, valid until the time, altered after signing if asked) to the sign-on endpoint.
		/// </summary>
		private HttpResponseMessage SignOn(HttpClient client, string audience, DateTime notOnOrAfter, bool alter)
		{
			// The response answers the ID of the request in this redirect, so Authenticate must be
			// called first.
			string location = client.GetAsync("/Saml/Authenticate").Result.Headers.Location.OriginalString;
			string xml = IdentityProvider.GetResponse(Server.IdpCertificate, Server.IdpEntityId, "alice", server.SiteUrl + "/Saml/Login",
				audience, IdentityProvider.GetRequestId(location), notOnOrAfter);
			// Changing the name after signing invalidates the signature.
			if (alter)
				xml = xml.Replace(">alice<", ">dave<");
			// The response goes in the SAMLResponse form field as base64 of the XML.
			return client.PostAsync("/Saml/Login", new FormUrlEncodedContent(new Dictionary<string, string>
			{
				{ "SAMLResponse", Convert.ToBase64String(Encoding.UTF8.GetBytes(xml)) }
			})).Result;
		}

		/// <summary>
		/// The server of <see cref="HttpServerTests"/> with its site in form log-in mode, the
		/// SAML web app at /Saml and the SAML authenticator configured for the stand-in identity
		/// provider (users matched by name, else logged in as dave).
		/// </summary>
		public class Server : HttpServerTests.Server
		{
			internal const string IdpEntityId = "https://idp.test/saml";

			internal const string IdpSignOnUrl = "http://127.0.0.1:9/sso";

			/// <summary>
			/// The same static certificate goes into the metadata in Configure and signs responses
			/// in SignOn, so the two always agree.
			/// </summary>
			internal static readonly X509Certificate2 IdpCertificate = IdentityProvider.CreateCertificate("test identity provider");

			/// <summary>
			/// The base fixture runs its own configuration first and then Configure, so settings
			/// here override it.
			/// </summary>
			public Server() : base(Configure)
			{
			}

			/// <summary>The site's URL: the service provider's entity ID and audience.</summary>
			internal string SiteUrl
			{
				// HttpPort is set only after the base constructor returns, so SiteUrl is valid in
				// tests but not during Configure.
				get { return "http://127.0.0.1:" + HttpPort; }
			}

			private static void Configure(ConfigDataSet ds)
			{
				ConfigDataSet.SiteRow site = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
				// Overrides the Basic log-in the base configuration just turned on, putting the
				// site into form log-in mode.
				site.HTTPBasicAuth = false;
				// The SAML web app is bound to no folder (null).
				HttpServerTests.Server.AddFileServerWebApp(ds, site, null, "/Saml", "EnterpriseDT.Net.FtpServer.Extensions.Saml.SamlWebApp");

				// Built from site.PortHTTP because HttpPort is not yet known while the
				// configuration is written.
				SamlConfig saml = new SamlConfig { SiteUrl = "http://127.0.0.1:" + site.PortHTTP };
				// The identity provider is read from metadata generated for the same certificate,
				// entity ID and sign-on URL used elsewhere in the test.
				IDP idp = SamlAuthenticator.IdpInfoFromStr(IdentityProvider.GetMetadata(IdpCertificate, IdpEntityId, IdpSignOnUrl));
				idp.UserNameAttribute = "";
				idp.UserMatching = true;
				saml.IDPs.Add(idp);
				ConfigDataSet.AuthenticatorRow authenticator = ds.Authenticator.FindByPlugInIDSiteID(SystemGuids.SAMLAuthPlugIn, site.SiteID);
				authenticator.Enabled = true;
				// With UserMatching on, users are matched by name; this row sets dave as the
				// authenticator's user.
				authenticator.UserID = ds.User["dave"].UserID;
				authenticator.Configuration = saml.GetXml();
			}
		}
	}
}
