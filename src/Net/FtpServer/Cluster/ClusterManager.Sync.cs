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
			// Holding the other servers of a cluster while the primary saves is part of the
			// cluster work of the server start-up.
			throw new NotImplementedException("issue 4");
		}

		/// <summary>
		/// Tells the given server (or every other server if null) to synchronize with this one now.
		/// </summary>
		internal void SynchronizeServers(Guid? serverID)
		{
			SendSyncCommand(serverID, 0);
		}
	}
}
