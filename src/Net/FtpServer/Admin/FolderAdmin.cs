using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Administers the folder (node) tree of a configuration: finds folders by path or ID, lists
	/// the top level, adds and removes folders. The root is the parentless row with an empty
	/// name, if the configuration has one; its children are the top-level folders.
	/// </summary>
	internal static class FolderAdmin
	{
		private static readonly Logger log = Logger.GetLogger("FolderAdmin");

		/// <summary>
		/// The folder at a virtual path ("/" is the root); null, or VirtualFileNotFoundException
		/// when throwIfMissing is set, if there is none. Names are compared without regard to case.
		/// </summary>
		internal static ConfigDataSet.NodeRow FindFolder(ConfigDataSet cds, string path, bool throwIfMissing)
		{
			ConfigDataSet.NodeRow node = FindRoot(cds);
			bool atRoot = true;
			foreach (string element in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				ConfigDataSet.NodeRow next = null;
				foreach (ConfigDataSet.NodeRow row in atRoot ? GetTopLevelFolders(cds) : Children(cds, node))
				{
					if (string.Equals(row.Name, element, StringComparison.OrdinalIgnoreCase))
					{
						next = row;
						break;
					}
				}
				if (next == null)
				{
					node = null;
					break;
				}
				node = next;
				atRoot = false;
			}
			if (node == null && throwIfMissing)
				throw new VirtualFileNotFoundException(path);
			return node;
		}

		/// <summary>
		/// The folder with the given ID, or null.
		/// </summary>
		internal static ConfigDataSet.NodeRow FindFolderByID(ConfigDataSet cds, Guid nodeID)
		{
			return cds.Node.FindByNodeID(nodeID);
		}

		/// <summary>
		/// The top-level folders: the root's children and any other parentless named folder.
		/// </summary>
		internal static ConfigDataSet.NodeRow[] GetTopLevelFolders(ConfigDataSet cds)
		{
			var list = new List<ConfigDataSet.NodeRow>();
			ConfigDataSet.NodeRow root = FindRoot(cds);
			foreach (ConfigDataSet.NodeRow row in cds.Node)
			{
				if (row.RowState == System.Data.DataRowState.Deleted || row == root)
					continue;
				if (row.IsParentNodeIDNull() || (root != null && row.ParentNodeID == root.NodeID))
					list.Add(row);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Adds a folder of the given type under the given parent (null: top level), mapped to a
		/// path on disk if one is given.
		/// </summary>
		internal static ConfigDataSet.NodeRow AddFolder(ConfigDataSet cds, Guid typeID, Guid? parentID, string name,
			string mappingPath, ConfigDataSet.UserRow owner, ConfigDataSet.GroupRow group)
		{
			if (cds.NodeType.FindByNodeTypeID(typeID) == null)
				throw new ConfigException("Unknown folder type {0}", typeID);
			ConfigDataSet.NodeRow node = cds.Node.NewNodeRow();
			node.NodeID = Guid.NewGuid();
			if (parentID.HasValue)
				node.ParentNodeID = parentID.Value;
			node.NodeTypeID = typeID;
			node.Name = name;
			if (mappingPath != null)
				node.Configuration = mappingPath;
			if (owner != null)
				node.OwnerID = owner.UserID;
			if (group != null)
				node.GroupID = group.GroupID;
			node.Hidden = false;
			node.ShowRecursiveListing = false;
			node.System = false;
			cds.Node.AddNodeRow(node);
			log.Debug("Added folder {0} ({1})", name, node.NodeID);
			return node;
		}

		/// <summary>
		/// Removes a folder; one with sub-folders only if recursive is set. System folders stay.
		/// </summary>
		internal static void RemoveFolder(ConfigDataSet cds, ConfigDataSet.NodeRow node, bool recursive)
		{
			if (node == null)
				throw new ConfigException("The root folder cannot be removed");
			if (node.System)
				throw new ConfigException("The folder {0} is a system folder and cannot be removed", node.Name);
			ConfigDataSet.NodeRow[] children = Children(cds, node);
			if (children.Length > 0 && !recursive)
				throw new ConfigException("The folder {0} has sub-folders", node.Name);
			foreach (ConfigDataSet.NodeRow child in children)
				RemoveFolder(cds, child, true);
			node.Delete();
		}

		private static ConfigDataSet.NodeRow FindRoot(ConfigDataSet cds)
		{
			foreach (ConfigDataSet.NodeRow row in cds.Node)
				if (row.RowState != System.Data.DataRowState.Deleted && row.IsParentNodeIDNull() && row.Name == "")
					return row;
			return null;
		}

		private static ConfigDataSet.NodeRow[] Children(ConfigDataSet cds, ConfigDataSet.NodeRow parent)
		{
			var list = new List<ConfigDataSet.NodeRow>();
			foreach (ConfigDataSet.NodeRow row in cds.Node)
				if (row.RowState != System.Data.DataRowState.Deleted && !row.IsParentNodeIDNull() && row.ParentNodeID == parent.NodeID)
					list.Add(row);
			return list.ToArray();
		}
	}
}
