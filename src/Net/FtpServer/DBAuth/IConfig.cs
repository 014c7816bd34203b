using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.DBAuth
{
	/// <summary>
	/// A folder of the virtual file system as configured: its type, path and adapter
	/// configuration (e.g. a user's home folder on a site).
	/// </summary>
	public interface IConfig
	{
		/// <summary>The type of the folder.</summary>
		ConfigDataSet.NodeTypeRow NodeType { get; }

		/// <summary>The adapter configuration of the folder (e.g. its path on disk), or null.</summary>
		string Configuration { get; }

		/// <summary>The absolute virtual path of the folder.</summary>
		string GetPath(ISession session);
	}

	/// <summary>
	/// A folder configured by a row of the Node table.
	/// </summary>
	internal class NodeConfig : IConfig
	{
		private readonly ConfigDataSet.NodeRow row;

		public NodeConfig(ConfigDataSet.NodeRow row)
		{
			this.row = row;
		}

		public ConfigDataSet.NodeTypeRow NodeType
		{
			get { return row.NodeTypeRow; }
		}

		public string Configuration
		{
			get { return row.IsConfigurationNull() ? null : row.Configuration; }
		}

		/// <summary>"/" followed by the names of the folder's ancestors and its own name.</summary>
		public string GetPath(ISession session)
		{
			ConfigDataSet.NodeDataTable nodes = (ConfigDataSet.NodeDataTable)row.Table;
			string path = "";
			ConfigDataSet.NodeRow node = row;
			// a chain longer than the table means a loop in the parent links
			for (int depth = 0; node != null && depth <= nodes.Count; depth++)
			{
				path = "/" + node.Name + path;
				node = node.IsParentNodeIDNull() ? null : nodes.FindByNodeID(node.ParentNodeID);
			}
			return path;
		}
	}
}
