using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Utility.EncryptStream;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Windows
{
	/// <summary>
	/// Base of the adapters that map a node onto a folder of the local (native) file system.
	/// Subclasses say where a virtual path lies on disk (<see cref="GetNativePath"/>); this
	/// class does the disk I/O and turns I/O errors into file-system exceptions.
	/// </summary>
	public abstract class WindowsAdapter : FileSystemAdapter
	{
		private static readonly Logger log = Logger.GetLogger("WindowsAdapter");

		/// <summary>
		/// Buffer size of file streams
		/// </summary>
		protected const int FILE_BUFFER_LEN = 65536;

		/// <summary>
		/// Lock objects per native path, with their use counts
		/// </summary>
		private static readonly Dictionary<string, PathLock> pathLocks = new Dictionary<string, PathLock>();

		/// <summary>
		/// The site the adapter serves (null if the object provider has none)
		/// </summary>
		protected Site site;

		/// <summary>
		/// Protects default constructor so derived classes can use default construction.
		/// </summary>
		protected WindowsAdapter()
		{
		}

		/// <summary>
		/// Initialize; the site is taken from the object provider
		/// </summary>
		public override void Initialize(IPlugInInfo info)
		{
			base.Initialize(info);
			if (info.ObjectProvider != null)
				site = info.ObjectProvider.GetObject("site") as Site;
		}

		/******************************************************************
		 * Paths
		 ******************************************************************/

		/// <summary>
		/// The configuration of the node (the folder on disk, possibly with macros)
		/// </summary>
		protected virtual string GetNodeConfiguration(ISession session, IFileSystemNode node, string virtualPath)
		{
			string configuration = node.Configuration;
			if (string.IsNullOrEmpty(configuration))
				throw new InvalidVirtualPathException("No folder is configured for {0}", node.GetPath(session));
			return configuration;
		}

		/// <summary>
		/// The native path of a path inside the node: the node's folder combined with the path.
		/// </summary>
		internal virtual NativePath GetNativePath(ISession session, IFileSystemNode node, string virtualPath)
		{
			string folder = GetNodeConfiguration(session, node, virtualPath);
			PathType type = StringCache.GetPathType(folder);
			if (virtualPath.Length > 0 && Path.IsPathRooted(virtualPath))
				throw new ArgumentException("Invalid folder-name: " + virtualPath, "virtualPath");
			return new NativePath(folder, virtualPath, type);
		}

		/// <summary>
		/// The native path of a path inside the node
		/// </summary>
		public NativePath GetNode(ISession session, IFileSystemNode node, string virtualPath)
		{
			return GetNativePath(session, node, virtualPath);
		}

		/// <summary>
		/// The native path as a string, without checking that it exists
		/// </summary>
		protected string GetValidWindowsPath(ISession session, IFileSystemNode node, string virtualPath)
		{
			return GetNativePath(session, node, virtualPath).Path;
		}

		/// <summary>
		/// The name of the last element of a native path (either separator)
		/// </summary>
		public static string GetItemName(string path)
		{
			path = path.TrimEnd('/', '\\');
			int i = path.LastIndexOfAny(new char[] { '/', '\\' });
			return i < 0 ? path : path.Substring(i + 1);
		}

		/// <summary>
		/// The native path of a file
		/// </summary>
		public override string GetAdapterFilePath(ISession session, IFileSystemNode node, string path)
		{
			return GetNativePath(session, node, path).Path;
		}

		/// <summary>
		/// Take on the identity configured for the node while accessing it. The base has none
		/// and returns null.
		/// </summary>
		internal virtual IDisposable Personate(ISession session, IFileSystemNode node, string virtualPath)
		{
			return null;
		}

		/// <summary>
		/// Serialize access to one native path and take on the node's identity. Dispose the
		/// result to release both.
		/// </summary>
		protected IDisposable LockPath(ISession session, IFileSystemNode node, string virtualPath)
		{
			string key = GetNativePath(session, node, virtualPath).Path;
			PathLock pathLock;
			lock (pathLocks)
			{
				if (!pathLocks.TryGetValue(key, out pathLock))
					pathLocks[key] = pathLock = new PathLock(key);
				pathLock.Count++;
			}
			System.Threading.Monitor.Enter(pathLock);
			IDisposable personation;
			try
			{
				personation = Personate(session, node, virtualPath);
			}
			catch
			{
				pathLock.Release();
				throw;
			}
			return new LockContext(pathLock, personation);
		}

		/// <summary>
		/// A lock on a native path, removed from the table when the last user releases it
		/// </summary>
		private class PathLock
		{
			private string key;
			internal int Count;

			internal PathLock(string key)
			{
				this.key = key;
			}

			internal void Release()
			{
				System.Threading.Monitor.Exit(this);
				lock (pathLocks)
				{
					if (--Count == 0)
						pathLocks.Remove(key);
				}
			}
		}

		/// <summary>
		/// Releases the personation, then the path lock
		/// </summary>
		private class LockContext : IDisposable
		{
			private PathLock pathLock;
			private IDisposable personation;

			internal LockContext(PathLock pathLock, IDisposable personation)
			{
				this.pathLock = pathLock;
				this.personation = personation;
			}

			public void Dispose()
			{
				if (pathLock == null)
					return;
				if (personation != null)
					personation.Dispose();
				pathLock.Release();
				pathLock = null;
			}
		}

		/******************************************************************
		 * Errors
		 ******************************************************************/

		/// <summary>
		/// Log an exception from the native file system
		/// </summary>
		protected void LogWindowsException(Exception e, string path)
		{
			log.Debug("File-system error on {0}: {1}", path, e.Message);
		}

		/// <summary>
		/// A message for an error opening a file
		/// </summary>
		protected string GetExceptionMessage(Exception e, string path, FileMode mode, FileAccess access, FileShare share)
		{
			string what = (access & FileAccess.Write) != 0 ? "write" : "read";
			if (e is FileNotFoundException || e is DirectoryNotFoundException)
				return "File not found: " + GetItemName(path);
			if (e is UnauthorizedAccessException)
				return "Permission denied: cannot " + what + " " + GetItemName(path);
			if (e is IOException)
				return "Cannot " + what + " " + GetItemName(path) + ": " + e.Message;
			return e.Message;
		}

		/// <summary>
		/// Turn an exception of the native file system into a file-system exception
		/// </summary>
		protected Exception MapException(Exception e, string path, bool isDirectory)
		{
			LogWindowsException(e, path);
			if (e is ServerException)
				return e;
			string name = GetItemName(path);
			if (e is FileNotFoundException)
				return new VirtualFileNotFoundException(e, "File not found: {0}", name);
			if (e is DirectoryNotFoundException)
				return isDirectory ? (Exception)new VirtualDirectoryNotFoundException(e, "Folder not found: {0}", name)
					: new VirtualFileNotFoundException(e, "File not found: {0}", name);
			if (e is UnauthorizedAccessException || e is System.Security.SecurityException)
				return new VirtualFilePermissionException(e, "Permission denied: {0}", name);
			if (e is ArgumentException || e is NotSupportedException || e is PathTooLongException)
				return new InvalidVirtualPathException(e, "Invalid path: {0}", name);
			if (e is IOException)
				return new VirtualFileIOException(e, "{0}: {1}", name, e.Message);
			return new VirtualFileSystemException(e, "{0}", e.Message);
		}

		/******************************************************************
		 * Streams
		 ******************************************************************/

		/// <summary>
		/// Open a stream on a file. The context (e.g. a personation) is disposed with the stream.
		/// </summary>
		protected virtual Stream GetStream(ISession session, IDisposable context, IFileSystemNode node, string path,
			bool encrypted, FileMode mode, FileAccess access, FileShare share)
		{
			string nativePath = GetNativePath(session, node, path).Path;
			try
			{
				return new PossiblyEncryptedFileStream(context, nativePath, encrypted,
					session != null ? session.EncryptionPassword : null, mode, access, share, FILE_BUFFER_LEN);
			}
			catch (Exception e)
			{
				LogWindowsException(e, nativePath);
				throw new ServerErrorException(e, "{0}", GetExceptionMessage(e, nativePath, mode, access, share));
			}
		}

		/// <seealso cref='FileSystemAdapter.GetReadStream'/>
		public override Stream GetReadStream(ISession session, IFileSystemNode node, string path)
		{
			// FileExists rather than the disk: a subclass may serve files that aren't on disk
			// (entries of a zip file)
			if (!FileExists(session, node, path))
				throw new VirtualFileNotFoundException("File not found: {0}", GetItemName(GetNativePath(session, node, path).Path));
			IDisposable context = Personate(session, node, path);
			try
			{
				return GetStream(session, context, node, path, false, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			}
			catch
			{
				if (context != null)
					context.Dispose();
				throw;
			}
		}

		/// <seealso cref='FileSystemAdapter.GetWriteStream(ISession,IFileSystemNode,string,bool,VirtualFileMode)'/>
		public override Stream GetWriteStream(ISession session, IFileSystemNode node, string path, bool encrypted, VirtualFileMode mode)
		{
			FileMode fileMode;
			FileAccess access = FileAccess.Write;
			switch (mode)
			{
				case VirtualFileMode.Append:
					fileMode = FileMode.Append;
					break;
				case VirtualFileMode.Resume:
					fileMode = FileMode.OpenOrCreate;
					access = FileAccess.ReadWrite;
					break;
				default:
					fileMode = FileMode.Create;
					break;
			}
			if (Directory.Exists(GetNativePath(session, node, path).Path))
				throw new VirtualFileIOException("{0} is a folder", path);
			IDisposable context = Personate(session, node, path);
			try
			{
				return GetStream(session, context, node, path, encrypted, fileMode, access, FileShare.Read);
			}
			catch
			{
				if (context != null)
					context.Dispose();
				throw;
			}
		}

		/******************************************************************
		 * Queries
		 ******************************************************************/

		/// <seealso cref='FileSystemAdapter.FileExists'/>
		public override bool FileExists(ISession session, IFileSystemNode node, string path)
		{
			using (Personate(session, node, path))
				return File.Exists(GetNativePath(session, node, path).Path);
		}

		/// <seealso cref='FileSystemAdapter.DirectoryExists'/>
		public override bool DirectoryExists(ISession session, IFileSystemNode node, string path)
		{
			using (Personate(session, node, path))
				return Directory.Exists(GetNativePath(session, node, path).Path);
		}

		/// <seealso cref='FileSystemAdapter.DirectoryEmpty'/>
		public override bool DirectoryEmpty(ISession session, IFileSystemNode node, string path)
		{
			string nativePath = GetNativePath(session, node, path).Path;
			using (Personate(session, node, path))
			{
				try
				{
					return !Directory.EnumerateFileSystemEntries(nativePath).Any();
				}
				catch (Exception e)
				{
					throw MapException(e, nativePath, true);
				}
			}
		}

		/// <summary>
		/// Describe a file or folder of the native file system
		/// </summary>
		protected VirtualFileInfo ToFileInfo(FileSystemInfo info)
		{
			bool isDirectory = info is DirectoryInfo;
			bool hidden = info.Name.StartsWith(".") || (info.Attributes & FileAttributes.Hidden) != 0;
			return new VirtualFileInfo(info.Name, isDirectory, isDirectory ? 0 : ((FileInfo)info).Length, hidden,
				info.CreationTime, info.LastWriteTime, null);
		}

		/// <seealso cref='FileSystemAdapter.GetFileInfos(ISession,IFileSystemNode,string,string)'/>
		public override VirtualFileInfo[] GetFileInfos(ISession session, IFileSystemNode node, string path, string pattern)
		{
			string nativePath = GetNativePath(session, node, path).Path;
			using (Personate(session, node, path))
			{
				try
				{
					DirectoryInfo directory = new DirectoryInfo(nativePath);
					if (!directory.Exists)
						throw new VirtualDirectoryNotFoundException(path);
					return directory.EnumerateFileSystemInfos(string.IsNullOrEmpty(pattern) ? "*" : pattern)
						.Select(ToFileInfo).ToArray();
				}
				catch (Exception e)
				{
					throw MapException(e, nativePath, true);
				}
			}
		}

		/// <seealso cref='FileSystemAdapter.EnumerateFileInfos(ISession,IFileSystemNode,string,string,bool)'/>
		public override IEnumerable<VirtualFileInfo> EnumerateFileInfos(ISession session, IFileSystemNode node, string path, string pattern, bool recursive)
		{
			if (!recursive)
				return base.EnumerateFileInfos(session, node, path, pattern, false);
			string nativePath = GetNativePath(session, node, path).Path;
			using (Personate(session, node, path))
			{
				try
				{
					DirectoryInfo directory = new DirectoryInfo(nativePath);
					if (!directory.Exists)
						throw new VirtualDirectoryNotFoundException(path);
					string root = PathUtil.EnsureTrailingSeparator(Path.DirectorySeparatorChar, directory.FullName);
					List<VirtualFileInfo> result = new List<VirtualFileInfo>();
					foreach (FileSystemInfo info in directory.EnumerateFileSystemInfos(
						string.IsNullOrEmpty(pattern) ? "*" : pattern, SearchOption.AllDirectories))
					{
						VirtualFileInfo fileInfo = ToFileInfo(info);
						fileInfo.RelativePath = info.FullName.Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/');
						result.Add(fileInfo);
					}
					return result.Where(i => !i.IsDirectory).OrderBy(i => i.RelativePath)
						.Concat(result.Where(i => i.IsDirectory).OrderBy(i => i.RelativePath)).ToList();
				}
				catch (Exception e)
				{
					throw MapException(e, nativePath, true);
				}
			}
		}

		/// <seealso cref='FileSystemAdapter.IsFileLengthKnown'/>
		public override bool IsFileLengthKnown(ISession session, IFileSystemNode node, string path)
		{
			return true;
		}

		/// <seealso cref='FileSystemAdapter.GetFileLength'/>
		public override long GetFileLength(ISession session, IFileSystemNode node, string path)
		{
			string nativePath = GetNativePath(session, node, path).Path;
			using (Personate(session, node, path))
			{
				FileInfo info = new FileInfo(nativePath);
				if (!info.Exists)
					throw new VirtualFileNotFoundException("File not found: {0}", GetItemName(nativePath));
				return info.Length;
			}
		}

		/// <seealso cref='FileSystemAdapter.GetModifiedTime'/>
		public override DateTime GetModifiedTime(ISession session, IFileSystemNode node, string path)
		{
			string nativePath = GetNativePath(session, node, path).Path;
			using (Personate(session, node, path))
			{
				if (File.Exists(nativePath))
					return File.GetLastWriteTime(nativePath);
				if (Directory.Exists(nativePath))
					return Directory.GetLastWriteTime(nativePath);
				throw new VirtualFileNotFoundException("File not found: {0}", GetItemName(nativePath));
			}
		}

		/// <seealso cref='FileSystemAdapter.SetModifiedTime'/>
		public override void SetModifiedTime(ISession session, IFileSystemNode node, string path, DateTime dateTime)
		{
			string nativePath = GetNativePath(session, node, path).Path;
			using (Personate(session, node, path))
			{
				try
				{
					if (File.Exists(nativePath))
						File.SetLastWriteTime(nativePath, dateTime);
					else if (Directory.Exists(nativePath))
						Directory.SetLastWriteTime(nativePath, dateTime);
					else
						throw new VirtualFileNotFoundException("File not found: {0}", GetItemName(nativePath));
				}
				catch (Exception e)
				{
					throw MapException(e, nativePath, false);
				}
			}
		}

		/******************************************************************
		 * Changes
		 ******************************************************************/

		/// <seealso cref='FileSystemAdapter.CreateDirectory'/>
		public override void CreateDirectory(ISession session, IFileSystemNode node, string path)
		{
			string nativePath = GetNativePath(session, node, path).Path;
			using (Personate(session, node, path))
			{
				if (Directory.Exists(nativePath))
					throw new VirtualDirectoryAlreadyExistsException(path);
				if (File.Exists(nativePath))
					throw new VirtualFileIOException("A file named {0} exists", GetItemName(nativePath));
				try
				{
					Directory.CreateDirectory(nativePath);
				}
				catch (Exception e)
				{
					throw MapException(e, nativePath, true);
				}
			}
		}

		/// <seealso cref='FileSystemAdapter.DeleteFile'/>
		public override void DeleteFile(ISession session, IFileSystemNode node, string path)
		{
			string nativePath = GetNativePath(session, node, path).Path;
			using (Personate(session, node, path))
			{
				if (!File.Exists(nativePath))
					throw new VirtualFileNotFoundException("File not found: {0}", GetItemName(nativePath));
				try
				{
					File.Delete(nativePath);
				}
				catch (Exception e)
				{
					throw MapException(e, nativePath, false);
				}
			}
		}

		/// <seealso cref='FileSystemAdapter.DeleteDirectory'/>
		public override void DeleteDirectory(ISession session, IFileSystemNode node, string path)
		{
			string nativePath = GetNativePath(session, node, path).Path;
			using (Personate(session, node, path))
			{
				if (!Directory.Exists(nativePath))
					throw new VirtualDirectoryNotFoundException(path);
				try
				{
					Directory.Delete(nativePath, false);
				}
				catch (Exception e)
				{
					throw MapException(e, nativePath, true);
				}
			}
		}

		/// <summary>
		/// The target adapter as a native one (a delegating adapter is unwrapped)
		/// </summary>
		private WindowsAdapter GetNativeAdapter(FileSystemAdapter toAdapter)
		{
			if (toAdapter is IDelegator)
				toAdapter = (FileSystemAdapter)((IDelegator)toAdapter).Delegate;
			WindowsAdapter native = toAdapter as WindowsAdapter;
			if (native == null)
				throw new IncompatibleAdapterException(
					"Files cannot be moved from a file-system adapter of type {0} to one of type {1}",
					GetType().FullName, toAdapter.GetType().FullName);
			return native;
		}

		/// <seealso cref='FileSystemAdapter.MoveFile'/>
		public override bool MoveFile(ISession session, IFileSystemNode fromNode, string fromPath,
			FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
		{
			string from = GetNativePath(session, fromNode, fromPath).Path;
			string to = GetNativeAdapter(toAdapter).GetNativePath(session, toNode, toPath).Path;
			using (Personate(session, fromNode, fromPath))
			{
				try
				{
					if (Directory.Exists(from))
					{
						if (Directory.Exists(to) || File.Exists(to))
							throw new VirtualFileIOException("{0} already exists", GetItemName(to));
						Directory.Move(from, to);
					}
					else if (File.Exists(from))
					{
						if (Directory.Exists(to))
							throw new VirtualFileIOException("{0} is a folder", GetItemName(to));
						File.Move(from, to, true);
					}
					else
						throw new VirtualFileNotFoundException("File not found: {0}", GetItemName(from));
					return true;
				}
				catch (Exception e)
				{
					throw MapException(e, from, false);
				}
			}
		}

		/// <seealso cref='FileSystemAdapter.CopyFile'/>
		public override bool CopyFile(ISession session, IFileSystemNode fromNode, string fromPath,
			FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
		{
			string from = GetNativePath(session, fromNode, fromPath).Path;
			string to = GetNativeAdapter(toAdapter).GetNativePath(session, toNode, toPath).Path;
			using (Personate(session, fromNode, fromPath))
			{
				try
				{
					if (!File.Exists(from))
						throw new VirtualFileNotFoundException("File not found: {0}", GetItemName(from));
					File.Copy(from, to, true);
					return true;
				}
				catch (Exception e)
				{
					throw MapException(e, from, false);
				}
			}
		}
	}
}
