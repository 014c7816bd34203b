using System;
using System.Security.Principal;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// For backwards compatibility only. This name will be removed, and a better name will be given
    /// (FileServerExtension, e.g.) in a future version
    /// and it is strongly recommended that you change the name of the extension to:
    /// <code>EnterpriseDT.Net.FtpServer.Http.FileServerExtension</code>.
    /// This extension handles all requests from a web app (<see cref="SiteWebAppRow"/>).
    /// </summary>
    /// <remarks>
    /// <para>To handle a request in your own extension, you can either extend this class and use one of
    /// the virtual methods for extension, or you can create your own extension. 
    /// The easiest way to create an own extension is to implement the
    /// <see cref="EnterpriseDT.Net.FtpServer.Http.IHttpRequestHandler"/> interface. </para>
    /// <para>If you create your own extension, you need to register your extension in the
    /// Configuration Wizard. In the Web Apps dialog, select "File Server" as Web App type, and 
    /// enter "/api/..." as path. Then select your extension in the dropdown box. </para>
    /// <para>The extension path will be preserved and passed to the web app handler.
    /// For instance, if the web app is registered with path "/FileServer/data1/", and
    /// the request is "/FileServer/data1/img1.png", the path is stripped and "/img1.png"
    /// will be sent to the handler of this web app.</para>
    /// </remarks>
    /// <example>
    /// <para>This sample shows how to add a custom response header when responding to GET requests for .html
    /// files.</para>
    /// <code>
    /// public class MyExtension : EnterpriseDT.Net.FtpServer.Http.WebAppExtension  
    /// {                                                                              
    ///     public override void Process(EnterpriseDT.Net.FtpServer.Http.WebAppRequest request, 
    ///                         EnterpriseDT.Net.FtpServer.Http.WebAppResponse response)
    ///     {                                                                                
    ///         if (request.Method == "GET" && 
    ///                  request.Uri.AbsolutePath.ToLower().EndsWith(".html"))
    ///         {           
    ///             // Add a custom server header for all DEV responses. Used 
    ///             // later in the method.                                                                    request.Method == "GET" && 
    ///             response.Headers["X-WebApp"] = "Revision-DEV";                    
    ///         }                 
    ///         // Let base class handle the request.                                                       
    ///         base.Process(request, response);   
    ///     }     
    /// }
    /// </code>
    /// </example>
    public class WebAppExtension : EnterpriseDT.Net.FtpServer.Core.Extension
    {
        /// <summary>
        /// Index file names, tried in this order. RequiresAuthentication and
        /// FileIsIndexForVisibleFolder both use this list, so changing it changes which folders
        /// anonymous visitors can open.
        /// </summary>
        internal static string[] indexFiles = new string[] { "index.jss", "index.htmljss" };

        Logger log_ = Logger.GetLogger("WebAppExtension");

        Site site;
        ISession session;
        IConnection connection;
        ConfigDataSet.SiteWebAppRow dto;

        /// <inheritdoc/>
        public override void Initialize(IPlugInInfo info)
        {
            base.Initialize(info);
            // Every later method reads these fields, so Initialize must run first. SetDTO must
            // also be called before Process, Path or Name are used, since they read dto.
            site = (Site)info.ObjectProvider.GetObject("site");
            session = (ISession)info.ObjectProvider.GetObject("session");
            connection = (IConnection)info.ObjectProvider.GetObject("connection");
        }

        /// <summary>
        /// This method is called to determine whether authentication is required to process this request.
        /// It is called immediately after the request headers have been received. If it returns true, the 
        /// server will request the client to send an Authorization header
        /// (see <see cref="EnterpriseDT.Net.FtpServer.Core.AuthenticationType"/>).
        /// Override this default implementation to add additional checks.
        /// </summary>
        /// <param name="method">Either GET, POST, PUT or DELETE.</param>
        /// <param name="path">The path of the request, i.e. request.Uri.AbstractPath, corresponds to the path part
        /// of the resource the client is trying to download/upload.
        /// If the resource being accessed is virtual and mapped to a file through a url rule 
        /// (<see cref="EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.SiteRuleRow"/>), the virtual resource path will be
        /// converted to the actual file system path (unless file is nameless eg http://localhost/download?key=abcd).</param>
        /// <returns>True if the request requires authentication. Authentication is required if a resource
        /// could not be found at the specified path.</returns>
        public virtual bool RequiresAuthentication(string method, string path)
        {
            // The checks run from the cheapest to the widest: anonymous policy, the exact file,
            // the folder and its index files, then index files in ancestor folders. The first
            // grant returns false, and anything that reaches the end returns true.
            log_.Debug("RequiresAuthentication {0} {1}", method, path);

            // With anonymous access off, every request needs credentials, whatever the file
            // permissions are.
            if (!AnonymousConnectionAllowed())
            {
                log_.Debug("Always requires authentication because anonymous is disabled");
                return true;
            }

            try
            {
                // If the web app is bound to a node, the URI path is first mapped to the file
                // system path. Otherwise the request path is looked up as given.
                string filesystempath = GetFileSystemPath(path);
                if (filesystempath != null)
                    path = filesystempath;

                VirtualFile f = session.GetFilePath(path, false);
                // A PUT needs only upload permission on the target; read permission is not
                // required for it.
                if (method == "PUT" && f.IsUploadPermitted(false, session))
                {
                    log_.Debug("Authentication for PUT not required because {0} has write-permission for file {1}", session.UserName, f.AbsolutePath);
                    return false;
                }

                // Don't require authentication if a file with correct permissions was found.
                if (f.IsFileOpenPermitted(session) && f.IsReadPermitted(session))
                {
                    log_.Debug("Doesn't require authentication because {0} has read-permission for file {1}", session.UserName, f.AbsolutePath);
                    return false;
                }

                // For a folder, a readable index file is enough to serve it without login, even
                // when listing is not permitted.
                if (f.DirectoryExists(session))
                {
                    // Check permissions for any index files in folder. If found, and anon has permission,
                    // don't require authentication.
                    foreach (string indexname in indexFiles)
                    {
                        string path2 = PathUtil.Combine(path, indexname);
                        VirtualFile f2 = session.GetFilePath(path2, false);
                        if (f2.IsFileOpenPermitted(session) && f2.IsReadPermitted(session))
                        {
                            log_.Debug("Doesn't require authentication because {0} has read-permission for index file {1}", session.UserName, f2.AbsolutePath);
                            return false;
                        }
                    }

                    // Don't require authentication if a folder with correct permissions was found.
                    if (f.IsListPermitted(session))
                    {
                        log_.Debug("Doesn't require authentication because {0} has list-permission for directory {1}", session.UserName, f.AbsolutePath);
                        return false;
                    }
                }
                VirtualFile indexfile;
                EffectivePermissions permissions;
                // As a last resort an index file in an ancestor folder is used. Its permissions
                // are the AND of every folder on the way up, so one unreadable folder in between
                // forces login.
                if(FileIsIndexForVisibleFolder(path, session , out indexfile,out permissions))
                {
                    if (permissions[PermissionBits.FileRead])
                    {
                        log_.Debug("Doesn't require authentication because {0} has read-permission for file {1}", session.UserName, indexfile.AbsolutePath);
                        return false;
                    }
                    else
                    {
                        log_.Debug("An index file was found at {0}, but user doesn't have permission to all the folders in the path between the requested path and the index file.",
                            indexfile.AbsolutePath);
                    }
                }
            }
            catch (VirtualFileExpiredException)
            {
                // An expired virtual file is reported as gone rather than prompting for login.
                // This clause has to stay ahead of the general catch.
                throw new GoneException();
            }
            catch (Exception e)
            {
                // Any other lookup failure asks for login, so an error never results in anonymous
                // access.
                log_.Debug("{0} could not retrieve {1}: {2}", session.UserName, path, e.Message);
                return true;
            }

            log_.Debug("Requires authentication because {0} has no read or no list permission for {1}", session.UserName, path);
            return true;
        }
        /// <summary>
        /// Interate up the tree from the specified virtual file path and try to find an index file with permissions to view it.
        /// </summary>
        /// <param name="virtualpath"></param>
        /// <param name="session"></param>
        /// <param name="indexfile"></param>
        /// <param name="permissions"></param>
        /// <returns></returns>
        internal static bool FileIsIndexForVisibleFolder(string virtualpath, ISession session ,  out VirtualFile indexfile ,  out EffectivePermissions permissions)
        {
            // Walks from the given path up toward "/". At each ancestor it ANDs that folder's
            // permissions into the running set, then takes the first index file that may be
            // opened. For "/a/b/c.txt" the folders "/a/b", "/a" and "/" are checked in turn.
            // Starting at "/" finds nothing, and on no match indexfile is null and permissions are
            // None.
            indexfile = session.VirtualFileSystem.GetFile(session, virtualpath);
            permissions = session.GetFilePermissions(indexfile.AbsolutePath, false);
            while (indexfile.AbsolutePath != "/")
            {
                //Drill down to the folder. We check the folder in the folder loop iteration below.
                indexfile = indexfile.GetParentFile(session);
                // The parent's permissions are combined before its index files are checked, so the
                // result covers the folder that holds the index file.
                permissions = permissions & session.GetFilePermissions(indexfile.AbsolutePath , false);
                foreach (string indexname in indexFiles)
                {
                    VirtualFile indexvfile = session.VirtualFileSystem.GetFile(session, VirtualFile.Combine(indexfile.AbsolutePath, indexname));
                    if (indexvfile.IsFileOpenPermitted(session))
                    {
                        indexfile = indexvfile;
                        return true;
                    }
                }
            }
            indexfile = null;
            permissions = new EffectivePermissions(PermissionBits.None);
            return false;
        }

        /// <summary>
        /// This method is called to process a page request. If you override this 
        /// method, unless you call => base.Process(...), nothing will happen
        /// so you will need to handle the request yourself.  This method calls SetFilePath if the requested uri maps to a file.
        /// See <see cref="WebAppExtension">example code</see> for an example on how to override this method.
        /// </summary>
        /// <param name="context">The context holding the client HTTP request and the response</param>
        internal virtual void Process(WebAppContext context)
        {
            // A disabled web app returns without touching the response.
            if (!dto.Enabled)
                return;

            Process(context.GetRequest(), context.GetResponse());
        }

        /// <summary>
        /// This method is called to process a page request. If you override this 
        /// method, unless you call => base.Process(...), nothing will happen
        /// so you will need to handle the request yourself.  This method calls SetFilePath if the requested uri maps to a file.
        /// See <see cref="WebAppExtension">example code</see> for an example on how to override this method.
        /// </summary>
        /// <param name="request">The client HTTP request</param>
        /// <param name="response">Response to be sent back to the web browser</param>
        public virtual void Process(WebAppRequest request, WebAppResponse response)
        {
            if (!dto.Enabled)
                return;

            // DownloadFile is set only when the web app is bound to a node. Otherwise the response
            // is left as it is for a subclass to fill.
            string physiruicalpath = GetFileSystemPath(request.Uri.AbsolutePath);
            if (physiruicalpath != null)
            {
                response.DownloadFile = physiruicalpath;
            }
        }

        private string GetBaseFileSystemPath(ISession session)
        {
            // Returns the root virtual path of the node bound to this web app, or null when none
            // is bound.
            Guid? gNodeId = NodeID;
            if (gNodeId.HasValue)
            {
                return site.VirtualFileSystem.GetFile(session, gNodeId.Value, null).AbsolutePath;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the absolute path for the requested URI path. Returns null if the requested URI path
        /// is not a part of the path mapped to this web app.
        /// </summary>
        /// <param name="uriPath">URL to find absolute path of.</param>
        /// <returns>Absolute path to the requested URL.</returns>
        public virtual string GetFileSystemPath(string uriPath)
        {
            // Unescaping happens first so that encoded names match stored files. For example,
            // "/app/my%20file.txt" becomes "/app/my file.txt".
            string requestPath = Uri.UnescapeDataString(uriPath);
            string fsPath = GetBaseFileSystemPath(this.session);
            if (fsPath != null)
            {
                // Don't trim "files/" from "/files".
                if (requestPath == "/")
                {
                    return fsPath + "/";
                }
                else
                {
                    // Strips the web app prefix. With Path "/app", the request "/app/docs/a.txt"
                    // becomes "/docs/a.txt", then "docs/a.txt", and is then combined with the node
                    // root. A request path shorter than Path makes Substring throw.
                    string filePath = requestPath.Substring(Path.Length);
                    // Parent segments (an escaped "..%2f" is unescaped above) would lead out of
                    // the web app's folder.
                    foreach (string segment in filePath.Split('/', '\\'))
                    {
                        if (segment == "..")
                            throw new WebAppException("Invalid path.");
                    }
                   
                    // The leading separator is removed so that Combine treats the remainder as
                    // relative to fsPath; a bare "/" is kept.
                    if (filePath != "/" && filePath.StartsWith("/"))
                    {
                        filePath = filePath.Substring(1);
                    }
                    if (filePath.EndsWith("/"))
                    {
                       // Folder requests keep their trailing separator.
                       filePath=  PathUtil.EnsureTrailingSeparator(filePath);
                    }

                    string absolutephysicalpath=   VirtualFile.Combine(fsPath , filePath);
                    return absolutephysicalpath;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the a full path for specified request and file. If you need to add
        /// additional query string parameters to the file path, you can override
        /// this method.
        /// </summary>
        /// <param name="request">Uri request to find upload path.</param>
        /// <param name="fileArgument">File to get path for.</param>
        /// <returns></returns>
        public virtual string GetUploadPath(WebAppRequest request, WebAppFileArgument fileArgument)
        {
            // The upload target is the requested folder plus the client file name with any client
            // directory part removed.
            return PathUtil.Combine(request.Uri.AbsolutePath, GetClientFileName(fileArgument.FileName));
        }

        private static string GetClientFileName(string fileName)
        {
            if (fileName == null)
                return null;
            // Browsers may send a full client path, so both '/' and '\' count as separators. For
            // example, "C:\docs\a.txt" gives "a.txt". A null name stays null.
            int i = fileName.LastIndexOfAny(new char[] { '/', '\\' });
            string name = i >= 0 ? fileName.Substring(i + 1) : fileName;
            // "." and ".." are rejected so that an upload cannot name the target folder or its
            // parent.
            if (name == "." || name == "..")
                throw new ArgumentException("Invalid file name: " + fileName);
            return name;
        }

        /// <summary>
        /// This method is called after a file and all the parameters has been
        /// uploaded from a multipart form. This method allows additional changes
        /// to the response based on the request. Default does nothing.
        /// </summary>
        /// <param name="request">Original request to upload file.</param>
        /// <param name="response">Response that will be output.</param>
        public virtual void SetUploadResponse(WebAppRequest request, WebAppResponse response)
        {

        }

        /// <summary>
        /// This method is called when an excecption occurs during a file upload or get request. 
        /// </summary>
        /// <param name="webAppRequest"></param>
        /// <param name="webAppResponse"></param>
        /// <param name="ex"></param>
        /// <returns>true = the error has been handled, and the normal Web App error page should not be generated.</returns>
        public virtual bool OnUploadError(WebAppRequest webAppRequest, WebAppResponse webAppResponse, Exception ex)
        {
            // Returning false keeps the standard error page.
            return false;
        }

        /// <summary>
        /// User session.
        /// </summary>
        public ISession Session
        {
            get { return session; }
        }

        /// <summary>
        /// Request path (virtual) for this web app.
        /// </summary>
        public string Path
        {
            get { return dto.Path; }
        }

        /// <summary>
        /// Web app setup
        /// </summary>
        public ConfigDataSet.SiteWebAppRow SiteWebAppRow
        {
            get
            {
                return dto;
            }
        }

        /// <summary>
        /// Web app settings
        /// </summary>
        public ConfigDataSet.WebAppRow WebAppRow
        {
            get
            {
                return dto.WebAppRow;
            }
        }

        /// <summary>
        /// Web app name
        /// </summary>
        public string Name
        {
            get
            {
                return WebAppRow.Name;
            }
        }

        /// <summary>
        /// FTP node id bound to this web app.
        /// </summary>
        public Guid? NodeID
        {
            get
            {
                // A null NodeID column means the web app is not bound to a node; GetFileSystemPath
                // then returns null.
                if (WebAppRow.IsNodeIDNull())
                {
                    return null;
                }
                else
                {
                    return WebAppRow.NodeID;
                }
            }
        }

        internal void SetDTO(ConfigDataSet.SiteWebAppRow dto)
        {
            this.dto = dto;
        }

        /// <summary>
        /// Gets the mime type for the specified file extension. The mime type is
        /// set up at user 'FTPManager' and with extension 'HTTPConfiguration'.
        /// </summary>
        /// <param name="extension">File extension on format ".ext".</param>
        /// <returns>Configured mime type.</returns>
        public string GetMimeType(string extension)
        {
            string mimeType = site.HTTPConfiguration.GetMimeType(extension);
            if (mimeType == null)
            {
                // Extensions with no configured type are served as generic binary.
                return "application/octet-stream";
            }
            else
            {
                return mimeType;
            }
        }

        /// <summary>
        /// Returns true if authentication method is of type username password.
        /// Use this when deciding wether to include the Authorization header.
        /// </summary>
        protected bool IsBasicAuthentication
        {
            get
            {
                return site.HTTPConfiguration.IsBasicAuthMethod();
            }
        }


        /// <summary>
        /// Returns true if anonymous connection is allowed.
        /// </summary>
        /// <returns></returns>
        private bool AnonymousConnectionAllowed()
        {
            // Anonymous access needs all of these: the HTTP configuration allows it, and the
            // anonymous account is enabled, not expired and enabled for this connection's
            // protocol. Each refusal at account level is logged as a warning.
            if (!site.HTTPConfiguration.AllowAnonymous) 
                return false;

            IUserAccount anonymousUser = site.UserManager.GetAnonymousAccount(site);

            if (!anonymousUser.Enabled) 
            {
                log_.Warn("anonymous user disabled");
                return false;
            }
            if (site.UserManager.IsExpired(anonymousUser)) 
            {
                log_.Warn("Anonymous user expired on {0}", anonymousUser.ExpiryDate);
                return false;
            }
            // An HTTPS connection is judged only by HTTPSEnabled, and any other connection only by
            // HTTPEnabled.
            if (connection.Protocol is Https.HttpsProtocol) 
            {
                if (anonymousUser.HTTPSEnabled)
                    return true;
                else 
                {
                    log_.Warn("HTTPS disabled for anonymous user");
                    return false;
                }
            }
            else
            {
                if (anonymousUser.HTTPEnabled)
                    return true;
                else
                {
                    log_.Warn("HTTP disabled for anonymous user");
                    return false;
                }
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return dto.WebAppRow.Name;
        }
    }
}
