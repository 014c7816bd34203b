using System;
using System.Collections.Generic;
using System.Net;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Bans an address for a while after repeated failures from it. AutoBanTriggerCount
	/// failures within AutoBanTriggerPeriod seconds ban the address for AutoBanDuration
	/// seconds; a count of zero or less turns auto-banning off. The settings are read from the
	/// site's row at each use.
	/// </summary>
	internal class AutoBanner
	{
		private static readonly Logger log = Logger.GetLogger("AutoBanner");

		private ConfigDataSet config;

		private ConfigDataSet.SiteRow siteRow;

		private Dictionary<IPAddress, List<DateTime>> failures = new Dictionary<IPAddress, List<DateTime>>();

		private Dictionary<IPAddress, TemporaryBan> bans = new Dictionary<IPAddress, TemporaryBan>();

		private AutoBanEventHandler banned;

		internal AutoBanner(ConfigDataSet config, ConfigDataSet.SiteRow siteRow)
		{
			this.config = config;
			this.siteRow = siteRow;
		}

		/// <summary>
		/// Adds a handler told of each new ban.
		/// </summary>
		internal void AddAutoBanHandler(AutoBanEventHandler handler)
		{
			lock (this)
			{
				banned += handler;
			}
		}

		/// <summary>
		/// Records a failure (such as a failed login) from an address, and bans the address when
		/// it reaches the trigger count within the trigger period. Returns true if this failure
		/// banned it.
		/// </summary>
		internal bool RecordFailure(IPAddress address)
		{
			int triggerCount = siteRow.AutoBanTriggerCount;
			if (triggerCount <= 0)
				return false;
			// bans are checked against the IPv4 form that the listeners see
			if (address.IsIPv4MappedToIPv6)
				address = address.MapToIPv4();
			DateTime now = DateTime.Now;
			TimeSpan period = TimeSpan.FromSeconds(siteRow.AutoBanTriggerPeriod);
			AutoBanEventHandler handler;
			lock (this)
			{
				List<DateTime> times;
				if (!failures.TryGetValue(address, out times))
					failures[address] = times = new List<DateTime>();
				times.RemoveAll(t => now - t > period);
				times.Add(now);
				if (times.Count < triggerCount || bans.ContainsKey(address))
					return false;
				failures.Remove(address);
				bans[address] = new TemporaryBan(address.ToString(), now);
				handler = banned;
			}
			log.Warn("Banned {0} on site {1} for {2} seconds after {3} failures", address, siteRow.Name, siteRow.AutoBanDuration, triggerCount);
			if (handler != null)
				handler(address);
			return true;
		}

		/// <summary>
		/// True if the address is banned now; each check counts as one more rejection.
		/// </summary>
		internal bool IsBanned(IPAddress address)
		{
			lock (this)
			{
				RemoveExpired();
				TemporaryBan ban;
				if (!bans.TryGetValue(address, out ban))
					return false;
				ban.IncrementRejectCount();
				return true;
			}
		}

		internal TemporaryBan[] GetCurrentAutoBans()
		{
			lock (this)
			{
				RemoveExpired();
				return new List<TemporaryBan>(bans.Values).ToArray();
			}
		}

		internal void UnbanIPAddress(IPAddress address)
		{
			lock (this)
			{
				bans.Remove(address);
				failures.Remove(address);
			}
			log.Info("Unbanned {0} on site {1}", address, siteRow.Name);
		}

		internal void UnbanAll()
		{
			lock (this)
			{
				bans.Clear();
				failures.Clear();
			}
			log.Info("Unbanned all addresses on site {0}", siteRow.Name);
		}

		private void RemoveExpired()
		{
			TimeSpan duration = TimeSpan.FromSeconds(siteRow.AutoBanDuration);
			DateTime now = DateTime.Now;
			List<IPAddress> expired = new List<IPAddress>();
			foreach (KeyValuePair<IPAddress, TemporaryBan> entry in bans)
			{
				if (now - entry.Value.Time >= duration)
					expired.Add(entry.Key);
			}
			foreach (IPAddress address in expired)
				bans.Remove(address);
		}
	}
}
