using System;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
	internal partial class ClusterManager
	{
		/// <summary>
		/// Called on the primary before it saves a change made by an administrator.
		/// </summary>
		internal void BeginSynchronize()
		{
			// sync commands wait until the save has ended (SynchronizeServers)
			notSaving.Reset();
			log.Debug("Sync commands held while the configuration is saved");
		}

		/// <summary>
		/// Tells the given server (or every other server if null) to synchronize with this one now.
		/// </summary>
		internal void SynchronizeServers(Guid? serverID)
		{
			notSaving.Set();
			SendSyncCommand(serverID, 0);
		}
	}
}
