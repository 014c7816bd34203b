using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
	/// <summary>
	/// The cluster manager as the cluster-node builder uses it: it keeps track of the other
	/// servers of the cluster.
	/// </summary>
	internal interface IAkConnector
	{
		/// <summary>
		/// The watcher of the given server (created if the server is new to the cluster).
		/// </summary>
		SecondaryServerProponent KeyWatcher(ConfigDataSet.ServerRow serverRow);
	}
}
