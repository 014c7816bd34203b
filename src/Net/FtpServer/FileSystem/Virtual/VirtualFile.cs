using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Virtual
{
	/// <summary>
	/// A file or folder of the virtual file system: the deepest node on its path plus the rest
	/// of the path, which the node's adapter resolves.
	/// </summary>
	public partial class VirtualFile : IVirtualDirectory
	{
		private static readonly Logger log = Logger.GetLogger("VirtualFile");

		private ISession session;
		private VirtualFileSystemProvider provider;
		private VirtualNode node;
		private List<string> parts;
		private int offset;

		/// <summary>
		/// Create a virtual file
		/// </summary>
		/// <param name="session">The session the file was resolved for</param>
		/// <param name="provider">The file system</param>
		/// <param name="node">The deepest node on the path</param>
		/// <param name="parts">The path elements; element 0 stands for the root</param>
		/// <param name="offset">The index of the first element the node doesn't cover</param>
		internal VirtualFile(ISession session, VirtualFileSystemProvider provider, VirtualNode node, List<string> parts, int offset)
		{
			this.session = session;
			this.provider = provider;
			this.node = node;
			this.parts = parts;
			this.offset = Math.Min(Math.Max(offset, 1), parts.Count);
		}

		/******************************************************************
		 * Paths
		 ******************************************************************/

		/// <summary>
		/// Split an absolute path into its elements. Element 0 is "" (the root); "." and empty
		/// elements are dropped and ".." removes the element before it (never the root).
		/// </summary>
		public static List<string> SplitPath(string path)
		{
			List<string> result = new List<string>();
			result.Add("");
			if (path == null)
				return result;
			foreach (string part in path.Replace('\\', '/').Split('/'))
			{
				if (part.Length == 0 || part == ".")
					continue;
				if (part == "..")
				{
					if (result.Count > 1)
						result.RemoveAt(result.Count - 1);
					continue;
				}
				result.Add(part);
			}
			return result;
		}

		/// <summary>
		/// Combine an absolute path with a relative or absolute one. A null or empty second path
		/// gives the first; an absolute second path replaces the first. "." and ".." are resolved.
		/// </summary>
		public static string CombinePath(string path, string relativePath)
		{
			string combined;
			if (string.IsNullOrEmpty(relativePath))
				combined = path;
			else if (relativePath.StartsWith("/") || string.IsNullOrEmpty(path))
				combined = relativePath;
			else
				combined = path.TrimEnd('/') + "/" + relativePath;
			return JoinPath(SplitPath(combined), int.MaxValue);
		}

		/// <summary>
		/// Join a path below a folder: the second path is taken relative to the first even if it
		/// starts with "/", and a trailing "/" (naming a folder) is kept, so ("/a", "/") gives
		/// "/a/" and ("/a", "b/") gives "/a/b/". "." and ".." are resolved.
		/// </summary>
		public static string Combine(string path, string relativePath)
		{
			string combined = CombinePath(path, relativePath == null ? null : relativePath.TrimStart('/'));
			if (relativePath != null && relativePath.EndsWith("/") && !combined.EndsWith("/"))
				combined += "/";
			return combined;
		}

		/// <summary>
		/// The last element of a path ("" for the root)
		/// </summary>
		public static string GetName(string path)
		{
			List<string> p = SplitPath(path);
			return p[p.Count - 1];
		}

		/// <summary>
		/// The path of the parent folder ("/" for the root and its children)
		/// </summary>
		public static string GetParentPath(string path)
		{
			List<string> p = SplitPath(path);
			return JoinPath(p, p.Count - 1);
		}

		private static string JoinPath(List<string> parts, int count)
		{
			count = Math.Min(count, parts.Count);
			if (count <= 1)
				return "/";
			return "/" + string.Join("/", parts.Skip(1).Take(count - 1));
		}

		/// <summary>
		/// The absolute virtual path
		/// </summary>
		public string AbsolutePath
		{
			get { return JoinPath(parts, parts.Count); }
		}

		/// <summary>
		/// The name (last element of the path)
		/// </summary>
		public string Name
		{
			get { return parts[parts.Count - 1]; }
		}

		/// <summary>
		/// The path inside the node, relative, without a leading "/" ("" for the node itself)
		/// </summary>
		public string AdapterPath
		{
			get { return string.Join("/", parts.Skip(offset)); }
		}

		/// <summary>
		/// The absolute virtual path
		/// </summary>
		public override string ToString()
		{
			return AbsolutePath;
		}

		/******************************************************************
		 * Node and adapter
		 ******************************************************************/

		/// <summary>
		/// The deepest node on the path
		/// </summary>
		public VirtualNode GetNode(ISession session)
		{
			return node;
		}

		/// <summary>
		/// True if the file is a node of the virtual tree itself, not something inside a node
		/// </summary>
		public bool IsVirtualFolder()
		{
			return offset >= parts.Count;
		}

		/// <summary>
		/// The adapter of the node, created once per session
		/// </summary>
		public FileSystemAdapter GetAdapter(ISession session)
		{
			return provider.GetAdapter(session, provider.GetNodeType(node.NodeTypeID));
		}

		/// <summary>
		/// The file's own permissions, as the adapter reports them or else the node's.
		/// </summary>
		public Permissions GetPermissions(ISession session)
		{
			return node.GetAppliedPermissions(session);
		}

		/// <summary>
		/// What the session's user may do with the file: the owner, group and all-users rights
		/// of the node that holds it (see <see cref="VirtualNode.GetAppliedPermissions"/>), as
		/// far as the user is the node's owner or a member of its group, limited by the rights
		/// the adapter's own store gives (if it reports any).
		/// </summary>
		public EffectivePermissions GetEffectivePermissions(ISession session)
		{
			NodePermissions permissions = node.GetAppliedPermissions(session);
			ServerSession serverSession = session as ServerSession;
			Guid userID = serverSession != null && serverSession.User != null ? serverSession.User.UserID : Guid.Empty;
			bool isOwner = userID != Guid.Empty && userID == permissions.OwnerID;
			bool isInGroup = userID != Guid.Empty && provider.IsMember(userID, permissions.GroupID);
			EffectivePermissions result = permissions.GetEffectivePermissions(isOwner, isInGroup);
			if (!IsVirtualFolder())
			{
				EffectivePermissions stored = GetAdapter(session).GetPermissions(session, node, AdapterPath);
				if (stored != null)
					result = result & stored;
			}
			return result;
		}

		/// <summary>
		/// Throws a <see cref="VirtualFilePermissionException"/> unless the session's user has
		/// the permission on the file.
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="permission">One permission bit</param>
		public void CheckPermission(ISession session, PermissionBits permission)
		{
			if (!GetEffectivePermissions(session)[permission])
			{
				log.Debug("{0} has no {1} permission on {2}", session.UserName, permission, AbsolutePath);
				throw new VirtualFilePermissionException("Permission denied ({0}): {1}",
					Permissions.GetReadablePermission(permission), AbsolutePath);
			}
		}

		/// <summary>
		/// Throws a <see cref="VirtualDirectoryNotFoundException"/> if the path leaves the tree:
		/// an element below a virtual folder that is none of its nodes. The last element may be
		/// missing (it is what an operation creates); the folder holding it must exist.
		/// </summary>
		private void CheckParentInTree(ISession session)
		{
			if (parts.Count - offset > 1 && GetAdapter(session) is VirtualFileSystemAdapter)
				throw new VirtualDirectoryNotFoundException(GetParentPath(AbsolutePath));
		}

		/// <summary>
		/// The ID of the file's owner
		/// </summary>
		public Guid GetOwnerID(ISession session)
		{
			return GetAdapter(session).GetOwnerID(session, node, AdapterPath);
		}

		/// <summary>
		/// The actual path of the file in its adapter's store, for the session it was resolved for
		/// </summary>
		public string GetPhysicalFileName()
		{
			return GetLocation(session);
		}

		/// <summary>
		/// The actual path of the file in its adapter's store
		/// </summary>
		public string GetLocation(ISession session)
		{
			return GetAdapter(session).GetAdapterFilePath(session, node, AdapterPath);
		}

		/******************************************************************
		 * Queries
		 ******************************************************************/

		/// <summary>
		/// True if the path is an existing folder
		/// </summary>
		public bool DirectoryExists(ISession session)
		{
			if (IsVirtualFolder())
				return true;
			if (GetAdapter(session) is VirtualFileSystemAdapter)
				return false;
			return GetAdapter(session).DirectoryExists(session, node, AdapterPath);
		}

		/// <summary>
		/// True if the path is an existing file
		/// </summary>
		public bool FileExists(ISession session)
		{
			if (IsVirtualFolder())
				return false;
			return GetAdapter(session).FileExists(session, node, AdapterPath);
		}

		/// <summary>
		/// True if the path is an existing file or folder
		/// </summary>
		public bool Exists(ISession session)
		{
			return DirectoryExists(session) || FileExists(session);
		}

		/// <summary>
		/// List the folder: its child nodes (as folders) and its adapter's entries. Hidden nodes
		/// are left out; an entry of the adapter with a child node's name is replaced by the node.
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="pattern">Wildcard pattern for the adapter's entries, or null for all</param>
		/// <returns>The entries</returns>
		public VirtualFileInfo[] GetFileInfos(ISession session, string pattern)
		{
			CheckPermission(session, PermissionBits.DirList);
			List<VirtualFileInfo> result = new List<VirtualFileInfo>();
			HashSet<string> nodeNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			FileSystemAdapter adapter = GetAdapter(session);
			if (IsVirtualFolder())
			{
				foreach (VirtualNode child in node.GetChildren(session))
				{
					nodeNames.Add(child.Name);
					if (child.Hidden)
						continue;
					VirtualFileInfo info = new VirtualFileInfo(child.Name);
					info.LastWriteTime = info.CreationTime = child.ModifiedTime;
					NodePermissions permissions = child.GetAppliedPermissions(session);
					info.Permissions = permissions;
					info.OwnerID = permissions.OwnerID;
					info.GroupID = permissions.GroupID;
					result.Add(info);
				}
			}
			if (!(adapter is VirtualFileSystemAdapter))
			{
				Permissions permissions = node.GetAppliedPermissions(session);
				foreach (VirtualFileInfo info in adapter.GetFileInfos(session, node, AdapterPath, pattern))
				{
					if (nodeNames.Contains(info.Name))
						continue;
					if (info.Permissions == null)
						info.Permissions = permissions;
					result.Add(info);
				}
			}
			else if (!IsVirtualFolder())
				throw new VirtualDirectoryNotFoundException(AbsolutePath);
			return result.ToArray();
		}

		/// <summary>
		/// Length of the file in bytes
		/// </summary>
		public long GetLength(ISession session)
		{
			return GetAdapter(session).GetFileLength(session, node, AdapterPath);
		}

		/// <summary>
		/// Last modified time
		/// </summary>
		public DateTime GetModifiedTime(ISession session)
		{
			if (IsVirtualFolder())
				return node.ModifiedTime;
			return GetAdapter(session).GetModifiedTime(session, node, AdapterPath);
		}

		/// <summary>
		/// Set the last modified time
		/// </summary>
		public void SetModifiedTime(ISession session, DateTime time)
		{
			CheckPermission(session, PermissionBits.FileWrite);
			GetAdapter(session).SetModifiedTime(session, node, AdapterPath, time);
		}

		/// <summary>
		/// CRC-32 of a range of the file
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="position">Start of the range</param>
		/// <param name="length">Length of the range, or a negative value for the rest of the file</param>
		/// <returns>The CRC</returns>
		public uint GetCrc32(ISession session, long position, int length)
		{
			uint crc = 0xffffffff;
			using (Stream stream = GetInputStream(session))
			{
				if (position > 0)
				{
					if (stream.CanSeek)
						stream.Seek(position, SeekOrigin.Begin);
					else
						Skip(stream, position);
				}
				byte[] buffer = new byte[65536];
				long remaining = length < 0 ? long.MaxValue : length;
				while (remaining > 0)
				{
					int n = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, remaining));
					if (n <= 0)
						break;
					for (int i = 0; i < n; i++)
					{
						crc ^= buffer[i];
						for (int k = 0; k < 8; k++)
							crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
					}
					remaining -= n;
				}
			}
			return ~crc;
		}

		private static void Skip(Stream stream, long count)
		{
			byte[] buffer = new byte[65536];
			while (count > 0)
			{
				int n = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, count));
				if (n <= 0)
					break;
				count -= n;
			}
		}

		/******************************************************************
		 * Changes
		 ******************************************************************/

		/// <summary>
		/// Create the folder (and missing parents inside the node)
		/// </summary>
		public void CreateDirectory(ISession session)
		{
			CheckParentInTree(session);
			CheckPermission(session, PermissionBits.DirCreate);
			GetAdapter(session).CreateDirectory(session, node, AdapterPath);
			PostEvent(session, TriggerEventType.CreateFolder, AbsolutePath, null);
		}

		/// <summary>
		/// Make the folder in the adapter's store if it isn't there. This is the server's own
		/// action (e.g. for a user's home folder), so the user's permissions are not checked.
		/// </summary>
		internal void EnsureDirectory(ISession session)
		{
			FileSystemAdapter adapter = GetAdapter(session);
			if (!adapter.DirectoryExists(session, node, AdapterPath))
			{
				log.Info("Creating folder {0}", AbsolutePath);
				adapter.CreateDirectory(session, node, AdapterPath);
			}
		}

		/// <summary>
		/// Delete the file
		/// </summary>
		public void DeleteFile(ISession session)
		{
			CheckPermission(session, PermissionBits.FileDelete);
			GetAdapter(session).DeleteFile(session, node, AdapterPath);
			PostEvent(session, TriggerEventType.DeleteFile, AbsolutePath, null);
		}

		/// <summary>
		/// Delete the folder
		/// </summary>
		public void DeleteDirectory(ISession session)
		{
			if (IsVirtualFolder())
				throw new VirtualFilePermissionException("Cannot delete virtual folder {0}", AbsolutePath);
			CheckPermission(session, PermissionBits.DirDelete);
			GetAdapter(session).DeleteDirectory(session, node, AdapterPath);
			PostEvent(session, TriggerEventType.DeleteFolder, AbsolutePath, null);
		}

		/// <summary>
		/// Move (rename) the file or folder to another path
		/// </summary>
		/// <returns>True if moved</returns>
		public bool MoveTo(ISession session, VirtualFile target)
		{
			if (IsVirtualFolder())
				throw new VirtualFilePermissionException("Cannot rename virtual folder {0}", AbsolutePath);
			target.CheckParentInTree(session);
			PermissionBits rename = DirectoryExists(session) ? PermissionBits.DirRename : PermissionBits.FileRename;
			CheckPermission(session, rename);
			target.CheckPermission(session, rename);
			if (!GetAdapter(session).MoveFile(session, node, AdapterPath, target.GetAdapter(session), target.node, target.AdapterPath))
				return false;
			PostEvent(session, rename == PermissionBits.DirRename ? TriggerEventType.RenameFolder : TriggerEventType.RenameFile, target.AbsolutePath, AbsolutePath);
			return true;
		}

		/// <summary>
		/// Copy the file to another path
		/// </summary>
		/// <returns>True if copied</returns>
		public bool CopyTo(ISession session, VirtualFile target)
		{
			target.CheckParentInTree(session);
			CheckPermission(session, PermissionBits.FileRead);
			target.CheckPermission(session, PermissionBits.FileWrite);
			return GetAdapter(session).CopyFile(session, node, AdapterPath, target.GetAdapter(session), target.node, target.AdapterPath);
		}

		/// <summary>
		/// Open the file for reading
		/// </summary>
		public Stream GetInputStream(ISession session)
		{
			CheckPermission(session, PermissionBits.FileRead);
			return GetAdapter(session).GetReadStream(session, node, AdapterPath);
		}

		/// <summary>
		/// Open the file for writing
		/// </summary>
		public Stream GetOutputStream(ISession session, VirtualFileMode mode)
		{
			CheckParentInTree(session);
			CheckPermission(session, mode == VirtualFileMode.Create ? PermissionBits.FileWrite : PermissionBits.FileAppend);
			return GetAdapter(session).GetWriteStream(session, node, AdapterPath, mode);
		}

		/// <summary>
		/// Open the file for writing, optionally encrypted
		/// </summary>
		public Stream GetOutputStream(ISession session, bool encrypted, VirtualFileMode mode)
		{
			CheckParentInTree(session);
			CheckPermission(session, mode == VirtualFileMode.Create ? PermissionBits.FileWrite : PermissionBits.FileAppend);
			return GetAdapter(session).GetWriteStream(session, node, AdapterPath, encrypted, mode);
		}

		/// <summary>
		/// A watcher for the size of the file or folder (null if the adapter has none)
		/// </summary>
		public ISizeWatcher CreateSizeWatcher(ISession session)
		{
			return GetAdapter(session).GetSizeWatcher(session, node, AdapterPath);
		}

		/// <summary>
		/// Tells the server's triggers of a change or transfer that the session's user made.
		/// </summary>
		private static void PostEvent(ISession session, TriggerEventType type, string path, string oldPath, long bytesTransferred = 0, Exception ex = null)
		{
			ServerSession serverSession = session as ServerSession;
			if (serverSession != null)
				serverSession.PostEvent(type, path, oldPath, bytesTransferred, ex);
		}
	}
}
