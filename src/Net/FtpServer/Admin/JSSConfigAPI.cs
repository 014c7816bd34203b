/*
 * Exposes the server configuration to a JavaScript console as a graph of Dynamo objects for users,
 * groups, folders, sites and the password policy. Create fetches one ConfigDataSet from
 * RemoteAccess, and every wrapper captures rows of that same dataset in closures. Getters read the
 * live row on each access, and setters write to it directly, so edits pile up as pending DataSet
 * changes. Nothing reaches the server until the script calls applyChanges. Shared static helpers
 * do the supporting work: converting between enum flag masks and name arrays, escaping DataTable
 * filter literals, building folder paths, and resolving inherited folder access by walking up
 * parent rows.
 */
namespace EnterpriseDT.Net.FtpServer.Admin
{
    using EnterpriseDT.Mentalis.Security.Ssl;
    using EnterpriseDT.Net.Ftp.Ssh;
    using EnterpriseDT.Net.FtpServer.Core;
    using EnterpriseDT.Net.FtpServer.Config;
    using EnterpriseDT.Net.FtpServer.FileSystem;
    using EnterpriseDT.Net.FtpServer.Http;
    using EnterpriseDT.Net.FtpServer.SecurityServices;
    using EnterpriseDT.Net.FtpServer.Utility;
    using EnterpriseDT.Net.Ssh;
    using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
    using EnterpriseDT.Util;
    using EnterpriseDT.Util.Debug;
    using System.Linq;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using FileAttributes = System.IO.FileAttributes;
    using PublicKey = EnterpriseDT.Net.Ssh.Tallelio.PKI.PublicKey;
    using X509DistinguishedName = EnterpriseDT.Mentalis.Security.Tools.X509DistinguishedName;

    /// <summary>
    /// JSS configuration API.
    /// </summary>
    internal class JSSConfigAPI
    {
        /// <summary>
        /// The only use in this class is the warning written when a user's stored password cannot
        /// be read back through row.Password.
        /// </summary>
        static Logger logger = Logger.GetLogger("JSSConfigAPI");

        // Create JSS configuration API
        public static Dynamo Create(EnterpriseDT.Net.FtpServer.Http.Javascript.JavaScriptEngine console, RemoteAccess remoteAccess, string context)
        {
            // The dataset is fetched once per Create call, and all managers and wrappers built
            // below share this instance. A user added through "users" is therefore visible to
            // "groups" and to IP filter rules, and every edit is collected by the single
            // GetChanges call in applyChanges.
            var config = remoteAccess.GetConfig();
            // Initialize runs before any manager is built, so every wrapper below works on the
            // initialized dataset.
            config.Initialize();

            var api = new Dynamo();

            // Users

            api.AddField("users", CreateUserManager(remoteAccess, config));

            // Groups

            api.AddField("groups", CreateGroupManager(config));

            // Folders

            api.AddField("folders", CreateFolderManager(remoteAccess, config));

            // Sites

            api.AddProperty<Dynamo[]>("sites", delegate(){
                // The delegate runs on every read of "sites", so each read builds fresh Site
                // wrappers and sees sites added or removed since the last read.
                var list = new List<Dynamo>();

                // Put non-system sites first to ensure that the first enabled site is an
                // administrator site.
                foreach( ConfigDataSet.SiteRow s in config.Site)
                    if ( !s.System )
                        list.Add(JSSConfigAPI.SiteToDynamo(s));

                // This second pass appends the system sites after all non-system ones. For
                // example, stored order A(system), B, C(system) is returned as [B, A, C].
                foreach( ConfigDataSet.SiteRow s in config.Site)
                    if ( s.System )
                        list.Add(JSSConfigAPI.SiteToDynamo(s));

                return list.ToArray();
            });

            // Password Policy

            api.AddField("passwordPolicy", PasswordPolicy.ToDynamo(config, false));

            // Save changes to configuration

            api.AddMethod("applyChanges", delegate(){
                // DataSet.GetChanges returns null when no row is added, modified or deleted, which
                // is what the "No changes." branch tests.
                ConfigDataSet changeSet =  (ConfigDataSet)config.GetChanges();
                if ( changeSet == null)
                    console.Execute( "console.log('No changes.')", context);
                else{
                    // The pending rows are sent together with the dataset's LatestChangeSetID, the
                    // identifier held by the local copy.
                    remoteAccess.SaveConfigChanges(changeSet, config.LatestChangeSetID);
                    // AcceptChanges runs only after SaveConfigChanges returns, so the next
                    // GetChanges reports only later edits. If the save throws, this line is
                    // skipped and the edits stay pending for another applyChanges attempt.
                    config.AcceptChanges();
                    console.Execute( "console.log('Changes saved')", context);
                }

            });

            return api;
        }

        /// <summary>
        /// Builds the "folders" manager over the Node table. Methods that take a folder accept
        /// either its full path string or a Folder Dynamo whose "id" field is the NodeID (see
        /// FindNodeRow).
        /// </summary>
        private static Dynamo CreateFolderManager(RemoteAccess api, ConfigDataSet config)
        {
            return new Dynamo()
                .AddMethod("add", delegate(string path, string type, string mappingPath){
                    return JSSConfigAPI.AddFolder(config, path, type, mappingPath);
                })

                .AddMethod("remove", delegate(object folder, bool recursive){
                    // FindNodeRow returns null for the string "/", and that null is passed
                    // straight to FolderAdmin.RemoveFolder.
                    ConfigDataSet.NodeRow node = JSSConfigAPI.FindNodeRow(config, folder);
                    FolderAdmin.RemoveFolder(config, node, recursive);
                })

                .AddMethod("get", delegate(string path){
                    if ( path == null )
                        throw new ArgumentNullException("path");
                    // Called with false, and the result is tested for null, so a path with no
                    // folder gives the script null rather than an exception.
                    ConfigDataSet.NodeRow node = FolderAdmin.FindFolder(config, path.ToString(), false);
                    if ( node == null )
                        return null;
                    return JSSConfigAPI.FolderToDynamo(node, config);
                })

                .AddMethod("listWindowsDirectory", delegate(string windowsPath, bool includeFiles){
                    var path = windowsPath;
                    // With includeFiles false, only the Directory attribute is passed. With it
                    // true, the wider mask2 is passed, which adds the file attributes listed.
                    var mask =  FileAttributes.Directory;
                    var mask2 = FileAttributes.ReadOnly |
                    FileAttributes.System |
                    FileAttributes.Directory |
                    FileAttributes.Archive |
                    FileAttributes.Normal |
                    FileAttributes.Compressed |
                    FileAttributes.Encrypted;
                    // No attribute is required, so the entries chosen depend only on the mask
                    // selected below.
                    var attributes = FileAttributes.None;

                    var entries = new System.Collections.Generic.List<Dynamo>();
                    // The listing comes from the remote side through RemoteAccess, not from the
                    // local file system of the script host.
                    var files = api.GetFileSystemEntries(path, includeFiles ? mask2 : mask, attributes);
                    // Each entry is wrapped with read-only getters closed over its own loop
                    // variable, so later reads return that entry's name, time and type.
                    foreach(var file in files)
                        entries.Add(new Dynamo()
                            .AddProperty<string>("name", () =>{
                                return file.Name;
                            })
                            .AddProperty<DateTime>("lastWriteTime", () => {
                                return file.LastWriteTime;
                            })
                            .AddProperty<string>("type", () =>{
                                return file.Type;
                            }));

                    return entries.ToArray();
                })

                .AddMethod("list", delegate(){
                    var list = new List<Dynamo>();
                    // Only top-level folders are returned. Use a folder's own "list" method to go
                    // deeper, or "listAll" for a flat list of every node at any depth.
                    foreach (ConfigDataSet.NodeRow row in FolderAdmin.GetTopLevelFolders(config))
                        list.Add(JSSConfigAPI.FolderToDynamo(row, config));

                    return list.ToArray();
                })

                .AddMethod("listAll", delegate(){
                    var list = new List<Dynamo>();
                    // Every row of the Node table is wrapped, whatever its depth, in table order.
                    foreach (ConfigDataSet.NodeRow row in config.Node)
                        list.Add(JSSConfigAPI.FolderToDynamo(row, config));

                    return list.ToArray();
                })

                .AddMethod("move", delegate(object folder, object parent){
                    if ( folder == null )
                        throw new ArgumentNullException("folder");
                    if ( parent == null )
                        throw new ArgumentNullException("parent");

                    var node = JSSConfigAPI.FindNodeRow(config, folder);
                    // A parent given as the string "/" makes the folder top-level by clearing
                    // ParentNodeID. This test must come first, because FindNodeRow returns null
                    // for "/" and the else branch would then dereference null.
                    if ( parent is string && parent.ToString() == "/")
                        node.SetParentNodeIDNull();
                    else
                        node.ParentNodeID = JSSConfigAPI.FindNodeRow(config, parent).NodeID;
                })

                .AddMethod("_list", delegate(){
                    // Returns the full path of every node, sorted by the default string comparer.
                    // For example, nodes "/b", "/a/c" and "/a" come back as ["/a", "/a/c", "/b"].
                    return (from n in config.Node.Cast<ConfigDataSet.NodeRow>() select JSSConfigAPI.GetFullPath(n)).OrderBy(n => n).ToArray();
                })

                .AddMethod("_get", delegate(string folderName){
                    // The match ignores case but covers only top-level folders. The first matching
                    // row in table order wins.
                    foreach (ConfigDataSet.NodeRow row in FolderAdmin.GetTopLevelFolders(config))
                        if ( String.Compare( row.Name ,  folderName.ToString(), true) == 0 )
                            return JSSConfigAPI.FolderToDynamo(row, config);

                    return null;
                })
                .AddField("_type", "FolderManager");
        }

