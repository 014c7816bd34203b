/*
 * Resolves share-folder names into the real files that users have shared, and grants read-only
 * access to them. A share name's first path segment is decoded into a user ID and a share ID. The
 * user ID picks candidate user folders under the site's shares directory. Each folder's index.json
 * is then searched for the share. Before a file is exposed, the share, its owner's account and its
 * expiry are all checked. Initialize must run first, because the Server and Session properties and
 * every path lookup depend on the object provider it stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;

using EnterpriseDT.Util.Json;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.FileSystem.Windows;
using EnterpriseDT.Net.FtpServer.Utility;
using NativePath = EnterpriseDT.Net.FtpServer.FileSystem.Windows.NativePath;
using Directory = System.IO.Directory;

namespace EnterpriseDT.Net.FtpServer.Extensions.Share
{
    /// <summary>
    /// Overlay file system that allows share-specific access to normally restricted data 
    /// </summary>
    public partial class ShareFolderAdapter : FolderAdapter
    {
        private static Logger log = Logger.GetLogger("ShareFolderAdapter");
        /// <summary>
        /// Set in Initialize; Server and Session read "server" and "session" from it on every
        /// access.
        /// </summary>
        private IObjectProvider objectProvider;
        private List<Thread> threads = new List<Thread>();

        /// <summary>
        /// Initializes the filesystem for use with the specified session.
        /// </summary>
        public override void Initialize(IPlugInInfo info)
        {
            base.Initialize(info);
            this.objectProvider = info.ObjectProvider;
        }

        /// <summary>
        /// Overridden to do nothing.
        /// </summary>
        public override void Dispose()
        {
        }
        internal override NativePath GetNativePath(ISession session, IFileSystemNode node, string virtualPath)
        {
            // The base path is resolved here only for its Type; the real file path comes from the
            // share lookup below.
            var ret = base.GetNativePath(session, node, "");
            string filePath = null;
            ItemWrapper itemWrapper = null;

            // A path left null means no share matched, which is reported as not found.
            GetPathAndWrapper(session, node, virtualPath, ref filePath, ref itemWrapper);
            if (filePath == null)
                throw new VirtualFileNotFoundException(virtualPath);

            return new NativePath(filePath, ret.Type);
        }

        /// <summary>
        /// Gets the owner of the specified virtual file or directory.
        /// </summary>
        public override Guid GetOwnerID(ISession session, IFileSystemNode node, string virtualPath)
        {
            // The decoded user ID is the hash key produced by GetUsers, not the account's Guid;
            // the dictionary indexer throws if no user has that hash.
            ParseUserIDAndShareID(virtualPath, out uint userID, out int shareID);
            return GetUsers(Server.GetConfigForUpdateWithoutLocking())[userID].UserID;
        }

        /// <summary>
        /// Gets the permissions associated with <paramref name="path" />. The returned <see cref="EffectivePermissions" /> object is owned by
        /// the caller.
        /// </summary>
        public override EffectivePermissions GetPermissions(ISession session, IFileSystemNode node, string path)
        {
            string nativePath = null;
            ItemWrapper wrapper = null;

            GetPathAndWrapper(session, node, path, ref nativePath, ref wrapper);

            // Access is denied when no share matched, which includes paths that exist directly
            // under the base folder. It is also denied when the share has a password hash that the
            // session's stored password does not match; otherwise the share is read-only.
            if (wrapper == null || (wrapper.Shares.GenericPermissions.PasswordHash != null && !HasAccess(session, wrapper.Shares.GenericPermissions.PasswordHash)))
            {
                return new EffectivePermissions(PermissionBits.None);
            }

            return new EffectivePermissions(PermissionBits.AllRead);
        }

        private bool HasAccess(ISession session, string pwHash)
        {
            // The share password is expected in the session tag "sharePassword"; a missing or null
            // tag denies access.
            if (!session.Tags.TryGetValue("sharePassword", out var oPassword) || oPassword == null)
                return false;

            return EnterpriseDT.Util.Passwords.PasswordHasher.CheckPW(oPassword.ToString(), pwHash);
        }

        private string Md5(string password)
        {
            // Null passwords yield null rather than a hash.
            if (password == null) return null;

            return EnterpriseDT.Util.Passwords.PasswordHasher.HexStringHashPW(password, "MD5");
        }

        internal Server Server
        {
            get
            {
                return (Server)this.objectProvider.GetObject("server");
            }
        }

        internal Session Session
        {
            get
            {
                return (Session)this.objectProvider.GetObject("session");
            }
        }

        private bool ShareEnabled
        {
            get
            {
                return Session.Site.Configuration.IsSharingEnabled();
            }
        }

        /// <summary>
        /// Callers must pass path as null, because the share search only runs when path is still
        /// null after the direct lookup. On a match, both path and itemWrapper are set; on no
        /// match, both are left untouched and no exception is raised.
        /// </summary>
        internal void GetPathAndWrapper(ISession session, IFileSystemNode node, string aVirtualPath, ref string path, ref ItemWrapper itemWrapper)
        {
            ThrowIfSharingNotEnabled();

            // Only the first segment names the share, so "abc/def" is resolved as "abc".
            if (aVirtualPath.Contains("/"))
            {
                aVirtualPath = aVirtualPath.Substring(0, aVirtualPath.IndexOf('/'));
            }

            string nativePath = base.GetNativePath(session, node, aVirtualPath).Path;

            // Any I/O error while probing is ignored, and the name then falls through to share
            // decoding.
            try
            {
                if (Directory.Exists(nativePath) || File.Exists(nativePath))
                {
                    path = nativePath;
                }
            }
            catch
            {
            }

            if (path == null)
            {
                uint userID;
                int shareID;
                try
                {
                    // Names that fail to decode into eight bytes become not-found errors instead
                    // of decoding exceptions.
                    ParseUserIDAndShareID(aVirtualPath, out userID, out shareID);
                }
                catch (Exception)
                {
                    throw new VirtualFileNotFoundException(aVirtualPath);
                }

                string basePath = base.GetNativePath(session, node, "").Path;

                if (Directory.Exists(basePath))
                {
                    string sharesPath = PathForShares(session, basePath);
                    if (Directory.Exists(sharesPath))
                    {
                        // The filter matches any folder name containing the ID's digits, so user
                        // 42 also matches "142-7 (x)". The shareID lookup in each index then
                        // decides, and the first folder whose index holds the share wins.
                        string[] directories = Directory.GetDirectories(sharesPath, "*" + userID.ToString() + "*");

                        for (int i = 0; i < directories.Length; ++i)
                        {
                            string dir = directories[i];
                            string username = System.IO.Path.GetFileName(dir);
                            string indexPath = System.IO.Path.Combine(dir, "index.json");

                            ShareIndexClient client = new ShareIndexClient(session, indexPath);
                            ItemWrapper wrapper = client.FindByShareId(shareID);
                            if (wrapper != null)
                            {
                                string filePath = System.IO.Path.Combine(dir, wrapper.FilePath);

                                // Checks run in a fixed order: share enabled, owner exists, owner
                                // enabled, owner sharing enabled, then expiry. The first failure
                                // throws.
                                if (!wrapper.Shares.GenericPermissions.Enabled)
                                {
                                    throw new VirtualFileNotFoundException("Stopped attempt to access share of unshared file - path={0}", filePath);
                                }

                                Dictionary<uint, ConfigDataSet.UserRow> users = GetUsers(Server.GetConfigForUpdateWithoutLocking());

                                // The owner is taken from the folder name's text before the first
                                // '-', e.g. 42 from "42-9 (x)", rather than from the decoded user
                                // ID.
                                uint parsedUserID = uint.Parse(username.Split('-')[0]);
                                if (!users.TryGetValue(parsedUserID, out var ue))
                                {
                                    throw new VirtualFileNotFoundException("Stopped attempt to access share of unknown user - path={0}", filePath);
                                }
                                if (!ue.Enabled)
                                {
                                    throw new VirtualFileNotFoundException("Stopped attempt to access share of disabled user {0} - path={1}", ue.UserName, filePath);
                                }
                                if (!ue.SharingEnabled)
                                {
                                    throw new VirtualFileNotFoundException("Stopped attempt to access share of user with sharing disabled {0} - path={1}", ue.UserName, filePath);
                                }

                                if (wrapper.IsExpired)
                                {
                                    throw new VirtualFileExpiredException("Share expired on {1} - path={0}", filePath, wrapper.ExpiryDateUTC.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"));
                                }

                                itemWrapper = wrapper;
                                path = filePath;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the number of users with shares (and with user accounts)
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="config">The config dataset</param>
        public static int GetShareUserCount(ISession session, ConfigDataSet config)
        {
            int count = 0;
            var shareSites = GetSiteFolderLookup(session, config);
            var users = GetUsers(config);

            foreach (var k in shareSites.Keys)
            {
                // A share folder counts only if its ID maps to an enabled user with sharing
                // enabled.
                if (users.TryGetValue(k, out var u) && u.Enabled && u.SharingEnabled)
                {
                    ++count;
                }
            }

            return count;
        }

        private static string PathForShares(ISession session, string basePath)
        {
            // Shares are partitioned per site by the session's SiteID, so each site has its own
            // folder under the base path.
            return System.IO.Path.Combine(basePath, session.SiteID.ToString());
        }

        private static Dictionary<uint, ConfigDataSet.UserRow> GetUsers(ConfigDataSet config)
        {
            var result = new Dictionary<uint, ConfigDataSet.UserRow>();

            foreach (ConfigDataSet.UserRow user in config.User)
            {
                // Users are keyed by their Guid's hash cast to uint, which is the form share names
                // carry. Users whose hashes collide overwrite each other, and the last one wins.
                result[(uint)user.UserID.GetHashCode()] = user;
            }

            return result;
        }

        private static Dictionary<uint, string> GetSiteFolderLookup(ISession session, ConfigDataSet config)
        {
            string virtualPath = config.Node.FindByNodeID(SystemGuids.ShareSitesFolder).Configuration;
            // Folder names look like "123-456 (name)" or "123 (name)", where idHash captures 123.
            Regex regex = new Regex(@"(?<idHash>[0-9]+)(\-(?<nameHash>[0-9]+))? \((.*\))");
            var result = new Dictionary<uint, string>();

            string path = PathForShares(session, virtualPath);
            if (!Directory.Exists(path))
            {
                // Calling this creates the site's shares folder when it is missing.
                Directory.CreateDirectory(path);
            }

            foreach (string dir in Directory.GetDirectories(path))
            {
                string directoryName = System.IO.Path.GetFileName(dir);
                Match match = regex.Match(directoryName);
                if (match.Success)
                {
                    string s = match.Groups["idHash"].Captures[0].Value;

                    try
                    {
                        // IDs that overflow uint are logged and skipped; a repeated ID keeps the
                        // last folder.
                        uint key = uint.Parse(s);
                        result[key] = System.IO.Path.Combine(virtualPath, dir);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                    }
                }
            }

            return result;
        }

        private static void ParseUserIDAndShareID(string folderName, out uint userID, out int shareID)
        {
            // The first four decoded bytes are the user ID and the next four the share ID, in the
            // machine's byte order. BitConverter throws when fewer than eight bytes are present.
            byte[] data = Char64Encoding.Decode(folderName);

            userID = BitConverter.ToUInt32(data, 0);
            shareID = BitConverter.ToInt32(data, 4);
        }

        private void ThrowIfSharingNotEnabled()
        {
            if (!ShareEnabled)
            {
                throw new ConfigException("File-sharing is not enabled on this site.");
            }
        }
    }
}
