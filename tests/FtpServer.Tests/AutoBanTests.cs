using System;
using System.IO;
using System.Net;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.ConfigSchema;
using EnterpriseDT.Net.FtpServer.Core;
using Xunit;

namespace FtpServer.Tests
{
	/// <summary>
	/// The test server whose default site bans an address after three failed log-ins within a
	/// minute, with a process rule on the AutoBan event that writes the banned address to a file.
	/// </summary>
	public class AutoBanServer : FtpTestServer
	{
		internal static readonly string BannedFile = Path.Combine(Path.GetTempPath(), "autoban-" + Guid.NewGuid().ToString("N"));

		public AutoBanServer() : base(true, Configure)
		{
		}

		private static void Configure(ConfigDataSet ds)
		{
			ConfigDataSet.SiteRow site = ds.Site.FindBySiteID(SystemGuids.DefaultSite);
			site.AutoBanTriggerCount = 3;
			site.AutoBanTriggerPeriod = 60;
			site.AutoBanDuration = 600;
			ConfigDataSet.ProcessRuleRow rule = ds.ProcessRule.NewProcessRuleRow();
			rule.ProcessRuleID = Guid.NewGuid();
			rule.Name = "ban";
			rule.Enabled = true;
			rule.ProcessType = ProcessType.Bat;
			rule.Arguments = "echo %ClientIP% > " + BannedFile;
			rule.PathFilterInverse = rule.SiteFilterInverse = rule.UserFilterInverse = false;
			rule.OnSuccess = rule.OnError = true;
			rule.RowOrder = 0;
			ds.ProcessRule.AddProcessRuleRow(rule);
			ds.ProcessRuleEvent.AddProcessRuleEventRow(rule, "AutoBan");
		}
	}

	/// <summary>
	/// Failed log-ins are recorded by the site's auto-banner.
	/// </summary>
	public class AutoBanTests : IClassFixture<AutoBanServer>
	{
		private static readonly IPAddress Banned = IPAddress.Parse("127.0.0.2");

		private readonly AutoBanServer server;

		public AutoBanTests(AutoBanServer server)
		{
			this.server = server;
		}

		[Fact]
		public void AnAddressIsBannedAfterTheTriggerCountOfFailedLogIns()
		{
			for (int i = 0; i < 3; i++)
				using (FtpTestClient client = server.Connect(false, Banned))
					Assert.Equal("530 Login incorrect", client.LogIn("alice", "wrong"));

			using (FtpTestClient client = server.Connect(false, Banned))
				Assert.Null(client.Greeting);
			using (FtpTestClient client = server.Connect())
				Assert.StartsWith("230 ", client.LogIn("alice", FtpTestServer.Password));

			// the AutoBan event ran the process rule
			for (int i = 0; i < 100 && !File.Exists(AutoBanServer.BannedFile); i++)
				Thread.Sleep(100);
			Assert.Equal("127.0.0.2", File.ReadAllText(AutoBanServer.BannedFile).Trim());
			File.Delete(AutoBanServer.BannedFile);
		}
	}
}
