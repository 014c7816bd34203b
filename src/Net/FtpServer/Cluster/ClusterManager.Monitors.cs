using System;
using System.Collections.Generic;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
	internal partial class ClusterManager : IAkConnector
	{
		private readonly Dictionary<Guid, SecondaryServerProponent> monitors = new Dictionary<Guid, SecondaryServerProponent>();

		private readonly object pauseLock = new object();

		private DateTime pausedUntil = DateTime.MinValue;

		/// <summary>
		/// The watchers of every server of the configuration (this one included), in the order of
		/// the Server table.
		/// </summary>
		internal List<SecondaryServerProponent> GetMonitors()
		{
			List<SecondaryServerProponent> result = new List<SecondaryServerProponent>();
			lock (config)
			{
				lock (monitors)
				{
					foreach (ConfigDataSet.ServerRow row in config.Server)
					{
						if (row.RowState == System.Data.DataRowState.Deleted || row.RowState == System.Data.DataRowState.Detached)
							continue;
						result.Add(GetMonitor(row));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The watcher of the given server (created if the server is new to the cluster).
		/// </summary>
		public SecondaryServerProponent KeyWatcher(ConfigDataSet.ServerRow serverRow)
		{
			lock (monitors)
			{
				return GetMonitor(serverRow);
			}
		}

		private SecondaryServerProponent GetMonitor(ConfigDataSet.ServerRow row)
		{
			SecondaryServerProponent ssp;
			if (!monitors.TryGetValue(row.ServerID, out ssp))
			{
				ssp = new SecondaryServerProponent(this, row.ServerID, row.Name);
				monitors[row.ServerID] = ssp;
			}
			else
			{
				ssp.Name = row.Name;
			}
			return ssp;
		}

		/// <summary>
		/// Holds cluster management for the given time (e.g. while a server is added); Resume
		/// ends the pause early.
		/// </summary>
		internal void Pause(int timeoutMs)
		{
			lock (pauseLock)
			{
				pausedUntil = DateTime.Now.AddMilliseconds(timeoutMs);
			}
			log.Info("Cluster management paused for {0}s", timeoutMs / 1000);
		}

		/// <summary>Ends a pause started by Pause.</summary>
		internal void Resume()
		{
			lock (pauseLock)
			{
				if (pausedUntil == DateTime.MinValue)
					return;
				pausedUntil = DateTime.MinValue;
			}
			log.Info("Cluster management resumed");
		}

		/// <summary>True while cluster management is paused.</summary>
		internal bool IsPaused
		{
			get
			{
				lock (pauseLock)
				{
					return DateTime.Now < pausedUntil;
				}
			}
		}

		/// <summary>
		/// Overwrites the configuration of the given secondary with this primary's.
		/// </summary>
		internal void ForceOverwrite(Guid secondaryServerID)
		{
			if (!IsPrimary)
				throw new NotPrimaryException();
			if (secondaryServerID == config.MachineServerRow.ServerID)
				throw new ClusterSyncException("A server cannot overwrite its own configuration");
			ConfigurationConnectionAccessor remote = ConnectTo(secondaryServerID);
			try
			{
				ConfigDataSet copy;
				lock (config)
				{
					copy = (ConfigDataSet) config.Copy();
				}
				log.Info("Overwriting the configuration of server {0}", secondaryServerID);
				remote.OverwriteConfig(copy);
				lock (config)
				{
					ConfigDataSet.ServerRow row = config.Server.FindByServerID(secondaryServerID);
					if (row != null)
						KeyWatcher(row).UpdateUseiTime(DateTime.Now);
				}
			}
			finally
			{
				remote.Close();
			}
		}
	}
}
