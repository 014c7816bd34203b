/*
 * Checks RemoteAccess and the admin site's virtual /Admin tree on an in-process server built from
 * a new configuration database. The constructor creates the database, starts the server and finds
 * the admin site. It opens an FtpSession as the admin user and initializes RemoteAccess through
 * AdminInfo, which hands out the server, site, session and user by name. Tests read exports as XML
 * or log text through the virtual file system, or call RemoteAccess directly. Dispose stops
 * everything and clears the SQLite pools before deleting the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using EnterpriseDT.Net.FtpServer.Admin;
using EnterpriseDT.Net.FtpServer.Cluster;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The administration operations and the admin site's file system on a server started
	/// without listeners from a new configuration, with a session of the admin user on the
	/// admin site.
	/// </summary>
	public class RemoteAccessTests : IDisposable
	{
		/// <summary>
		/// A new GUID makes the folder unique to each test instance.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "ra-" + Guid.NewGuid().ToString("N"));
		private readonly Server server;
		private readonly Site adminSite;
		private readonly FtpSession admin;
		private readonly RemoteAccess remoteAccess;

		private const string RsaKeyBody = "AAAAB3NzaC1yc2EAAAADAQABAAAAgQDenNQkSIuL7sW1dg29kdfWODtZd0K+1jImxgM3tJzwNvEBec4RAaMowMXt70STVcek1Hkg/PKtm4psTNVMuWuEr/u6QGHNhf9DJh1zXskZ1OHmeNhPtWS/Lj/XiSL1rnoi/edAOXFq6cUWL1T61u615mO6tI/m+zg5iqIanQVSrw==";

		public RemoteAccessTests()
		{
			Directory.CreateDirectory(dir);
			string path = Path.Combine(dir, "config.db");
			ConfigCreator.Create(path);
			server = new Server(path);
			server.Start(false);
			// Single throws unless exactly one site has the admin site ID.
			adminSite = server.Sites.Single(s => s.SiteID == SystemGuids.AdminSite);
			admin = new FtpSession(adminSite, null);
			// The user is set on the session before Initialize, because AdminInfo returns
			// session.User for the name "user".
			admin.User = adminSite.UserManager.FindUserById(adminSite, SystemGuids.AdminUser);
			remoteAccess = new RemoteAccess();
			remoteAccess.Initialize(new AdminInfo(server, adminSite, admin));
		}

		public void Dispose()
		{
			// RemoteAccess is disposed before the server stops. ClearAllPools closes pooled SQLite
			// connections so no open handle is left on config.db when the folder is deleted.
			remoteAccess.Dispose();
			server.Stop();
			Devart.Data.SQLite.SQLiteConnection.ClearAllPools(true);
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
		}

		private VirtualFile GetFile(string path)
		{
			// Every path resolves through the admin site's virtual file system as the admin
			// session.
			return adminSite.VirtualFileSystem.GetFile(admin, path);
		}

		private XmlDocument ReadXml(string path)
		{
			XmlDocument doc = new XmlDocument();
			// The stream is disposed right after Load, so each read opens and closes its own
			// stream.
			using (Stream s = GetFile(path).GetInputStream(admin))
				doc.Load(s);
			return doc;
		}

		[Fact]
		public void AdminFolderShowsConfigurationRowsAsXml()
		{
			// The config folder shows the database file itself next to one folder per table, such
			// as Site.
			VirtualFileInfo[] config = GetFile("/Admin/config").GetFileInfos(admin, null);
			Assert.Contains(config, i => i.Name == "config.db" && !i.IsDirectory);
			Assert.Contains(config, i => i.Name == "Site" && i.IsDirectory);

			// Each row is a file named by its GUID in N format (32 hex digits, no hyphens) plus
			// .xml.
			string file = SystemGuids.AdminSite.ToString("N") + ".xml";
			Assert.Contains(GetFile("/Admin/config/Site").GetFileInfos(admin, null), i => i.Name == file);
			XmlDocument site = ReadXml("/Admin/config/Site/" + file);
			Assert.Equal("Site", site.DocumentElement.Name);
			Assert.Equal("Admin", site.DocumentElement["Name"].InnerText);
		}

		[Fact]
		public void AdminFolderExportsTheUsersWithTheirKeysAndHomes()
		{
			// The changes go into the server's in-memory ConfigDataSet and are not saved. The
			// export is expected to reflect them directly.
			ConfigDataSet.UserRow admin = server.Config.User.FindByUserID(SystemGuids.AdminUser);
			// The key is stored in OpenSSH form (type, base64 body, comment), but the export is
			// expected to carry only the body.
			admin.SSHPublicKeyRSA = Encoding.ASCII.GetBytes("ssh-rsa " + RsaKeyBody + " admin");
			ConfigDataSet.NodeRow homeNode = server.Config.Node.Cast<ConfigDataSet.NodeRow>().Single(n => n.Name == "Home");
			// Points the admin's home on the admin site at the node named Home, which the export
			// shows as a Windows Folder at /Home.
			server.Config.SiteUser.FindBySiteIDUserID(SystemGuids.AdminSite, SystemGuids.AdminUser).NodeID = homeNode.NodeID;

			XmlDocument users = ReadXml("/Admin/user/listWithPasswords.xml");

			XmlElement user = users.DocumentElement.ChildNodes.Cast<XmlElement>().Single(e => e.GetAttribute("UserName") == "admin");
			Assert.Equal(SystemGuids.AdminUser.ToString(), user.GetAttribute("ID"));
			XmlElement key = (XmlElement)user.SelectSingleNode("PublicKey/PublicKey[@Algorithm='RSA']");
			Assert.Equal(RsaKeyBody, key.InnerText);
			XmlElement home = (XmlElement)user.SelectSingleNode("SiteHome[@Site='Admin']");
			Assert.Equal("Windows Folder", home.GetAttribute("Type"));
			Assert.Equal("/Home", home.GetAttribute("VirtualPath"));
		}

		[Fact]
		public void RealtimeLogStreamsNewLogLines()
		{
			// logging switched on, as the program's start does it
			((log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository(typeof(Server).Assembly)).Configured = true;
			// The GUID makes the awaited line unique to this run, so older log lines cannot
			// satisfy the test.
			string marker = "realtime-" + Guid.NewGuid().ToString("N");
			string seen = "";
			using (Stream stream = GetFile("/Admin/log/Realtime.log").GetInputStream(admin))
			{
				// The line is logged after the stream is opened, so the stream has to deliver
				// lines written after it started.
				EnterpriseDT.Util.Debug.Logger.GetLogger("RealtimeTest").Warn(marker);
				byte[] buffer = new byte[4096];
				// The loop runs on a task so that the Wait below can give up after 10 s if Read
				// blocks. The loop ends when the marker has arrived or at end of stream.
				System.Threading.Tasks.Task reading = System.Threading.Tasks.Task.Run(() =>
				{
					while (!seen.Contains(marker))
					{
						int n = stream.Read(buffer, 0, buffer.Length);
						if (n == 0)
							break;
						seen += Encoding.UTF8.GetString(buffer, 0, n);
					}
				});
				Assert.True(reading.Wait(10000), "no log line was read");
			}
			// The logger's name is expected in the line as a bracketed tag.
			Assert.Contains(marker, seen);
			Assert.Contains("[RealtimeTest]", seen);
		}

		[Fact]
		public void AdminFolderRefusesChanges()
		{
			// Deleting an existing file is refused as a permission error, while opening a new file
			// for writing reports it as not found.
			Assert.Throws<VirtualFilePermissionException>(() => GetFile("/Admin/config/config.db").DeleteFile(admin));
			Assert.Throws<VirtualFileNotFoundException>(() => GetFile("/Admin/config/new.xml").GetOutputStream(admin, VirtualFileMode.Create));
		}

		[Fact]
		public void DefaultConfigIsANewServersConfiguration()
		{
			// The default configuration is expected to match a new server's, with the default site
			// and the admin user present.
			ConfigDataSet config = remoteAccess.GetDefaultConfig();

			Assert.Contains(config.Site.Cast<ConfigDataSet.SiteRow>(), s => s.SiteID == SystemGuids.DefaultSite);
			Assert.NotNull(config.User.FindByUserID(SystemGuids.AdminUser));
		}

		[Fact]
		public void EntityIDIsReadFromSamlMetadata()
		{
			byte[] metadata = Encoding.UTF8.GetBytes(
				"<md:EntityDescriptor xmlns:md=\"urn:oasis:names:tc:SAML:2.0:metadata\" entityID=\"https://idp.example.org/saml\">" +
				"<md:IDPSSODescriptor protocolSupportEnumeration=\"urn:oasis:names:tc:SAML:2.0:protocol\"/></md:EntityDescriptor>");

			Assert.Equal("https://idp.example.org/saml", remoteAccess.GetIdFromSamlMetadata(metadata));
			// The same entityID attribute without the SAML metadata namespace is rejected with
			// FormatException.
			Assert.Throws<FormatException>(() => remoteAccess.GetIdFromSamlMetadata(Encoding.UTF8.GetBytes("<EntityDescriptor entityID=\"x\"/>")));
		}

		[Fact]
		public void ClusterNodeBuildMustBePrepared()
		{
			// ClusterNodeBuildNext throws ClusterNodeBuildException when no cluster node build has
			// been prepared first.
			Assert.Throws<ClusterNodeBuildException>(() => remoteAccess.ClusterNodeBuildNext());
		}

		[Fact]
		public void LoadedPlugInsReportHowTheyLoaded()
		{
			// The audit plug-in is present in a new configuration and loads without error, while
			// an unknown GUID yields null instead of an exception.
			PlugInLoadInfo audit = remoteAccess.GetPlugInLoadInfo(SystemGuids.AuditPlugIn);

			Assert.NotNull(audit);
			Assert.Equal(SystemGuids.AuditPlugIn, audit.PlugInID);
			Assert.Null(audit.ErrorMessage);
			Assert.Null(remoteAccess.GetPlugInLoadInfo(Guid.NewGuid()));
		}

		[Fact]
		public void DeactivationNeedsAValidActivationKey()
		{
			// The passed key is not checked here: with no valid activation key, Deactivate throws
			// with this exact message.
			ServerException e = Assert.Throws<ServerException>(() => remoteAccess.Deactivate("ABCD-EFGH"));
			Assert.Equal("Current activation key is invalid", e.Message);
		}

		/// <summary>What the admin channel hands to RemoteAccess: the server, the admin site and the session.</summary>
		private class AdminInfo : IPlugInInfo, IObjectProvider
		{
			private readonly Server server;
			private readonly Site site;
			private readonly FtpSession session;

			public AdminInfo(Server server, Site site, FtpSession session)
			{
				this.server = server;
				this.site = site;
				this.session = session;
			}

			/// <summary>
			/// The four known names map to the test's objects, and any other name goes to the admin
			/// site's own GetObject.
			/// </summary>
			public object GetObject(string name)
			{
				switch (name)
				{
					case "server": return server;
					case "site": return site;
					case "session": return session;
					case "user": return session.User;
					default: return site.GetObject(name);
				}
			}

			/// <summary>
			/// The object serves as its own provider. The remaining members are fixed values
			/// describing a loaded system plug-in with no configuration.
			/// </summary>
			public IObjectProvider ObjectProvider { get { return this; } }
			public string PlugInConfiguration { get { return null; } }
			public string PlugInConfigurationPath { get { return null; } }
			public string PlugInName { get { return "RemoteAccess"; } }
			public Guid PlugInIdentifier { get { return Guid.Empty; } }
			public bool IsSystemPlugIn { get { return true; } }
			public string AssemblyPath { get { return null; } }
			public Exception Exception { get { return null; } }
			public string RuntimeAssemblyName { get { return typeof(RemoteAccess).Assembly.FullName; } }
			public string Status { get { return "Loaded"; } }
		}
	}
}
