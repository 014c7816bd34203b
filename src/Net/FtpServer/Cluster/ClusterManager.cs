using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Trigger;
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

		/// <summary>Reset while the primary saves a change (see BeginSynchronize).</summary>
		private readonly ManualResetEvent notSaving = new ManualResetEvent(true);

		/// <summary>Longest time a sync command waits for a save to end.</summary>
		private const int MAX_SAVE_WAIT = 60000;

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
						// a save on this primary (BeginSynchronize) is sent once it is over
						if (WaitHandle.WaitAny(new WaitHandle[] { stopEvent, notSaving }, MAX_SAVE_WAIT) == 0)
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
						if (triggerManager != null)
							triggerManager.Post(new TriggerEvent(TriggerEventType.ClusterSyncFailed));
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

		/// <summary>True if this server is the primary of its cluster.</summary>
		internal bool IsPrimary
		{
			get
			{
				lock (config)
				{
					return config.MachineServerRow.IsPrimary;
				}
			}
		}

		/// <summary>
		/// Connects to the admin site of the given server, with the connection information of
		/// its row in the Server table, and checks that the server reached is that server.
		/// </summary>
		internal ConfigurationConnectionAccessor ConnectTo(Guid serverID)
		{
			string name;
			string connectionInfo;
			lock (config)
			{
				ConfigDataSet.ServerRow row = config.Server.FindByServerID(serverID);
				if (row == null)
					throw new ClusterSyncException("Server {0} is not in the configuration", serverID);
				if (row.IsConnectionInfoNull() || row.ConnectionInfo.Length == 0)
					throw new ClusterSyncException("No connection information for server {0}", row.Name);
				name = row.Name;
				connectionInfo = row.ConnectionInfo;
			}
			SecureFTPConnection connection = new SecureFTPConnection();
			connection.LogTag = logTag;
			connection.ReadXml(ConnectionInfoConverter.ToXml(connectionInfo));
			log.Debug("Connecting to {0} at {1}:{2}", name, connection.ServerAddress, connection.ServerPort);
			connection.Connect();
			ConfigurationConnectionAccessor remote = new ConfigurationConnectionAccessor(connection);
			try
			{
				remote.Connect();
				if (remote.ServerID != serverID)
					throw new ClusterSyncException("The server at {0} is not {1} (its ID is {2})",
						connection.ServerAddress, name, remote.ServerID);
			}
			catch
			{
				remote.Close();
				throw;
			}
			return remote;
		}

		/// <summary>
		/// Sends the given secondary the changes made on this primary since its last
		/// synchronization.
		/// </summary>
		private void SendSyncCommand(Guid serverID)
		{
			ConfigDataSet.ServerRow row;
			lock (config)
			{
				if (!config.MachineServerRow.IsPrimary)
				{
					log.Debug("Not the primary: no sync command sent");
					return;
				}
				row = config.Server.FindByServerID(serverID);
				if (row == null)
					return;
				if (!row.SyncEnabled)
				{
					log.Debug("Synchronization of {0} is disabled", row.Name);
					return;
				}
			}
			ConfigurationConnectionAccessor remote = ConnectTo(serverID);
			try
			{
				Guid remoteSyncID = remote.GetSyncChangeSetID();
				ConfigDataSet changes;
				lock (config)
				{
					changes = config.GetChangesSince(remoteSyncID);
					// as RemoteAccess.GetConfigChanges: the read-only runtime variable row goes
					// along, marked as modified
					if (changes != null && config.RuntimeVariable.Count > 0)
					{
						changes.Merge(new DataRow[] { config.RuntimeVariable[0] });
						changes.RuntimeVariable[0].SetModified();
					}
				}
				if (changes == null)
				{
					log.Debug("{0} is up to date", row.Name);
				}
				else
				{
					remote.UpdateConfig(changes);
					log.Info("Configuration of {0} synchronized", row.Name);
				}
				KeyWatcher(row).UpdateUseiTime(DateTime.Now);
			}
			finally
			{
				remote.Close();
			}
		}
	}
}
