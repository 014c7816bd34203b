/*
 * Exposes JSON-RPC methods that let a logged-in user register files in a per-user Shares folder,
 * turn link sharing on or off, set expiry and password, and list or remove shared entries. Server
 * and Session are read through the object provider given in Initialize, so Initialize must run
 * before any call. Most methods load a FileIndex from index.json in the user's Shares folder
 * through GetFileIndex, which first checks edition, site and user sharing settings. They then
 * change the entry's default share and save the index back. The Shares folder is created on first
 * use, subject to a licensed user count, and failures come back as JsonRpcError with
 * ShareApiException codes passed through.
 */
using System;
using System.Web;
using EnterpriseDT.Net.FtpServer.Core;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using EnterpriseDT.Net.FtpServer.CompleteBox.Shares;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Json;
using System.IO.Compression;
using EnterpriseDT.Net.FtpServer.Security;

namespace EnterpriseDT.Net.FtpServer.Extensions.Share
{
    public class ShareAPI : PlugIn
    {
        /// <summary>
        /// Codes carried by ShareApiException into JsonRpcError; the 10x codes come from the checks
        /// in CheckLicenseAndConfig and CheckShareUserCount.
        /// </summary>
        public const int ERROR_SHARING_UNAVAILABLE = 101;
        public const int ERROR_SHARING_DISABLE_SITE = 102;
        public const int ERROR_SHARING_DISABLE_USER = 103;
        public const int ERROR_SHARE_INDEX_CORRUPT = 104;
        public const int ERROR_SHARE_LICENSE_LIMIT_REACHED = 105;

        public const int ERROR_NON_FATAL = 1000;
        /// <summary>
        /// Returned by RemoveFile when the index raises FileNotFoundException.
        /// </summary>
        public const int ERROR_FILE_NOT_FOUND = 1001;

        /// <summary>
        /// Days added to the current UTC time whenever a share gets a default expiry.
        /// </summary>
        public const int DEFAULT_EXPIRY_DAYS = 30;
        /// <summary>
        /// Used by GetServerTime: 24-hour clock with no time zone suffix, and the value written is
        /// UTC.
        /// </summary>
        public const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

        private Logger _log;

        /// <summary>
        /// Set in Initialize; Server and Session query it on every access, so they return whatever
        /// the provider holds at call time.
        /// </summary>
        private IObjectProvider _objectProvider;
        public override void Initialize(IPlugInInfo info) {
            _objectProvider = info.ObjectProvider;
        }

        public override void Dispose() {
            
        }

        internal Server Server {
            get {
                return (Server)_objectProvider.GetObject("server");
            }
        }
        internal Session Session {
            get {
                return (Session)_objectProvider.GetObject("session");
            }
        }

        public JsonRpcResponse ShareApiVersion( string clientVersion )
        {
            try
            {
                // Refuses with a sharing error code before any version is reported.
                CheckLicenseAndConfig();

                _log.Debug("Client version: " + clientVersion);
                // Only the exact string 1.1.0 is echoed back; any other client version, null
                // included, gets 1.2.0.
                if (clientVersion == "1.1.0")
                {
                    _log.Warn("Allowing old version of CompleteBox to connect");
                    return new JsonRpcResult("1.1.0");
                }

                return new JsonRpcResult( "1.2.0" );
            }
            catch (ShareApiException apiEx)
            {
                _log.Error( apiEx );
                return new JsonRpcError( apiEx.Code, apiEx.Message );
            }
            catch ( Exception ex ) {
                _log.Error( ex );
                return new JsonRpcError( ex );
            }
        }
        
        public JsonRpcResponse GetServerTime()
        {
            return new JsonRpcResult(DateTime.UtcNow.ToString(ShareAPI.DATE_FORMAT));
        }

        [Obsolete("Obsoleted in version 1.2.  Use StoreFile")]
        public JsonRpcResponse AddFile(string filePath, long expectedFileSize)
        {
            return StoreFile(filePath, expectedFileSize);
        }

        /// <summary>
        /// Creates the index entry if it is missing but disables its default share and clears its
        /// password, so the file is stored without a public link. A negative expectedFileSize
        /// leaves the stored size unchanged, and the entry's SharePath is returned.
        /// </summary>
        public JsonRpcResponse StoreFile(string filePath, long expectedFileSize)
        {
            try
            {
                var index = GetFileIndex(Session);

                var itemWrapper = AddFileInternal(filePath, index, true);
                itemWrapper.Shares.GetDefault().Enabled = false;
                itemWrapper.Shares.GetDefault().PasswordHash = null;
                if (expectedFileSize >= 0)
                {
                    itemWrapper.ExpectedFileSize = expectedFileSize;
                }

                itemWrapper.ModifiedDateUTC = DateTime.UtcNow;

                index.Save(Session);

                return new JsonRpcResult(itemWrapper.SharePath);
            }
            catch ( ShareApiException apiEx) {
                _log.Error( apiEx );
                return new JsonRpcError( apiEx.Code, apiEx.Message );
            }
            catch ( Exception ex ) {
                _log.Error( ex );
                return new JsonRpcError( ex );
            }
        }
        
