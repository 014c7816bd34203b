using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Ionic.Zip;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Utility.EncryptStream;
using EnterpriseDT.Util;
using EnterpriseDT.Util.License;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Windows
{
	public abstract class WindowsArchiveAdapter : WindowsAdapter
	{

		#region FileSystemAdapter.Members

		/// <seealso cref='FileSystemAdapter.FileExists'/>
		public override bool FileExists(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				using (LockPath(session, node, path))
				{
					// Don't use NativePath because it might be an invalid path
					string nativePath = GetValidWindowsPath(session, node, path);
					// The raw Windows path is checked for the archive marker before any disk
					// lookup, because paths inside a zip do not exist on disk.
					if (ArchiveNavEnabled && IsArchiveFolder(nativePath))
						return IsArchiveFile(session, nativePath);
					return base.FileExists(session, node, path);
				}
			}
			catch (VirtualNotFoundException)
			{
				// A missing path reports false rather than throwing.
				return false;
			}
			catch (System.ArgumentException e)
			{
				throw new InvalidVirtualPathException(e.Message, e);
			}
			catch (ServerException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new VirtualFileSystemException(e.Message, e);
			}
		}

		/// <seealso cref='FileSystemAdapter.DirectoryExists'/>
		public override bool DirectoryExists(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				using (LockPath(session, node, path))
				{
					// Don't use NativePath because it might be an invalid path
					string nativePath = GetValidWindowsPath(session, node, path);
					if (ArchiveNavEnabled && IsArchiveFolder(nativePath))
						return IsArchiveSubdirectory(session, nativePath);
					return base.DirectoryExists(session, node, path);
				}
			}
			catch (ArgumentException e)
			{
				throw new InvalidVirtualPathException(e.Message);
			}
			catch (ServerException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new VirtualFileSystemException(e.Message);
			}
		}
		
		/// <seealso cref='FileSystemAdapter.DirectoryEmpty'/>
		public override bool DirectoryEmpty(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				using (LockPath(session, node, path))
				{
					// Don't use NativePath because it might be an invalid path
					string nativePath = GetValidWindowsPath(session, node, path);
					if (ArchiveNavEnabled && IsArchiveFolder(nativePath))
						return IsArchiveSubdirectoryEmpty(session, nativePath);
					return base.DirectoryEmpty(session, node, path);
				}
			}
			catch (ArgumentException e)
			{
				throw new InvalidVirtualPathException(e.Message);
			}
			catch (ServerException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new VirtualFileSystemException(e.Message);
			}
		}
	
		/// <seealso cref='WindowsAdapter.GetStream'/>
		private Stream OpenStream(ISession session, IDisposable context, string path, 
			bool encrypted, FileMode mode, FileAccess access, FileShare share)
		{
			// Wrap the stream with PossiblyEncryptedFileStream to 
			// support encrypted archive files
			try
			{
				return new PossiblyEncryptedFileStream(
					context, path, encrypted, session.EncryptionPassword, mode, access, share, FILE_BUFFER_LEN);
			}
			catch (Exception e)
			{
				// Log the exception
				LogWindowsException(e, path);

				// Throw a new exception
				throw new ServerErrorException(e, 
					GetExceptionMessage(e, path, mode, access, share));
			}
		}
		
		/// <seealso cref='WindowsAdapter.GetStream'/>
		protected override Stream GetStream(
			ISession session, IDisposable context, IFileSystemNode node, string path, 
			bool encrypted, FileMode mode, FileAccess access, FileShare share)
		{
			try
			{
				string nativePath = GetValidWindowsPath(session, node, path);
				if (ArchiveNavEnabled && IsArchiveFolder(nativePath))
					return OpenArchiveFile(session, context, nativePath, 
						encrypted, mode, access, share);
				return base.GetStream(session, context, node, path, 
					encrypted, mode, access, share);
			}
			catch (ArgumentException e)
			{
				throw new InvalidVirtualPathException(e.Message);
			}
			catch (ServerException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new VirtualFileSystemException(e.Message);
			}
		}

		/// <seealso cref='FileSystemAdapter.GetFileInfos(ISession,IFileSystemNode,string,string)'/>
		public override VirtualFileInfo[] GetFileInfos(
			ISession session, IFileSystemNode node, string path, string pattern)
		{
			try
			{
				using (LockPath(session, node, path))
				{
					// Don't use NativePath because it might be an invalid path
					string nativePath = GetValidWindowsPath(session, node, path);
					if (ArchiveNavEnabled && IsArchiveFolder(nativePath))
						return GetArchiveFileInfos(session, nativePath);

					// Lists the real directory first. Zip files found in it are then also shown as
					// folders.
					VirtualFileInfo[] files = base.GetFileInfos(session, node, path, pattern);
					if (!ArchiveNavEnabled)
						return files;

					List<VirtualFileInfo> result = new List<VirtualFileInfo>();
					foreach (VirtualFileInfo file in files)
					{
						bool addOriginalFile = true;
						if (IsZipFile(file.Name))
						{
							result.Add(AsArchiveFolder(file));
							// With an empty suffix the folder view and the zip file would have the
							// same name, so only the folder is listed. With a suffix, both the
							// file and its folder view are listed.
							if (ArchiveNavSuffix == "")
								addOriginalFile = false;
						}
						if (addOriginalFile)
						{
							VirtualFileInfo copy = new VirtualFileInfo();
							copy.Name = file.Name;
							copy.IsDirectory = file.IsDirectory;
							// Directories are given a length of 0 in the listing.
							copy.Length = file.IsDirectory ? 0 : file.Length;
							copy.IsHidden = file.IsHidden;
							copy.CreationTime = file.CreationTime;
							copy.LastWriteTime = file.LastWriteTime;
							result.Add(copy);
						}
					}
					return result.ToArray();
				}
			}
			catch (ArgumentException e)
			{
				throw new InvalidVirtualPathException(e.Message);
			}
			catch (ServerException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new VirtualFileSystemException(e.Message);
			}
		}

		/// <seealso cref='FileSystemAdapter.EnumerateFileInfos(ISession,IFileSystemNode,string,string,bool)'/>
		public override IEnumerable<VirtualFileInfo> EnumerateFileInfos(
			ISession session, IFileSystemNode node, string path, string pattern, bool recursive)
		{
			string nativePath = GetValidWindowsPath(session, node, path);
			if (ArchiveNavEnabled && IsArchiveFolder(nativePath))
				return GetArchiveFileInfos(session, nativePath);

			IEnumerable<VirtualFileInfo> files = 
				base.EnumerateFileInfos(session, node, path, pattern, recursive);
			// This checks only the configuration flag, not the edition. Here the original zip
			// entries are kept (unless the suffix is empty, as in GetFileInfos), and the folder
			// views are appended after all files.
			if (site != null && site.Configuration.ArchiveNavEnabled)
			{
				var zipFiles = files
					.Where(file => IsZipFile(file.Name))
					.Select(file => AsArchiveFolder(file));
				if (ArchiveNavSuffix == "")
					files = files.Where(file => !IsZipFile(file.Name)).Concat(zipFiles);
				else
					files = files.Concat(zipFiles);
			}
			return files;
		}

		/// <summary>
		/// Returns a new VirtualFileInfo object representing the file with the given name as
		/// a directory. Used for providing archive navigating for zip-files.
		/// </summary>
		internal VirtualFileInfo AsArchiveFolder(VirtualFileInfo file)
		{
			VirtualFileInfo res = new VirtualFileInfo();
			// The suffix keeps the folder name apart from the zip file's own name. It must match
			// ArchiveNavMarker, or the folder will not be recognised when a client navigates into
			// it.
			res.Name = file.Name + ArchiveNavSuffix;
			res.IsDirectory = true;
			res.Length = (file.IsDirectory) ? file.Length : 0;
			res.IsHidden = file.IsHidden;
			res.CreationTime = file.CreationTime;
			res.LastWriteTime = file.LastWriteTime;
			return res;
		}

		/// <summary>
		/// True if the given file name is a ZIP-file
		/// </summary>
		internal bool IsZipFile(string filename)
		{
			return Path.GetExtension(filename).ToLower() == ".zip";
		}

		/// <seealso cref='FileSystemAdapter.GetFileLength'/>
		public override long GetFileLength(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				using (LockPath(session, node, path))
				{
					// Don't use NativePath because it might be an invalid path
					string nativePath = GetValidWindowsPath(session, node, path);
					if (ArchiveNavEnabled && IsArchiveFolder(nativePath))
						return GetArchiveFileInfo(session, nativePath).Length;
					return base.GetFileLength(session, node, path);
				}
			}
			catch (ArgumentException e)
			{
				throw new InvalidVirtualPathException(e.Message);
			}
			catch (ServerException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new VirtualFileSystemException(e.Message);
			}
		}

		/// <seealso cref='FileSystemAdapter.GetModifiedTime'/>
		public override DateTime GetModifiedTime(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				using (LockPath(session, node, path))
				{
					// Don't use NativePath because it might be an invalid path
					string nativePath = GetValidWindowsPath(session, node, path);
					if (ArchiveNavEnabled && IsArchiveFolder(nativePath))
						return GetArchiveFileInfo(session, nativePath).LastWriteTime;
					return base.GetModifiedTime(session, node, path);
				}
			}
			catch (ArgumentException e)
			{
				throw new InvalidVirtualPathException(e.Message);
			}
			catch (ServerException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new VirtualFileSystemException(e.Message);
			}
		}

		/// <seealso cref='FileSystemAdapter.SetModifiedTime'/>
		public override void SetModifiedTime(ISession session, 
			IFileSystemNode node, string path, DateTime dateTime)
		{
			try
			{
				using (LockPath(session, node, path))
				{
					NativePath nativePath = GetNativePath(session, node, path);
					// Any path inside an archive is read-only, so changing times is refused.
					if (ArchiveNavEnabled && IsArchiveFolder(nativePath.Path))
						throw new UnsupportedOperationException(
							"Writing to files in an archive is not supported.");
					base.SetModifiedTime(session, node, path, dateTime);
				}
			}
			catch (ServerException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new VirtualFileSystemException(e.Message);
			}
		}

		/// <seealso cref='FileSystemAdapter.CreateDirectory'/>
		public override void CreateDirectory(ISession session, IFileSystemNode node, string path)
		{
			using (LockPath(session, node, path))
			{
				NativePath nativePath = GetNativePath(session, node, path);
				if (ArchiveNavEnabled && IsArchiveFolder(nativePath.Path))
					throw new UnsupportedOperationException(
						"Creating a directory in an archive is not supported.");
				base.CreateDirectory(session, node, path);
			}
		}

		/// <seealso cref='FileSystemAdapter.DeleteFile'/>
		public override void DeleteFile(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				using (LockPath(session, node, path))
				{
					NativePath nativePath = GetNativePath(session, node, path);
					if (ArchiveNavEnabled && IsArchiveFolder(nativePath.Path))
						throw new UnsupportedOperationException(
							"Deleting a file from an archive is not supported.");
					base.DeleteFile(session, node, path);
				}
			}
			catch (ServerException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new VirtualFileSystemException(e.Message);
			}
		}

		/// <seealso cref='WindowsAdapter.DeleteDirectory'/>
		public override void DeleteDirectory(ISession session, IFileSystemNode node, string path)
		{
			try
			{
				using (LockPath(session, node, path))
				{
					NativePath nativePath = GetNativePath(session, node, path);
					if (ArchiveNavEnabled && IsArchiveFolder(nativePath.Path))
						throw new UnsupportedOperationException(
							"Deleting a directory from an archive is not supported.");
					base.DeleteDirectory(session, node, path);
				}
			}
			catch (ServerException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new VirtualFileSystemException(e.Message);
			}
		}

		/// <seealso cref='WindowsAdapter.MoveFile'/>
		public override bool MoveFile(ISession session, 
			IFileSystemNode fromNode, string fromPath, 
			FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
		{
			try
			{
				using (LockPath(session, toNode, toPath))
				{
					NativePath fromNativePath = GetNativePath(session, fromNode, fromPath);
					// The source and the target are checked separately, because either one may lie
					// inside an archive.
					if (ArchiveNavEnabled && IsArchiveFolder(fromNativePath.Path))
						throw new UnsupportedOperationException(
							"Moving files in an archive is not supported.");
					// A delegating adapter is unwrapped so that the type check below sees the real
					// target adapter.
					if (toAdapter is IDelegator)
						toAdapter = (FileSystemAdapter)((IDelegator)toAdapter).Delegate;
					if (!(toAdapter is WindowsAdapter))
						throw new IncompatibleAdapterException(
							"Files cannot be moved from a file-system adapter of type {0} to one of type {1}", 
							GetType().FullName, toAdapter.GetType().FullName);
					NativePath toNativePath = ((WindowsAdapter)toAdapter)
						.GetNativePath(session, toNode, toPath);
					if (ArchiveNavEnabled && IsArchiveFolder(toNativePath.Path))
						throw new UnsupportedOperationException(
							"Moving files in an archive is not supported.");
					return base.MoveFile(session, fromNode, fromPath, toAdapter, toNode, toPath);
				}
			}
			catch (ServerException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new VirtualFileSystemException(e.Message);
			}
		}
	
		/// <seealso cref='WindowsAdapter.CopyFile'/>
		public override bool CopyFile(ISession session, IFileSystemNode fromNode, string fromPath, 
			FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
		{
			try
			{
				using (LockPath(session, toNode, toPath))
				{
					if (toAdapter is IDelegator)
						toAdapter = (FileSystemAdapter)((IDelegator)toAdapter).Delegate;
					if (!(toAdapter is WindowsAdapter))
						throw new IncompatibleAdapterException(
							"Files cannot be moved from a file-system adapter of type {0} to one of type {1}", 
							GetType().FullName, toAdapter.GetType().FullName);
					NativePath toNativePath = ((WindowsAdapter)toAdapter)
						.GetNativePath(session, toNode, toPath);
					// Copying out of an archive is allowed. Only a target inside an archive is
					// refused.
					if (ArchiveNavEnabled && IsArchiveFolder(toNativePath.Path))
						throw new UnsupportedOperationException(
							"Writing to files in an archive is not supported.");
					return base.CopyFile(session, fromNode, fromPath, toAdapter, toNode, toPath);
				}
			}
			catch (ServerException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new VirtualFileSystemException(e.Message);
			}
		}

		#endregion

		private bool ArchiveNavEnabled
		{
			// Archive navigation needs both a Professional or higher edition and the configuration
			// switch to be on.
			get { return site != null && GetFileSystemProvider().ConfigDataSet.ConfigEdition >= Edition.Professional && site.Configuration.ArchiveNavEnabled; }
		}

		private string ArchiveNavSuffix
		{
			get { return site.Configuration.ArchiveNavSuffix; }
		}

		/// <summary>
		/// A string pattern that identifies an "archive folder" path.
		/// </summary>
		string ArchiveNavMarker
		{
			// The marker is the extension plus the suffix, so a suffix of "_nav" gives ".zip_nav".
			// The first occurrence in a path splits the zip file from the path inside it.
			get { return ".zip" + ArchiveNavSuffix; }
		}

		/// <summary>
		/// Path is archive folder or archive sub-folder if true
		/// </summary>
		private bool IsArchiveFolder(string nativePath)
		{
			// Only a marker found after position 0 counts, so a path that begins with the marker
			// is not treated as an archive folder. The match is case-insensitive, so "Data.ZIP" is
			// treated the same as "data.zip".
			return nativePath.IndexOf(ArchiveNavMarker, StringComparison.CurrentCultureIgnoreCase) > 0;
		}

		/// <summary>
		/// Path is archive file if true
		/// </summary>
		private bool IsArchiveFile(ISession session, string nativePath)
		{
			try
			{
				VirtualFileInfo vinfo = GetArchiveFileInfo(session, nativePath);
				// A missing entry counts as "not a file" rather than an error.
				return !vinfo.IsDirectory;
			}
			catch (VirtualFileNotFoundException)
			{
				return false;
			}
		}

		/// <summary>
		/// Path is archive sub-folder if true
		/// </summary>
		private bool IsArchiveSubdirectory(ISession session, string nativePath)
		{
			try
			{
				VirtualFileInfo vinfo = GetArchiveFileInfo(session, nativePath);
				return vinfo.IsDirectory;
			}
			catch (VirtualFileNotFoundException)
			{
				return false;
			}
		}

		/// <summary>
		/// Path is archive sub-folder, and is empty, if true
		/// </summary>
		private bool IsArchiveSubdirectoryEmpty(ISession session, string path)
		{
			VirtualFileInfo[] ai = GetArchiveFileInfos(session, path);
			// An empty listing means the archive folder has no children.
			return (ai == null || ai.Length == 0);
		}

		/// <summary>
		/// Returns the path within the native file-system of the zip-file represented 
		/// by the virtual path.
		/// </summary>
		private string GetArchiveFileName(string nativePath)
		{
			// target path is within a folder representing a zip-file
			int i = nativePath.IndexOf(ArchiveNavMarker, StringComparison.CurrentCultureIgnoreCase);
			if (i < 0)
				throw new ArgumentException("Not archive-folder: " + nativePath);
			// Keeps ".zip" but drops the suffix. For "C:\ftp\a.zip_nav\b.txt" with suffix "_nav",
			// the result is "C:\ftp\a.zip".
			return nativePath.Substring(0, i + ".zip".Length);
		}

		/// <summary>
		/// Returns the (zip-internal) path within the archive-folder represented 
		/// by the virtual path.
		/// </summary>
		private string GetArchiveFolderPath(string nativePath)
		{
			// target path is within a folder representing a zip-file
			int i = nativePath.IndexOf(ArchiveNavMarker, StringComparison.CurrentCultureIgnoreCase);
			// Worked example with an empty suffix: "C:\ftp\a.zip\docs\x.txt" becomes
			// "/docs/x.txt", and "C:\ftp\a.zip" becomes "/". This is always rooted with "/" so it
			// can be compared with entry names that have been given a leading "/".
			string res = nativePath.Substring(i + ArchiveNavMarker.Length).Replace("\\", "/");
			if (!res.StartsWith("/"))
				res = "/" + res;
			return res;
		}

		/// <summary>
		/// Returns the archive entry at the given path.
		/// </summary>
		private ZipEntry GetArchiveEntry(string nativePath)
		{
			return GetArchiveEntry(GetArchiveFileName(nativePath), GetArchiveFolderPath(nativePath));
		}

		/// <summary>
		/// Returns the archive entry at the given path.
		/// </summary>
		private ZipEntry GetArchiveEntry(string archiveFile, string archiveFolder)
		{
			if (!File.Exists(archiveFile))
				throw new VirtualFileNotFoundException(archiveFile);

			return new ZipFile(archiveFile)[archiveFolder];
		}

		/// <summary>
		/// Returns a reader for the files contained at the given virtual 
		/// path of a archive folder.
		/// </summary>
		/// <returns>An array of file info descriptors for each file</returns>
		private VirtualFileInfo[] GetArchiveFileInfos(ISession session, string path)
		{
			string archiveFile = GetArchiveFileName(path);
			if (!File.Exists(archiveFile))
				throw new VirtualFileNotFoundException(archiveFile);
			// The file is opened with FileShare.ReadWrite so that listing does not block other
			// sessions that have the zip open.
			using (ZipFile reader = new ZipFile(OpenStream(session, null, archiveFile, false, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), archiveFile))
			{
				return GetArchiveFileInfos(reader, GetArchiveFolderPath(path));
			}
		}

		/// <summary>
		/// Returns a list of virtual file-infos corresponding with the list of unpacked existing 
		/// files that are contained in the archive reader at the given path.
		/// </summary>
		private VirtualFileInfo[] GetArchiveFileInfos(ZipFile reader, string path)
		{
			// The prefix must end in "/". Without it, "/doc" would also match "/documents/...".
			path = PathUtil.EnsureTrailingSeparator(path);

			// Create dictionary that maps from filename to fileinfo to avoid
			// duplicates in the file-list of the archive:
			Dictionary<string, VirtualFileInfo> name2file = new Dictionary<string, VirtualFileInfo>();

			// Iterate over all files in the archive to find files in the given dir
			foreach (ZipEntry entry in reader.Entries)
			{
				string itemName = entry.FileName;
				// Entry names inside a zip are usually relative. A leading "/" is added so they
				// match the rooted folder path.
				if (!itemName.StartsWith("/"))
					itemName = "/" + itemName;
				if (itemName.StartsWith(path))
				{
					string fileName = itemName.Substring(path.Length);
					// Skips the entry for the listed folder itself, so a folder never lists itself
					// as a child.
					if (fileName == "")
						continue;
					
					// Find out if the item is a directory
					bool isdir = entry.IsDirectory || fileName.Contains("/");

					// Long dir/file, take first element 
					int sepIndex = fileName.IndexOf("/");
					if (sepIndex < 0)
						sepIndex = fileName.Length;
					fileName = fileName.Substring(0, sepIndex);

					// Many entries can share the same first element. The first one creates the
					// info, and later ones only widen the time range: earliest creation time and
					// latest write time.
					if (!name2file.ContainsKey(fileName))
					{
						// Add a new file info to the dict
						name2file[fileName] = isdir ? 
							DirectoryInfoFromCabEntry(fileName, entry) : 
							FileInfoFromCabEntry(entry);
					}
					else
					{
						// Dir/file already exists it dict, update attributes to match other items
						VirtualFileInfo info = name2file[fileName];
						if (entry.CreationTime < info.CreationTime)
							info.CreationTime = entry.CreationTime;
						if (entry.LastModified > info.LastWriteTime)
							info.LastWriteTime = entry.LastModified;
					}
				}
			}

			// Return as array
			VirtualFileInfo[] res = new VirtualFileInfo[name2file.Values.Count];
			name2file.Values.CopyTo(res, 0);
			return res;
		}

		/// <summary>
		/// Returns a reader for the archive entry at the given path.
		/// </summary>
		private VirtualFileInfo GetArchiveFileInfo(ISession session, string path)
		{
			string archiveFile = GetArchiveFileName(path);
			string archiveFolder = GetArchiveFolderPath(path);

			if (!File.Exists(archiveFile))
				throw new VirtualFileNotFoundException(archiveFile);

			// The archive root has no entry of its own, so it is described as a folder using the
			// zip file's own size and times.
			if (archiveFolder == "/")
			{
				// Path is root-folder of zip-file, return fake dir info
				FileInfo info = new FileInfo(archiveFile);
				return new VirtualFileInfo(info.Name, true, info.Length, info.CreationTime, info.LastWriteTime, null);
			}

			using (ZipFile reader = new ZipFile(OpenStream(session, null, archiveFile, false, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), archiveFile))
			{
				// Zip entries are looked up without the trailing "/" that a directory path may
				// carry.
				if (archiveFolder.EndsWith("/"))
					archiveFolder = archiveFolder.Substring(0, archiveFolder.Length - 1);

				// Try to open the file name as is
				ZipEntry entry = reader[archiveFolder];
				// A direct hit is returned as a file. A folder that exists only implicitly,
				// through longer entry names, is found below by listing its parent.
				if (entry != null)
					return FileInfoFromCabEntry(entry);

				// Next, try to access as dir
				string parent = PathUtil.GetFolderPath(archiveFolder);
				// At the top level the parent folder is treated as the archive root ("").
				if (parent == archiveFolder) 
					parent = "";
				string name = PathUtil.GetFileName(archiveFolder);
				// Searches the parent's listing for the name. If nothing matches, the path does
				// not exist in the archive.
				foreach (VirtualFileInfo info in GetArchiveFileInfos(reader, parent))
					if (info.Name == name)
						return info;
				// No success - not file found
				throw new VirtualFileNotFoundException(archiveFile + archiveFolder);
			}
		}

		/// <summary>
		/// VirtualFileInfo for a Zip entry, extracts as much meta-data as possible
		/// </summary>
		private VirtualFileInfo FileInfoFromCabEntry(ZipEntry entry)
		{
			// Figure out if the item is hidden
			bool isHidden = (entry.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
			// The entry's uncompressed size is used, so the reported length matches what a
			// download returns.
			return new VirtualFileInfo(PathUtil.GetFileName(entry.FileName), (long)entry.UncompressedSize, isHidden,
				entry.CreationTime, entry.LastModified, null);
		}

		/// <summary>
		/// VirtualFileInfo for a Zip "entry" that represents a folder, 
		/// extracts as much meta-data as possible.
		/// </summary>
		private VirtualFileInfo DirectoryInfoFromCabEntry(string dummyName, ZipEntry entry)
		{
			// Figure out if the item is hidden
			bool isHidden = (entry.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
			// Folders are always reported with length 0. The name is passed in because an implicit
			// folder has no entry of its own.
			return new VirtualFileInfo(dummyName, true, (long)0, 
				isHidden, entry.CreationTime, entry.LastModified, null);
		}

		/// <summary>
		/// Opens and returns a stream for reading the archive at the given path.
		/// </summary>
		private Stream OpenArchiveFile(
			ISession session, 
			IDisposable context, string virtualPath, bool isEncrypted, 
			FileMode mode, FileAccess access, FileShare share)
		{
			string archiveFile = GetArchiveFileName(virtualPath);
			string archiveFolder = GetArchiveFolderPath(virtualPath);

			if (!File.Exists(archiveFile))
				throw new VirtualFileNotFoundException(virtualPath);

			// Only reading is served. Any other access mode falls through to the
			// unsupported-operation exception.
			if (access == FileAccess.Read)
			{
				if (!File.Exists(archiveFile))
					throw new VirtualFileNotFoundException(archiveFile);
				// Opens the zip through the session-aware stream so that encrypted archives can be
				// read. The returned reader gives the entry's uncompressed content.
				return new ZipFile(OpenStream(session, context, archiveFile, 
					isEncrypted, mode, access, share), archiveFile)
					{
						// Necessary because we don't know client
						UseZip64WhenSaving = Zip64Option.AsNecessary
					}[archiveFolder].OpenReader(false);
			}

			throw new UnsupportedOperationException(
				"Writing to files in an archive is not supported.");
		}

		/// <summary>
		/// Protects default constructor so derived classes can use default construction.
		/// </summary>
		protected WindowsArchiveAdapter()
		{}
	}

	/// <summary>
	/// Paths in Windows and MacOS have different formats/syntax.
	/// A NativePath instance holds a path together with a type which makes it possible to 
	/// work with both path formats.
	/// </summary>
	public class NativePath
	{
		/// <summary>
		/// Creates a new native path instance
		/// </summary>
		public NativePath(string path, PathType type)
		{
			Path = path;
			Type = type;
		}

		/// <summary>
		/// Creates a native path instance by combining two paths
		/// </summary>
		public NativePath(string path1, string path2, PathType type)
		{
			Path = Combine(type, path1, path2);
			Type = type;
		}

		/// <summary>
		/// The path
		/// </summary>
		public string Path { get; private set; }

		/// <summary>
		/// The type of the path
		/// </summary>
		public PathType Type { get; private set; }

		/// <summary>
		/// The delimiter (directory separator) to use for the path type
		/// </summary>
		public char Delimiter
		{
			get { return GetDelimiter(Type); }
		}

		/// <summary>
		/// The file-name
		/// </summary>
		public string FileName
		{
			get { return EnterpriseDT.Util.PathUtil.GetFileName(Delimiter, Path); }
		}

		/// <summary>
		/// The path to the folder holding the file. Does not end with the directory 
		/// separator char.
		/// </summary>
		public string DirectoryName
		{
			get { return EnterpriseDT.Util.PathUtil.GetFolderPath(Delimiter, Path); }
		}

		/// <summary>
		/// Returns the path delimiter corresponding with the path type.
		/// </summary>
		public static char GetDelimiter(PathType type)
		{
			return (type == PathType.Windows) ? '\\' : '/';
		}

		/// <summary>
		/// Combines two paths. Returns a new instance.
		/// </summary>
		public static string Combine(PathType type, string path1, string path2)
		{
			return EnterpriseDT.Util.PathUtil.Combine(GetDelimiter(type), path1, path2);
		}

		/// <summary>
		/// Combines two paths. Returns a new instance.
		/// </summary>
		public NativePath Combine(string other)
		{
			return new NativePath(Combine(Type, Path, other), Type);
		}

		/// <summary>
		/// Resolve a native path that might contain elements such as "..".
		/// </summary>
		public static string Resolve(char delimiter, string path)
		{
			Stack<string> stack = new Stack<string>();
			path.Split(delimiter)
				.Aggregate(stack, (soFar, next) =>
				{
					// ".." removes the last element, but is dropped at the root, so the result
					// never goes above the start. "." and empty segments are skipped. For example,
					// "/a/./b/../c" becomes "/a/c".
					if (next == ".." && soFar.Any())
						soFar.Pop();
					else if (!String.IsNullOrEmpty(next) && next != ".")
						soFar.Push(next);
					return soFar;
				});
			// A leading delimiter is kept, so an absolute path stays absolute.
			return (path.StartsWith(delimiter.ToString()) ? delimiter.ToString() : string.Empty) +
				string.Join(delimiter.ToString(), stack.Reverse());
		}

		/// <summary>
		/// Resolve this NativePath that might contain elements such as "..".
		/// </summary>
		public void Resolve()
		{
			this.Path = Resolve(GetDelimiter(this.Type), this.Path);
		}

		/// <summary>
		/// Makes sure the path is a directory, not a file.
		/// </summary>
		public void EnsureTrailingSeparator()
		{
			this.Path = EnterpriseDT.Util.PathUtil.EnsureTrailingSeparator(this.Delimiter, this.Path);
		}

		/// <summary>
		/// Returns true if the path lies in the sub-directory represented by the given path.
		/// </summary>
		public bool IsSubDirectoryOf(NativePath other)
		{
			string thisPath = EnterpriseDT.Util.PathUtil.EnsureTrailingSeparator(Delimiter, Path);
			string otherPath = EnterpriseDT.Util.PathUtil.EnsureTrailingSeparator(other.Delimiter, other.Path);
			if (Type == PathType.Windows)
			{
				// Windows paths are compared in lower case so that matching ignores case.
				thisPath = thisPath.ToLower();
				otherPath = otherPath.ToLower();
			}
			// Both paths end with a separator, so "C:\ab\" is not taken to be inside "C:\a\".
			return thisPath.StartsWith(otherPath);
		}

		/// <summary>
		/// Tests the path for equallity with another path. Case insensitive for 
		/// Windows paths.
		/// </summary>
		public override bool Equals(object obj)
		{
			NativePath other = obj as NativePath;
			
			// First of all, the types must match
			if (other == null || Type != other.Type)
				return false;

			// Make sure the paths are directories
			string thisPath = EnterpriseDT.Util.PathUtil.EnsureTrailingSeparator(Delimiter, Path);
			// Both sides get a trailing separator, so "C:\a" and "C:\a\" are equal.
			string otherPath = EnterpriseDT.Util.PathUtil.EnsureTrailingSeparator(other.Delimiter, other.Path);

			// Comparison is case insensitive for Windows paths
			return string.Compare(thisPath, otherPath, Type == PathType.Windows) == 0;
		}
	}
}