        /// <summary>
        /// Wraps one Node row. Every getter re-reads the row, so a wrapper stays current after
        /// edits made through other wrappers. Methods such as "list" and "getParent" build new
        /// wrappers on each call.
        /// </summary>
        private static Dynamo FolderToDynamo(ConfigDataSet.NodeRow row, ConfigDataSet config)
        {
            var obj = new Dynamo()
                .AddProperty<string>("id", () => {
                    // The id is the NodeID GUID as a string. FindNodeRow parses it back when a
                    // script passes this object to folders.remove or folders.move.
                    return row.NodeID.ToString();
                })

                .AddProperty<bool>("inbuilt", () => {
                    return row.Inbuilt;
                })

                .AddProperties<bool>(row, new[]{ "Hidden" })
                .AddProperties<string>(row, new[]{ "Name" })
                .AddProperties<DateTime>(row, true, new[]{ "CreatedTime", "ModifiedTime" })

                .AddProperty<string>("fullPath", () =>{
                    return JSSConfigAPI.GetFullPath(row);
                })

                .AddProperty<string>("type", () =>{
                    // The type name comes from the node's NodeType row, passed through
                    // NodeTypeDataTable.SanitizeString.
                    return ConfigDataSet.NodeTypeDataTable.SanitizeString(row.NodeTypeRow.Name);
                })

                .AddProperty<string>("mappingPath", () =>{
                    // A database null in Configuration reads as null. The setter stores the value
                    // as given, without the virtual/windows checks that AddFolder applies.
                    if ( row.IsConfigurationNull() )
                        return null;
                    else
                        return row.Configuration;
                },
                delegate(string p){
                    row.Configuration = p;
                })

                .AddMethod("getParent", delegate(){
                    // Top-level folders have no ParentNodeID, so getParent returns null for them.
                    if ( !row.IsParentNodeIDNull() )
                        return JSSConfigAPI.FolderToDynamo( row.ParentNodeRow, config);
                    else
                        return null;
                })

                .AddMethod("list", delegate(){
                    List<Dynamo> list = new List<Dynamo>();
                    // Children are found with a DataTable filter on ParentNodeID. The NodeID is a
                    // GUID, so its string form needs no quote escaping.
                    foreach (ConfigDataSet.NodeRow child in config.Node.Select("ParentNodeID=\'" + row.NodeID.ToString() + "\'"))
                        list.Add(JSSConfigAPI.FolderToDynamo(child, config));

                    return list.ToArray();
                })

                .AddProperty<bool>("isFolderEmpty", () => {
                    // This counts child folder rows in the configuration only. Files in any mapped
                    // Windows directory are not considered.
                    return config.Node.Select("ParentNodeID=\'" + row.NodeID.ToString() + "\'").Length == 0;
                })

                .AddField("access", new Dynamo()
                    .AddField("owner", new Dynamo()
                        .AddProperty<string>("userName", () =>{
                            // The owner comes from FindPermissionSource, so for an inheriting
                            // folder it is the owner of the nearest ancestor that stores its own
                            // settings, or the admin user when none does.
                            return JSSConfigAPI.GetOwnerName( row);
                        },
                        delegate(string userName){
                            // SetAccess fills every null argument with the folder's current
                            // effective value and then writes all three columns onto this row.
                            // Setting any single access property therefore also ends inheritance
                            // for this folder.
                            JSSConfigAPI.SetAccess(row, userName, null, null, null, null);
                        })
                        .AddArrayProperty("permissions", () =>{
                            return JSSConfigAPI.GetOwnerPermissionNames(row);
                        },
                        delegate(IEnumerable<string> permissions){
                            JSSConfigAPI.SetAccess(row, null, null, permissions.ToArray(), null, null);
                        })
                        .AddField("_type", "Permissions"))

                    .AddField("group", new Dynamo()
                        .AddProperty<string>("groupName", () =>{
                            return JSSConfigAPI.GetGroupName( row);
                        },
                        delegate(string groupName){
                            JSSConfigAPI.SetAccess(row, null, groupName, null, null, null);
                        })
                        .AddArrayProperty("permissions", () =>{
                            return JSSConfigAPI.GetGroupPermissionNames(row);
                        },
                        delegate(IEnumerable<string> permissions){
                            JSSConfigAPI.SetAccess(row, null, null, null, permissions.ToArray(), null);
                        })
                        .AddField("_type", "Permissions"))

                    .AddField("allUsers", new Dynamo()
                        .AddArrayProperty("permissions", () =>{
                            return JSSConfigAPI.GetWorldPermissionNames(row);
                        },
                        delegate(IEnumerable<string> permissions){
                            JSSConfigAPI.SetAccess(row, null, null, null, null, permissions.ToArray());
                        })
                        .AddField("_type", "Permissions"))

                    .AddProperty<bool>("inherits", () =>{
                        // True when the effective settings come from an ancestor, or from the
                        // built-in defaults (source null), rather than from this row itself.
                        return row != JSSConfigAPI.FindPermissionSource(row);
                    },
                    delegate(bool inherits){
                        JSSConfigAPI.SetInherits(row, inherits);
                    })
                    .AddField("_type", "Access"))


                .AddMethod("add", delegate(string name, string type, string mappingPath){
                    if ( name == null )
                        throw new ArgumentNullException("name");
                    // The name is rejected when empty or whitespace, before being joined to this
                    // folder's full path. For example, "docs" under "/pub" becomes "/pub/docs",
                    // which is then handed to AddFolder for the usual checks.
                    if ( String.IsNullOrWhiteSpace(name.ToString()) )
                        throw new ArgumentException("Cannot add a folder with an empty name");
                    var path =  PathUtil.Combine(JSSConfigAPI.GetFullPath(row), name.ToString());
                    return JSSConfigAPI.AddFolder(config, path, type, mappingPath);
                })

                .AddMethod("remove", delegate(bool recursive){
                    FolderAdmin.RemoveFolder(config, row, recursive);
                })

                .AddMethod("_get", delegate(string folderName){
                    // Unlike folders._get, this is an exact name filter under this folder. The
                    // quotes in the name are escaped for the filter syntax, and a result is
                    // returned only when exactly one row matches.
                    var r = config.Node.Select("ParentNodeID=\'" + row.NodeID.ToString() + "\' AND Name=\'" + JSSConfigAPI.EscapeFilterValue(folderName) + "\'");
                    if ( r.Length == 1)
                        return JSSConfigAPI.FolderToDynamo((ConfigDataSet.NodeRow)r[0], config);
                    return null;
                })
                .AddField("_type", "Folder");

            return obj;
        }

