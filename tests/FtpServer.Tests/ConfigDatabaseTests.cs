using System;
using System.IO;
using System.Linq;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters;
using EnterpriseDT.Net.FtpServer.Core;
using Xunit;

namespace FtpServer.Tests
{
	public class ConfigDatabaseTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "configdb-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			Devart.Data.SQLite.SQLiteConnection.ClearAllPools(true);
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
		}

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
		public void NewConfigHoldsTheDefaultSitesAndSavesChanges()
		{
			string path = Path.Combine(dir, "config.db");
			ConfigCreator.Create(path);
			Assert.True(File.Exists(path));

			TableAdapterManager manager = new TableAdapterManager();
			ConfigDataSet ds = Load(path, manager);
			Assert.Equal(2, ds.Site.Count);
			ConfigDataSet.SiteRow site = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
			Assert.NotNull(site);
			Assert.Equal(21, site.PortFTP);
			Assert.Equal(22, site.PortSFTP);
			Assert.Equal(80, site.PortHTTP);
			Assert.True(ds.Site.FindBySiteID(SystemGuids.AdminSite).System);
			Assert.Single(ds.Site, s => !s.System);
			ConfigDataSet.ServerRow server = ds.Server[0];
			Assert.Equal(2, server.GetServerSiteRows().Length);
			Assert.Single((ConfigDataSet.ServerRow[])ds.Server.Select("IsPrimary=True"));

			site.PortFTP = 2121;
			site.ModifiedTime = DateTime.Now;
			Assert.Equal(1, manager.UpdateAll(ds));
			ds.AcceptChanges();

			ConfigDataSet reread = Load(path, new TableAdapterManager());
			Assert.Equal(2121, reread.Site.FindBySiteID(SystemGuids.DefaultSite).PortFTP);

			reread.TimestampingEnabled = true;
			reread.Site.FindBySiteID(SystemGuids.DefaultSite).Delete();
			Assert.Contains(SystemGuids.DefaultSite, reread.FindTrashedRowIDs(reread.Site));
			Assert.True(manager.UpdateAll(reread) > 0);
			ConfigDataSet after = Load(path, new TableAdapterManager());
			Assert.Equal(1, after.Site.Count);
			Assert.Equal(1, after.ServerSite.Count);
			Assert.Contains(SystemGuids.DefaultSite, after.FindTrashedRowIDs(after.Site));
		}
	}
}
