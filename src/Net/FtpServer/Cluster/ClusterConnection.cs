using System;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
	/// <summary>
	/// An administration connection to another server of the cluster.
	/// </summary>
	internal class ClusterConnection
	{
		private readonly SecureFTPConnection connection;

		public ClusterConnection(ILogTag logTag)
		{
			connection = new SecureFTPConnection();
			connection.LogTag = logTag;
		}

		/// <summary>The connection to the other server.</summary>
		public SecureFTPConnection Connection
		{
			get { return connection; }
		}

		/// <summary>
		/// Tells the (primary) server at the other end to become a secondary, and returns its
		/// configuration changes since the given change set.
		/// </summary>
		public ConfigDataSet DemoteToSecondary(Guid sinceChangeSetID)
		{
			ConfigurationConnectionAccessor remote = new ConfigurationConnectionAccessor(connection);
			try
			{
				remote.Connect();
				return remote.DemoteToSecondary(sinceChangeSetID);
			}
			finally
			{
				remote.Close();
			}
		}
	}
}
