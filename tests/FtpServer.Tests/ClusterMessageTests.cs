/*
 * Tests the cluster messages a peer sends to the admin site over FTP, all against one running
 * server that every test in the class shares. AdminFtpTestServer edits the configuration through
 * the lambda it passes to its base. It enables FTP on the admin site, gives the admin user the
 * test password and enrols alice on the admin site, then hands back the admin site's FTP port and
 * the server's ID. Most tests open an admin connection with ConnectAdmin and make calls through
 * ConfigurationConnectionAccessor or MessageProcessor. The last two log in as alice and expect
 * DC64 to be refused with 550.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Cluster;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Messaging;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// A test server whose admin site also takes FTP, where the admin user logs in with the
	/// test password.
	/// </summary>
	public class AdminFtpTestServer : FtpTestServer
	{
		internal int AdminPort { get; private set; }
		internal Guid ServerID { get; private set; }

		/// <summary>
		/// The array is created here so that the lambda in the base call and this constructor's
		/// body share it, since code in a constructor initializer cannot use this to set the
		/// properties.
		/// </summary>
		public AdminFtpTestServer() : this(new object[2])
		{
		}

		private AdminFtpTestServer(object[] found) : base(true, ds =>
		{
			// The lambda runs on the configuration data set before the server uses it, and it only
			// changes rows.
			ConfigDataSet.SiteRow adminSite = ds.Site.FindBySiteID(SystemGuids.AdminSite);
			adminSite.FTPEnabled = true;
			ConfigDataSet.UserRow admin = ds.User.FindByUserID(SystemGuids.AdminUser);
			// The hash is built from the admin's UserID text and the shared test Password, so
			// ConnectAdmin can log in as "admin" with Password.
			admin.PasswordHash = PasswordHelper.GetPasswordHash(admin.UserID.ToString(), Password);
			// alice (not an admin) may also log in to the admin site
			ConfigDataSet.UserRow alice = ds.User.Select("UserName = 'alice'")[0] as ConfigDataSet.UserRow;
			ConfigDataSet.SiteUserRow aliceOnDefault = ds.SiteUser.FindBySiteIDUserID(SystemGuids.DefaultSite, alice.UserID);
			ConfigDataSet.SiteUserRow aliceOnAdmin = ds.SiteUser.NewSiteUserRow();
			aliceOnAdmin.SiteID = adminSite.SiteID;
			aliceOnAdmin.UserID = alice.UserID;
			// The admin-site membership copies NodeID and the creation time from alice's
			// default-site row, so both memberships use the same node.
			aliceOnAdmin.NodeID = aliceOnDefault.NodeID;
			aliceOnAdmin.Enabled = true;
			aliceOnAdmin.CreatedTime = aliceOnAdmin.ModifiedTime = aliceOnDefault.CreatedTime;
			ds.SiteUser.AddSiteUserRow(aliceOnAdmin);
			// These values are read after the edits above and passed out through the shared array.
			found[0] = adminSite.PortFTP;
			found[1] = ds.MachineServerRow.ServerID;
		})
		{
			// The body runs after the base constructor returns and relies on the lambda having
			// filled both slots by then; a null slot would make this unboxing throw instead of
			// giving port 0.
			AdminPort = (int) found[0];
			ServerID = (Guid) found[1];
		}
	}

	/// <summary>
	/// Cluster messages (admin command DC64) sent to a running server's admin site, as a peer
	/// of the cluster sends them.
	/// </summary>
	public class ClusterMessageTests : IClassFixture<AdminFtpTestServer>
	{
		/// <summary>
		/// xUnit creates the fixture once for the class, so all tests share one server and its
		/// configuration.
		/// </summary>
		private readonly AdminFtpTestServer server;

		public ClusterMessageTests(AdminFtpTestServer server)
		{
			this.server = server;
		}

		/// <summary>
		/// Connect is retried every 200 ms while it throws SocketException, which covers a server
		/// that has not yet opened its admin port. After 30 seconds the filter turns false and the
		/// socket error reaches the test. Other exceptions, such as a refused log-in, are never
		/// retried.
		/// </summary>
		private SecureFTPConnection ConnectAdmin()
		{
			SecureFTPConnection connection = new SecureFTPConnection();
			connection.Protocol = FileTransferProtocol.FTP;
			connection.ServerAddress = "127.0.0.1";
			connection.ServerPort = server.AdminPort;
			connection.UserName = "admin";
			connection.Password = FtpTestServer.Password;
			DateTime end = DateTime.Now.AddSeconds(30);
			while (true)
			{
				try
				{
					connection.Connect();
					return connection;
				}
				catch (SocketException) when (DateTime.Now < end)
				{
					Thread.Sleep(200);
				}
			}
		}

		[Fact]
		public void PeerReadsTheServerID()
		{
			SecureFTPConnection connection = ConnectAdmin();
			try
			{
				ConfigurationConnectionAccessor remote = new ConfigurationConnectionAccessor(connection);
				remote.Connect();
				// Connect on the accessor fetches the remote server's ID, which must equal the one
				// the fixture read from MachineServerRow.
				Assert.Equal(server.ServerID, remote.ServerID);
			}
			finally
			{
				connection.Close();
			}
		}

		[Fact]
		public void PeerReadsTheConfiguration()
		{
			// the whole configuration travels as a data-contract result
			SecureFTPConnection connection = ConnectAdmin();
			try
			{
				ConfigurationConnectionAccessor remote = new ConfigurationConnectionAccessor(connection);
				ConfigDataSet config = remote.GetConfig();
				// The port read back must be the one the fixture captured, which shows the whole
				// data set came across, not just a summary.
				Assert.Equal(server.AdminPort, config.Site.FindBySiteID(SystemGuids.AdminSite).PortFTP);
				Assert.NotNull(config.Server.FindByServerID(server.ServerID));
			}
			finally
			{
				connection.Close();
			}
		}

		[Fact]
		public void PeerSendsConfigurationChanges()
		{
			// a call that carries a configuration is far longer than a command line before log-in
			SecureFTPConnection connection = ConnectAdmin();
			try
			{
				ConfigurationConnectionAccessor remote = new ConfigurationConnectionAccessor(connection);
				ConfigDataSet config = remote.GetConfig();
				config.Site.FindBySiteID(SystemGuids.DefaultSite).WelcomeMessage = "Changed by a peer";
				// GetChanges sends only the modified rows, and the next GetConfig reads from the
				// server again, so the assertion sees the stored value, not the local edit.
				remote.UpdateConfig((ConfigDataSet) config.GetChanges());
				Assert.Equal("Changed by a peer", remote.GetConfig().Site.FindBySiteID(SystemGuids.DefaultSite).WelcomeMessage);
			}
			finally
			{
				connection.Close();
			}
		}

		[Fact]
		public void PeerSeesItsOwnConnection()
		{
			// the operations read the caller's connection from the session's protocol listener
			SecureFTPConnection connection = ConnectAdmin();
			try
			{
				MessageProcessor processor = new MessageProcessor(connection);
				// Operations are called by name. The caller connects from loopback, so the server
				// reports 127.0.0.1.
				Assert.Equal("127.0.0.1", processor.Invoke("GetCallingIPAddress"));
				EnterpriseDT.Net.FtpServer.Admin.ConnectionInfo[] connections =
					(EnterpriseDT.Net.FtpServer.Admin.ConnectionInfo[]) processor.Invoke("GetConnections", SystemGuids.AdminSite);
				// Assert.Single requires exactly one listed connection with user admin, so this
				// passes only while no other admin connection is open.
				EnterpriseDT.Net.FtpServer.Admin.ConnectionInfo mine = Assert.Single(connections, c => c.UserName == "admin");
				Assert.Equal("127.0.0.1", mine.RemoteAddress);
				Assert.Equal(server.AdminPort, mine.LocalPort);
			}
			finally
			{
				connection.Close();
			}
		}

		[Fact]
		public void ExceptionOfTheOperationReachesTheCaller()
		{
			// a primary server refuses to answer a primary's check
			SecureFTPConnection connection = ConnectAdmin();
			try
			{
				MessageProcessor processor = new MessageProcessor(connection);
				// An exception thrown by the operation reaches the caller as its own type, while
				// an unknown operation name comes back as ClusterSyncException whose message names
				// it.
				Assert.Throws<NotPrimaryException>(() => processor.Invoke("CheckPrimaryServer", Guid.NewGuid()));
				ClusterSyncException e = Assert.Throws<ClusterSyncException>(() => processor.Invoke("NoSuchOperation"));
				Assert.Contains("NoSuchOperation", e.Message);
			}
			finally
			{
				connection.Close();
			}
		}

		[Fact]
		public void UserOutsideTheAdminSiteIsRefused()
		{
			using (FtpTestClient client = server.Connect())
			{
				Assert.StartsWith("230 ", client.LogIn("alice", FtpTestServer.Password));
				// alice logs in with 230, but the command is refused with a 550 reply whose text
				// mentions administrators.
				Assert.Matches("^550 .*administrators", client.Send("SITE DC64 AAAA"));
			}
		}

		[Fact]
		public void UserOutsideTheAdminsGroupIsRefused()
		{
			// The admin connection is opened and closed only to wait until the admin port accepts
			// connections, so the plain client below does not race the server's start.
			ConnectAdmin().Close();
			using (FtpTestClient client = new FtpTestClient(server.AdminPort, false))
			{
				// The fixture made alice a member of the admin site, so log-in succeeds here. DC64
				// is still refused because she is not an administrator.
				Assert.StartsWith("230 ", client.LogIn("alice", FtpTestServer.Password));
				Assert.Matches("^550 .*administrators", client.Send("SITE DC64 AAAA"));
			}
		}
	}
}
