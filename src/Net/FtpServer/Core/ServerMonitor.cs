using System;
using System.Collections.Generic;
using System.Threading;
using EnterpriseDT.Util.Debug;
using Monitoring;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Thread that brings the monitors of the sites up to date every few seconds, so that the
	/// monitoring figures move on even when no session is active.
	/// </summary>
	internal class ServerMonitor
	{
		private static readonly Logger log = Logger.GetLogger("ServerMonitor");

		/// <summary>Period between two updates, in milliseconds.</summary>
		private const int PERIOD = 5000;

		private readonly ILogTag logTag;
		private readonly List<SiteMonitor> siteMonitors = new List<SiteMonitor>();
		private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
		private Thread thread;

		/// <summary>Creates the monitor; it runs nothing until <see cref="Start"/>.</summary>
		internal ServerMonitor(ILogTag logTag)
		{
			this.logTag = logTag;
		}

		/// <summary>Starts the thread.</summary>
		internal void Start()
		{
			if (thread != null)
				return;
			stopEvent.Reset();
			thread = new Thread(Run);
			thread.Name = "ServerMonitor";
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

		/// <summary>
		/// Registers the monitor of a site.
		/// </summary>
		internal void RegisterSiteMonitor(SiteMonitor siteMonitor)
		{
			lock (siteMonitors)
			{
				if (!siteMonitors.Contains(siteMonitor))
					siteMonitors.Add(siteMonitor);
			}
		}

		/// <summary>
		/// Unregisters the monitor of a site.
		/// </summary>
		internal void UnregisterSiteMonitor(SiteMonitor siteMonitor)
		{
			lock (siteMonitors)
			{
				siteMonitors.Remove(siteMonitor);
			}
		}

		private void Run()
		{
			Logger.SetTag(logTag);
			try
			{
				while (!stopEvent.WaitOne(PERIOD))
				{
					SiteMonitor[] monitors;
					lock (siteMonitors)
					{
						monitors = siteMonitors.ToArray();
					}
					DateTime now = DateTime.Now;
					foreach (SiteMonitor monitor in monitors)
					{
						try
						{
							monitor.Process(now);
						}
						catch (Exception e)
						{
							log.Error("Error while updating monitor of site {0}", e, monitor.SiteID);
						}
					}
				}
			}
			finally
			{
				Logger.ClearTag();
			}
		}
	}
}
