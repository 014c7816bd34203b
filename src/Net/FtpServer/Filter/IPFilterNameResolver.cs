using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Filter
{
	/// <summary>
	/// Resolves, in the background, the IP-filter rules whose masks are host or domain names,
	/// so that filters can match a client address against them without waiting for DNS.
	/// </summary>
	internal class IPFilterNameResolver : IPFilterResolver
	{
		private static readonly Logger log = Logger.GetLogger("IPFilterNameResolver");

		/// <summary>Period between two resolutions of all names, in milliseconds.</summary>
		private const int PERIOD = 60000;

		private readonly ConfigDataSet config;
		private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
		private readonly AutoResetEvent refreshEvent = new AutoResetEvent(false);
		private Dictionary<IPAddress, ConfigDataSet.IPFilterRuleRow> resolved =
			new Dictionary<IPAddress, ConfigDataSet.IPFilterRuleRow>();
		private Thread thread;

		/// <summary>Creates the resolver over the rules of the configuration.</summary>
		internal IPFilterNameResolver(ConfigDataSet config)
		{
			this.config = config;
		}

		/// <summary>Starts the resolving thread.</summary>
		internal void Start()
		{
			if (thread != null)
				return;
			stopEvent.Reset();
			thread = new Thread(Run);
			thread.Name = "IPFilterNameResolver";
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>Asks the thread to stop.</summary>
		internal void Stop()
		{
			stopEvent.Set();
		}

		/// <summary>Waits for the thread to end.</summary>
		internal void Join()
		{
			Thread t = thread;
			if (t != null && t != Thread.CurrentThread)
				t.Join();
			thread = null;
		}

		/// <summary>Resolves all names again soon (e.g. after the rules changed).</summary>
		internal void Refresh()
		{
			refreshEvent.Set();
		}

		/// <inheritdoc/>
		public ConfigDataSet.IPFilterRuleRow Resolve(IPAddress address)
		{
			if (address == null)
				return null;
			if (address.IsIPv4MappedToIPv6)
				address = address.MapToIPv4();
			Dictionary<IPAddress, ConfigDataSet.IPFilterRuleRow> map = resolved;
			ConfigDataSet.IPFilterRuleRow row;
			return map.TryGetValue(address, out row) ? row : null;
		}

		/// <summary>
		/// True if the mask is a host or domain name rather than an address, range or "*".
		/// </summary>
		internal static bool IsNameMask(string mask)
		{
			if (string.IsNullOrWhiteSpace(mask) || mask.Trim() == "*")
				return false;
			string m = mask.Trim();
			// IPv6 masks contain colons; IPv4 addresses, ranges and partial masks have no letters
			if (m.IndexOf(':') >= 0)
				return false;
			bool hasLetter = false;
			foreach (char c in m)
				hasLetter |= char.IsLetter(c);
			return hasLetter && Uri.CheckHostName(m) == UriHostNameType.Dns;
		}

		private void Run()
		{
			try
			{
				do
				{
					ResolveAll();
				}
				while (WaitHandle.WaitAny(new WaitHandle[] { stopEvent, refreshEvent }, PERIOD) != 0);
			}
			catch (Exception e)
			{
				log.Error("IP-filter name resolver stopped", e);
			}
		}

		private void ResolveAll()
		{
			List<ConfigDataSet.IPFilterRuleRow> rows = new List<ConfigDataSet.IPFilterRuleRow>();
			lock (config)
			{
				foreach (ConfigDataSet.IPFilterRuleRow row in config.IPFilterRule)
				{
					if (row.RowState != System.Data.DataRowState.Deleted && row.RowState != System.Data.DataRowState.Detached
						&& IsNameMask(row.Mask))
						rows.Add(row);
				}
			}

			Dictionary<IPAddress, ConfigDataSet.IPFilterRuleRow> map = new Dictionary<IPAddress, ConfigDataSet.IPFilterRuleRow>();
			foreach (ConfigDataSet.IPFilterRuleRow row in rows)
			{
				if (stopEvent.WaitOne(0))
					return;
				try
				{
					foreach (IPAddress a in Dns.GetHostAddresses(row.Mask.Trim()))
					{
						IPAddress key = a.IsIPv4MappedToIPv6 ? a.MapToIPv4() : a;
						if (!map.ContainsKey(key))
							map[key] = row;
					}
				}
				catch (SocketException e)
				{
					log.Debug("Could not resolve {0}: {1}", row.Mask, e.Message);
				}
				catch (Exception e)
				{
					log.Warn("Error while resolving {0}", e, row.Mask);
				}
			}
			resolved = map;
			if (rows.Count > 0)
				log.Debug("Resolved {0} IP-filter names to {1} addresses", rows.Count, map.Count);
		}
	}
}
