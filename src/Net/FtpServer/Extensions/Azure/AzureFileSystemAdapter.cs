/*
 * Exposes a share of Azure file storage as a virtual file system for the FTP server. Each
 * operation first turns the node's configuration into a share directory through
 * GetContextDirectory, then acts on file or directory references under it, resolving paths
 * relative to that directory. Storage errors mostly become VirtualFilePermissionException and IO
 * errors become ServerErrorException. Read and write streams forward FilterStream callbacks to the
 * cloud streams and are wrapped in SyncBufferedStream. Moves are a copy followed by a delete, and
 * NewConfigurationObject builds the editable settings that make up the node configuration string.
 */
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Debug;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.File;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace EnterpriseDT.Net.FtpServer.Extensions.Azure
{
  public class AzureFileSystemAdapter : FileSystemAdapter
  {
    /// <summary>
    /// Logs at Debug level, except GetWriteStream, which logs open failures at Error.
    /// </summary>
    private readonly Logger log;
    /// <summary>
    /// Created in the constructor and disposed after the base class in Dispose.
    /// </summary>
    private readonly CloudFileSystemAdapterExtension cfsae;

    public AzureFileSystemAdapter()
    {
      log = Logger.GetLogger(@"AzureFileSystemAdapter");
      cfsae = new CloudFileSystemAdapterExtension();
    }

    public override void Dispose()
    {
      base.Dispose();
      cfsae.Dispose();
    }

    public override string PathDelimiter
    {
      // Share paths use forward slashes, and the recursive delete and copy join child names onto
      // paths with FtpCombine.
      get { return @"/"; }
    }

    public override string GetAdapterFilePath(ISession session, IFileSystemNode node, string path)
    {
      // Paths are passed through unchanged because every operation resolves them against the
      // context directory it builds for that call.
      return path;
    }

    public override bool FileExists(ISession session, IFileSystemNode node, string path)
    {
      try
      {
        // The context directory is rebuilt from the node configuration on every call: the
        // connection string is parsed and a new client is created each time.
        CloudFileDirectory directory = GetContextDirectory(session, node);
        CloudFile file = directory.GetFileReference(path);
        return file.Exists();
      }
      catch (WebException ex)
      {
        // A NotFound HTTP response means the file is absent, and any other status is rethrown.
        var r = (HttpWebResponse)ex.Response;
        if (r.StatusCode == HttpStatusCode.NotFound)
        {
          return false;
        }
        else
        {
          throw;
        }
      }
      catch (StorageException ex)
      {
        // Unlike most methods here, a storage error is logged and reported as "does not exist"
        // rather than as a permission error.
        log.Debug(ex.Message);
        return false;
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override bool DirectoryExists(ISession session, IFileSystemNode node, string path)
    {
      // An empty path names the context directory itself, which is taken to exist without asking
      // the service.
      if (string.IsNullOrEmpty(path))
        return true;
      try
      {
        CloudFileDirectory contextDirectory = GetContextDirectory(session, node);
        CloudFileDirectory directoryReference = contextDirectory.GetDirectoryReference(path);
        return directoryReference.Exists();
      }
      catch (WebException ex)
      {
        var r = (HttpWebResponse)ex.Response;
        if (r.StatusCode == HttpStatusCode.NotFound)
        {
          return false;
        }
        else
        {
          throw;
        }
      }
      catch (StorageException ex)
      {
        log.Debug(ex.Message);
        return false;
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override Stream GetReadStream(ISession session, IFileSystemNode node, string path)
    {
      try
      {
        CloudFileDirectory directory = GetContextDirectory(session, node);
        CloudFile file = directory.GetFileReference(path);
        // The callbacks below forward seeks and reads to this remote stream, which is captured by
        // the delegates.
        Stream readStream = file.OpenRead();
        var stream = new FilterStream();

        stream.OnSeek(
            delegate(long offset, SeekOrigin origin)
            {
              log.Debug("Seeking to {0} (relative to {1}) in {2}", offset, origin, path);
              return readStream.Seek(offset, origin);
            }
        );

        // The length is fetched afresh from the file's attributes each time it is asked for,
        // through GetFileLength.
        stream.OnGetLength(() => this.GetFileLength(session, node, path));

        stream.OnRead(
            delegate(byte[] buffer, int offset, int count)
            {
              log.Debug("Reading {0} bytes from {1}", count, path);
              return readStream.Read(buffer, offset, count);
            }
        );

        stream.OnClosed(() => log.Debug("Finished reading from {0}", path));

        // Callers get the callback stream wrapped in SyncBufferedStream with a buffer size of
        // 200000.
        return new SyncBufferedStream(stream, 200000);
      }
      catch (StorageException ex)
      {
        log.Debug(ex.Message);
        // A failure to open the file reaches the FTP layer as a permission error on the path.
        throw new VirtualFilePermissionException(path);
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override Stream GetWriteStream(ISession session, IFileSystemNode node, string path, VirtualFileMode mode)
    {
      try
      {
        CloudFileDirectory directory = GetContextDirectory(session, node);
        CloudFile file = directory.GetFileReference(path);
        // Offset of the next write, kept in step by the seek and write callbacks so that writes
        // can resize the file correctly.
        long position = 0;
        // A size of 0 opens the file empty, discarding old content. A null size keeps the existing
        // file's length, which is used when the file exists and the mode is not Create (for
        // example an append to a 1000-byte file stays at 1000 bytes before writing).
        long? size = 0;
        if (file.Exists() && mode != VirtualFileMode.Create)
          size = null;
        CloudFileStream writeStream = file.OpenWrite(size);
        var stream = new FilterStream();

        stream.OnSeek(
            delegate(long offset, SeekOrigin origin)
            {
              // A seek to where the next write lands is a no-op: the cloud stream refuses offsets
              // past the length it was opened with, though the writes have resized the file.
              if (origin == SeekOrigin.Begin && offset == position)
                return position;
              if (writeStream == null)
                writeStream = file.OpenWrite(offset);
              log.Debug("Seeking to {0} (relative to {1}) in {2}", offset, origin, path);
              // Begin sets the position absolutely and Current adds to it. For example, position
              // 500 and Seek(100, Current) gives 600. End is rejected because this callback does
              // not track the total file size.
              if (origin == SeekOrigin.Begin)
                position = offset;
              else if (origin == SeekOrigin.Current)
                position = position + offset;
              else if (origin == SeekOrigin.End)
                throw new IOException("Could not seek relative to end");
              // The seek is still forwarded with the caller's original origin, so the cloud stream
              // moves along with the tracked position.
              return writeStream.Seek(offset, origin);
            }
        );

        stream.OnWrite(
            delegate(byte[] buffer, int offset, int count)
            {
              if (writeStream == null)
                writeStream = file.OpenWrite(count);
              else
              {
                // Each write first grows the file to hold position plus count bytes, because the
                // stream was opened with a fixed length. For example, at position 0 in a new file,
                // a 4096-byte write resizes the file to 4096 and then moves position to 4096.
                file.Resize(position + count);
              }
              log.Debug("Writing {0} bytes to {1}", count, path);
              writeStream.Write(buffer, offset, count);
              // Advancing after the write keeps the next resize and the no-op seek check aligned
              // with where the data ends.
              position += count;
            }
        );

        stream.OnClosed(
            delegate()
            {
              // On close the cloud stream is flushed and then committed, so written data is
              // completed only when the FTP stream is closed.
              if (writeStream != null)
              {
                log.Debug("Flushing {0}", path);
                writeStream.Flush();
                log.Debug("Committing changes to {0}", path);
                writeStream.Commit();
              }
            }
        );

        return new SyncBufferedStream(stream, 200000);
      }
      catch (StorageException ex)
      {
        // Open failures on writes are logged as errors before they surface as permission errors.
        log.Error(ex.Message);
        throw new VirtualFilePermissionException(path);
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override VirtualFileInfo[] GetFileInfos(ISession session, IFileSystemNode node, string path, string pattern)
    {
      try
      {
        CloudFileDirectory contextDirectory = GetContextDirectory(session, node);
        // An empty path lists the context directory itself.
        CloudFileDirectory directory = string.IsNullOrEmpty(path) ? contextDirectory : contextDirectory.GetDirectoryReference(path);
        var list = new List<VirtualFileInfo>();
        foreach (IListFileItem fileItem in directory.ListFilesAndDirectories())
        {
          if (fileItem is CloudFile)
          {
            CloudFile file = (CloudFile)fileItem;
            // Each file costs an extra attribute request so that its length and timestamp are
            // filled in.
            file.FetchAttributes();
            // The share's last-modified time is converted to local time and used for both creation
            // and write time. A missing value becomes DateTime.MinValue.
            DateTime time = file.Properties.LastModified.HasValue
                                ? file.Properties.LastModified.Value.LocalDateTime
                                : DateTime.MinValue;
            list.Add(
                new VirtualFileInfo
                {
                  Name = file.Name,
                  IsDirectory = false,
                  Length = file.Properties.Length,
                  CreationTime = time,
                  LastWriteTime = time
                }
            );
          }
          else if (fileItem is CloudFileDirectory)
          {
            // Directories are fetched the same way but always report length 0.
            CloudFileDirectory childDir = (CloudFileDirectory)fileItem;
            childDir.FetchAttributes();
            DateTime time = childDir.Properties.LastModified.HasValue
                                ? childDir.Properties.LastModified.Value.LocalDateTime
                                : DateTime.MinValue;
            list.Add(
                new VirtualFileInfo
                {
                  Name = childDir.Name,
                  IsDirectory = true,
                  Length = 0L,
                  CreationTime = time,
                  LastWriteTime = time
                }
            );
          }
        }
        return list.ToArray();
      }
      catch (StorageException ex)
      {
        log.Debug(ex.Message);
        throw new VirtualFilePermissionException(path);
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override bool IsFileLengthKnown(ISession session, IFileSystemNode node, string path)
    {
      // A length is reported as known whenever the path is an existing file, since GetFileLength
      // can then fetch it.
      return FileExists(session, node, path);
    }

    public override long GetFileLength(ISession session, IFileSystemNode node, string path)
    {
      try
      {
        CloudFileDirectory directory = GetContextDirectory(session, node);
        CloudFile file = directory.GetFileReference(path);
        // The length is read from properties that are filled by this attribute fetch.
        file.FetchAttributes();
        return file.Properties.Length;
      }
      catch (StorageException ex)
      {
        log.Debug(ex.Message);
        throw new VirtualFilePermissionException(path);
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override DateTime GetModifiedTime(ISession session, IFileSystemNode node, string path)
    {
      try
      {
        CloudFileDirectory contextDirectory = GetContextDirectory(session, node);
        CloudFile file = contextDirectory.GetFileReference(path);
        DateTime time;
        // The path is tried as a file first and then as a directory. If it is neither,
        // VirtualDirectoryNotFoundException is thrown.
        if (file.Exists())
        {
          file.FetchAttributes();
          time = file.Properties.LastModified.HasValue
                     ? file.Properties.LastModified.Value.LocalDateTime
                     : DateTime.MinValue;
        }
        else
        {
          CloudFileDirectory directory = contextDirectory.GetDirectoryReference(path);
          if (!directory.Exists())
            throw new VirtualDirectoryNotFoundException(path);
          directory.FetchAttributes();
          time = directory.Properties.LastModified.HasValue
                     ? directory.Properties.LastModified.Value.LocalDateTime
                     : DateTime.MinValue;
        }
        return time;
      }
      catch (VirtualDirectoryNotFoundException)
      {
        // Rethrown unchanged so that a missing path is not turned into a permission error by the
        // StorageException handler below.
        throw;
      }
      catch (StorageException ex)
      {
        log.Debug(ex.Message);
        throw new VirtualFilePermissionException(path);
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override void SetModifiedTime(ISession session, IFileSystemNode node, string path, DateTime dateTime)
    {
      try
      {
        // Always throws. NotSupportedException matches neither catch below, so it reaches the
        // caller unchanged.
        throw new NotSupportedException(@"SetModifiedTime");
      }
      catch (StorageException ex)
      {
        log.Debug(ex.Message);
        throw new VirtualFilePermissionException(path);
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override void CreateDirectory(ISession session, IFileSystemNode node, string path)
    {
      try
      {
        CloudFileDirectory directory = GetContextDirectory(session, node);
        CloudFileDirectory newDirectory = directory.GetDirectoryReference(path);
        // Creates a single directory level under the context directory. A storage failure becomes
        // a permission error on the path.
        newDirectory.Create();
      }
      catch (StorageException ex)
      {
        log.Debug(ex.Message);
        throw new VirtualFilePermissionException(path);
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override void DeleteFile(ISession session, IFileSystemNode node, string path)
    {
      try
      {
        CloudFileDirectory directory = GetContextDirectory(session, node);
        CloudFile file = directory.GetFileReference(path);
        file.Delete();
      }
      catch (StorageException ex)
      {
        log.Debug(ex.Message);
        throw new VirtualFilePermissionException(path);
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override void DeleteDirectory(ISession session, IFileSystemNode node, string path)
    {
      // The FTP-facing delete is non-recursive, so no children are removed before the directory
      // itself is deleted.
      DeleteDirectory(session, node, path, false);
    }

    public void DeleteDirectory(ISession session, IFileSystemNode node, string path, bool recursive)
    {
      try
      {
        CloudFileDirectory directory = GetContextDirectory(session, node);
        CloudFileDirectory directoryToDelete = directory.GetDirectoryReference(path);

        // With recursion, entries are listed first: subdirectories are emptied depth-first and
        // files are deleted, so the directory is empty by the time it is deleted. For example, a/
        // holding b.txt and c/ deletes c's contents, then c, then b.txt, then a.
        if (recursive)
        {
          foreach (VirtualFileInfo info in GetFileInfos(session, node, path, null))
          {
            if (info.IsDirectory)
              DeleteDirectory(session, node, path.FtpCombine(info.Name), true);
            else
              DeleteFile(session, node, path.FtpCombine(info.Name));
          }
        }

        directoryToDelete.Delete();
      }
      catch (StorageException ex)
      {
        log.Debug(ex.Message);
        throw new VirtualFilePermissionException(path);
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override bool MoveFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
    {
      // Moves are allowed only within one node, that is, between paths under the same configured
      // share directory. Anything else is refused before any storage call.
      if (!fromNode.Equals(toNode))
        throw new VirtualNotFoundException(@"Can't move files out of Azure folders");

      try
      {
        // A move is a full copy followed by removal of the source. After the copy, the source is
        // deleted as a file if it is one; otherwise it is removed as a directory tree.
        if (CopyFile(session, fromNode, fromPath, toAdapter, toNode, toPath))
        {
          if (FileExists(session, fromNode, fromPath))
            DeleteFile(session, fromNode, fromPath);
          else
            DeleteDirectory(session, fromNode, fromPath, true);

          return true;
        }
        return false;
      }
      catch (StorageException ex)
      {
        log.Debug(ex.Message);
        throw new VirtualFilePermissionException("Failed to move from {0} to {1}", fromPath, toPath);
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override bool CopyFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
    {
      if (!fromNode.Equals(toNode))
        throw new VirtualNotFoundException(@"Can't copy files out of Azure folders");

      try
      {
        CloudFileDirectory contextDirectory = GetContextDirectory(session, fromNode);
        // A source that is not an existing file is treated as a directory in the branch below.
        if (contextDirectory.GetFileReference(fromPath).Exists())
        {
          CloudFile fromFile = contextDirectory.GetFileReference(fromPath);
          CloudFile destFile = contextDirectory.GetFileReference(toPath);
          // The copy is started on the storage service, so the data does not pass through this
          // server.
          destFile.StartCopy(fromFile);
          // Polls every 100 ms, refreshing attributes each time, while the server reports Pending.
          // Any final status other than Success is reported as an error.
          while (destFile.CopyState.Status == CopyStatus.Pending)
          {
            Thread.Sleep(100);
            destFile.FetchAttributes();
          }
          if (destFile.CopyState.Status != CopyStatus.Success)
            throw new IOException("Copy did not complete: " + destFile.CopyState.Status);
        }
        else
        {
          // For a directory, the destination must not exist yet. It is created, and then each
          // listed entry is copied through a recursive call that handles files and subdirectories
          // alike. For example, docs with x.txt copied to docs2 creates docs2 and then copies
          // docs/x.txt to docs2/x.txt.
          CloudFileDirectory moveDirectory = contextDirectory.GetDirectoryReference(toPath);

          if (moveDirectory.Exists())
            throw new VirtualDirectoryAlreadyExistsException(null, "The directory, {0}, already exists.", toPath);

          moveDirectory.Create();

          foreach (VirtualFileInfo info in GetFileInfos(session, fromNode, fromPath, null))
          {
            CopyFile(session, fromNode, fromPath.FtpCombine(info.Name), toAdapter, toNode, toPath.FtpCombine(info.Name));
          }
        }

        return true;
      }
      catch (VirtualDirectoryAlreadyExistsException)
      {
        // Rethrown as is so the FTP layer sees "already exists" rather than a permission error.
        throw;
      }
      catch (StorageException ex)
      {
        log.Debug(ex.Message);
        throw new VirtualFilePermissionException("Failed to move from {0} to {1}", fromPath, toPath);
      }
      catch (IOException ex)
      {
        throw new ServerErrorException((Exception)ex, ex.Message, new object[0]);
      }
    }

    public override ISizeWatcher GetSizeWatcher(ISession session, IFileSystemNode node, string path)
    {
      // No size watcher is provided for this file system, so callers receive null.
      return null;
    }

    private CloudFileDirectory GetContextDirectory(ISession session, IFileSystemNode node)
    {
      string cs, shareName, contextDoc;
      // The node configuration must parse into a connection string, a share name and an optional
      // directory; otherwise a ConfigException is thrown.
      if (!AzureConfigParser.TryParseConnectionString(node.Configuration, out cs, out shareName, out contextDoc))
        throw new ConfigException(@"Invalid Azure folder configuration");
      var account = CloudStorageAccount.Parse(cs);
      var client = account.CreateCloudFileClient();
      var share = client.GetShareReference(shareName);
      var rootDir = share.GetRootDirectoryReference();
      // An empty or whitespace directory setting means the share's root directory is the context.
      if (!string.IsNullOrWhiteSpace(contextDoc))
        return rootDir.GetDirectoryReference(contextDoc);
      else
        return rootDir;
    }

    protected override FolderConfiguration NewConfigurationObject(string configuration)
    {
      // Account settings are held in this dictionary, while shareName and directory are locals
      // captured by the property setters below. Edits through the returned object therefore change
      // the values that the builder lambda reads.
      Dictionary<string, string> settings = new Dictionary<string, string>();
      string shareName = null;
      string directory = null;

      // A null or empty configuration starts with empty settings. A non-empty one must parse, or
      // ArgumentException is thrown.
      if (!String.IsNullOrEmpty(configuration) && !AzureConfigParser.TryParse(configuration, settings, out shareName, out directory))
        throw new ArgumentException("configuration", @"Invalid Azure folder configuration");

      // The configuration string is rebuilt from the current values each time it is requested, so
      // it reflects later property edits.
      return new FolderConfiguration(() => AzureConfigParser.BuildConfigString(GetSetting("AccountName"), GetSetting("AccountKey"), settings, shareName, directory))
          .AddProperty("AccountName", () => GetSetting("AccountName"), value => settings["AccountName"] = value)
          .AddProperty("AccountKey", () => GetSetting("AccountKey"), value => settings["AccountKey"] = value)
          .AddProperty("shareName", () => shareName, value => shareName = value)
          .AddProperty("directory", () => directory, value => directory = value)
          .AddProperty("EndpointSuffix", () => GetSetting("EndpointSuffix"), value => settings["EndpointSuffix"] = value)
          .AddProperty("DefaultEndpointsProtocol", () => GetSetting("DefaultEndpointsProtocol"), value => settings["DefaultEndpointsProtocol"] = value);

      // Missing keys yield null instead of throwing, so getters work for settings that have never
      // been set.
      string GetSetting(string key)
      {
        string value;
        if (settings.TryGetValue(key, out value))
          return value;
        else
          return null;
      }
    }
  }
}
