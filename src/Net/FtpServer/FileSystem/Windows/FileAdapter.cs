using System;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util;

#pragma warning disable 1591

namespace EnterpriseDT.Net.FtpServer.FileSystem.Windows
{
	
	/// <summary>
	/// The file virtual file system adapter
	/// </summary>
	public class FileAdapter : FolderAdapter
	{
		/// <summary>
		/// Exposes a single file: the configured path names the file, and the virtual path may be
		/// empty, the file name or "/" plus the file name.
		/// </summary>
		internal override NativePath GetNativePath(ISession session, IFileSystemNode node, string path)
		{
			// path in this instance (FileAdapter with path given in node configuration)
			// could be a folder (containing the virtual file) or it could already be
			// the virtual file itself. If the latter, break it down into a folder portion
			// inside node configuration and a file if around virtual path. If there
			// is both a folder and a file name, throw an exception.
			var nativePath = base.GetNativePath(session, node, "");
			var name = nativePath.FileName;
			// Any other virtual path names something other than the exposed file.
			if (path != "" && path != name && path != "/" + name)
			{
				throw new VirtualFileNotFoundException(path);
			}
			// since only one file can be exposed via FileAdapter, path
			// should be empty (and not another file or folder)
			if (path == "/" + name)
			{
				path = name;
			}
			if (path != null && path.Length > 0 && System.IO.Path.IsPathRooted(path))
			{
				throw new ArgumentException("Invalid folder-name: " + path, "path");
			}
			// The native path is split into the file's folder and the requested name.
			return new NativePath(nativePath.DirectoryName, path, nativePath.Type);
		}

		/// <summary>
		/// The exposed file cannot be changed in structure; create, delete, copy and move always
		/// throw.
		/// </summary>
		public override void CreateDirectory(ISession session, IFileSystemNode node, string path)
		{
			throw new VirtualFilePermissionException("Cannot create directory");
		}

		public override void DeleteFile(ISession session, IFileSystemNode node, string path)
		{
			throw new VirtualFilePermissionException("Cannot delete file");
		}

		public override void DeleteDirectory(ISession session, IFileSystemNode node, string path)
		{
			throw new VirtualFilePermissionException("Cannot delete directory");
		}

		public override bool DirectoryExists(ISession session, IFileSystemNode node, string path)
		{
			// path should be node only so it should equal / or ''
			return (path == "/" || path == "") && System.IO.Directory.Exists(GetNativePath(session, node, path).Path);
		}

		public override bool FileExists(ISession session, IFileSystemNode node, string path)
		{
			var realFileName = GetNativePath(session, node, path).Path;
			// path should be node only so it should equal / or ''
			var relFileName = System.IO.Path.GetFileName(realFileName);
			// The node itself ("") reports false; any other name has thrown in GetNativePath.
			if (path != relFileName && path != "/" + relFileName)
			{
				return false;
			}
			return System.IO.File.Exists(realFileName);
		}

		public override VirtualFileInfo[] GetFileInfos(ISession session, IFileSystemNode node, string path, string pattern)
		{
			// The listing is taken of the containing folder and filtered down to the exposed file.
			var realDirOrFileName = base.GetNativePath(session, node, path).Path;
			// path should always be node, with node being the path of the actual file
			if (!DirectoryExists(session, node, path))
			{
				throw new VirtualDirectoryNotFoundException(path);
			}
			var matchingByteFiles = base.GetFileInfos(session, node, "", pattern);
			foreach (var file in matchingByteFiles)
			{
				// Returns at most one entry; an empty array when the pattern excludes the file.
				if (file.Name == System.IO.Path.GetFileName(realDirOrFileName))
				{
					return new [] { file };
				}
			}
			return new VirtualFileInfo[0];
		}

		public override long GetFileLength(ISession session, IFileSystemNode node, string path)
		{
			// Each accessor below checks FileExists first, so only the exposed file reaches the
			// base adapter.
			if (!FileExists(session, node, path))
			{
				throw new VirtualFileNotFoundException(path);
			}
			return base.GetFileLength(session, node, path);
		}

		public override DateTime GetModifiedTime(ISession session, IFileSystemNode node, string path)
		{
			if (!FileExists(session, node, path))
			{
				throw new VirtualFileNotFoundException(path);
			}
			return base.GetModifiedTime(session, node, path);
		}

		public override System.IO.Stream GetReadStream(ISession session, IFileSystemNode node, string path)
		{
			if (!FileExists(session, node, path))
			{
				throw new VirtualFileNotFoundException(path);
			}
			return base.GetReadStream(session, node, path);
		}

		public override System.IO.Stream GetWriteStream(ISession session, IFileSystemNode node, string path, VirtualFileMode mode)
		{
			if (!FileExists(session, node, path))
			{
				throw new VirtualFileNotFoundException(path);
			}
			return base.GetWriteStream(session, node, path, mode);
		}

		public override void SetModifiedTime(ISession session, IFileSystemNode node, string path, DateTime dateTime)
		{
			if (!FileExists(session, node, path))
			{
				throw new VirtualFileNotFoundException(path);
			}
			base.SetModifiedTime(session, node, path, dateTime);
		}

		public override bool IsFileLengthKnown(ISession session, IFileSystemNode node, string path)
		{
			if (!FileExists(session, node, path))
			{
				throw new VirtualFileNotFoundException(path);
			}
			return base.IsFileLengthKnown(session, node, path);
		}

		public override bool CopyFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
		{
			throw new VirtualFilePermissionException("Cannot copy file");
		}

		public override bool MoveFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
		{
			throw new VirtualFilePermissionException("Cannot move file");
		}
	}
}