        /// <summary>
        /// Creates a folder from an absolute path. The parent part must already exist (for example
        /// "/a" for "/a/b"), and the last segment becomes the new folder's name. The new folder is
        /// returned already wrapped.
        /// </summary>
        private static Dynamo AddFolder(ConfigDataSet config, string path, string type , string mappingPath)
        {
            // Check argument
            if ( path == null )
                throw new ArgumentNullException("path");

            // Check that path is absolute
            if ( !PathUtil.IsAbsolute( path.ToString() ) )
                throw new System.ArgumentException( "The full path of the folder must be provided");

            // Fetch and validate file system node
            ConfigDataSet.NodeRow node = FolderAdmin.FindFolder(config, path.ToString(), false);
            // An existing folder at the same path is rejected, so a second add with an identical
            // path fails instead of creating a sibling with the same name.
            if ( node != null )
                throw new ConfigException( "A folder already exists at this path: " + path, new object[0]);

            // Extract path of parent folder
            var parentPath = PathUtil.GetFolderPath(path.ToString());
            // For "/a/b" this yields parentPath "/a" and name "b". A path such as "/" leaves the
            // name blank, which the next check rejects.
            var name = PathUtil.GetFileName(path.ToString());

            if ( String.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Folder must have a name");

            try{
                // An omitted type defaults to "windows", which then requires a mapping path below.
                var nodeType = type != null ? type.ToString() : "windows";
                System.Guid typeID = config.NodeType.FindMatchingNodeType(nodeType).NodeTypeID;

                // Virtual folders must not be given a mapping path, and Windows folders must have
                // one. Other node types pass with or without one.
                if (  typeID == SystemGuids.VirtualFolder &&  !String.IsNullOrEmpty(mappingPath))
                    throw new ArgumentException("Virtual folders may not have a mapping-path");
                else if ( typeID == SystemGuids.WindowsFolder &&  String.IsNullOrEmpty(mappingPath) )
                    throw new ArgumentException("Windows folders must have a mapping-path");

                // An empty or "/" parent path creates a top-level folder with a null parent.
                // Otherwise the parent is looked up with the throwing variant of FindFolder, whose
                // VirtualFileNotFoundException is turned into a ConfigException naming the parent
                // path by the catch below.
                return JSSConfigAPI.FolderToDynamo(
                    FolderAdmin.AddFolder(config, typeID, String.IsNullOrEmpty(parentPath) || parentPath == "/" ? null : new Guid?( FolderAdmin.FindFolder(config, parentPath, true).NodeID ), name, mappingPath != null ? mappingPath.ToString() : null, null, null), config );

            }catch(VirtualFileNotFoundException){
                throw new ConfigException("The parent folder, " + parentPath + ", does not exist.");
            }
        }

        /// <summary>
        /// Builds the "users" manager. Users are looked up by user name through the User table
        /// indexer, and each result is wrapped by UserToDynamo.
        /// </summary>
        private static Dynamo CreateUserManager(RemoteAccess api, ConfigDataSet config){
            return new Dynamo()
            .AddMethod("add", delegate(string type) {
                bool inbuilt;
                // The type is compared ignoring case. Null or "non-windows" gives a non-inbuilt
                // user, "windows" gives an inbuilt one, and anything else is rejected before a row
                // is created.
                if (type == null || type.ToString().ToLower() == "non-windows")
                    inbuilt = false;
                else if (type.ToString().ToLower() == "windows")
                    inbuilt = true;
                else
                    throw new System.ArgumentException("Invalid user-type: " + type.ToString());

                // The same flag is passed for both of Create's boolean parameters, and the new row
                // is wrapped for the script.
                var userRow = PKIDelegate.Create(config, inbuilt, inbuilt);
                return JSSConfigAPI.UserToDynamo(config, userRow);
            })

            .AddMethod("remove", delegate(string userName) {
                PKIDelegate.RemoveUser(config, userName.ToString());
            })


            .AddMethod("get", delegate(string userName) {
                // "get" and "_get" perform the same lookup and return null for an unknown name.
                ConfigDataSet.UserRow userRow = config.User[userName.ToString()];
                return userRow == null ? null : JSSConfigAPI.UserToDynamo(config, userRow);
            })

            .AddMethod("getLocalWindowsUsers", delegate(){
                return JSSConfigAPI.GetLocalWindowsUsers(api);
            })

            .AddMethod("toArray", delegate() {
                var list = new List<Dynamo>();
                // toArray wraps every user row, whereas _list below returns only the user names.
                foreach (ConfigDataSet.UserRow userRow in config.User)
                    list.Add(JSSConfigAPI.UserToDynamo(config, userRow));
                return list.ToArray();
            })

            .AddMethod("_get", delegate(string userName) {
                ConfigDataSet.UserRow userRow = config.User[userName.ToString()];
                return userRow == null ? null : JSSConfigAPI.UserToDynamo(config, userRow);
            })

            .AddMethod("_list", delegate() {
                var list = new System.Collections.Generic.List<string>();
                foreach (ConfigDataSet.UserRow userRow in config.User)
                    list.Add(userRow.UserName);

                return list.ToArray();
            })

            .AddField("_type", "UserManager");
        }

        /// <summary>
        /// Retrieve information of local users
        /// </summary>
        /// <param name="remoteAccess">Remote access instance</param>
        /// <returns>List of user-information</returns>
        private static Dynamo[] GetLocalWindowsUsers(RemoteAccess remoteAccess)
        {
            // Each Windows account reported by the remote machine becomes a plain Dynamo with
            // fixed fields. These are values copied now, not live properties.
            var users = new List<Dynamo>();
            foreach (WindowsUserInfo user in remoteAccess.GetLocalMachineUsers())
                users.Add(new Dynamo()
                    .AddField("userName", user.Name)
                    .AddField("fullName", user.FullName)
                    .AddField("description", user.FullName)
                    .AddField("homeDirectory", user.HomeDirectory));

            return users.ToArray();
        }

        /// <summary>
        /// Wrap config.User.Row in Dynamo object
        /// </summary>
        private static Dynamo UserToDynamo(ConfigDataSet config, ConfigDataSet.UserRow row){

            // Computed once per wrapper. The "readOnly" property compares the stored Permissions
            // with this exact code.
            var readOnlyCode = new UserPermissions(PermissionBits.ReadOnly).PermissionCode;

            var obj = new Dynamo()

                .AddProperty<string>("id", () =>
                {
                    return row.UserID.ToString();
                })

                .AddProperty<string>("type", () =>
                {
                    // The stored AuthenticationTypeID is mapped back to its type name on every
                    // read.
                    return AuthenticationTypeID.FromID(row.AuthenticationTypeID).Name;
                })

                .AddProperty<bool>("inbuilt", () => {
                    return row.Inbuilt;
                })

                .AddProperties<string>(row, new[] { "UserName", "FullName", "Description", "Email", "SSHTerminalShell" })

                .AddProperty<string>("passwordHash", () =>
                {
                    // Read-only to the script. A null hash column reads as null.
                    if ( row.IsPasswordHashNull() )
                        return null;
                    else
                        return row.PasswordHash;
                })

                .AddProperties<bool>(row, new[] { "Enabled", "FTPEnabled", "FTPSEnabled",  "HomeDirIsRoot",
                    "HTTPEnabled",  "HTTPSEnabled",  "JSSEnabled",  "SCPEnabled",  "SFTPEnabled" , "SSHForwardingEnabled",
                    "SSHTerminalEnabled" , "SharingEnabled" })

                .AddProperties<long>(row, new[] { "QuotaSpeedDownload", "QuotaSpeedUpload", "QuotaStorage" })
                .AddProperties<DateTime>(row, true, new[]{ "CreatedTime", "ModifiedTime" })

                .AddProperty<object>("expiryDate", () => {
                    // The raw column value is returned, so an unset expiry reaches the script as
                    // DBNull.Value rather than null.
                    return (object) row["ExpiryDate"];
                }, d => {
                    // Null clears the expiry. Otherwise ToDateTime accepts a DateTime or a
                    // parsable string, and anything else raises ArgumentException.
                    row["ExpiryDate"]  = d == null ? (object)DBNull.Value : JSSConfigAPI.ToDateTime(d);
                })

                .AddProperty<string>("password", () =>
                {
                    // Reading Password can throw (the log message calls it a decrypt failure). The
                    // error is logged with the user name, and the script gets null instead of an
                    // exception.
                    try{
                        return row.Password;
                    }catch(System.Exception ex){
                        logger.Warn("Could not decrypt password for {0}: {1}", row.UserName, ex.Message );
                        return null;
                    }
                },
                    delegate(string password){
                    // Windows-authenticated users cannot have a password set here.
                    if ( row.AuthenticationTypeID == AuthenticationTypeID.WINDOWS.ID)
                        throw new NotSupportedException("Cannot set password of Windows users");
                    // A non-null password is checked against the global password policy, and the
                    // policy's message becomes the ArgumentException text. Null skips the check
                    // and is stored as is.
                    string policyError = password == null ? null : config.Globals.ValidatePassword(password);
                    if ( policyError != null )
                        throw new ArgumentException(policyError);
                    row.Password = password;
                }
                )

                .AddMethod("remove", delegate(){
                    // Deletes through PKIDelegate by this row's user name. The wrapper object is
                    // not invalidated afterwards.
                    PKIDelegate.RemoveUser(config, row.UserName);
                })

            .AddField("siteMapping", (from m in SiteMappings(config, row) select m).ToArray())

            .AddArrayProperty("sshPublicKeyRSA", () => {
                // Each key column holds a binary blob of keys, and the getter decodes it into
                // OpenSSH text lines.
                return JSSConfigAPI.GetPublicKeys(row, "SSHPublicKeyRSA");
            },
                    delegate(IEnumerable<string> v) {
                JSSConfigAPI.SetPublicKeys(row, "SSHPublicKeyRSA", v.ToArray(), PublicKeyAlgorithm.RSA);
            })


            .AddArrayProperty("sshPublicKeyDSA", () => {
                return JSSConfigAPI.GetPublicKeys(row, "SSHPublicKeyDSA");
            },
                    delegate(IEnumerable<string> v) {
                JSSConfigAPI.SetPublicKeys(row, "SSHPublicKeyDSA", v.ToArray(), PublicKeyAlgorithm.DSA);
            })

            .AddArrayProperty("sshPublicKeyECDSA", () => {
                return JSSConfigAPI.GetPublicKeys(row, "SSHPublicKeyECDSA");
            },
                    delegate(IEnumerable<string> v) {
                // The ECDSA column accepts keys of any of the three NIST curve formats. Keys of
                // other formats are rejected by SetPublicKeys.
                JSSConfigAPI.SetPublicKeys(row, "SSHPublicKeyECDSA", v.ToArray(), PublicKeyAlgorithm.ECDSAsha2Nistp256, PublicKeyAlgorithm.ECDSAsha2Nistp384, PublicKeyAlgorithm.ECDSAsha2Nistp521);
            })

            .AddArrayProperty("sshAuthMethods", () =>{
                // A null SSHAuthTypes column reads as every single-flag method of
                // SSHAuthenticationType.All.
                return JSSConfigAPI.GetFlagNames(row, "SSHAuthTypes", typeof(SSHAuthenticationType), (int)SSHAuthenticationType.All);
            },
                delegate(IEnumerable<string> s){
                // SetFlags rejects an empty list, so a user always keeps at least one SSH
                // authentication method. Nothing extra is OR-ed in, because the default is 0.
                JSSConfigAPI.SetFlags(row, "SSHAuthTypes", s.ToArray(), typeof(SSHAuthenticationType), 0);
            })

            .AddProperty<string>("fileEncryptionMode", () => {
                // The stored enum value is reported by name. The setter goes through SetEnumValue,
                // which rejects numeric strings and unknown names.
                return System.Enum.GetName(typeof(FileEncryptionMode), row.FileEncryptionMode);
            },

                delegate(string v) {
                JSSConfigAPI.SetEnumValue(row, "FileEncryptionMode", v, typeof(FileEncryptionMode));
            })

            .AddProperty<string>("accessControl", () => {
                return AuthorizationTypeID.FromID(row.AuthorizationTypeID).Name;
            },
                delegate(string a) {
                if ( row.AuthenticationTypeID == AuthorizationTypeID.SERVER.ID)
                    throw new ConfigException("Cannot change accessControl property for non-Windows user");
                else
                    row.AuthorizationTypeID = AuthorizationTypeID.FromID(a).ID;
            })

            .AddProperty<bool>("readOnly", () => {
                // True only when Permissions is set and equals the read-only code exactly. Any
                // other stored code reads as false.
                return !row.IsPermissionsNull() && row.Permissions == readOnlyCode;
            },
            delegate(bool v) {
                // Setting false clears Permissions to null entirely, not just the read-only bits.
                // For example, a user holding some other code who is set to false loses that code
                // as well.
                row["Permissions"] =  v ?  (object) readOnlyCode : DBNull.Value;
            })
            .AddField("_type", "User");

            return obj;
        }

        /// <summary>
        /// Enumerate SiteMapping properties of user
        /// </summary>
        /// <param name="userRow">Row in UserTable</param>
        /// <returns>Array with one element for each SiteMapping of user</returns>
        static IEnumerable<object> SiteMappings(ConfigDataSet config, ConfigDataSet.UserRow userRow){

            // This is an iterator, so the wrappers are built when UserToDynamo's ToArray
            // enumerates it. Site mappings added later are therefore not in an existing user
            // wrapper's "siteMapping" array.
            foreach (ConfigDataSet.SiteUserRow siMap in userRow.GetSiteUserRows()){
                var obj = new Dynamo()
                .AddProperty<string>("siteName", () => {
                    return siMap.SiteRow.Name;
                })

                .AddProperties<bool>( siMap, new[]{ "enabled" })

                .AddProperty<string>("homeFolder", () => {
                    // Null is returned when the mapping has no home-folder node.
                    if ( siMap == null || siMap.NodeRow == null )
                        return null;
                    else
                        return JSSConfigAPI.GetFullPath( siMap.NodeRow);
                }, path => {
                    // A path is resolved with the throwing FindFolder variant, so an unknown path
                    // raises an exception. Null stores DBNull and clears the home folder.
                    siMap["NodeID"] = path == null ? (object) DBNull.Value: FolderAdmin.FindFolder( config, path, true ).NodeID;
                })

                .AddField("_type", "SiteMapping");

                yield return obj;
            }
        }

        /// <summary>
        /// Retrieves public-keys found in specified DataRow and returns them as an array of strings
        /// </summary>
        /// <param name="row">DataRow</param>
        /// <param name="column">Column name containing either null or a serialized InternalPublicKey from JSS.</param>
        /// <returns>Array of keys in OpenSSH format.</returns>
        private static string[] GetPublicKeys(ConfigDataSet.UserRow row, string column){
            // A DBNull column gives an empty array. Otherwise the blob is read from the column and
            // converted key by key.
            var value = row[column];
            var retVal = new System.Collections.Generic.List<string>();
            if ( !( value is System.DBNull))
                foreach(PublicKey key in new PublicKeyFactory().getKeysFromBlob( (byte[]) row[column]))
                    retVal.Add( key.ToStringOpenSSH(null) );
            return retVal.ToArray();
        }

        /// <summary>
        /// Builds a byte-array from a list of OpenSSH-formatted public keys which is then stored in the
        /// associated database column
        /// </summary>
        /// <param name="row">DataRow in which byte-array is to be saved.</param>
        /// <param name="column">Column name</param>
        /// <param name="keys">Public key in OpenSSH format</param>
        /// <param name="algorithms">Type of key</param>
        private static void SetPublicKeys(ConfigDataSet.UserRow row, string column, string[] keys, params PublicKeyAlgorithm[] algorithms){

            // Every key is parsed and its format checked before the column is written. One invalid
            // or wrong-type key therefore leaves the stored keys unchanged.
            var l = new List<PublicKey>();

            foreach( var key in keys){
                if ( string.IsNullOrWhiteSpace(key) )
                    throw new ArgumentException("Public keys must be non-empty strings");
                // The OpenSSH text is passed to the key parser as UTF-8 bytes.
                PublicKey k2 = new PublicKeyFactory().GeneratePublicKey(Encoding.UTF8.GetBytes(key));
                // The parsed key's format must be one of the algorithms allowed for this column.
                // For example, an RSA key given to the DSA column raises "Incorrect key type".
                if ( Array.IndexOf(algorithms, k2.KeyFormat ) < 0)
                    throw new ArgumentException("Incorrect key type");
                l.Add(k2);
            }

            // An empty list stores DBNull rather than an empty blob, which GetPublicKeys reads
            // back as an empty array.
            row[column] = l.Count <= 0 ? (object) DBNull.Value : new PublicKeyFactory().GetBlobForKeys(l.ToArray());
        }

        /// <summary>
        /// Builds the "groups" manager. "get" finds groups with a Name filter, and "_get" uses the
        /// Group table indexer.
        /// </summary>
        private static Dynamo CreateGroupManager(ConfigDataSet config)
        {
            return new Dynamo()
            .AddMethod("add", delegate(string groupName){
                var groupRow = PKIDelegate.AddGroup(config, groupName.ToString());
                return JSSConfigAPI.GroupToDynamo(config, groupRow);
            })

            .AddMethod("remove", delegate(string groupName) {
                PKIDelegate.RemoveGroup(config, groupName.ToString());
            })
            .AddMethod("get", delegate(string groupName) {
                // Single quotes are doubled for the filter literal. For example, "O'Brien" becomes
                // Name='O''Brien'. The first matching row is returned, and no match gives null.
                var res = config.Group.Select("Name=\'" + JSSConfigAPI.EscapeFilterValue(groupName.ToString()) + "\'");
                if ( res.Length == 0)
                    return null;
                return JSSConfigAPI.GroupToDynamo(config, (ConfigDataSet.GroupRow) res[0]);
            })

            .AddMethod("toArray", delegate() {
                var list = new List<Dynamo>();
                foreach (ConfigDataSet.GroupRow groupRow in config.Group)
                    list.Add(JSSConfigAPI.GroupToDynamo(config, groupRow));
                return list.ToArray();
            })

            .AddMethod("_get", delegate(string groupName) {
                // The indexer lookup returns null for an unknown group, and the wrapper is skipped
                // in that case.
                ConfigDataSet.GroupRow groupRow = config.Group[groupName.ToString()];
                return groupRow == null ? null : JSSConfigAPI.GroupToDynamo(config, groupRow);
            })

            .AddMethod("_list", delegate() {
                var list = new System.Collections.Generic.List<string>();
                foreach (ConfigDataSet.GroupRow groupRow in config.Group)
                    list.Add(groupRow.Name);

                return list.ToArray();
            })
            .AddField("_type", "GroupManager");
        }

        /// <summary>
        /// Wraps one Group row with live properties, a "members" sub-object that edits the
        /// Membership table, and a "remove" method.
        /// </summary>
        private static Dynamo GroupToDynamo(ConfigDataSet config, ConfigDataSet.GroupRow row){
            return new Dynamo()

                .AddProperty<string>("id", () => {
                    return row.GroupID.ToString();
                })
                .AddProperties<string>(row, new[] { "Name" })
                .AddProperties<DateTime>(row, true, new[] { "CreatedTime", "ModifiedTime" })
                .AddProperty<bool>(row,"inbuilt","System", true)

                .AddField("members", new Dynamo()
                    .AddMethod("add", delegate(object user) {
                        // The user may be a name or a User wrapper. Because throwIfNotFound is
                        // true, FindUserRow raises NotFoundException itself when the user is not
                        // found.
                        var userRow = JSSConfigAPI.FindUserRow(config, user, true);
                        if ( userRow == null)
                            throw new ArgumentException("Unknown user, " + (user == null ? null : user.ToString() ));

                        // Membership is keyed by (UserID, GroupID), so adding the same user twice
                        // is rejected with an ArgumentException.
                        if ( config.Membership.FindByUserIDGroupID(userRow.UserID, row.GroupID) != null)
                            throw new ArgumentException( string.Format("{0} is already a member of group {1}", user, row.Name ));

                        // The new membership row takes the current time as both of its time
                        // arguments.
                        config.Membership.AddMembershipRow( userRow, row, DateTime.Now, DateTime.Now, null);
                    })

                    .AddMethod("remove", delegate(object user) {
                        var userRow = JSSConfigAPI.FindUserRow(config, user, true);
                        if ( userRow == null)
                            throw new ArgumentException("Unknown user, " + (user == null ? null : user.ToString() ));

                        // Removing a user who is not a member raises ArgumentException. Otherwise
                        // the membership row is deleted, and the deletion is sent to the server
                        // with applyChanges.
                        var member = config.Membership.FindByUserIDGroupID(userRow.UserID, row.GroupID);

                        if ( member == null )
                            throw new ArgumentException( string.Format("{0} is not a member of group {1}", user, row.Name));
                        member.Delete();
                    })

                    .AddMethod("toArray", delegate() {
                        var list = new System.Collections.Generic.List<string>();
                        // Both toArray and _list return the member user names via each
                        // membership's UserRow.
                        foreach (ConfigDataSet.MembershipRow membershipRow in row.GetMembershipRows())
                            list.Add(membershipRow.UserRow.UserName);

                        return list.ToArray();
                    })

                    .AddMethod("_list", delegate() {
                        var list = new System.Collections.Generic.List<string>();
                        foreach (ConfigDataSet.MembershipRow membershipRow in row.GetMembershipRows())
                            list.Add(membershipRow.UserRow.UserName);

                        return list.ToArray();
                    })
                )

                .AddMethod("remove", delegate(){
                    // Deletes by name through PKIDelegate, the same path as groups.remove.
                    PKIDelegate.RemoveGroup(config, row.Name);
                })
            .AddField("_type", "Group");

        }

        /// <summary>
        /// Wraps one Site row. Most properties read the row live, but serverMapping is a list
        /// captured at this call, and sslCertificate is loaded once here (null when the column is
        /// null).
        /// </summary>
        private static Dynamo SiteToDynamo(ConfigDataSet.SiteRow site){
            var serverList = new List<Dynamo>();
            // Each ServerSite row becomes a small wrapper with the server name, the enabled flag
            // and the interface strings.
            foreach( var serverSite in site.GetServerSiteRows()){
                serverList.Add( new Dynamo()
                    .AddProperty<string>("serverName", () => {
                        return serverSite.ServerRow.Name;
                    })
                    .AddProperties<bool>(serverSite, new[]{ "enabled" })
                    .AddProperties<string>(serverSite, new[]{"FTPInterfaces", "SFTPInterfaces", "HTTPInterfaces"} )
                );
            }

            // The validator is handed to the bulk property registrations below. Its lambda rejects
            // blank values only for Name and ArchiveNavSuffix and accepts every other property
            // unchecked.
            var pv = new PropertyValidator((propertyName, value ) => {
                if ( propertyName == "ArchiveNavSuffix" || propertyName == "Name")
                    if ( String.IsNullOrWhiteSpace((string)  value) )
                        throw new ArgumentException("Name must cannot be empty or blank");
            });

            var readOnlyCode = new UserPermissions(PermissionBits.ReadOnly).PermissionCode;

            return new Dynamo()
                .AddProperty<bool>( site, "isAdmin", "System", true)
                .AddField("fileNameFilter", new Dynamo()
                    .AddProperty<bool>("matchingFilesBlocked", delegate(){
                        // The filter settings are kept as XML in the FilenameFilter column and
                        // parsed again on each read.
                        return new FilenameFilterSettings( site.Field<string>("FilenameFilter") ).MatchingFilesBlocked;
                    },
                    delegate(bool block){
                        // Each setter parses the current XML, replaces only its own field, and
                        // marshals the whole object back. A change to "filters" therefore keeps
                        // the blocked flag, and the reverse also holds.
                        site.FilenameFilter = new FilenameFilterSettings( site.Field<string>("FilenameFilter") ){
                            MatchingFilesBlocked = block
                        }.MarshallXML();
                    })
                    .AddArrayProperty("filters", delegate(){
                        return new FilenameFilterSettings( site.Field<string>("FilenameFilter") ).Filters.ToArray();
                    },
                    delegate(IEnumerable<string> filters){
                        site.FilenameFilter = new FilenameFilterSettings( site.Field<string>("FilenameFilter") ){
                            Filters = new System.Collections.Generic.List<string>(filters)
                        }.MarshallXML();
                    })
                )

                .AddProperty<string>(site, "pasvIP","PASVIP", false)

                .AddProperties<bool>( site, pv, new[]{ "AnonymousEnabled", "AnonymousHTTPEnabled", "ArchiveNavEnabled",
                    "BackslashPathSep", "Enabled", "FTPEnabled", "FTPSEnabled", "FTPSImplicitEnabled",
                    "FTPSVerifyClient", "HideProductVersion", "HomeDirIsRoot", "HTTPBasicAuth", "HTTPEnabled",
                    "HTTPSEnabled", "JSSEnabled", "RedirectPassiveIPSecureOnly", "SCPEnabled", "SFTPEnabled", "SharingEnabled",
                    "ShowHiddenFiles", "SSHForwardingEnabled", "SSHTerminalEnabled" })

                .AddProperties<string>( site, pv, new[]{ "ArchiveNavSuffix", "DefaultDomain", "HTMLErrorTemplate", "HTMLListingTemplate", "Name", "WelcomeMessage"})
                .AddProperties<int>( site, pv, new[]{ "AnonymousMaxConnections", "AutoBanDuration", "AutoBanTriggerCount", "AutoBanTriggerPeriod", "MaxConnections",
                    "MaxConnectionsHTTP", "MaxConnectionsPerUser", "MaxLoginAttempts", "PASVPortMax", "PASVPortMin", "PortFTP", "PortFTPSImplicit", "PortHTTP",
                    "PortHTTPS", "PortSFTP", "TimeoutIdle", "TimeoutLogin", "TimeoutPassiveWait", "TimeoutStalled" })

                .AddProperty<string>("listingFormat", delegate(){
                    // The listing format is stored by ID and exposed by name. The setter maps the
                    // name back through ListingFormat.Find.
                    return EnterpriseDT.Net.FtpServer.Ftp.ListingFormat.Find( site.ListingFormatID ).Name;
                },
                delegate(string l){
                    site.ListingFormatID = EnterpriseDT.Net.FtpServer.Ftp.ListingFormat.Find( l ).ID;
                })

                .AddProperty<string>("encoding", delegate(){
                    // A null Encoding column means the default encoding, whose WebName is
                    // reported.
                    if ( site.IsEncodingNull() )
                        return EnterpriseDT.Net.FtpServer.Config.Constants.DefaultEncoding.WebName;
                    else
                        return site.Encoding;
                },
                delegate(string e){
                    // Blank values, or the default's WebName in any case, store DBNull. Other
                    // values are normalized to Encoding.GetEncoding(e).WebName, which throws for
                    // an unknown name. For example, "latin1" is stored as "iso-8859-1".
                    site["Encoding"] = (  !String.IsNullOrWhiteSpace( e ) && e.ToLower() != EnterpriseDT.Net.FtpServer.Config.Constants.DefaultEncoding.WebName.ToLower() ) ?
                        (object) Encoding.GetEncoding(e).WebName : DBNull.Value;
                })

                .AddProperty<bool>("readOnly", delegate(){
                    // Same rule as the user's readOnly: only an exact match with the read-only
                    // code reads as true, and setting false clears Permissions to null.
                    return !site.IsPermissionsNull() && site.Permissions == readOnlyCode;
                },
                delegate(bool v){
                    site["Permissions"] =  v ?  (object) readOnlyCode : DBNull.Value;
                })

                .AddProperty<string>("fileEncryptionMode", delegate(){
                    return System.Enum.GetName( typeof(FileEncryptionMode), site.FileEncryptionMode);
                },
                delegate(string v){
                    JSSConfigAPI.SetEnumValue(site, "FileEncryptionMode", v, typeof(FileEncryptionMode) );
                })

                .AddProperty<string>("minimumSSLVersion", delegate(){
                    // The value is reported by SecureProtocol member name. SetEnumValue rejects
                    // numeric strings and names that are not members.
                    return System.Enum.GetName( typeof(SecureProtocol), site.MinimumSSLVersion);
                },
                delegate(string v){
                    JSSConfigAPI.SetEnumValue(site, "MinimumSSLVersion", v, typeof(SecureProtocol) );
                })

            .AddArrayProperty("sshAuthMethods", delegate(){
                // Each SSH algorithm list follows one pattern. A null column reads as that enum's
                // All value split into single flags, and the setter requires at least one name or
                // "all".
                return JSSConfigAPI.GetFlagNames(site, "SSHAuthTypes", typeof(SSHAuthenticationType), (int)SSHAuthenticationType.All);
            },

            delegate(IEnumerable<string> s){
                JSSConfigAPI.SetFlags(site, "SSHAuthTypes", s.ToArray(), typeof(SSHAuthenticationType), 0 );
            })

            .AddArrayProperty("sshCipher", delegate(){
                return JSSConfigAPI.GetFlagNames(site, "SSHCipher", typeof(SSHCipherAlgorithm), (int) SSHCipherAlgorithm.All);
            },

            delegate(IEnumerable<string> s){
                JSSConfigAPI.SetFlags(site, "SSHCipher", s.ToArray(), typeof(SSHCipherAlgorithm), 0 );
            })

            .AddArrayProperty("sshCompression", delegate(){
                return JSSConfigAPI.GetFlagNames(site, "SSHCompression", typeof(SSHCompressionAlgorithm), (int)SSHCompressionAlgorithm.All);
            },

            delegate(IEnumerable<string> s){
                JSSConfigAPI.SetFlags(site, "SSHCompression", s.ToArray(), typeof(SSHCompressionAlgorithm), 0 );
            })

            .AddArrayProperty("sshMAC", delegate(){
                return JSSConfigAPI.GetFlagNames(site, "SSHMAC", typeof(SSHMACAlgorithm), (int)SSHMACAlgorithm.All);
            },

            delegate(IEnumerable<string> s){
                JSSConfigAPI.SetFlags(site, "SSHMAC", s.ToArray(), typeof(SSHMACAlgorithm), 0 );
            })

            .AddArrayProperty("sshKeyAlgorithm", delegate(){
                return JSSConfigAPI.GetFlagNames(site, "SSHKeyAlgorithm", typeof(SSHPublicKeyAlgorithm), (int)SSHPublicKeyAlgorithm.ALL);
            },

            delegate(IEnumerable<string> s){
                JSSConfigAPI.SetFlags(site, "SSHKeyAlgorithm", s.ToArray(), typeof(SSHPublicKeyAlgorithm), 0 );
            })

            .AddArrayProperty("sshKeyExchange", delegate(){
                return JSSConfigAPI.GetFlagNames(site, "SSHKeyExchange", typeof(SSHKeyExchangeMethod), (int)SSHKeyExchangeMethod.All);
            },

            delegate(IEnumerable<string> s){
                JSSConfigAPI.SetFlags(site, "SSHKeyExchange", s.ToArray(), typeof(SSHKeyExchangeMethod), 0 );
            })

            .AddArrayProperty("sslCipherSuites", delegate(){
                // An unset column reads as the SECURE_CIPHERS suites. The setter ORs the fixed
                // 0x40000000 into whatever mask the given names produce.
                return JSSConfigAPI.GetFlagNames(site, "SSLCipherSuites", typeof(SslAlgorithms), (int)SslAlgorithms.SECURE_CIPHERS);
            },

            delegate(IEnumerable<string> s){
                JSSConfigAPI.SetFlags(site, "SSLCipherSuites", s.ToArray(), typeof(SslAlgorithms), 0x40000000 );
            })

            .AddProperties<long>( site, new[]{ "TimeoutHTTP" })
            .AddField( "serverMapping", serverList)

            .AddProperties<DateTime>(site, true, new[]{ "CreatedTime", "ModifiedTime" })

            .AddField("sshKeyPairDSA", new Dynamo()
                .AddMethod("getPublicKey", delegate(){
                    // The site's DSA key pair is fetched, and its public half is returned as
                    // OpenSSH text.
                    var kp =  EnterpriseDT.Net.FtpServer.SFtp.SiteKeyPair.GetKeyPair(site, SSHPublicKeyAlgorithm.DSA, true);
                    var bytes = (byte[]) kp.PublicKey.ToByteArrayOpenSSH("");
                    return (string) Encoding.ASCII.GetString(bytes);
                })

                .AddMethod("setPrivateKey", delegate(string keyStr, string password){
                    if ( keyStr == null)
                        throw new ArgumentNullException("keyStr");

                    // The key text is converted to ASCII bytes and stored together with the given
                    // password through SiteKeyPair.SetKeyPair.
                    EnterpriseDT.Net.FtpServer.SFtp.SiteKeyPair.SetKeyPair(site, SSHPublicKeyAlgorithm.DSA, Encoding.ASCII.GetBytes( keyStr.ToString() ) , password );
                })
            )

            .AddField("sshKeyPairRSA", new Dynamo()
                .AddMethod("getPublicKey", delegate(){
                    // Same as the DSA version, but for the site's RSA key pair.
                    var bytes = EnterpriseDT.Net.FtpServer.SFtp.SiteKeyPair.GetKeyPair(site, SSHPublicKeyAlgorithm.RSA, true).PublicKey.ToByteArrayOpenSSH("");
                    return Encoding.ASCII.GetString(bytes);
                })

                .AddMethod("setPrivateKey", delegate(string keyStr, string password){
                    if ( keyStr == null)
                        throw new ArgumentNullException("keyStr");

                    // Same as the DSA setter. A null key string raises ArgumentNullException
                    // before anything is stored.
                    EnterpriseDT.Net.FtpServer.SFtp.SiteKeyPair.SetKeyPair(site, SSHPublicKeyAlgorithm.RSA, Encoding.ASCII.GetBytes( keyStr.ToString() ) , password);
                })
            )

            .AddField("sslCertificate", (site.IsSSLCertificateNull()) ? null : JSSConfigAPI.CertificateToDynamo(site))
            .AddField("ipFilter", JSSConfigAPI.IPFilterToDynamo(site))
            .AddField("_type", "Site");
        }

        /// <summary>
        /// Loads the site's certificate once and exposes read-only details taken from it. Null is
        /// returned when FTPConfiguration yields no certificate.
        /// </summary>
        private static Dynamo CertificateToDynamo(ConfigDataSet.SiteRow site){

            X509Certificate2 cert;

            // The certificate is loaded while impersonating the process identity. The using block
            // ends the impersonation before any property is read.
            using ( EnterpriseDT.Net.FtpServer.Security.ProcessIdentity.GetCurrent().Impersonate() ){
                var c = new FTPConfiguration(site).GetCertificate();
                if ( c == null )
                    return null;

                cert = c.Certificate;
            }

            // The subject string is parsed into its named parts once, and the getters below read
            // from that result.
            var dist = new X509DistinguishedName( cert.Subject );

            return new Dynamo()
                .AddProperty<string>("commonName", () =>{
                    return dist.CommonName;
                })
                .AddProperty<string>("organization", () =>{
                    return dist.Organization;
                })
                .AddProperty<string>("organizationalUnit", () =>{
                    return dist.OrganizationalUnit;
                })
                .AddProperty<string>("locality", () =>{
                    return dist.Locality;
                })
                .AddProperty<string>("state", () =>{
                    return dist.State;
                })
                .AddProperty<string>("country", () =>{
                    return dist.Country;
                })
                .AddProperty<string>("subjectAltName", () =>{
                    var ext = cert.Extensions[ "2.5.29.17" ];
                    if ( ext == null)
                        return null;
                    // AsnEncodedData.Format(true) renders the extension as multi-line readable
                    // text.
                    return new AsnEncodedData( ext.Oid, ext.RawData).Format(true);
                })

                .AddProperty<string>("serialNumber", () =>{
                    return cert.SerialNumber;
                })
                .AddProperty<string>("thumbprint", () =>{
                    return cert.Thumbprint;
                })
                .AddProperty<DateTime>("validFrom", () =>{
                    return cert.NotBefore;
                })
                .AddProperty<DateTime>("validTo", () =>{
                    return cert.NotAfter;
                })
                .AddProperty<int>("keySize", () =>{
                    // The key size comes from the certificate's public key.
                    return cert.PublicKey.Key.KeySize;
                })

                .AddMethod("remove", delegate(){
                    // This clears only the stored column. The Dynamo keeps showing the details
                    // that were loaded when it was created.
                    site.SetSSLCertificateNull();
                });
        }

        /// <summary>
        /// Wraps a site's IP filter. The dataset is reached through the row's table, and the site's
        /// filter row is captured once for add and precedence, while toArray reads site.IPFilterRow
        /// again on each call.
        /// </summary>
        private static Dynamo IPFilterToDynamo(ConfigDataSet.SiteRow site){
            var config = (ConfigDataSet)  site.Table.DataSet;
            var filterRow = site.IPFilterRow;

            return new Dynamo()

            .AddMethod("add", delegate(string action, string host, Dynamo user){
                if ( action == null)
                    throw new System.ArgumentNullException("action");

                // The user is optional. throwIfNotFound is false, so a null or unmatched user
                // gives null.
                var userRow = JSSConfigAPI.FindUserRow(config, user, false);

                var m = (host == null || host.Trim().ToLower() == "all") ? "" : host.ToString().Trim();

                return JSSConfigAPI.IPFilterRuleToDynamo(JSSConfigAPI.AddIPFilterRule(config, filterRow, action.ToString(), m, userRow));
            })

            .AddMethod("remove", delegate(object filterRule){
                if ( filterRule == null)
                    throw new System.ArgumentNullException("filterRule");

                // A rule may be given as its id string or as a rule Dynamo, whose "id" field is
                // used.
                var ruleStr =  ( filterRule is string)  ? ((string) filterRule) : ((Dynamo) filterRule).GetValue("id").ToString();

                try{
                    // A string that is not a GUID makes new Guid throw FormatException, which is
                    // turned into "filterRule not recognised". An unknown but valid GUID raises
                    // "Could not find filter rule".
                    var row = config.IPFilterRule.FindByIPFilterRuleID( new Guid(ruleStr));
                    if ( row == null)
                        throw new ArgumentException("Could not find filter rule");
                    else
                        row.Delete();
                }catch(FormatException){
                    throw new ArgumentException("filterRule not recognised");
                }
            })

            .AddMethod("get", delegate(string ipFilterRuleID){
                try{
                    // Same id handling as remove: an invalid GUID string or an unknown id each
                    // raises ArgumentException.
                    var ruleStr =  ipFilterRuleID.ToString();
                    if ( config.IPFilterRule.FindByIPFilterRuleID( new Guid(ruleStr)) == null)
                        throw new ArgumentException("Could not find filter rule");

                    return JSSConfigAPI.IPFilterRuleToDynamo( config.IPFilterRule.FindByIPFilterRuleID( new Guid(ipFilterRuleID.ToString()))  );
                }catch(FormatException){
                    throw new ArgumentException("filterRule not recognised");
                }
            })

            .AddMethod("toArray", delegate() {
                var l = new List<Dynamo>();
                foreach (var row in site.IPFilterRow.GetIPFilterRuleRows())
                    l.Add(JSSConfigAPI.IPFilterRuleToDynamo(row));
                return l.ToArray();
            })

            .AddProperty<string>("precedence", delegate(){
                // The boolean IsDenyBeforeAllow is exposed as one of two words. The setter
                // compares them ignoring case and rejects any other word.
                return filterRow.IsDenyBeforeAllow ?  "DenyOverAllow" : "AllowOverDeny";
            },
            delegate(string precedence){
            if ( precedence.ToLower() == "DenyOverAllow" .ToLower() )
                filterRow.IsDenyBeforeAllow = true;
            else if ( precedence.ToLower() == "AllowOverDeny".ToLower() )
                filterRow.IsDenyBeforeAllow = false;
            else
                throw new ArgumentException("precedence must be 'DenyOverAllow' or 'AllowOverDeny'");
            });
        }

        /// <summary>
        /// Wraps one IPFilterRule row. Its dataset is found through the row's table, for resolving
        /// user names in the userName setter.
        /// </summary>
        private static Dynamo IPFilterRuleToDynamo(ConfigDataSet.IPFilterRuleRow filterRuleRow){
            var config = (ConfigDataSet) filterRuleRow.Table.DataSet;

            return new Dynamo()
                .AddProperty<string>("id", () =>{
                    return filterRuleRow.IPFilterRuleID.ToString();
                })
                .AddProperty<string>("host", () =>{
                    return filterRuleRow.Mask;
                }, host => {
                    // Follows the same "all" to empty-mask rule as filter.add.
                    filterRuleRow.Mask = (host.Trim().ToLower() == "all")  ? "" : host.Trim();
                })
                .AddProperty<string>("action", () =>{
                    return System.Enum.GetName( typeof(EnterpriseDT.Net.FtpServer.Core.IPFilterAction), filterRuleRow.Action);
                },
                delegate(string action){
                    // The action is stored as an IPFilterAction by name. Numeric strings and
                    // unknown names raise ArgumentException.
                    JSSConfigAPI.SetEnumValue(filterRuleRow, "Action", action, typeof(EnterpriseDT.Net.FtpServer.Core.IPFilterAction) );
                })
                .AddProperty<string>("userName", delegate(){
                    // A rule without a user reports null.
                    return filterRuleRow.IsUserIDNull() ? null : filterRuleRow.UserRow.UserName;
                },
                delegate(string userName){
                    filterRuleRow.UserRow = config.User[userName];
                })

                .AddMethod("remove", delegate(){
                    filterRuleRow.Delete();
                });
        }

        /// <summary>
        /// Validates the action name and appends a rule row to the given filter. The new row gets a
        /// fresh GUID, and the current time is passed for both time fields.
        /// </summary>
        internal static ConfigDataSet.IPFilterRuleRow AddIPFilterRule(ConfigDataSet config, ConfigDataSet.IPFilterRow filterRow, string action, string host, ConfigDataSet.UserRow userRow){
            int num;
            // Enum.Parse would accept a numeric string, including values with no named member, so
            // numbers are refused here and only names pass, matched ignoring case.
            if ( int.TryParse( action, out num)) // Can we parse action as number,
                throw new System.ArgumentException("Invalid value, " + action);

            IPFilterAction actionCode = (IPFilterAction) System.Enum.Parse(typeof(IPFilterAction), action, true);
            return config.IPFilterRule.AddIPFilterRuleRow( System.Guid.NewGuid(), filterRow, host, System.DateTime.Now, System.DateTime.Now, null, (int) actionCode, userRow, false);
        }

        /// <summary>
        /// Finds a user in a ConfigDataSet and throws an exception if none was found.
        /// </summary>
        /// <param name="user">User-name or Dynamo-object representing a user</param>
        /// <returns>The user that was found.</returns>
        private static ConfigDataSet.UserRow FindUserRow(ConfigDataSet config, object user, bool throwIfNotFound = true){
            // A string is looked up as a user name, and a Dynamo through its "id" GUID. Any other
            // argument, null included, leaves the row null and counts as not found.
            ConfigDataSet.UserRow userRow = null;
            if ( user is string )
                userRow = config.User[user.ToString()];
            else if ( user is Dynamo )
                userRow = config.User[ new Guid( ((Dynamo) user).GetValue("id").ToString()) ];

            if ( userRow != null)
                return userRow;

            if ( !throwIfNotFound )
                return null;

            throw new NotFoundException("User not found");
        }

        /// <summary>
        /// Finds a group in a ConfigDataSet and throws an exception if none was found.
        /// </summary>
        /// <param name="group">Group-name or Dynamo-object representing a group</param>
        /// <returns>The group that was found.</returns>
        private static ConfigDataSet.GroupRow FindGroupRow(ConfigDataSet config, object group){
            // Follows the same lookup rules as FindUserRow, but always throws NotFoundException
            // when no group is found.
            ConfigDataSet.GroupRow groupRow = null;
            if ( group is string )
                groupRow = config.Group[group.ToString()];
            else if ( group is Dynamo )
                groupRow = config.Group[ new Guid( ((Dynamo) group).GetValue("id").ToString()) ];

            if ( groupRow != null)
                return groupRow;

            throw new NotFoundException("Group not found");
        }

        /// <summary>
        /// Finds a folder from its path or a Dynamo-object representing it. Returns null for the root.
        /// </summary>
        private static ConfigDataSet.NodeRow FindNodeRow(ConfigDataSet config, object folder){
            // "/" stands for the root, which has no row. Other strings go through the throwing
            // FindFolder variant, so an unknown path raises there.
            if ( folder is string ){
                if ( folder.ToString() == "/" )
                    return null;
                return FolderAdmin.FindFolder(config, folder.ToString(), true);
            }

            if ( folder is Dynamo )
                return FolderAdmin.FindFolderByID(config, new Guid( ((Dynamo) folder).GetValue("id").ToString()));

            // Arguments that are neither a path string nor a Dynamo, null included, raise
            // NotFoundException.
            throw new NotFoundException("Folder not found");
        }

        private static string EscapeFilterValue(string value){
            // Doubling single quotes keeps a value inside its quoted DataTable filter literal. For
            // example, a'b becomes a''b. Null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        private static DateTime ToDateTime(object o)
        {
            // Strings are parsed with DateTime.Parse under the current culture, and a
            // FormatException becomes "Invalid date string". The ArgumentException for other types
            // is not a FormatException, so the catch leaves it unchanged.
            try{
                if ( o is DateTime)
                    return (DateTime) o;
                else if ( o is string )
                    return DateTime.Parse( o.ToString() );
                else
                    throw new System.ArgumentException("Value must be a date");
            }catch(System.FormatException){
                throw new System.ArgumentException("Invalid date string");
            }
        }

        /// <summary>
        /// Walks from the folder up through ParentNodeRow to the top, inserting each name at the
        /// front. Empty names are dropped before the parts are joined with "/". For example, C
        /// under B under A gives "/A/B/C".
        /// </summary>
        private static string GetFullPath(ConfigDataSet.NodeRow row){
            var pathParts = new System.Collections.Generic.List<string>();
            var r = row;
            pathParts.Add(r.Name );
            while ( !r.IsParentNodeIDNull() ){
                r = r.ParentNodeRow;
                pathParts.Insert(0, r.Name );
            }

            return "/" + CommaSeparatedList.ToString(pathParts.Where(p => p.Length > 0), "/");
        }

        /// <summary>
        /// Converts a  bit-mask of flags to an array of strings
        /// </summary>
        /// <param name="row">DataRow in which bit-mask is stored</param>
        /// <param name="column">Column name passed verbatim to row[]</param>
        /// <param name="type">Enum type specifying all available flags (one per bit).</param>
        /// <returns>Array of strings where each entry is name of Enum with bit(s) set.</returns>
        private static string[]  GetFlagNames(DataRow row, string column, System.Type type, object defaultValue ){
            // A DBNull column falls back to the caller's default mask, which must be an int value
            // or an enum boxed to int.
            int mask = row[ column] is System.DBNull ? (int) defaultValue : (int) row[ column ];
            return FlagsToNames( type, mask );
        }

         /// <summary>
         /// Stores an Enum based on a string value
         /// </summary>
         /// <param name="row">DataRow to update.</param>
         /// <param name="column">Column name passed verbatim to row[]</param>
         /// <param name="value">Name of the Enum item to set</param>
         /// <param name="type">Enum type</param>
         private static void SetEnumValue(DataRow row, string column,  string value , System.Type type){
            // Null, numeric strings and names that are not members all raise ArgumentException, so
            // only a named member is stored. Name matching ignores case.
            if (value == null)
                throw new System.ArgumentNullException("value");

            int num;
            if ( int.TryParse( value, out num)) // Can we parse action as number,
                throw new System.ArgumentException("Invalid value, " + value);
            try{
                row[ column ] = System.Enum.Parse( type, value , true);
            }catch(ArgumentException){
                throw new System.ArgumentException("Invalid value, " + value);
            }
         }

        /// <summary>
        /// Method to store a list of strings as a bit-mask in an integer column in the database
        /// </summary>
        /// <param name="row">DataRow in which bits are to be stored</param>
        /// <param name="column">Column name</param>
        /// <param name="values">List of strings defining bits to be set</param>
        /// <param name="defaultValue">Value to add to any found value</param>
        private static void SetFlags(DataRow row, string column, string[] values, System.Type type, int defaultValue = 0){
            // A null or empty list, or one whose names all map to 0, is rejected with a
            // ConfigException that names the script-side field.
            int value = NamesToFlags(type, values);
            if ( value == 0 )
                throw new ConfigException( DynamoObject.GetJsFieldName(column) + " must have at least one algorithm enabled.", new object[0]);

            // defaultValue is OR-ed onto the names' mask. With 0, the stored value is exactly the
            // names given.
            row[ column ] = value  | defaultValue;
        }


        /// <summary>
        /// Takes an Enum type and transforms it to a dictionary where names of each Enum value is mapped
        /// to the corresponding integer value.
        /// This method skips any value of the Enum-type that does not only contain a single flag (bit)
        /// </summary>
        /// <param name="type">Enum type to be converted.</param>
        /// <returns></returns>
        private static Dictionary<string, int> GetSingleFlags(System.Type type){

            // Maps each lowercase member name to its value, keeping only single-bit members, so
            // combined values such as All never appear as names. Every value is unboxed as int, so
            // the enum must be int-based.
            var m = new Dictionary<string, int>();

            foreach (int item in Enum.GetValues(type)){
                var name = System.Enum.GetName(type, item);
                // Members marked with FilterFlagAttribute are left out even when they are single
                // bits.
                var dontCheck = type.GetMember(name)[0].GetCustomAttributes( typeof(EnterpriseDT.Mentalis.Security.Ssl.FilterFlagAttribute), false).Length > 0;
                var noFlags = !IsPowerOfTwo( item);

                if ( !dontCheck && !noFlags )
                    m[ name.ToLower() ] = item;
            }
            return m;
        }


        private static bool IsPowerOfTwo(int n){
            // For example, 8 & 7 is 0, so 8 counts, while 6 & 5 is 4, so 6 does not. Zero also
            // passes, so a member with value 0 is kept; it adds no bit and is never listed by
            // FlagsToNames.
            return ( n & (n - 1) ) == 0;
        }

        /// <summary>
        /// Converts bit-flags to an array of strings
        /// </summary>
        /// <param name="type">System.Type defining flags, must be an Enum.</param>
        /// <param name="value">Bit-mask of flags that are all set.</param>
        /// <returns>Array of strings such that the returned contain the name of each of the set flags.</returns>
        private static string[] FlagsToNames(System.Type type, int value){
            // Lists the name of each single flag whose bit is set. For example, with flags 1, 2
            // and 4, a mask of 5 yields the names of 1 and 4. Bits with no single-flag member are
            // dropped.
            var l = new List<string>();

            var d = GetSingleFlags( type);
            foreach( var n in d.Values)
                if ( ( value & n ) != 0)
                    l.Add( System.Enum.GetName( type, n));

            return l.ToArray();
        }

        private static int NamesToFlags(System.Type type, string[] names){
            // Null or empty gives 0, which SetFlags rejects but SetAccess stores as "no
            // permissions".
            if ( names == null || names.Length == 0 )
                return 0;

            var m = GetSingleFlags(type);

            int n = 0;
            // The word "all" is special only when it is the sole entry, in any case. It then ORs
            // in every single flag, including FilterFlag-free ones only.
            if (names.Length == 1 && names[0].ToLower() == "all" )
                foreach(var i in m)
                    n |= i.Value;
            else
                foreach ( var algorithm in names ){
                    int f;
                    // Names match ignoring case, and a blank or unknown name aborts the whole
                    // conversion, so no partial mask is returned.
                    if ( string.IsNullOrWhiteSpace(algorithm) || !m.TryGetValue( algorithm.ToLower(), out f ) )
                        throw new System.ArgumentException("Invalid value, " + algorithm);

                    n |= f;
                }

            return n;
        }

        private static string[] GetOwnerPermissionNames(ConfigDataSet.NodeRow row){
            // The three permission getters split the folder's effective permissions into owner,
            // group and world bits and list them as names.
            return FlagsToNames( typeof(PermissionBits), (int) JSSConfigAPI.GetPermissions(row).OwnerPermissionBits);
        }

        private static string[] GetGroupPermissionNames(ConfigDataSet.NodeRow row){
                    return  FlagsToNames( typeof(PermissionBits), (int) JSSConfigAPI.GetPermissions(row).GroupPermissionBits);
        }

        private static string[] GetWorldPermissionNames(ConfigDataSet.NodeRow row){
            return  FlagsToNames( typeof(PermissionBits), (int) JSSConfigAPI.GetPermissions(row).WorldPermissionBits);
        }

        private static string GetOwnerName(ConfigDataSet.NodeRow row){
            return JSSConfigAPI.GetOwnerRow(row).UserName;
        }

        private static ConfigDataSet.UserRow GetOwnerRow(ConfigDataSet.NodeRow row){
            var config = (ConfigDataSet) row.Table.DataSet;
            var p = JSSConfigAPI.FindPermissionSource( row);
            // With no permission source up the chain, the built-in admin user counts as owner.
            return config.User.FindByUserID(p == null ? SystemGuids.AdminUser : p.OwnerID);
        }

        private static string GetGroupName(ConfigDataSet.NodeRow row){
            return JSSConfigAPI.GetGroupRow(row).Name;
        }

        private static ConfigDataSet.GroupRow GetGroupRow(ConfigDataSet.NodeRow row){
            var config = (ConfigDataSet) row.Table.DataSet;
            var p = JSSConfigAPI.FindPermissionSource( row);
            // Likewise, with no permission source the built-in admins group counts as the group.
            return config.Group.FindByGroupID(p == null ? SystemGuids.AdminsGroup : p.GroupID);
        }

        private static EnterpriseDT.Net.FtpServer.FileSystem.Permissions GetPermissions(ConfigDataSet.NodeRow row){
            var perm = JSSConfigAPI.FindPermissionSource(row);
            // With no permission source, the fixed code "0770" is used as the effective
            // permissions.
            return new EnterpriseDT.Net.FtpServer.FileSystem.Permissions( perm == null ? "0770" : perm.Permissions);
        }

        /// <summary>
        /// Null arguments keep the folder's current effective value, which may be inherited.
        /// Unknown user or group names raise ArgumentException. An empty permission array stores no
        /// bits for that class.
        /// </summary>
        private static void SetAccess(ConfigDataSet.NodeRow row, string userName, string groupName, string[] ownerPermissions, string[] groupPermissions, string[] otherPermissions){
            var config = (ConfigDataSet) row.Table.DataSet;

            ConfigDataSet.UserRow owner = userName == null ? JSSConfigAPI.GetOwnerRow(row) : config.User[userName];
            ConfigDataSet.GroupRow group = groupName == null ? JSSConfigAPI.GetGroupRow(row) : config.Group[groupName];
            EnterpriseDT.Net.FtpServer.FileSystem.Permissions perm = JSSConfigAPI.GetPermissions(row);

            if (owner == null)
                throw new ArgumentException("Unknown user: " + userName);
            if (group == null)
                throw new ArgumentException("Unknown group: " + groupName);

            PermissionBits ownerBits = ownerPermissions == null ?  perm.OwnerPermissionBits : (PermissionBits) JSSConfigAPI.NamesToFlags( typeof(PermissionBits), ownerPermissions);
            PermissionBits groupBits = groupPermissions == null ?  perm.GroupPermissionBits : (PermissionBits) JSSConfigAPI.NamesToFlags(typeof(PermissionBits), groupPermissions);
            PermissionBits otherBits = otherPermissions == null ?  perm.WorldPermissionBits : (PermissionBits) JSSConfigAPI.NamesToFlags(typeof(PermissionBits), otherPermissions);

            EnterpriseDT.Net.FtpServer.FileSystem.Permissions newPerm = new EnterpriseDT.Net.FtpServer.FileSystem.Permissions(ownerBits, groupBits, otherBits);

            // All three columns are written together when this row does not yet hold all of its
            // own settings, or when any value differs. A write therefore always leaves the row as
            // its own permission source.
            if ( row.IsOwnerIDNull() || row.OwnerID != owner.UserID || row.IsGroupIDNull() ||
                row.GroupID != group.GroupID || row.IsPermissionsNull() || perm != newPerm ) {
                row.UserRow = owner;
                row.GroupRow = group;
                row.Permissions = newPerm.PermissionCode;
            }
        }

        /// <summary>
        /// Either clears the folder's own access settings so that they are inherited, or
        /// stores the currently effective settings on the folder itself.
        /// </summary>
        private static void SetInherits(ConfigDataSet.NodeRow row, bool inherits){
            // Clearing all three columns makes FindPermissionSource skip this row, so the nearest
            // ancestor with settings, or the defaults, take effect.
            if ( inherits ){
                row.SetOwnerIDNull();
                row.SetGroupIDNull();
                row.SetPermissionsNull();
                return;
            }

            // With all arguments null, SetAccess copies the currently effective owner, group and
            // permissions onto this row. The folder keeps the same access but now holds it itself.
            JSSConfigAPI.SetAccess(row, null, null, null, null, null);
        }

        /// <summary>
        /// Find the row-id of the NodeRow that a given row inherits permissions from
        /// </summary>
        private static ConfigDataSet.NodeRow FindPermissionSource(ConfigDataSet.NodeRow row){
            // A row counts as a source only when owner, group and permissions are all set. For
            // example, a folder with only Permissions set is skipped for its parent. Null means no
            // row in the chain qualifies.
            while ( row != null && (row.IsOwnerIDNull() || row.IsGroupIDNull() || row.IsPermissionsNull()) )
                row = row.IsParentNodeIDNull() ? null : row.ParentNodeRow;
            return row;
        }
    }
}