        /// <summary>
        /// With null args the default share is only enabled, and expiry and password stay as
        /// stored. With args, a missing expiry is reset to 30 days from now and a missing password
        /// clears any existing one.
        /// </summary>
        public JsonRpcResponse ShareFile(string filePath, ShareFileArgs newShareInfo)
        {
            try
            {
                var index = GetFileIndex(Session);

                var itemWrapper = AddFileInternal(filePath, index, true);
                
                if (newShareInfo != null)
                {
                    if (newShareInfo.ExpectedFileSize != null)
                    {
                        itemWrapper.ExpectedFileSize = newShareInfo.ExpectedFileSize.Value;
                    }
                    if (newShareInfo.ExpiryDateUTC != null)
                    {
                        itemWrapper.ExpiryDateUTC = newShareInfo.ExpiryDateUTC.Value;
                    }
                    else { //extend expiry date
                        // Example: with no ExpiryDateUTC given, expiry becomes now plus 30 days,
                        // even if a later date was stored.
                        itemWrapper.ExpiryDateUTC = DateTime.UtcNow.AddDays(DEFAULT_EXPIRY_DAYS);
                    }
                    if (newShareInfo.Password != null)
                    {
                        // The salted hash, not the password text, is what the default share keeps.
                        itemWrapper.Shares.GetDefault().PasswordHash = EnterpriseDT.Util.Passwords.PasswordHasher.SaltedHashPW(newShareInfo.Password);
                    }
                    else
                    {
                        //clear password
                        itemWrapper.Shares.GetDefault().PasswordHash = null;
                    }
                }

                itemWrapper.Shares.GetDefault().Enabled = true;

                itemWrapper.ModifiedDateUTC = DateTime.UtcNow;
                index.Save(Session);
                return new JsonRpcResult(itemWrapper.SharePath);
            }
            catch ( ShareApiException apiEx) {
                _log.Error( apiEx );
                return new JsonRpcError( apiEx.Code, apiEx.Message );
            }
            catch ( Exception ex ) {
                _log.Error( ex );
                return new JsonRpcError( ex );
            }
        }
        
        public JsonRpcResponse ShareFile(string filePath)
        {
            return ShareFile(filePath, null);
        }

        /// <summary>
        /// These overloads build a non-null ShareFileArgs, so each also resets expiry to the
        /// default and clears the password unless it sets them itself.
        /// </summary>
        public JsonRpcResponse ShareFile(string filePath, long expectedFileSize)
        {
            return ShareFile(filePath, new ShareFileArgs { ExpectedFileSize = expectedFileSize });
        }

        public JsonRpcResponse ShareFile(string filePath, DateTime expiryDateUTC)
        {
            return ShareFile(filePath, new ShareFileArgs { ExpiryDateUTC = expiryDateUTC });
        }

        public JsonRpcResponse ShareFile(string filePath, string password, long expectedFileSize)
        {
            return ShareFile(filePath, new ShareFileArgs { Password = password, ExpectedFileSize = expectedFileSize });
        }
        
        /// <summary>
        /// Forwards to the nullable private overload; without setPassword the stored password is
        /// left untouched.
        /// </summary>
        public JsonRpcResponse ChangeSharing(string filePath, bool enableLinkSharing)
        {
            return ChangeSharing(filePath, enableLinkSharing, null);
        }

        public JsonRpcResponse ChangeSharing(string filePath, bool enableLinkSharing, DateTime expiryDateUtc)
        {
            return ChangeSharing(filePath, enableLinkSharing, expiryDateUtc, false, null);
        }

        public JsonRpcResponse ChangeSharing(string filePath, bool enableLinkSharing, DateTime expiryDateUtc, bool setPassword)
        {
            return ChangeSharing(filePath, enableLinkSharing, expiryDateUtc, setPassword, null);
        }

