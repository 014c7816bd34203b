using System;
using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Virtual
{
	/// <summary>
	/// A type of node (virtual folder, disk folder, ...) and the plug-in that serves it.
	/// </summary>
	public class NodeTypeAdapter
	{
		private VirtualFileSystemProvider provider;
		private Guid nodeTypeID;
		private string name;
		private string plugInName;

		/// <summary>
		/// Create from a NodeType row
		/// </summary>
		internal NodeTypeAdapter(VirtualFileSystemProvider provider, ConfigDataSet.NodeTypeRow row)
		{
			this.provider = provider;
			nodeTypeID = row.NodeTypeID;
			name = row.Name;
			plugInName = row.PlugInRow.Name;
		}

		/// <summary>
		/// The ID of the type
		/// </summary>
		public Guid NodeTypeID
		{
			get { return nodeTypeID; }
		}

		/// <summary>
		/// The name of the type
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// The name of the file-system plug-in that serves nodes of this type
		/// </summary>
		public string PlugInName
		{
			get { return plugInName; }
		}
	}
}
