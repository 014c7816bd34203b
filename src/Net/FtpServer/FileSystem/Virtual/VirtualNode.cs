using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Virtual
{
	/// <summary>
	/// A folder of the virtual file system, loaded from a row of the Node table. Its contents
	/// are its child nodes plus whatever its file-system adapter holds.
	/// </summary>
	public class VirtualNode : IFileSystemNode
	{
		private static readonly Logger log = Logger.GetLogger("VirtualNode");

		/// <summary>
		/// Permissions of a node that has none of its own and no parent
		/// </summary>
		internal const string DEFAULT_PERMISSIONS = "rwxr-xr-x";

		private VirtualFileSystemProvider provider;
		private Guid identifier;
		private string name;
		private Guid nodeTypeID;
		private Guid? parentID;
		private string configuration;
		private string permissionCode;
		private Guid ownerID;
		private Guid groupID;
		private bool hidden;
		private DateTime modifiedTime = DateTime.Now;
		private bool loaded;

		/// <summary>
		/// Raised when the node is reloaded from its row
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Creates an empty node; <see cref="SetProvider"/> and <see cref="Load"/> fill it.
		/// </summary>
		internal VirtualNode()
		{
		}

		/// <summary>
		/// Set the provider the node belongs to
		/// </summary>
		internal void SetProvider(VirtualFileSystemProvider provider)
		{
			this.provider = provider;
		}

		/// <summary>
		/// The provider the node belongs to
		/// </summary>
		internal VirtualFileSystemProvider Provider
		{
			get { return provider; }
		}

		/// <summary>
		/// Load the node's settings from its configuration row. Loading again from a row that
		/// has changed (the configuration was edited or reloaded) updates the node and raises
		/// <see cref="Changed"/>; an unchanged row leaves it as it is.
		/// </summary>
		/// <param name="row">The Node row</param>
		internal void Load(ConfigDataSet.NodeRow row)
		{
			Guid? newParentID = row.IsParentNodeIDNull() ? (Guid?)null : row.ParentNodeID;
			string newConfiguration = row.IsConfigurationNull() ? null : row.Configuration;
			string newPermissionCode = row.IsPermissionsNull() ? null : row.Permissions;
			Guid newOwnerID = row.IsOwnerIDNull() ? Guid.Empty : row.OwnerID;
			Guid newGroupID = row.IsGroupIDNull() ? Guid.Empty : row.GroupID;
			if (loaded && identifier == row.NodeID && name == row.Name && nodeTypeID == row.NodeTypeID
				&& parentID == newParentID && configuration == newConfiguration && permissionCode == newPermissionCode
				&& ownerID == newOwnerID && groupID == newGroupID && hidden == row.Hidden)
				return;
			identifier = row.NodeID;
			name = row.Name;
			nodeTypeID = row.NodeTypeID;
			parentID = newParentID;
			configuration = newConfiguration;
			permissionCode = newPermissionCode;
			ownerID = newOwnerID;
			groupID = newGroupID;
			hidden = row.Hidden;
			modifiedTime = DateTime.Now;
			log.Log(Level.ALL, (loaded ? "Reloaded node " : "Loaded node ") + name + " (" + identifier + ")");
			bool reloaded = loaded;
			loaded = true;
			if (reloaded && Changed != null)
				Changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Set the fields of a node that has no row (the root)
		/// </summary>
		protected void Set(Guid identifier, string name, Guid nodeTypeID, string permissionCode, Guid ownerID, Guid groupID)
		{
			this.identifier = identifier;
			this.name = name;
			this.nodeTypeID = nodeTypeID;
			this.permissionCode = permissionCode;
			this.ownerID = ownerID;
			this.groupID = groupID;
		}

		/// <summary>
		/// The unique ID
		/// </summary>
		public Guid Identifier
		{
			get { return identifier; }
		}

		/// <summary>
		/// The name of the node (the last element of its path)
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// The ID of the node's type
		/// </summary>
		public Guid NodeTypeID
		{
			get { return nodeTypeID; }
		}

		/// <summary>
		/// The configuration of the node's adapter (or null)
		/// </summary>
		public string Configuration
		{
			get { return configuration; }
		}

		/// <summary>
		/// True if the node is not listed
		/// </summary>
		public bool Hidden
		{
			get { return hidden; }
		}

		/// <summary>
		/// Time the node was last loaded
		/// </summary>
		public DateTime ModifiedTime
		{
			get { return modifiedTime; }
		}

		/// <summary>
		/// The parent node (null for the root)
		/// </summary>
		public virtual VirtualNode GetParent(ISession session)
		{
			if (parentID == null)
				return provider.Root;
			return provider.GetNode(session, parentID.Value);
		}

		/// <summary>
		/// True if the row's parent is this node
		/// </summary>
		protected virtual bool IsParentOf(ConfigDataSet.NodeRow row)
		{
			return !row.IsParentNodeIDNull() && row.ParentNodeID == identifier;
		}

		/// <summary>
		/// The absolute virtual path of the node
		/// </summary>
		public virtual string GetPath(ISession session)
		{
			return VirtualFile.CombinePath(GetParent(session).GetPath(session), name);
		}

		/// <summary>
		/// Find a child node by name (case-insensitive)
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="childName">The name</param>
		/// <returns>The child or null if there is none</returns>
		public virtual VirtualNode GetChild(ISession session, string childName)
		{
			foreach (ConfigDataSet.NodeRow row in provider.ConfigDataSet.Node)
			{
				if (row.RowState == System.Data.DataRowState.Deleted || row.RowState == System.Data.DataRowState.Detached)
					continue;
				if (IsParentOf(row) && string.Equals(row.Name, childName, StringComparison.OrdinalIgnoreCase))
					return provider.GetNode(session, row.NodeID);
			}
			return null;
		}

		/// <summary>
		/// All child nodes
		/// </summary>
		public virtual List<VirtualNode> GetChildren(ISession session)
		{
			List<Guid> ids = new List<Guid>();
			foreach (ConfigDataSet.NodeRow row in provider.ConfigDataSet.Node)
			{
				if (row.RowState == System.Data.DataRowState.Deleted || row.RowState == System.Data.DataRowState.Detached)
					continue;
				if (IsParentOf(row))
					ids.Add(row.NodeID);
			}
			List<VirtualNode> children = new List<VirtualNode>();
			foreach (Guid id in ids)
				children.Add(provider.GetNode(session, id));
			return children;
		}

		/// <summary>
		/// The permissions of the node. A node that doesn't set all of permissions, owner and
		/// group takes all three from its parent (and so from the nearest ancestor that sets them,
		/// or the root).
		/// </summary>
		public virtual NodePermissions GetAppliedPermissions(ISession session)
		{
			if (permissionCode == null || ownerID == Guid.Empty || groupID == Guid.Empty)
			{
				NodePermissions parent = GetParent(session).GetAppliedPermissions(session);
				return new NodePermissions(identifier, parent.OwnerPermissionBits, parent.GroupPermissionBits,
					parent.WorldPermissionBits, parent.OwnerID, parent.GroupID);
			}
			return new NodePermissions(identifier, permissionCode, ownerID, groupID);
		}

		/// <summary>
		/// The node's name
		/// </summary>
		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>
	/// The root of the virtual file system. It has no row; its children are the nodes without
	/// a parent.
	/// </summary>
	public class RootNode : VirtualNode
	{
		/// <summary>
		/// The ID of the root
		/// </summary>
		internal static readonly Guid RootID = Guid.Empty;

		/// <summary>
		/// Create the root of a provider
		/// </summary>
		internal RootNode(VirtualFileSystemProvider provider)
		{
			SetProvider(provider);
			Set(RootID, "", SystemGuids.VirtualFolder, "rwxr-xr-x", SystemGuids.AdminUser, SystemGuids.AdminsGroup);
		}

		/// <summary>
		/// The root has no parent
		/// </summary>
		public override VirtualNode GetParent(ISession session)
		{
			return null;
		}

		/// <summary>
		/// Top-level rows are the children of the root; so are the children of the
		/// configuration's root folder (the top-level row with no name), which stands for the root.
		/// </summary>
		protected override bool IsParentOf(ConfigDataSet.NodeRow row)
		{
			if (row.IsParentNodeIDNull())
				return !string.IsNullOrEmpty(row.Name);
			ConfigDataSet.NodeRow parent = Provider.ConfigDataSet.Node.FindByNodeID(row.ParentNodeID);
			return parent != null && parent.IsParentNodeIDNull() && string.IsNullOrEmpty(parent.Name);
		}

		/// <summary>
		/// Always "/"
		/// </summary>
		public override string GetPath(ISession session)
		{
			return "/";
		}

		/// <summary>
		/// The root's own permissions: owner full, others read and change folder
		/// </summary>
		public override NodePermissions GetAppliedPermissions(ISession session)
		{
			return new NodePermissions(Identifier, PermissionBits.All, PermissionBits.ReadOnly, PermissionBits.ReadOnly,
				SystemGuids.AdminUser, SystemGuids.AdminsGroup);
		}
	}
}
