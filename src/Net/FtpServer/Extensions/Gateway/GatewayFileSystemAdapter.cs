using System;
using System.Collections.Generic;
using System.IO;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Extensions.Gateway
{
    /// <summary>
    /// A <see cref="FileSystemAdapter"/> that represents an external file system determined by the configuration
    /// </summary>
    public class GatewayFileSystemAdapter : FileSystemAdapter
    {
        private readonly Logger _logger = Logger.GetLogger("GatewayFileSystemAdapter");
        private readonly Dictionary<IFileSystemNode, GatewayConnection> _connections = new Dictionary<IFileSystemNode, GatewayConnection>();

        /// <summary>
        /// Initialize a new gateway file system adapter instance
        /// </summary>
        public GatewayFileSystemAdapter()
        {
        }

        /// <summary>
        /// Gets the file path that is used by the adapter to perform file operations (get, set, delete etc...)
        /// This is useful for access resources that use a custom addressing scheme (such as a URI) and not a 
        /// typical relative file path that can be combined with root path. Simply return the input path for
        /// standard paths. See <see cref="FileSystemAdapter.PathDelimiter"/>
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The virtual file path </param>
        /// <returns></returns>
        public override string GetAdapterFilePath(ISession session, IFileSystemNode node, string path)
        {
            return path;
        }

        /// <summary>
        /// Gets the path delimiter used by the adapter (typically this is '/')
        /// </summary>
        public override string PathDelimiter
        {
            get { return "/"; }
        }

        /// <summary>
        /// Does the file exist?
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        /// <returns></returns>
        public override bool FileExists(ISession session, IFileSystemNode node, string path)
        {
            try
            {
                GatewayConnection connection = GetGatewayConnection(session, node);
                // Paths ending in ".folder.zip" are always reported as absent over SCP and SFTP.
                // This keeps such names from counting as files on those protocols, whatever the
                // server says.
                if (connection.Protocol == FileTransferProtocol.SCP || connection.Protocol == FileTransferProtocol.SFTP)
                {
                    if (path.ToLower().EndsWith(".folder.zip"))
                    {
                        return false;
                    }
                }
                // Exists may be true for directories too, so directories are excluded to keep this
                // file-only.
                return connection.Exists(path) && !connection.DirectoryExists(path);
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                return false;
            }
            catch (IOException exception)
            {
                throw new ServerErrorException(exception, exception.Message);
            }
        }

        /// <summary>
        /// Does the directory exist?
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute directory path as returned by GetAdapterFilePath()</param>
        /// <returns></returns>
        public override bool DirectoryExists(ISession session, IFileSystemNode node, string path)
        {
            // An empty path is the folder root, which is taken to exist without asking the server.
            if (string.IsNullOrEmpty(path)) return true;

            try
            {
                return GetGatewayConnection(session, node).DirectoryExists(path);
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                return false;
            }
            catch (IOException exception)
            {
                throw new ServerErrorException(exception, exception.Message);
            }
        }

        /// <summary>
        /// Opens a file stream for reading
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        /// <returns>A stream for reading the file</returns>
        public override Stream GetReadStream(ISession session, IFileSystemNode node, string path)
        {
            try
            {
                GatewayConnection connection = GetGatewayConnection(session, node);
                // The size is fetched first because the progress stream needs the total length to
                // know when the read is finished. A missing file fails here as a permission error,
                // before any transfer starts.
                long size = connection.GetSize(path);
                ConnectionProgressStream outputStream = new ConnectionProgressStream(size, ConnectionProgressStream.Direction.Read,
                    ((FtpSession) session).Site.Configuration.TimeoutStalled);
                // A stall timeout or a client abort on the stream cancels the remote transfer, so
                // the connection does not stay busy.
                outputStream.Cancel += delegate { 
                    connection.CancelTransfer();
                };
                // kick off transfer
                connection.BeginDownloadStream(outputStream.Proxy, path, ar =>
                {
                    try
                    {
                        connection.EndDownloadStream(ar);
                        outputStream.Complete(null);
                    }
                    catch (Exception e)
                    {
                        outputStream.Complete(e);
                    }
                }, null);
                // Returning the target before the transfer ends lets the client start reading at
                // once.
                return outputStream.Target;
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                throw new VirtualFilePermissionException(path);
            }
            catch(IOException ex)
            {
                throw new ServerErrorException(ex, ex.Message);
            }
        }

        /// <summary>
        /// Called when the read stream is closed
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        /// <param name="stream">The stream being used</param>
        public override void OnReadStreamClosed(ISession session, IFileSystemNode node, string path, Stream stream)
        {
        }

        /// <summary>
        /// Opens a file stream for writing
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        /// <param name="mode">The file mode</param>
        /// <returns>A stream for writing the file</returns>
        public override Stream GetWriteStream(ISession session, IFileSystemNode node, string path, VirtualFileMode mode)
        {
            try
            {
                GatewayConnection connection = GetGatewayConnection(session, node);
                // No length is given because the upload size is not known in advance. The other
                // flags are passed through to the progress stream as given.
                ConnectionProgressStream inputStream = new ConnectionProgressStream(ConnectionProgressStream.Direction.Write,
                    ((FtpSession) session).Site.Configuration.TimeoutStalled, true, true);

                bool append = mode == VirtualFileMode.Append;
                // kick off transfer
                connection.BeginUploadStream(inputStream.Target, path, append, ar =>
                {
                    try
                    {
                        connection.EndUploadStream(ar);
                        inputStream.Complete(null);
                    }
                    catch (Exception e)
                    {
                        inputStream.Complete(e);
                    }
                }, null);
                return inputStream.Proxy;
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                throw new VirtualFilePermissionException(path);
            }
            catch(IOException ex)
            {
                throw new ServerErrorException(ex, ex.Message);
            }
        }

        /// <summary>
        /// Called when the write stream is closed
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        /// <param name="stream">The stream being used</param>
        public override void OnWriteStreamClosed(ISession session, IFileSystemNode node, string path, Stream stream)
        {
        }

        /// <summary>
        /// Gets file metadata for the requested file/directory
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">An absolute path to file/directory as returned by GetAdapterFilePath()</param>
        /// <param name="pattern">A pattern that limits the list (always null for NLST)</param>
        /// <returns>Array of file infos or null</returns>
        public override VirtualFileInfo[] GetFileInfos(ISession session, IFileSystemNode node, string path, string pattern)
        {
            try
            {
                FTPFile[] ftpFiles = GetGatewayConnection(session, node).GetFileInfos(path);
                VirtualFileInfo[] virtualFILes = new VirtualFileInfo[ftpFiles.Length];
                for (int i = 0; i < ftpFiles.Length; i++)
                {
                    FTPFile ftpFile = ftpFiles[i];
                    VirtualFileInfo virtualFile = new VirtualFileInfo();
                    virtualFile.Name = ftpFile.Name;
                    virtualFile.IsDirectory = ftpFile.Dir;
                    // CreationTime is given the modified time as well, since only that timestamp
                    // is taken from the listing.
                    virtualFile.Length = ftpFile.Size;
                    virtualFile.CreationTime = ftpFile.LastModified;
                    virtualFile.LastWriteTime = ftpFile.LastModified;
                    virtualFile.RawOwner = ftpFile.Owner;
                    virtualFile.RawGroup = ftpFile.Group;

                    try
                    {
                        // If the permission string cannot be parsed, the entry is still listed,
                        // just without permissions.
                        virtualFile.Permissions = new Permissions(ftpFile.Permissions);
                    }
                    catch (Exception)
                    {
                        _logger.Debug("Can't parse remote server's permission string ({0})", ftpFile.Permissions);
                        // do nothing, better to keep going that stop because we were unable to parse the permissions
                    }

                    virtualFILes[i] = virtualFile;
                }
                return virtualFILes;
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                throw new VirtualFilePermissionException(path);
            }
            catch (IOException ex)
            {
                throw new ServerErrorException(ex, ex.Message);
            }
        }

        /// <summary>
        /// Gets whether the file length is known (for download). Since we need an actual file size
        /// for setting up the socket reader, this will be true if the file exists
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        /// <returns></returns>
        public override bool IsFileLengthKnown(ISession session, IFileSystemNode node, string path)
        {
            // for gateway file systems, we need to know the length to support downlod resume
            return FileExists(session, node, path);
        }

        /// <summary>
        /// Gets the file length (-1 if unknown/not exist).
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        /// <returns></returns>
        public override long GetFileLength(ISession session, IFileSystemNode node, string path)
        {
            try
            {
                return GetGatewayConnection(session, node).GetSize(path);
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                throw new VirtualFilePermissionException(path);
            }
            catch(IOException ex)
            {
                throw new ServerErrorException(ex, ex.Message);
            }
        }

        /// <summary>
        /// Gets the file's modified date
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        /// <returns></returns>
        public override DateTime GetModifiedTime(ISession session, IFileSystemNode node, string path)
        {
            try
            {
                return GetGatewayConnection(session, node).GetLastWriteTime(path);
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                throw new VirtualFilePermissionException(path);
            }
            catch (IOException ex)
            {
                throw new ServerErrorException(ex, ex.Message);
            }
        }

        /// <summary>
        /// Sets the file's modified date if applicable to this file system.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        /// <param name="dateTime">The modified time of the file</param>
        public override void SetModifiedTime(ISession session, IFileSystemNode node, string path, DateTime dateTime)
        {
            try
            {
                GetGatewayConnection(session, node).SetLastWriteTime(path, dateTime);
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                throw new VirtualFilePermissionException(path);
            }
            catch(IOException ex)
            {
                throw new ServerErrorException(ex, ex.Message);
            }
        }

        /// <summary>
        /// Sets the file's permissions if applicible.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        /// <param name="permissions">The POSIX file permissions</param>
        public override void SetPermissions(ISession session, IFileSystemNode node, string path, Permissions permissions)
        {
            try
            {
                GetGatewayConnection(session, node).ChangeMode(path, permissions.GetOctalString());
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                throw new VirtualFilePermissionException(path);
            }
            catch (IOException ex)
            {
                throw new ServerErrorException(ex, ex.Message);
            }
        }

        /// <summary>
        /// Creates the directory for the absolute path or creates whole the directory path
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        public override void CreateDirectory(ISession session, IFileSystemNode node, string path)
        {
            try
            {
                GetGatewayConnection(session, node).CreateDirectory(path);
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                throw new VirtualFilePermissionException(path);
            }
            catch(IOException ex)
            {
                throw new ServerErrorException(ex, ex.Message);
            }
        }

        /// <summary>
        /// Deletes the file for the absolute pathname
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        public override void DeleteFile(ISession session, IFileSystemNode node, string path)
        {
            try
            {
                GetGatewayConnection(session, node).DeleteFile(path);
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                throw new VirtualFilePermissionException(path);
            }
            catch (IOException ex)
            {
                throw new ServerErrorException(ex, ex.Message);
            }
        }

        /// <summary>
        /// Deletes the directory and all sub directories for the absolute pathname
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        public override void DeleteDirectory(ISession session, IFileSystemNode node, string path)
        {
            try
            {
                GetGatewayConnection(session, node).DeleteDirectory(path);
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                throw new VirtualFilePermissionException(path);
            }
            catch(IOException ex)
            {
                throw new ServerErrorException(ex, ex.Message);
            }
        }

        /// <summary>
        /// Moves a file from one place to another. If the adapters are not the same then the file can be moved, copied and then the original file deleted.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="fromNode">The node that is using the file system</param>
        /// <param name="fromPath">The absolute file path to move from</param>
        /// <param name="toAdapter">The adapter to move the file to</param>
        /// <param name="toNode">The node that is using the file system</param>
        /// <param name="toPath">The absolute file path to move to</param>
        public override bool MoveFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
        {
            // Renames are only sent to the server when both paths are on the same folder node.
            // Across nodes it returns false and nothing is copied.
            if (!fromNode.Equals(toNode))
            { 
                // moves can only be done on the same root node
                _logger.Info("Cannot move from {0} to {1}", fromPath, toPath);
                return false;
            }

            try
            {
                GetGatewayConnection(session, fromNode).RenameFile(fromPath, toPath);
                return true;
            }
            catch (FTPException exception)
            {
                _logger.Debug(exception.Message);
                throw new VirtualFilePermissionException("Failed to move from {0} to {1}", fromPath, toPath);
            }
            catch(IOException ex)
            {
                throw new ServerErrorException(ex, ex.Message);
            }
        }

        /// <summary>
        /// Copies a file from one place to another. (Will never be called for remote filesystem)
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="fromNode"></param>
        /// <param name="fromPath">The absolute file path to copy from</param>
        /// <param name="toAdapter">The adapter to copy the file to</param>
        /// <param name="toNode"></param>
        /// <param name="toPath">The absolute file path to copy to</param>
        public override bool CopyFile(ISession session, IFileSystemNode fromNode, string fromPath, FileSystemAdapter toAdapter, IFileSystemNode toNode, string toPath)
        {
            // Copying is never supported by this adapter.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Every so often the root mapped directory is used to check for out-of quota scenarios. You can elect
        /// not to perform any operation when this method is called (i.e. SQL) or you can return a watcher that
        /// allows you to watch for changes to the size of the mapped directory if possible (file system). If
        /// this method returns null then <see cref="GetFileContentSize"/> will be called everytime the quota
        /// limits need checking (note: this requires your folders use physical sub-directories to quantify their
        /// size)
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="node">The node that is using the file system</param>
        /// <param name="path">The absolute file path as returned by GetAdapterFilePath()</param>
        /// <returns>A size watcher or null</returns>
        public override ISizeWatcher GetSizeWatcher(ISession session, IFileSystemNode node, string path)
        {
            // Null is returned, so quota checks fall back to GetFileContentSize each time.
            return null;
        }

        /// <summary>
        /// Resolves the remote connection for a folder on every call by re-reading the folder's XML
        /// settings. When UseSpecifiedConnection is false, the user's own upstream login held in
        /// the session token is used. Otherwise one shared connection is kept per node in the
        /// cache, so all sessions browsing that folder share it. Throws a ConfigException when the
        /// settings hold no Node row.
        /// </summary>
        private GatewayConnection GetGatewayConnection(ISession session, IFileSystemNode node)
        {
            GatewayDataSet settings;
            // The data set is disposed once the connection is found, so nothing read from it may
            // be kept past this block except plain values copied out.
            using(settings = new GatewayDataSet())
            {
                if(!string.IsNullOrEmpty(node.Configuration))
                {
                    // settings are stored in XML
                    using(MemoryStream s = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(node.Configuration)))
                        settings.ReadXml(s);
                }

                // An empty or missing configuration string leaves the table empty, so such a
                // folder fails here rather than falling back to the user's login.
                if (settings.Node.Count == 0)
                    throw new ConfigException("Could not load configuration of gateway node, {0}", node.GetPath(session));

                GatewayDataSet.NodeRow configuration = settings.Node[0];

                GatewayConnection connection = null;
                if(!configuration.UseSpecifiedConnection)
                {
                    // the connection used is the connection the user is logged in to
                    if(session.SessionToken != null)
                    {
                        connection = (GatewayConnection) session.SessionToken;
                        // The shared user connection is re-pointed at either the folder's fixed
                        // directory or its passive directory each time it is fetched. This is
                        // needed because another folder using the same login may have moved it to
                        // a different directory.
                        string directory = configuration.MapToSpecificDir ? configuration.SpecifiedDir : connection.GetPassiveDirectory();
                        // Assigning only on change avoids sending a needless directory change to
                        // the server on every operation.
                        if(directory != connection.ServerDirectory)
                            connection.ServerDirectory = directory;
                    }
                    else
                        throw new ServerErrorException("User did not authenticate via a gateway, so gateway connection cannot be used.");
                }
                else
                {
                    // we are using a connection completely specified by the configuration
                    lock(_connections)
                    {
                        if(_connections.ContainsKey(node))
                        {
                            connection = _connections[node];
                        }
                        else
                        {
                            // load it
                            GatewayConnection newConnection = NewConnection(session, configuration.SpecifiedConnection);

                            // The handler is attached once per cached node, only here, and
                            // OnNodeChanged removes it again. That keeps exactly one subscription
                            // for each cache entry, so a settings change evicts the entry once.
                            node.Changed += OnNodeChanged;

                            _connections[node] = connection = newConnection;
                        }
                    }
                }

                // Guards the token path: a session token that casts to null is not possible here,
                // but a cached entry could still be null.
                if(connection == null)
                    throw new IOException("Not connected to the server");

                return connection;
            }
        }

        /// <summary>
        /// Only connections this adapter logged in itself are released. Users' own session
        /// connections are not in the cache and are left to their sessions.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            lock (_connections)
            {
                _logger.Debug("Disposing {0} connections", _connections.Count);
                foreach (GatewayConnection connection in _connections.Values)
                {
                    // Logout is passed this adapter as the holder, matching the Login(this) in
                    // NewConnection, so only this adapter's hold is released.
                    connection.Logout(this); // release our hold on session - we may be holding still because user never disconnected
                }
                _connections.Clear();
            }
        }

        /// <summary>
        /// Runs when a folder's settings change. It drops the cached connection so that the next
        /// access builds a new one from the new settings.
        /// </summary>
        private void OnNodeChanged(object sender, EventArgs e)
        {
            IFileSystemNode node = (IFileSystemNode)sender;
            GatewayConnection connection;
            lock(_connections)
            {
                // Unsubscribing inside the lock, together with the removal, keeps the handler and
                // the cache entry in step.
                node.Changed -= OnNodeChanged;
                // The indexer throws if the entry is missing. This relies on the handler being
                // attached only while an entry exists.
                connection = _connections[node];
                _connections.Remove(node);
            }

            // disconnect old connection
            try
            {
                // Disconnecting happens outside the lock so that a slow or hung server does not
                // block other folders' lookups. A failure is only logged, because the entry has
                // already been removed.
                connection.Disconnect(true);
            }
            catch (Exception ex)
            {
                _logger.Warn("Failed to close connection: " + ex.Message);
            }
        }

        private GatewayConnection NewConnection(ISession session, string configurationXML)
        {
            try
            {
                GatewayConnection connection = new GatewayConnection(configurationXML);
                // The connection is registered as held by this adapter, which Dispose later undoes
                // with Logout(this).
                connection.Login(this);
                connection.ConfigureBytesNotification();
                _logger.Debug("Successfully connected to " + connection.ToString());
                return connection;
            }
            catch (Exception ex)
            {
                _logger.Error("Connection failed: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Builds the editable settings object for a folder. Three forms of configuration string
        /// are accepted. XML (anything starting with '&lt;' after whitespace) is loaded as is. A
        /// non-XML string is read as an older command-line connection description and converted
        /// into one Node row with a specified connection. An empty string yields a row that uses
        /// the user's own login and no fixed directory.
        /// </summary>
        protected override FolderConfiguration NewConfigurationObject(string configuration)
        {
            GatewayDataSet settings = new GatewayDataSet();
            SecureFTPConnection connection = new SecureFTPConnection();

            // create default
            if (!string.IsNullOrEmpty(configuration) && configuration.TrimStart().StartsWith("<"))
            {
                settings.ReadXml(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(configuration)));
                if (settings.Node.Count > 0 && !string.IsNullOrWhiteSpace(settings.Node[0].SpecifiedConnection))
                    connection.ReadXml(settings.Node[0].SpecifiedConnection);
            }
            else
            {
                // from version 1.x
                GatewayDataSet.NodeRow node = settings.Node.NewNodeRow();
                // Each converted legacy folder gets a fresh identity, so converting the same
                // string twice gives different NodeIDs.
                node.NodeID = Guid.NewGuid();

                if (!string.IsNullOrEmpty(configuration))
                {
                    CommandLineHelper.ParseConnection(connection, configuration, true);

                    // A directory embedded in the legacy connection string becomes the folder's
                    // fixed directory, e.g. a connection string naming /data maps the folder to
                    // /data.
                    if (!string.IsNullOrEmpty(connection.ServerDirectory))
                    {
                        node.MapToSpecificDir = true;
                        node.SpecifiedDir = connection.ServerDirectory;
                    }
                    else
                        node.MapToSpecificDir = false;

                    node.UseSpecifiedConnection = true;
                    node.SpecifiedConnection = connection.GetXml();
                }
                else
                {
                    node.MapToSpecificDir = false;
                    node.UseSpecifiedConnection = false;
                    node.SpecifiedConnection = "";
                }

                settings.Node.AddNodeRow(node);
            }

            GatewayDataSet.NodeRow nodeRow = settings.Node[0];

            // The same connection object backs the dynamic view, the serializer and the setter.
            // Edits made through any of them are therefore seen by the others.
            Dynamo dynamo = CommandLineHelper.ToDynamo(connection);

            // Serialization is lazy: the connection XML is copied into the row only when the
            // configuration is saved, so edits to the connection after construction are kept.
            FolderConfiguration folderConfig = new FolderConfiguration(delegate
                {
                    nodeRow.SpecifiedConnection = connection.GetXml();
                    return settings.GetXml();
                });
            folderConfig.AddProperty<string>("serverDirectory",
                delegate { return nodeRow.MapToSpecificDir && !nodeRow.IsSpecifiedDirNull() ? nodeRow.SpecifiedDir : null; },
                delegate(string value)
                {
                    // Setting an empty or null directory turns mapping off and stores an empty
                    // string instead of a DB null.
                    nodeRow.MapToSpecificDir = !string.IsNullOrEmpty(value);
                    nodeRow.SpecifiedDir = value ?? "";
                });

            folderConfig.AddProperty<object>("specifiedConnection",
                                             delegate
                                                 {
                                                     return nodeRow.UseSpecifiedConnection ? (object) dynamo : null;
                                                 },
                                             delegate(object value)
                                                 {
                                                     // A null value only switches the folder to the
                                                     // user's login. The stored connection is kept, so
                                                     // setting a value again later replaces it rather
                                                     // than starting from empty.
                                                     if (value == null)
                                                         nodeRow.UseSpecifiedConnection = false;
                                                     else
                                                     {
                                                         string s = value as string;
                                                         if (s != null)
                                                         {
                                                             if (s.TrimStart().StartsWith("<"))
                                                             {
                                                                 // xml
                                                                 connection.ReadXml(s);
                                                                 nodeRow.UseSpecifiedConnection = true;
                                                             }
                                                             else
                                                             {
                                                                 // parse
                                                                 CommandLineHelper.ParseConnection(connection, s, true);
                                                                 nodeRow.UseSpecifiedConnection = true;
                                                             }
                                                         }
                                                         else
                                                             throw new ArgumentException("connection",
                                                                                         "Can only set connection to null or an XML string containing the connection's XML representation");
                                                     }
                                                 });
            return folderConfig;
        }
    }
}
