using System;
using System.Collections.Generic;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Triggers;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
	/// <summary>
	/// Keeps the servers of a cluster in step: the primary tells the other servers to
	/// synchronize their configuration. A server alone in its configuration has no peers and
	/// sends nothing.
	/// </summary>
	internal partial class ClusterManager
	{
		private static readonly Logger log = Logger.GetLogger("ClusterManager");

		private readonly ConfigStore configStore;
		private readonly ConfigDataSet config;
		private readonly TriggerManager triggerManager;
		private readonly ILogTag logTag;
		private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
		private readonly List<Thread> senders = new List<Thread>();

		/// <summary>Creates the manager of this server's cluster.</summary>
		internal ClusterManager(ConfigStore configStore, ConfigDataSet config,
			TriggerManager triggerManager, ILogTag logTag)
		{
			this.configStore = configStore;
			this.config = config;
			this.triggerManager = triggerManager;
			this.logTag = logTag;
		}

		/// <summary>IDs of the other servers in the configuration.</summary>
		internal List<Guid> GetPeerIDs()
		{
			List<Guid> peers = new List<Guid>();
			lock (config)
			{
				Guid self = config.MachineServerRow.ServerID;
				foreach (ConfigDataSet.ServerRow row in config.Server)
				{
					if (row.ServerID != self)
						peers.Add(row.ServerID);
				}
			}
			return peers;
		}

		/// <summary>Starts the manager.</summary>
		internal void Start()
		{
			stopEvent.Reset();
			int peers = GetPeerIDs().Count;
			if (peers == 0)
				log.Debug("No other servers in the configuration");
			else
				log.Info("{0} other server(s) in the cluster", peers);
		}

		/// <summary>Asks pending sends to stop.</summary>
		internal void Stop()
		{
			stopEvent.Set();
		}

		/// <summary>Waits for pending sends to end.</summary>
		internal void Join()
		{
			Thread[] threads;
			lock (senders)
			{
				threads = senders.ToArray();
				senders.Clear();
			}
			foreach (Thread t in threads)
			{
				if (t != Thread.CurrentThread)
					t.Join();
			}
		}

		/// <summary>
		/// Tells the given server (or every other server if null) to synchronize with this
		/// one after the given delay.
		/// </summary>
		internal void SendSyncCommand(Guid? serverID, int delayMs)
		{
			List<Guid> targets = GetPeerIDs();
			if (serverID.HasValue)
				targets = targets.FindAll(delegate(Guid id) { return id == serverID.Value; });
			if (targets.Count == 0)
			{
				log.Debug("No server to send a sync command to");
				return;
			}
			foreach (Guid target in targets)
			{
				Guid id = target;
				Thread t = new Thread(delegate()
				{
					Logger.SetTag(logTag);
					try
					{
						if (stopEvent.WaitOne(delayMs))
							return;
						// while a server is being added the cluster is left alone
						while (IsPaused)
						{
							if (stopEvent.WaitOne(1000))
								return;
						}
						SendSyncCommand(id);
					}
					catch (Exception e)
					{
						log.Error("Could not send sync command to server {0}", e, id);
					}
					finally
					{
						Logger.ClearTag();
					}
				});
				t.Name = "ClusterSync";
				t.IsBackground = true;
				lock (senders)
				{
					senders.Add(t);
				}
				t.Start();
			}
		}

		private void SendSyncCommand(Guid serverID)
		{
			// Talking to another server goes over its administration connection, whose
			// connection information the administration (RemoteAccess) writes and reads.
			throw new NotImplementedException("issue 4");
		}
	}
}
