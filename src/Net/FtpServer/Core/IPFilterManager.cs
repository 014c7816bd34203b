using System;
using System.Net;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Applies a site's IP filter. The filter is the inbuilt IP filter plug-in, loaded through
	/// the plug-in manager with the site as its object provider, on first use and again after
	/// each Refresh. In test mode every address is allowed.
	/// </summary>
	internal class IPFilterManager : ISiteIPFilter
	{
		private static readonly Logger log = Logger.GetLogger("IPFilterManager");

		private ConfigDataSet config;

		private ConfigDataSet.SiteRow siteRow;

		private PlugInManager plugInManager;

		private Site site;

		private IIPFilter filter;

		private bool testMode;

		private object filterLock = new object();

		internal IPFilterManager(ConfigDataSet config, ConfigDataSet.SiteRow siteRow, PlugInManager plugInManager, Site site)
		{
			this.config = config;
			this.siteRow = siteRow;
			this.plugInManager = plugInManager;
			this.site = site;
		}

		/// <summary>
		/// True when test mode is on.
		/// </summary>
		internal bool GetTestMode()
		{
			return testMode;
		}

		/// <summary>
		/// Turns test mode on or off.
		/// </summary>
		internal void SetTestMode(bool testMode)
		{
			if (testMode != this.testMode)
				log.Warn("IP filtering of site {0} {1}", siteRow.Name, testMode ? "off (test mode)" : "on");
			this.testMode = testMode;
		}

		/// <summary>
		/// Drops the loaded filter, so the next check loads it again with the current rules and
		/// plug-in configuration.
		/// </summary>
		internal void Refresh()
		{
			IIPFilter old;
			lock (filterLock)
			{
				old = filter;
				filter = null;
			}
			IDisposable disposable = old as IDisposable;
			if (disposable != null)
				disposable.Dispose();
		}

		public IPFilterAction GetFilterAction(IPAddress address)
		{
			if (testMode)
				return IPFilterAction.Allow;
			IIPFilter current = GetFilter();
			IPFilterAction action = current.GetFilterAction(address);
			if (log.DebugEnabled)
				log.Debug("IP filter of site {0}: {1} for {2} ({3})", siteRow.Name, action, address, current.Reason);
			return action;
		}

		private IIPFilter GetFilter()
		{
			lock (filterLock)
			{
				if (filter == null)
				{
					IIPFilter loaded = plugInManager.GetPlugIn(site, SystemGuids.IPFilterInbuilt, false) as IIPFilter;
					if (loaded == null)
						throw new InvalidOperationException("The inbuilt IP filter plug-in is not an IP filter");
					filter = loaded;
				}
				return filter;
			}
		}
	}
}