        public JsonRpcResponse ChangeSharing(string filePath, bool enableLinkSharing, DateTime expiryDateUtc, bool setPassword, string password)
        {
            // The cast to DateTime? selects the private overload instead of calling this one
            // again.
            return ChangeSharing(filePath, enableLinkSharing, (DateTime?)expiryDateUtc, setPassword, password);
        }

        /// <summary>
        /// Unlike ShareFile, returns the full entry as JSON with the actual file size and
        /// modification time added, not just SharePath.
        /// </summary>
        JsonRpcResponse ChangeSharing(string filePath, bool enableLinkSharing, DateTime? expiryDateUtc, bool setPassword = false, string password = null)
        {
            try
            {
                var index = GetFileIndex(Session);

                var itemWrapper = AddFileInternal(filePath, index, true);
                var siteFolder = GetUserHomeFolder(Session);

                // DateTime.MinValue is treated as no date, because the public overloads take a
                // non-nullable DateTime.
                if (expiryDateUtc != null && expiryDateUtc != DateTime.MinValue)
                {
                    itemWrapper.ExpiryDateUTC = expiryDateUtc.Value;
                }
                else
                {
                    //user didn't explicitly set expiry date.  because the 'share' button is used both for expiring and unexpiring a file,
                    //we move the expiry forward again if it has already expired, this way the user doesn't have to manually pick a new expiry
                    //when the setting is toggled back on.
                    if (enableLinkSharing && itemWrapper.IsExpired)
                    {
                        itemWrapper.ExpiryDateUTC = DateTime.UtcNow.AddDays(DEFAULT_EXPIRY_DAYS);
                    }
                }
                
                itemWrapper.Shares.GetDefault().Enabled = enableLinkSharing;
                // setPassword with a null password removes the password; setPassword false leaves
                // it as it was.
                if (setPassword)
                {
                    //clear password if null specified
                    itemWrapper.Shares.GetDefault().PasswordHash = password == null ? null : EnterpriseDT.Util.Passwords.PasswordHasher.SaltedHashPW(password);
                }

                itemWrapper.ModifiedDateUTC = DateTime.UtcNow;
                index.Save(Session);

                return new JsonRpcResult(MakeItemWrapperJson(siteFolder, itemWrapper));
            }
            catch (ShareApiException apiEx)
            {
                _log.Error(apiEx);
                return new JsonRpcError(apiEx.Code, apiEx.Message);
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                return new JsonRpcError(ex);
            }
        }

