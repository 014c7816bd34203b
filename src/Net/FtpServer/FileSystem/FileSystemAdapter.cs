using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.FileSystem
{
	/// <summary>
	/// The FileSystemAdapter class implements the basic interface for virtual file system adapters.
	/// </summary>
	public class FileSystemAdapter : Extension
	{
		/// <summary>
		/// Local logger
		/// </summary>
		private static Logger log;

		/// <summary>
		/// A local reference to the file system provider
		/// </summary>
		private VirtualFileSystemProvider fileSystemProvider;

		/// <summary>
		/// The unique ID of the file system
		/// </summary>
		private Guid identifier;

		/// <summary>
		/// Name of the plugin
		/// </summary>
		private String name;

		/// <summary>
		/// True if it's a system plug-in
		/// </summary>
		private bool isSystem;

		/// <summary>
		/// Can permissions be modified?
		/// </summary>
		private bool handlesPermissions;

		/// <summary>
		/// Creates new file system adapter.
		/// </summary>
		/// <remarks>
		/// This creates an adapter that doesn't handle its own permissions.
		/// </remarks>
		protected FileSystemAdapter() : this(false)
		{
		}

		/// <summary>
		/// Creates new file system adapter.
		/// </summary>
		/// <param name="handlesPermissions">True if the adapters handles its own permissions</param>
		protected FileSystemAdapter(bool handlesPermissions)
		{
			// Fixed at construction; the parameterless constructor gives false.
			this.handlesPermissions = handlesPermissions;
		}

		/// <summary>
		/// Get the file provider
		/// </summary>
		/// <returns></returns>
		internal VirtualFileSystemProvider GetFileSystemProvider()
		{
			return fileSystemProvider;
		}

		/// <summary>
		/// The unique ID
		/// </summary>
		protected Guid Identifier
		{
			get
			{
				return identifier;
			}
		}

		/// <summary>
		/// The name of the file system
		/// </summary>
		protected string Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// True if this file system is a part of the server
		/// </summary>
		protected bool IsSystem
		{
			get
			{
				return isSystem;
			}
		}

		/// <summary>
		/// Flag indicating if permissions are handled by this file system
		/// </summary>
		public bool HandlesPermissions
		{
			get
			{
				return handlesPermissions;
			}
		}

		/// <summary>
		/// Get the platform independent common delimiter in path
		/// </summary>
		public virtual string PathDelimiter
		{
			get
			{
				// The default is the host OS separator; back-ends with another path syntax
				// override this.
				return Path.DirectorySeparatorChar.ToString();
			}
		}

		/// <summary>
		/// Initialize
		/// </summary>
		/// <param name="info">Closure of number of variables for the plug-in</param>
		public override void Initialize(IPlugInInfo info)
		{
			// Base initialization runs first; the provider reference is set only when the plug-in
			// info carries an object provider, and stays null otherwise.
			base.Initialize(info);
						
			// Get a reference to the file system provider object
			if (info.ObjectProvider != null)
				fileSystemProvider = (VirtualFileSystemProvider)info.ObjectProvider.GetObject("filesystem");

			identifier = info.PlugInIdentifier;
			name = info.PlugInName;
			isSystem = info.IsSystemPlugIn;
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public override void Dispose()
		{
		}

		/// <summary>
		/// Gets the actual local path of a file path in this adapter.
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path to resolve</param>
		/// <returns>The actual local path</returns>
		public virtual string GetAdapterFilePath(ISession session, IFileSystemNode node, string path)
		{
			// The default maps the virtual path one to one onto the adapter path.
			return path;
		}

		/// <summary>
		/// Does file exist
		/// </summary>
		/// <param name="session">The current user session.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path to check</param>
		/// <returns>True if it exists</returns>
		public virtual bool FileExists(ISession session, IFileSystemNode node, string path)
		{
			// The default reports nothing as existing, so the guarded getters below throw
			// not-found until this is overridden.
			return false;
		}

		/// <summary>
		/// Does directory exist
		/// </summary>
		/// <param name="session">The current user session.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path to check</param>
		/// <returns>True if it exists</returns>
		public virtual bool DirectoryExists(ISession session, IFileSystemNode node, string path)
		{
			return false;
		}

		/// <summary>
		/// Empty?
		/// </summary>
		/// <param name="session">The current user session.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path to check</param>
		/// <returns> True if empty</returns>
		public virtual bool DirectoryEmpty(ISession session, IFileSystemNode node, string path)
		{
			// A null pattern asks for every entry; a null or empty result both count as empty.
			VirtualFileInfo[] list = GetFileInfos(session, node, path, null);

			return list == null || list.Length == 0;
		}

		/// <summary>
		/// Open a read stream for the specified file.
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The absolute path in the virtual file system</param>
		/// <returns>The read stream</returns>
		/// <exception cref="NotStreamableException">The stream couldn't be opened</exception>
		public virtual Stream GetReadStream(ISession session, IFileSystemNode node, string path)
		{
			throw new NotStreamableException("Cannot read from virtual folders: {0}", VirtualFile.CombinePath(node.GetPath(session), path));
		}

		/// <summary>
		/// Called when the read stream is about to be closed.
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The absolute path in the virtual file system</param>
		/// <param name="stream">The stream to be closed</param>
		public virtual void OnReadStreamClosed(ISession session, IFileSystemNode node, string path, Stream stream)
		{
		}

		/// <summary>
		/// Open a write stream for specifying file.  Create the file if it 
		/// doesn't exist.
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The absolute path in the virtual file system</param>
		/// <param name="mode">The mode the file is opened in</param>
		/// <returns>The write stream</returns>
		/// <exception cref="NotStreamableException">The stream couldn't be opened</exception>
		public virtual Stream GetWriteStream(ISession session, IFileSystemNode node, string path, VirtualFileMode mode)
		{
			return GetWriteStream(session, node, path, false, mode);
		}

		/// <summary>
		/// Open a write stream for specifying file.  Create the file if it 
		/// doesn't exist.
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The absolute path in the virtual file system</param>
		/// <param name="encrypted">Store the file in encrypted format</param>
		/// <param name="mode">The mode the file is opened in</param>
		/// <returns>The write stream</returns>
		/// <exception cref="NotStreamableException">The stream couldn't be opened</exception>
		public virtual Stream GetWriteStream(ISession session, IFileSystemNode node, string path, bool encrypted, VirtualFileMode mode)
		{
			throw new NotStreamableException("Cannot write to virtual folders: {0}", VirtualFile.CombinePath(node.GetPath(session), path));
		}

		/// <summary>
		/// Called when the write stream is about to be closed.
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The absolute path in the virtual file system</param>
		/// <param name="stream">The stream to be closed</param>
		public virtual void OnWriteStreamClosed(ISession session, IFileSystemNode node, string path, Stream stream)
		{
		}

		/// <summary>
		/// Enumerate file information structures
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path to list</param>
		/// <param name="pattern">The pattern - or null for all files</param>
		/// <returns>List of virtual file information structures</returns>
		public virtual IEnumerable<VirtualFileInfo> EnumerateFileInfos(ISession session, IFileSystemNode node, string path, string pattern)
		{
			return EnumerateFileInfos(session, node, path, pattern, false);
		}

		/// <summary>
		/// Enumerate file information structures
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path to list</param>
		/// <param name="pattern">The pattern - or null for all files</param>
		/// <param name="recursive">True if the listing is recursive</param>
		/// <returns>The list</returns>
		public virtual IEnumerable<VirtualFileInfo> EnumerateFileInfos(ISession session, IFileSystemNode node, string path, string pattern, bool recursive)
		{
			// Files come first and then directories, each group sorted by name. The recursive flag
			// is ignored here, so the listing covers a single level only.
			VirtualFileInfo[] list = GetFileInfos(session, node, path, pattern);

			// Unlike DirectoryEmpty, this assumes GetFileInfos never returns null.
			return list.Where(i => !i.IsDirectory).OrderBy(i => i.Name).Concat(list.Where(i => i.IsDirectory).OrderBy(i => i.Name));
		}

		/// <summary>
		/// Get list of file information structures.
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path to check</param>
		/// <param name="pattern">The pattern to use (or null for all)</param>
		/// <returns>File paths</returns>
		public virtual VirtualFileInfo[] GetFileInfos(ISession session, IFileSystemNode node, string path, string pattern)
		{
			// Raises not-found for a missing directory; an existing one yields an empty array,
			// never null.
			if (!DirectoryExists(session, node, path))
				throw new VirtualDirectoryNotFoundException(path);

			return new VirtualFileInfo[0];
		}

		/// <summary>
		/// Check if length of a specifying file is known
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path to check</param>
		/// <returns>True if length is known</returns>
		public virtual bool IsFileLengthKnown(ISession session, IFileSystemNode node, string path)
		{
			return false;
		}

		/// <summary>
		/// Get length (in bytes) of a specifying file
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path to check</param>
		/// <returns>The length</returns>
		public virtual long GetFileLength(ISession session, IFileSystemNode node, string path)
		{
			// Checks existence first so a missing file raises not-found instead of returning 0.
			if (!FileExists(session, node, path))
				throw new VirtualFileNotFoundException(path);

			return 0;
		}

		/// <summary>
		/// Get modified time of a specifying file
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path to check</param>
		/// <returns>The modified time</returns>
		public virtual DateTime GetModifiedTime(ISession session, IFileSystemNode node, string path)
		{
			if (!FileExists(session, node, path))
				throw new VirtualFileNotFoundException(path);

			// Local time, reached only if FileExists has been overridden to report the file.
			return DateTime.Now;
		}

		/// <summary>
		/// Set modified time of specifying file.
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path to check</param>
		/// <param name="dateTime">The new modified time of the file</param>
		public virtual void SetModifiedTime(ISession session, IFileSystemNode node, string path, DateTime dateTime)
		{
			// The default only checks existence and discards the new time.
			if (!FileExists(session, node, path))
				throw new VirtualFileNotFoundException(path);
		}

		/// <summary>
		/// Creates directory on specifying path including creation of 
		/// necessary parent directories.
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path to check</param>
		/// <exception cref="FileSystemException">If the path can't be created</exception>
		public virtual void CreateDirectory(ISession session, IFileSystemNode node, string path)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Delete file on specified path.
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path of the file to be deleted</param>
		/// <exception cref="FileSystemException">If the file can't be deleted</exception>
		public virtual void DeleteFile(ISession session, IFileSystemNode node, string path)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Delete directory on specified path.
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about
		/// the session and user via the session object.</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path of the directory to be deleted</param>
		/// <exception cref="FileSystemException">If the directory can't be deleted</exception>
		public virtual void DeleteDirectory(ISession session, IFileSystemNode node, string path)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Move a file from one path to another
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about the
		/// session and user via the session object.</param>
		/// <param name="fromNode">The node to move from</param>
		/// <param name="fromPath">Path to move from</param>
		/// <param name="toAdapter">The adapter to move to</param>
		/// <param name="toNode">The node to move to</param>
		/// <param name="toPath">Path to move to</param>
		/// <returns>True if move succeeded</returns>
		/// <exception cref="FileSystemException">If move fails</exception>
		public virtual bool MoveFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Copy a file from one path to another
		/// </summary>
		/// <param name="session">The current user session. You can obtain information about the
		/// session and user via the session object.</param>
		/// <param name="fromNode">The node to copy from</param>
		/// <param name="fromPath">Path to copy from</param>
		/// <param name="toAdapter">The adapter to copy to (or null)</param>
		/// <param name="toNode">The node to copy to</param>
		/// <param name="toPath">Path to copy to</param>
		/// <returns>True if copy succeeded</returns>
		public virtual bool CopyFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
		{
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Create a size watcher for a file/directory
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The path</param>
		/// <returns>The watcher (or null if not supported)</returns>
		public virtual ISizeWatcher GetSizeWatcher(ISession session, IFileSystemNode node, string path)
		{
			// Null means no size watching is supported; callers must check for it.
			return null;
		}

		/// <summary>
		/// Get permissions for a resource (considering backing store permissions)
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="path">The virtual path (and/or UID)</param>
		/// <returns>The permissions</returns>
		public virtual EffectivePermissions GetPermissions(ISession session, IFileSystemNode node, string path)
		{
			// Null means the adapter adds no permissions from its own store.
			return null;
		}

		/// <summary>
		/// Set permissions for a resource (considering backing store permissions)
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="fileSystemNode">The node the operation is on</param>
		/// <param name="path">The virtual path (and/or UID)</param>
		/// <param name="permissions">The permissions</param>
		public virtual void SetPermissions(ISession session, IFileSystemNode fileSystemNode, string path, Permissions permissions)
		{
			// The default only logs and leaves permissions as they are.
			log.Debug(GetType().Name + " doesn't support setting permissions");
		}

		/// <summary>
		/// Get the owner of the given file
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="node">The node the operation is on</param>
		/// <param name="virtualPath">The virtual path</param>
		/// <returns>The user ID</returns>
		public virtual Guid GetOwnerID(ISession session, IFileSystemNode node, string virtualPath)
		{
			// The default owner is the one applied to the node, whatever the path inside it.
			return node.GetAppliedPermissions(session).OwnerID;
		}

		/// <summary>
		/// Create configuration object for NodeConfiguration configuration using a snapshot of the current configuration
		/// </summary>
		/// <param name="configuration">The current configuration</param>
		/// <param name="changeHandler">The handler to call when the node is being saved (or null)</param>
		/// <returns>The new configuration object (or null if not supported)</returns>
		public FolderConfiguration NewConfigurationObject(string configuration, Action<string> changeHandler = null)
		{
			// Public entry point: wraps the protected factory and, when given a handler, passes
			// the serialized configuration to it on every property change.
			FolderConfiguration newConfig = NewConfigurationObject(configuration);

			if (newConfig != null && changeHandler != null)
				newConfig.PropertyChanged += delegate { changeHandler(newConfig.ToString()); };

			return newConfig;
		}

		/// <summary>
		/// Create configuration object for NodeConfiguration configuration using a snapshot of the current configuration
		/// </summary>
		/// <param name="configuration">The current configuration</param>
		/// <returns>The new configuration object (or null if not supported)</returns>
		protected virtual FolderConfiguration NewConfigurationObject(string configuration)
		{
			// Null means the adapter has no editable configuration; the public overload then
			// attaches no handler.
			return null;
		}

		/// <summary>
		/// Initializes the <see cref="FileSystemAdapter"/> class.
		/// </summary>
		static FileSystemAdapter()
		{
			// One shared logger is created once for all adapter types.
			log = Logger.GetLogger("FileSystemAdapter");
		}
	}
}
