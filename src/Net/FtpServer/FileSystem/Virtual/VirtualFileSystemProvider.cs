using System;
using System.Collections.Generic;
using System.Data;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Templating;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Virtual
{
	/// <summary>
	/// A virtual file system provider
	/// </summary>
	internal class VirtualFileSystemProvider : IObjectProvider
	{
		/// <summary>
		/// Local logger
		/// </summary>
		private Logger log;

		/// <summary>
		/// The type of each node of a certain type indexed by the node type ID
		/// </summary>
		private Dictionary<Guid, NodeTypeAdapter> nodeTypes;

		/// <summary>
		/// The top-level nodes indexed by ID
		/// </summary>
		private Dictionary<Guid, VirtualNode> topLevelNodes;

		/// <summary>
		/// Each node indexed by its ID
		/// </summary>
		private Dictionary<Guid, VirtualNode> nodes;

		/// <summary>
		/// The root
		/// </summary>
		private RootNode root;

		/// <summary>
		/// Load/save content
		/// </summary>
		private ContentManager content;

		/// <summary>
		/// The plug-ins
		/// </summary>
		private PlugInManager plugIns;

		/// <summary>
		/// The configuration store
		/// </summary>
		private ConfigStore configurationStore;

		/******************************************************************
		 * Constructors
		 ******************************************************************/

		/// <summary>
		/// Create a VirtualFileSystemProvider
		/// </summary>
		internal VirtualFileSystemProvider()
		{
			log = Logger.GetLogger("VirtualFileSystem");

			nodeTypes = new Dictionary<Guid, NodeTypeAdapter>();
			topLevelNodes = new Dictionary<Guid, VirtualNode>();
			nodes = new Dictionary<Guid, VirtualNode>();

			content = new ContentManager(this);

			// Add root
			root = new RootNode(this);
			// The root is registered in the node index up front so lookups by its identifier find
			// it without a configuration record.
			nodes[root.Identifier] = root;
		}

		/// <summary>
		/// Chains to the parameterless constructor first so the dictionaries, content manager and
		/// root exist before the stores are attached.
		/// </summary>
		internal VirtualFileSystemProvider(PlugInManager plugins, ConfigStore configStore) : this()
		{
			configurationStore = configStore;
			plugIns = plugins;
		}

		/// <summary>
		/// Get the adapter for a node type
		/// </summary>
		/// <param name="nodeTypeID">The node type ID</param>
		/// <returns>The node type adapter</returns>
		public NodeTypeAdapter GetNodeType(Guid nodeTypeID)
		{
			// Cache adapters per type ID; the lock keeps two threads from building separate
			// adapters for the same type.
			lock (nodeTypes)
			{
				if (!nodeTypes.ContainsKey(nodeTypeID))
				{
					ConfigDataSet.NodeTypeRow type = ConfigDataSet.NodeType.FindByNodeTypeID(nodeTypeID);

					// An unknown type ID fails here instead of caching a null adapter.
					if (type == null)
						throw new Core.ServerErrorException("Could not find node-type with ID {0}", nodeTypeID);
				
					NodeTypeAdapter adapter = new NodeTypeAdapter(this, type);
				
					nodeTypes[nodeTypeID] = adapter;
				}

				return nodeTypes[nodeTypeID];
			}
		}

		/// <summary>
		/// Get a file by path
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="node">The node the absolute path is based on</param>
		/// <param name="relativePath">The absolute/relative path</param>
		/// <returns>The virtual file</returns>
		public VirtualFile GetFile(ISession session, IFileSystemNode node, string relativePath)
		{
			// The relative path is joined onto the base node's own path, so the result must come
			// out absolute for the string overload.
			return GetFile(session, VirtualFile.CombinePath(node.GetPath(session), relativePath));
		}

		/// <summary>
		/// Get a file by ID
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="nodeID">The node ID</param>
		/// <returns>The virtual file</returns>
		public VirtualFile GetFile(ISession session, Guid nodeID)
		{
			return GetFile(session, nodeID, null);
		}

		/// <summary>
		/// Get a file by ID
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="nodeID">The node the absolute path is based on</param>
		/// <param name="relativePath">The absolute/relative path</param>
		/// <returns>The virtual file</returns>
		public VirtualFile GetFile(ISession session, Guid nodeID, string relativePath)
		{
			IFileSystemNode fileSystemNode = GetNode(session, nodeID);
			string path = fileSystemNode.GetPath(session);

			// A null relative path is passed straight to CombinePath; the overload taking only an
			// ID relies on this to resolve the node's own path.
			return GetFile(session, VirtualFile.CombinePath(path, relativePath));
		}

		/// <summary>
		/// Get a file by absolute path
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="fullPath">The absolute path</param>
		/// <returns>The virtual file</returns>
		public VirtualFile GetFile(ISession session, string fullPath)
		{
			log.Log(Level.ALL, "Getting file " + fullPath);

			// Paths must be non-null and start with "/"; relative paths must go through the
			// overloads that take a base node.
			if (fullPath == null)
				throw new ArgumentNullException("No path given");

			if (!fullPath.StartsWith("/"))
				throw new ArgumentException("Path must be absolute: " + fullPath);
			
			// Start at the root
			VirtualNode node = root;
			int offset = 0;			
			// Element 0 is taken to stand for the root, so the walk below starts at index 1.
			List<string> parts = VirtualFile.SplitPath(fullPath);

			// Walks one segment at a time; offset counts the segments that have been looked at.
			for (int pos = 1; pos < parts.Count; pos++)
			{
				string name = parts[pos];

				VirtualNode child = node.GetChild(session, name);

				offset++;
				
				// Missing
				if (child == null)
				{
					// Stops at the first missing child: node is the deepest existing ancestor, and
					// offset tells VirtualFile how many parts were consumed, so the rest of the
					// path is left for that node to handle.
					return new VirtualFile(session, this, node, parts, offset);
				}
				// Get nested child
				else
				{
					node = child;
				}
			}

			// Fully resolved
			return new VirtualFile(session, this, node, parts, parts.Count);
		}

		/// <summary>
		/// Get a node by ID
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="nodeID">The node ID</param>
		/// <returns>The node</returns>
		public VirtualNode GetNode(ISession session, Guid nodeID)
		{
			// Nodes are loaded lazily from configuration and cached; the lock on the index keeps
			// each ID loaded only once.
			lock (nodes)
			{
				// A cached node is loaded again from its row, so changes to the configuration
				// (edited, reloaded or removed rows) show at once; the root has no row.
				VirtualNode cached;
				if (nodes.TryGetValue(nodeID, out cached) && cached is RootNode)
					return cached;
				ConfigDataSet.NodeRow currentRow = ConfigDataSet.Node.FindByNodeID(nodeID);
				if (currentRow == null || currentRow.RowState == DataRowState.Deleted)
				{
					nodes.Remove(nodeID);
					lock (topLevelNodes)
						topLevelNodes.Remove(nodeID);
					throw new Core.ServerErrorException("Could not find node with ID {0}", nodeID);
				}
				if (cached != null)
					cached.Load(currentRow);

				if (!nodes.ContainsKey(nodeID))
				{
					// Load node record
					ConfigDataSet.NodeRow nodeRow = currentRow;

					// Get type adapter
					NodeTypeAdapter adapter = GetNodeType(nodeRow.NodeTypeID);

					if (adapter == null)
						throw new Core.ServerErrorException("Could not find node-type with ID {0}", nodeRow.NodeTypeID);

					// Create node object
					VirtualNode node = new VirtualNode();

					if (node == null)
						throw new Core.ServerErrorException("Adapter could not create node of type '{0}'", adapter.Name);

					// Setup node
					node.SetProvider(this);
					// The provider is set before Load so the node can reach back into the provider
					// while loading its row.
					node.Load(nodeRow);

					nodes[nodeID] = node;

					// Add to memory table if at root
					lock (topLevelNodes)
					{
						// Only rows with no parent go into the top-level table, and an entry
						// already there is never replaced.
						if (nodeRow.IsParentNodeIDNull() && topLevelNodes != null && !topLevelNodes.ContainsKey(nodeID))
						{
							topLevelNodes[nodeID] = node;
						}
					}
				}

				return nodes[nodeID];
			}
		}

		/// <summary>
		/// True if the user is a member of the group (Membership rows)
		/// </summary>
		/// <param name="userID">The user ID</param>
		/// <param name="groupID">The group ID</param>
		internal bool IsMember(Guid userID, Guid groupID)
		{
			ConfigDataSet.UserRow user = ConfigDataSet.User.FindByUserID(userID);
			if (user == null)
				return false;
			foreach (ConfigDataSet.MembershipRow membership in user.GetMembershipRows())
			{
				if (membership.RowState != DataRowState.Deleted && membership.GroupID == groupID)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Get a session-based plug-in instance
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="nodeType">The node type information</param>
		/// <returns>The plug-in</returns>
		public FileSystemAdapter GetAdapter(ISession session, NodeTypeAdapter nodeType)
		{
			// Plug-ins are per session: the first request for a plug-in name creates and registers
			// it under the session lock, and later calls reuse that instance.
			lock (((ServerSession)session).GetLockObject())
			{
				IPlugIn plugin = ((Core.IPlugInProvider)session).GetPlugIn(nodeType.PlugInName);

				if (plugin == null)
				{
					// The final false asks for a normal instance; the editor overload below passes
					// true and keeps editors in a separate session table.
					plugin = plugIns.GetPlugIn((IObjectProvider)session, nodeType.PlugInName, false);
					((Core.IPlugInProvider)session).AddPlugIn(nodeType.PlugInName, plugin);
				}

				// The cast throws if the named plug-in is not a FileSystemAdapter.
				return (FileSystemAdapter)plugin;
			}
		}

		/// <summary>
		/// Get session-based plug-in editor instance
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="nodeType">The node type information</param>
		/// <returns>The plug-in</returns>
		public FileSystemAdapter GetAdapterEditor(ISession session, NodeTypeAdapter nodeType)
		{
			lock (((ServerSession)session).GetLockObject())
			{
				IPlugIn plugin = ((Core.IPlugInProvider)session).GetPlugInEditor(nodeType.PlugInName);

				if (plugin == null)
				{
					plugin = plugIns.GetPlugIn((IObjectProvider)session, nodeType.PlugInName, true);
					((Core.IPlugInProvider)session).AddPlugInEditor(nodeType.PlugInName, plugin);
				}

				return (FileSystemAdapter)plugin;
			}
		}

		/// <summary>
		/// The configuration store
		/// </summary>
		public ConfigStore ConfigStore
		{
			get
			{
				return configurationStore;
			}
		}

		/// <summary>
		/// The XML configuration
		/// </summary>
		public ConfigDataSet ConfigDataSet
		{
			get
			{
				// Read through on each access, so callers see the store's current data set rather
				// than a snapshot.
				return configurationStore.ConfigData;
			}
		}

		public RootNode Root
		{
			get
			{
				return root;
			}
		}

		/// <summary>
		/// Load/save content
		/// </summary>
		public ContentManager Content
		{
			get
			{
				return content;
			}
		}

		/// <summary>
		/// Get an object
		/// </summary>
		/// <param name="objectName">The name of the object</param>
		public object GetObject(string objectName)
		{
			// Return the virtual file system
			if (objectName == "filesystem")
				return this;

			return null;
		}
		
		/// <summary>
		/// Create a field map for mapping file/directory information to files
		/// </summary>
		/// <returns>The map</returns>
		public FieldMap NewFileInfoFieldMap()
		{
			// Maps listing template tokens to properties or computed values of each entry.
			FieldMap map = new FieldMap();

			// Shared
			map.AddBegin("%EntryBegin%");
			map.AddEnd("%EntryEnd%");

			// Files - Common fields
			map.Add("%FileName%", "Name");
			map.Add("%FileModified%", "LastWriteTime");
			map.Add("%FileCreated%", "CreationTime");
			map.Add("%FileLength%", "Length");

			// Files - Dynamic fields
			map.Add("%FileType%", delegate(string fieldName, object obj)
			{
				if (!(obj is VirtualFileInfo))
					return null;

				return ((VirtualFileInfo)obj).IsDirectory ? "Folder" : "File";
			});

			map.Add("%FilePermissions%", delegate(string fieldName, object obj)
			{
				if (!(obj is VirtualFileInfo))
					return null;

				VirtualFileInfo info = (VirtualFileInfo)obj;

				return info.Permissions.GetUnixPermissionString(info.IsDirectory);
			});

			map.Add("%FileOwner%", new FieldValueCalculator(GetOwnerName));

			map.Add("%FileGroup%", new FieldValueCalculator(GetGroupName));

			// Adds a second entry for %FileLength% after the plain property mapping above; this
			// one gets the raw value and returns a readable size (directories show "-"). Anything
			// that is not a VirtualFileInfo passes through unchanged.
			map.Add("%FileLength%", delegate(string fieldName, object obj, object value)
			{
				if (!(obj is VirtualFileInfo))
					return value;

				VirtualFileInfo file = (VirtualFileInfo)obj;

				// Directory
				if (file.IsDirectory)
				{					
					return "-";
				}
				else
				{
					long length = file.Length;

					// Uses decimal units, and below 10 of a unit it keeps one decimal: 999 ->
					// "999", 1500 -> "1K" (integer division), 2500000 -> "2.5M", 25000000 ->
					// "25M", 3200000000 -> "3.2G".
					if (length < 1000)
					{
						return length.ToString();
					}
					else if (length >= 1000 && length < 1000000)
					{
						return (length / 1000).ToString() + "K";
					}
					else if (length >= 1000000 && length < 10000000)
					{
						return ((double)length / 1000000).ToString("#0.0") + "M";
					}
					else if (length >= 10000000 && length < 1000000000)
					{
						return (length / 1000000).ToString() + "M";
					}
					else if (length >= 1000000000 && length < 10000000000)
					{
						return ((double)length / 1000000000).ToString("#0.0") + "G";
					}
					else if (length >= 10000000000)
					{
						return (length / 1000000000).ToString() + "G";
					}
					else
					{
						// Reached only for negative lengths.
						return "";
					}
				}
			});

			return map;
		}

		/// <summary>
		/// Create a new node
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="parent">The parent</param>
		/// <param name="name">The name of the node</param>
		/// <param name="nodeTypeID">The type of the node</param>
		/// <param name="configuration">The configuration (or null)</param>
		/// <returns>The new node</returns>
		public VirtualFile CreateNode(ISession session, VirtualFile parent, string name, Guid nodeTypeID, string configuration)
		{
			// Declared outside the try so the catch can roll back a row already added to the
			// configuration.
			ConfigDataSet.NodeRow row = null;

			try
			{
				// New nodes may only go under a folder of the virtual tree itself, not under a
				// folder inside a back-end.
				if (!parent.IsVirtualFolder())
					throw new Core.ServerErrorException("Parent must be a folder in the VFS");

				row = ConfigDataSet.Node.NewNodeRow();

				// Set node information
				row.NodeID = Guid.NewGuid();
				row.NodeTypeRow = ConfigDataSet.NodeType.FindByNodeTypeID(nodeTypeID);
				row.ParentNodeID = parent.GetNode(session).Identifier;
				row.Name = name;
				row.Configuration = configuration;
				row.System = false;
				row.Hidden = false;
				row.ShowRecursiveListing = false;

				// Add to configuration
				ConfigDataSet.Node.AddNodeRow(row);

				// Create directory for new node
				VirtualFile file = GetFile(session, row.NodeID);

				// Creates backing storage for the new node only when it is missing; an existing
				// directory is left as it is.
				if (!file.DirectoryExists(session))
					file.CreateDirectory(session);

				return file;
			}
			catch
			{
				// On any failure, a row still in the Added state is deleted so the configuration
				// does not keep a half-created node; the original exception is then rethrown.
				if (row != null && row.RowState == DataRowState.Added)
					row.Delete();

				throw;
			}
		}

		/// <summary>
		/// Get calculated field value (user name for a user ID field
		/// </summary>
		/// <param name="fieldName">The name of the field</param>
		/// <param name="obj">The file object</param>
		/// <returns></returns>
		private object GetOwnerName(string fieldName, object obj)
		{
			if (!(obj is VirtualFileInfo))
				return null;

			VirtualFileInfo virtualFile = (VirtualFileInfo)obj;

			// FindByUserID returning null for an unknown owner ends in a NullReferenceException
			// here.
			return ConfigDataSet.User.FindByUserID(virtualFile.OwnerID).UserName;
		}

		/// <summary>
		/// Get calculated field value (group name for a group ID field
		/// </summary>
		/// <param name="fieldName">The name of the field</param>
		/// <param name="obj">The file object</param>
		/// <returns></returns>
		private object GetGroupName(string fieldName, object obj)
		{
			if (!(obj is VirtualFileInfo))
				return null;

			VirtualFileInfo virtualFile = (VirtualFileInfo)obj;

			// Looks the group up by the file's GroupID.
			return ConfigDataSet.Group.FindByGroupID(virtualFile.GroupID).Name;
		}
	}
}