        /// <summary>
        /// Rejects paths starting with .. or / so entries stay relative to the Shares folder.
        /// Returns the existing entry, or adds a new one when none exists and suppressExistence is
        /// true, otherwise null. Every caller here passes true.
        /// </summary>
        ItemWrapper AddFileInternal(string filePath, FileIndex index, bool suppressExistence)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }
            if(filePath.StartsWith("..") || filePath.StartsWith("/")) 
            {
                throw new ArgumentException("Shared path must be in the share folder");
            }
            var result = index.GetItemWrapper(filePath);
            if(result != null || !suppressExistence) {
                return result;
            }
            // A new entry records the share web app's external address and the user's account id.
            return index.Add(GetServerUrl( Session ), GetAccountId(Session), filePath, DateTime.UtcNow);
        }

        JsonObject MakeItemWrapperJson(IObjectFile siteFolder, ItemWrapper itemWrapper) {
            // Works on a clone so the size and date fields added below do not go into the stored
            // index entry.
            var result = itemWrapper.JsonObject.Clone();
            
			
            var actualFile = siteFolder.ResolveFile(Session, itemWrapper.FilePath);
            if (actualFile.IsFile(Session))
            {
                long len;
                try
                {
                    len = actualFile.GetLength(Session);
                }
                catch (VirtualFileLockException vfle)
                {
                    _log.Debug("{0} is locked, using decrypted filesize, {1}", itemWrapper.FilePath, vfle.FileLength);
                    len = vfle.FileLength;
                }
                result.Add("actualFileSize", len);
                result.Add("fileModifiedDateUTC", actualFile.GetLastModifiedDate(Session).ToUniversalTime());
            }
            else
            {
                // For a missing file or a folder, -1 and DateTime.MinValue mark that no file data
                // is available.
                result.Add("actualFileSize", -1);
                result.Add("fileModifiedDateUTC", DateTime.MinValue);
            }
            return result;
        }
        
        public JsonRpcResponse ListShares()
        {
            return ListShares("*");
        }
        
        public JsonRpcResponse ListShares(string pattern)
        {
            try
            {
                var index = GetFileIndex(Session);
                var siteFolder = GetUserHomeFolder(Session);


                var array = new JsonArray();
                // Each match is resolved on disk by MakeItemWrapperJson, so listing cost grows
                // with the number of shares.
                foreach (var wrapper in index.FindShares(pattern))
                {
                    array.Add(MakeItemWrapperJson(siteFolder, wrapper));
                }
                    
                return new JsonRpcResult(array);
            }
            catch (ShareApiException apiEx)
            {
                _log.Error(apiEx);
                return new JsonRpcError( apiEx.Code, apiEx.Message );
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                return new JsonRpcError(ex);
            }
        }

        [Obsolete("Obsoleted in version 1.1.  Use RemoveFile")]
        public JsonRpcResponse RemoveShare(string filePath)
        {
            return RemoveFile(filePath);
        }

        public JsonRpcResponse RemoveFile(string filePath)
        {
            try
            {
                var index = GetFileIndex(Session);

                // Save runs only if Remove succeeds; a FileNotFoundException from the index maps
                // to ERROR_FILE_NOT_FOUND.
                index.Remove(filePath);
                index.Save(Session);
                
                return new JsonRpcResult();
            }
            catch (FileNotFoundException fnex)
            {
                _log.Error(fnex);
                return new JsonRpcError( ERROR_FILE_NOT_FOUND, "File not found: " + filePath );
            }
            catch (ShareApiException apiEx)
            {
                _log.Error(apiEx);
                return new JsonRpcError( apiEx.Code, apiEx.Message );
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                return new JsonRpcError(ex);
            }
        }
        
        public JsonRpcResponse GetShareDirectoryPaths()
        {
            try
            {
                // This call loads no index and runs no license or sharing checks; it only needs
                // the global sites folder to exist.
                var sitesFolder = GetSitesFolder(Session);

                var result = new JsonObject
                {
                    ["globalShareDirectoryPath"] = sitesFolder.GetFolderPath(),
                    ["userShareDirectoryPath"] = PathUtil.EnsureTrailingSeparator("Shares"),
                };
                return new JsonRpcResult(result);
            }
            catch (ShareApiException apiEx)
            {
                _log.Error(apiEx);
                return new JsonRpcError( apiEx.Code, apiEx.Message );
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                return new JsonRpcError(ex);
            }
        }

        public JsonRpcResponse GetShareInfo(string fullSharePath)
        {
            try
            {
                // The file's adapter must be a ShareFolderAdapter, otherwise the cast throws. This
                // method has only the generic catch, so a ShareApiException's code is not passed
                // through separately.
                var siteFile = Session.GetFilePath(fullSharePath, false);
                var parentFolder = (ShareFolderAdapter)siteFile.GetAdapter(Session);
                string md5Used = null;
                ItemWrapper wrapper = null;
                // Leaves wrapper null when no index entry matches, which is turned into a
                // not-found error below.
                parentFolder.CheckFileForShareFromPath(Session, siteFile.AbsolutePath, PathUtil.GetFileName(fullSharePath), ref md5Used, ref wrapper);
                if (wrapper == null) {
                    throw new VirtualFileNotFoundException(fullSharePath);
                }
                return new JsonRpcResult(wrapper.JsonObject);
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                return new JsonRpcError(ex);
            }
        }

        /// <summary>
        /// Checks run in order (edition, then site, then user), so the first failing check decides
        /// the error code.
        /// </summary>
        void CheckLicenseAndConfig()
        {

            if (Session.Site.Server.GetRuntimeProperties().ConfigEdition < EnterpriseDT.Util.License.Edition.Business)
            {
                throw new ShareApiException(ERROR_SHARING_UNAVAILABLE, "File-sharing is not supported by this version.");
            }
            if (!Session.Site.Configuration.IsSharingEnabled())
            {
                throw new ShareApiException(ERROR_SHARING_DISABLE_SITE, "File-sharing is not enabled on this site.");
            }
            if (!Session.User.SharingEnabled)
            {
                throw new ShareApiException(ERROR_SHARING_DISABLE_USER, "File-sharing is not enabled for this user.");
            }
        }

        /// <summary>
        /// The index lives in index.json inside the user's Shares folder, and resolving that folder
        /// may create it.
        /// </summary>
        internal FileIndex GetFileIndex(Session session)
        {
            CheckLicenseAndConfig();
            var userShareDir = GetUserHomeFolder(session).GetFolderPath(session);
            var jsonIndex = Path.Combine(userShareDir, "index.json");
            return new FileIndex(session, jsonIndex);
        }

        /// <summary>
        /// Blocks creating another user's Shares folder once the count reaches the maximum; with a
        /// maximum of 1, one existing share user blocks a second.
        /// </summary>
        void CheckShareUserCount()
        {
            if (ShareFolderAdapter.GetShareUserCount(Session, Server.GetRuntimeProperties()) >= GetShareLicenseMax())
            {
                throw new ShareApiException(ERROR_SHARE_LICENSE_LIMIT_REACHED, "File-sharing license count limit reached");
            }
        }

        /// <summary>
        /// Without a license row the limit falls back to 1.
        /// </summary>
        int GetShareLicenseMax()
        {
            if (Server.GetRuntimeProperties().MachineServerRow.License != null)
            {
                return Server.GetRuntimeProperties().MachineServerRow.License.GetFileSharingUsers();
            }

            return 1;
        }

        /// <summary>
        /// Base address stored with new entries, taken from the site's HTTP configuration for the
        /// share web app.
        /// </summary>
        string GetServerUrl(Session session) {
            return session.Site.HTTPConfiguration.GetExternalAddress( SystemGuids.ShareWebApp );
        }
        
		/// <summary>
		/// A lookup failure is logged and replaced by an exception with a fixed message, so callers
		/// see only that message.
		/// </summary>
		IObjectFile GetSitesFolder(Session session)
		{
			IObjectFile sitesFolder;
            try
            {
                sitesFolder = Server.GetFileSystemManager().GetFile(session, SystemGuids.ShareSitesFolder);
            }
            catch (ServerErrorException se)
            {
                _log.Error(se);
                throw new ServerErrorException( "Global share folder does not exist in the virtual file-system.");
            }
			if (!sitesFolder.DirectoryExists(session))
			{
                throw new ServerErrorException( "Global share folder does not exist on disk.");
			}
			return sitesFolder;        
        }
        
        /// <summary>
        /// Returns the user's Shares node, creating it on first use. The existence check and
        /// creation run under one lock so concurrent sessions do not both create it.
        /// </summary>
        IObjectFile GetUserHomeFolder(Session session) {
            var folder = session.HomeDirectory.ResolveFile(session, "Shares");

            using (FileSystemManager.GetAccessLocker().Lock())
            {
                if (!folder.FileExists())
                {
                    // The license count is checked only when a new Shares node is about to be
                    // made.
                    CheckShareUserCount();

                    var sitesFolder = GetSitesFolder(session);

                    // Placeholders for the macro folder: per site, a subfolder named from hashes
                    // of the user ID and user name, followed by the user name in brackets.
                    string shareDirectoryPattern = "%SiteID%" + Path.DirectorySeparatorChar + "%UserIDHash%" + "-" + "%UserNameHash%" +
                                                   " (" + "%UserName%" + ")";
                    string shareDirPath = Path.Combine(sitesFolder.GetFolderPath(session), shareDirectoryPattern);

                    folder = Server.GetFileSystemManager().CreateNode(session, session.HomeDirectory, "Shares",
                                                                                                   SystemGuids.NetworkMacroFolder, shareDirPath);

                    var diskFolderPath = folder.GetFolderPath(session);
                    if(session.User.IsUnixUser()) {
                        try
                        {
                            // A failure here is only logged, and the new folder is still returned.
                            FileSystemUtil.SetNTFSAcl(diskFolderPath, session.User.UserName, FileSystemRights.FullControl, AccessControlType.Allow, setSecurePermissions: true);
                        } catch(Exception ex) {
                            _log.Error("Failed to give {0} full control of {1}", ex, session.User.UserName, diskFolderPath);
                        }
                    }

                    Server.ConfigStore.SetProperty(session, true, true, true);
                }
                else
                {
                    // If the node exists but its directory is gone, only the directory is
                    // recreated, without a license check. Here a failure to set the ACL is not
                    // caught.
                    if (!folder.DirectoryExists(session))
                    {
                        folder.CreateDirectory(session);
                        if (session.User.IsUnixUser())
                        {
                            FileSystemUtil.SetNTFSAcl(folder.GetFolderPath(session), session.User.UserName, FileSystemRights.FullControl, AccessControlType.Allow, setSecurePermissions: true);
                        }
                    }
                }
            }
            return folder;
        }
        
        /// <summary>
        /// Users that are IIAccount get the IIS guest id; all others get the SSH user id.
        /// </summary>
        static uint GetAccountId(Session session) {
            if (session.User is IIAccount)
            {
                return session.User.GetIISGuestUserId();
            }
            return session.User.GetSshUserId();
        }

        public ShareAPI()
        {
            // Logger named "ShareAPI", used by every catch block.
            _log = Logger.GetLogger("ShareAPI");
        }

    }
}
