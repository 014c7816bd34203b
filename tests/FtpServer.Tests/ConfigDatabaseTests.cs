/*
 * Tests the configuration database at the data-set level. A database made by ConfigCreator.Create
 * is read into a ConfigDataSet through a TableAdapterManager, changed, written back with UpdateAll
 * and read again with a fresh manager, to see what actually reached the file. Load is the shared
 * reader for that round trip. Other tests check the rows a new database starts with, that each
 * built-in plug-in class resolves to a type, that Select gives typed rows for every table, and
 * that UpdateAll orders inserts and deletes so that foreign keys hold.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Ftp;
using Xunit;

namespace FtpServer.Tests
{
	public class ConfigDatabaseTests : IDisposable
	{
		/// <summary>
		/// The folder is not created here, and two tests never touch it, which is why Dispose
		/// checks that it exists first.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "configdb-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			// Pools are cleared before deleting, so no pooled SQLite connection keeps config.db
			// open.
			Devart.Data.SQLite.SQLiteConnection.ClearAllPools(true);
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
		}

		/// <summary>
		/// The manager is bound to the data set and to a connection to the file, so UpdateAll can
		/// later write through the same manager. Tables are filled one by one and some children
		/// come before their parents: Authenticator comes before Site, and Membership before User.
		/// Constraints are therefore off while filling. Turning them back on checks every relation
		/// at once and throws if the file holds a row whose parent is missing.
		/// </summary>
		private ConfigDataSet Load(string path, TableAdapterManager manager)
		{
			ConfigDataSet ds = new ConfigDataSet();
			ds.Initialize();
			manager.Initialize(ds, DatabaseAccess.ConnectionFactory.CreateConnection(path));
			ds.EnforceConstraints = false;
			manager.AuthenticatorTableAdapter.Fill(ds.Authenticator);
			manager.WebAppTableAdapter.Fill(ds.WebApp);
			manager.ChangeSetTableAdapter.Fill(ds.ChangeSet);
			manager.GlobalTableAdapter.Fill(ds.Global);
			manager.GroupTableAdapter.Fill(ds.Group);
			manager.GroupPlugInPermissionTableAdapter.Fill(ds.GroupPlugInPermission);
			manager.HttpHeaderTableAdapter.Fill(ds.HttpHeader);
			manager.IPFilterTableAdapter.Fill(ds.IPFilter);
			manager.IPFilterRuleTableAdapter.Fill(ds.IPFilterRule);
			manager.LanguageTableAdapter.Fill(ds.Language);
			manager.LanguageMessageTableAdapter.Fill(ds.LanguageMessage);
			manager.MembershipTableAdapter.Fill(ds.Membership);
			manager.MessageTableAdapter.Fill(ds.Message);
			manager.MimeTypeTableAdapter.Fill(ds.MimeType);
			manager.NodeTableAdapter.Fill(ds.Node);
			manager.NodeTypeTableAdapter.Fill(ds.NodeType);
			manager.PlugInTableAdapter.Fill(ds.PlugIn);
			manager.PlugInTypeTableAdapter.Fill(ds.PlugInType);
			manager.ServerTableAdapter.Fill(ds.Server);
			manager.ServerSiteTableAdapter.Fill(ds.ServerSite);
			manager.SiteTableAdapter.Fill(ds.Site);
			manager.SiteUserTableAdapter.Fill(ds.SiteUser);
			manager.SiteWebAppTableAdapter.Fill(ds.SiteWebApp);
			manager.SyncInfoTableAdapter.Fill(ds.SyncInfo);
			manager.TrashHeap1TableAdapter.Fill(ds.TrashHeap1);
			manager.TrashHeap2TableAdapter.Fill(ds.TrashHeap2);
			manager.UniqueUserTableAdapter.Fill(ds.UniqueUser);
			manager.UserPlugInPermissionTableAdapter.Fill(ds.UserPlugInPermission);
			manager.UserTableAdapter.Fill(ds.User);
			manager.VersionTableAdapter.Fill(ds.Version);
			manager.EmailNotificationUserTableAdapter.Fill(ds.EmailNotificationUser);
			manager.EmailNotificationTableAdapter.Fill(ds.EmailNotification);
			manager.EmailNotificationEventTableAdapter.Fill(ds.EmailNotificationEvent);
			manager.EmailNotificationSiteTableAdapter.Fill(ds.EmailNotificationSite);
			manager.ProcessRuleTableAdapter.Fill(ds.ProcessRule);
			manager.ProcessRuleUserTableAdapter.Fill(ds.ProcessRuleUser);
			manager.ProcessRuleEventTableAdapter.Fill(ds.ProcessRuleEvent);
			manager.ProcessRuleSiteTableAdapter.Fill(ds.ProcessRuleSite);
			ds.EnforceConstraints = true;
			return ds;
		}

		[Fact]
		public void DeletedSiteGoesToTheTrashHeapAndStaysDeletedAfterReload()
		{
			string path = Path.Combine(dir, "config.db");
			ConfigCreator.Create(path);
			TableAdapterManager manager = new TableAdapterManager();
			ConfigDataSet ds = Load(path, manager);

			// Timestamping is switched on before the delete, and the next assertion finds the
			// site's ID among the trashed rows before anything is saved.
			ds.TimestampingEnabled = true;
			ds.Site.FindBySiteID(SystemGuids.DefaultSite).Delete();
			Assert.Contains(SystemGuids.DefaultSite, ds.FindTrashedRowIDs(ds.Site));
			// UpdateAll returns the number of rows it wrote, and any positive count shows the
			// delete reached the file.
			Assert.True(manager.UpdateAll(ds) > 0);
			ConfigDataSet after = Load(path, new TableAdapterManager());
			// Of the default and admin sites only one is left, together with its ServerSite link,
			// and the trash record survived the reload.
			Assert.Equal(1, after.Site.Count);
			Assert.Equal(1, after.ServerSite.Count);
			Assert.Contains(SystemGuids.DefaultSite, after.FindTrashedRowIDs(after.Site));
		}

		[Fact]
		public void DefaultRowsStartASite()
		{
			string path = Path.Combine(dir, "config.db");
			ConfigCreator.Create(path);
			ConfigDataSet ds = Load(path, new TableAdapterManager());

			Version version = typeof(Server).Assembly.GetName().Version;
			ConfigDataSet.VersionRow versionRow = Assert.Single(ds.Version);
			// The version row must be 24.0.0 and must also equal the assembly's Major.Minor.Build.
			// Middle maps to Minor and Minor maps to Build, so changing the assembly version alone
			// breaks this test.
			Assert.Equal(new[] { 24, 0, 0 }, new[] { versionRow.Major, versionRow.Middle, versionRow.Minor });
			Assert.Equal(new[] { version.Major, version.Minor, version.Build }, new[] { versionRow.Major, versionRow.Middle, versionRow.Minor });

			ConfigDataSet.ServerRow server = Assert.Single(ds.Server);
			Assert.Equal(Environment.MachineName, server.MachineName);

			// Top-level folders have no parent row: the root "/" is not a row.
			ConfigDataSet.SiteRow site = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
			// The default home folder is a top-level disk-folder node, and its Configuration holds
			// the disk path.
			ConfigDataSet.NodeRow home = site.DefaultHomeDirRow;
			Assert.True(home.IsParentNodeIDNull());
			Assert.Equal(SystemGuids.WindowsFolder, home.NodeTypeID);
			Assert.Equal("/var/lib/completeftp/users", home.Configuration);

			Assert.True(site.Enabled && site.FTPEnabled && site.SFTPEnabled && site.HTTPEnabled && site.HTTPSEnabled);
			// New sites have every protocol enabled on its standard port: FTP 21, SFTP 22, HTTP 80
			// and HTTPS 443.
			Assert.Equal(new[] { 21, 22, 80, 443 }, new[] { site.PortFTP, site.PortSFTP, site.PortHTTP, site.PortHTTPS });
			Assert.NotNull(ds.ServerSite.FindByServerIDSiteID(server.ServerID, SystemGuids.DefaultSite));
			Assert.NotNull(ds.ServerSite.FindByServerIDSiteID(server.ServerID, SystemGuids.AdminSite));
			// All three listed authenticator plug-ins start disabled on the default site.
			foreach (Guid authenticator in new[] { SystemGuids.DBAuthPlugIn, SystemGuids.AWUAuthPlugIn, SystemGuids.SAMLAuthPlugIn })
				Assert.False(ds.Authenticator.FindByPlugInIDSiteID(authenticator, site.SiteID).Enabled);
			Assert.Contains(ds.MimeType, m => m.SiteID == site.SiteID && m.Extension == ".html" && m.ContentType == "text/html");

			// Every MessageID's default text must be stored as the English message under the ID's
			// name.
			foreach (MessageID id in Enum.GetValues(typeof(MessageID)))
				Assert.Equal(DefaultTextAttribute.GetText(id), ds.GetMessage("en", id.ToString()));
			// The Welcome text, formatted with the site's name, must give "Default Site ready".
			Assert.Equal("220 Default Site ready", "220 " + new FTPMessageLogger(ds).GetMessage(MessageID.Welcome, new object[] { site.Name }));
		}

		/// <summary>
		/// Built-in plug-ins whose classes are not in the build yet: their files are still on
		/// the project's Remove list (admin, HTTP web apps, triggers, scripts, authenticators).
		/// </summary>
		private static readonly string[] NotYetBuilt =
		{
			"Admin Folder", "Admin API", "Database Authenticator", "Windows Users", "SAML Authenticator", "Audit", "Process",
			"Usage Recorder", "Script Command", "Login", "Logout", "IP Filter Script"
		};

		[Fact]
		public void EveryBuiltInPlugInClassResolves()
		{
			// The default configuration is built in memory, with no file behind it. AcceptChanges
			// marks its rows as unchanged, and the runtime variables are set for the first server
			// row before the manager reads them.
			ConfigDataSet ds = SqliteConfigStore.CreateDefaultConfig();
			ds.AcceptChanges();
			ds.SetRuntimeVariables(ds.Server[0].ServerID, false);
			using (PlugInManager plugIns = new PlugInManager(null, ds, null))
			{
				List<string> unresolved = new List<string>();
				foreach (ConfigDataSet.PlugInRow row in ds.PlugIn)
				{
					// Every plug-in row of a default configuration must be a system plug-in.
					Assert.True(row.System);
					if (NotYetBuilt.Contains(row.Name))
						continue;
					try
					{
						// GetType resolves a plug-in by its row name, and the resolved type's full
						// name must equal the row's ClassName. A mismatch fails the test right
						// away.
						Assert.Equal(row.ClassName, plugIns.GetType(row.Name, false).FullName);
					}
					catch (ConfigException e)
					{
						// ConfigException is collected instead of failing, so one run reports
						// every plug-in that does not resolve.
						unresolved.Add(e.Message);
					}
				}
				Assert.True(unresolved.Count == 0, string.Join("\n", unresolved));
			}
		}

		[Fact]
		public void SelectOnEveryTableReturnsTypedRows()
		{
			ConfigDataSet ds = SqliteConfigStore.CreateDefaultConfig();
			foreach (DataTable table in ds.Tables)
				Assert.Equal(table.NewRow().GetType(), table.Select().GetType().GetElementType());
			Assert.Empty(ds.NonSystemGroups);
			// A default configuration holds exactly two system groups and no others.
			Assert.Equal(2, ((ConfigDataSet.GroupRow[])ds.Group.Select("System")).Length);
		}

		[Fact]
		public void UpdateAllInsertsParentsFirstAndDeletesChildrenFirst()
		{
			string path = Path.Combine(dir, "config.db");
			ConfigCreator.Create(path);
			TableAdapterManager manager = new TableAdapterManager();
			ConfigDataSet ds = Load(path, manager);
			ConfigDataSet.ChangeSetRow cs = ds.ChangeSet[0];

			ConfigDataSet.GroupRow group = ds.Group.AddGroupRow(Guid.NewGuid(), "staff", DateTime.Now, DateTime.Now, false, cs);
			ConfigDataSet.MembershipRow membership = ds.Membership.AddMembershipRow(ds.User.FindByUserID(SystemGuids.WebUser), group, DateTime.Now, DateTime.Now, cs);
			Guid groupID = group.GroupID;
			// The group and its membership make two inserts, and the membership references the
			// group, so UpdateAll must write the group first.
			Assert.Equal(2, manager.UpdateAll(ds));
			ds.AcceptChanges();

			using (IDbCommand pragma = manager.Connection.CreateCommand())
			{
				manager.Connection.Open();
				pragma.CommandText = "PRAGMA foreign_keys";
				// The manager's connection has foreign-key checks turned on (1), so the wrong
				// order of writes would be rejected by the database, not silently stored.
				Assert.Equal(1L, Convert.ToInt64(pragma.ExecuteScalar()));
				manager.Connection.Close();
			}
			ConfigDataSet reread = Load(path, new TableAdapterManager());
			Assert.NotNull(reread.Membership.FindByUserIDGroupID(SystemGuids.WebUser, groupID));

			group.Delete();
			// Deleting the group also marks its membership row Deleted in the data set.
			Assert.Equal(DataRowState.Deleted, membership.RowState);
			// Two deletes again, and the membership has to go before the group it references.
			Assert.Equal(2, manager.UpdateAll(ds));
			Assert.Null(Load(path, new TableAdapterManager()).Group.FindByGroupID(groupID));
		}
	}
}
