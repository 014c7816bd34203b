/*
 * Builds the data that trigger actions see about a server event. FillDynamo puts the event's
 * details as named fields into the "event" Dynamo of a TriggerScriptEvent. ParseString expands
 * %Name% placeholders in a text with the same details. Both look up the file's owner and its
 * file-system paths through the session's server, read login details from the session user, and
 * fall back to "???" when a lookup throws. TriggerEvent carries one event's type, site, session,
 * paths, byte count, exception and client address. TriggerEventTypeInfo lists the event types that
 * have no user or no site.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Trigger
{
    /// <summary>
    /// Base plug-in for triggers; OnTriggerEvent does nothing here, so a subclass overrides it and
    /// can use the internal helpers to build its data.
    /// </summary>
    public class Trigger : PlugIn, ILifecycle
    {
        #region Fields

        /// <summary>
        /// Set in the constructor; used only in catch blocks, to record at debug level the message
        /// of a lookup that failed.
        /// </summary>
        Logger logger;
        #endregion

        #region PlugIn implementation

        /// <summary>
        /// The base holds no state to set up or release besides the logger, so Initialize and
        /// Dispose are empty.
        /// </summary>
        public override void Initialize(IPlugInInfo info)
        {
        }

        public override void Dispose()
        {
        }
        #endregion

        #region ILifecycle Members

        /// <summary>Handles a TriggerEvent.</summary>
        /// <param name="eventInfo">Information about the event</param>
        public virtual void OnTriggerEvent(TriggerEvent eventInfo)
        {
        }

        #endregion

        #region Reflection utilities

        /// <summary>Fills the event's dynamo with info from this event.</summary>
        internal void FillDynamo(string path, string oldPath, string eventType, ServerSession session, string serverName, string siteName, bool succeeded, IPAddress ipAddress, string fieldName, string fieldValue, TriggerScriptEvent triggerEvent)
        {
            // Every field below goes into the Dynamo named "event" on the script event.
            Dynamo messageData = triggerEvent.Dynamo("event");

            // Names pass through SanitizeReflectionFieldName, so the field is stored as "type",
            // not "%Type%".
            messageData.AddField(SanitizeReflectionFieldName("%Type%"), eventType);
            messageData.AddField(SanitizeReflectionFieldName("%Time%"), DateTime.Now);
            // fieldName must still have a character once its % signs are stripped, or the
            // sanitizer throws before any session data is added.
            messageData.AddField(SanitizeReflectionFieldName(fieldName), fieldValue);

            // With no session, only site name, server name and client IP are added, and each only
            // when its argument is non-null.
            if (session != null)
            {
                // A null, empty or whitespace-only path skips every file field, including
                // transferStatus.
                if (path != null && path.Trim() != "")
                {
                    try
                    {
                        // addPath is true for the current item, so it also gets filePath and
                        // folderPath.
                        FillFileInfo(messageData, path, true, session, triggerEvent);

                        if (oldPath != null)
                        {
                            // The previous location of a moved item is nested as its own Dynamo
                            // under movedFrom. It is attached before it is filled, so a failed
                            // lookup still leaves a partly filled object in place.
                            Dynamo oldItemData = new Dynamo();
                            messageData.AddField(SanitizeReflectionFieldName("%MovedFrom%"), oldItemData);
                            try
                            {
                                // A failure here is logged and swallowed, so the outer file fields
                                // and transferStatus are still kept.
                                FillFileInfo(oldItemData, oldPath, false, session, triggerEvent);
                            }
                            catch (Exception ex)
                            {
                                logger.Debug(ex.Message);
                            }
                        }

                        // transferStatus gets its real value only when the current file's lookup
                        // succeeded; otherwise the catch below sets it to "???".
                        messageData.AddField(SanitizeReflectionFieldName("%TransferStatus%"), succeeded ? "success" : "failure");
                    }
                    catch (Exception e)
                    {
                        logger.Debug(e.Message);
                        // Each file field gets "???" here, including any that FillFileInfo had
                        // added before the exception.
                        messageData.AddField(SanitizeReflectionFieldName("%OwnerEmail%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%OwnerFullName%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%OwnerUserName%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%WindowsFolder%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%WindowsFileName%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%WindowsPath%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%FileName%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%FilePath%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%FolderPath%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%VirtualFolder%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%VirtualPath%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%TransferStatus%"), "???");
                    }
                }

                if (session.User != null)
                {
                    try
                    {
                        messageData.AddField(SanitizeReflectionFieldName("%LoginEmail%"), session.User.Email != null ? session.User.Email : "");
                        messageData.AddField(SanitizeReflectionFieldName("%LoginFullName%"), session.User.FullName != null ? session.User.FullName : "");
                        // UserName is passed as it is, while a null email or full name becomes "".
                        messageData.AddField(SanitizeReflectionFieldName("%LoginUserName%"), session.User.UserName);
                    }
                    catch (Exception e)
                    {
                        logger.Debug(e.Message);
                        messageData.AddField(SanitizeReflectionFieldName("%LoginEmail%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%LoginFullName%"), "???");
                        messageData.AddField(SanitizeReflectionFieldName("%LoginUserName%"), "???");
                    }
                }

                messageData.AddField(SanitizeReflectionFieldName("%Protocol%"), session.ProtocolName != null ? session.ProtocolName : "");
                // connectionParameters is null when the session has no parameter handler.
                messageData.AddField(SanitizeReflectionFieldName("%ConnectionParameters%"), session.GetParameterHandler() != null ? session.GetParameterHandler().Parameters : null);
                messageData.AddField(SanitizeReflectionFieldName("%ClientIP%"), ipAddress != null ? ipAddress.ToString() : "");
                // A site or server name given by the caller takes precedence over the one read
                // from session.Site.
                messageData.AddField(SanitizeReflectionFieldName("%SiteName%"), siteName != null ? siteName : session.Site.Name);
                messageData.AddField(SanitizeReflectionFieldName("%ServerName%"), serverName != null ? serverName : session.Site.Server.Name);
            }
            else
            {
                if (siteName != null)
                {
                    messageData.AddField(SanitizeReflectionFieldName("%SiteName%"), siteName);
                }
                if (serverName != null)
                {
                    messageData.AddField(SanitizeReflectionFieldName("%ServerName%"), serverName);
                }
                if (ipAddress != null)
                {
                    messageData.AddField(SanitizeReflectionFieldName("%ClientIP%"), ipAddress.ToString());
                }
            }
        }

        /// <summary>
        /// Resolves the virtual path through the server's data store and finds the file owner
        /// through the user manager. Any exception from these lookups goes to the caller's catch,
        /// which logs it.
        /// </summary>
        private void FillFileInfo(EnterpriseDT.Net.FtpServer.Utility.Dynamo itemData, string path, bool addPath, ServerSession session, TriggerScriptEvent triggerEvent)
        {
            VirtualFile file = session.Site.Server.DataStore.GetFile(session, path);
            ServerUser owner = session.Site.Server.UserManager.GetUser(file.GetOwnerID(session));
            itemData.AddField(SanitizeReflectionFieldName("%OwnerEmail%"), owner.Email != null ? owner.Email : "");
            itemData.AddField(SanitizeReflectionFieldName("%OwnerFullName%"), owner.FullName != null ? owner.FullName : "");
            itemData.AddField(SanitizeReflectionFieldName("%OwnerUserName%"), owner.UserName);

            // The Windows path helpers return "" on failure, so these three fields never throw.
            itemData.AddField(SanitizeReflectionFieldName("%WindowsFolder%"), GetWinPathFolder(path, session));
            itemData.AddField(SanitizeReflectionFieldName("%WindowsFileName%"), Path.GetFileName(GetWinPath(path, session)));
            itemData.AddField(SanitizeReflectionFieldName("%WindowsPath%"), GetWinPath(path, session));
            itemData.AddField(SanitizeReflectionFieldName("%FileName%"), VirtualFile.GetName(path));

            // The moved-from item is filled with addPath false and gets no filePath or folderPath.
            // virtualFolder and virtualPath below carry the same values in both cases.
            if (addPath)
            {
                itemData.AddField(SanitizeReflectionFieldName("%FilePath%"), path);
                itemData.AddField(SanitizeReflectionFieldName("%FolderPath%"), VirtualFile.GetParentPath(path));
            }

            itemData.AddField(SanitizeReflectionFieldName("%VirtualFolder%"), VirtualFile.GetParentPath(path));
            itemData.AddField(SanitizeReflectionFieldName("%VirtualPath%"), path);
        }

        /// <summary>
        /// Removes every % and lowercases the first remaining character: "%WindowsPath%" becomes
        /// "windowsPath". An input that is empty once stripped, such as "%%", throws
        /// IndexOutOfRangeException at t[0].
        /// </summary>
        private string SanitizeReflectionFieldName(string t)
        {
            t = t.Replace("%", "");
            t = char.ToLower(t[0]) + t.Substring(1);
            return t;
        }

        #endregion

        #region Parsing utilities

        /// <summary>Expands the values in the string based on information
        /// in the FileEvent.</summary>
        /// <returns>The string with values expanded</returns>
        internal string ParseString(string s, string path, string eventType, string pathFilter, ServerSession session, IPAddress ipAddress, string serverName, string siteName, bool succeeded, string oldPathFilter, string newPathFilter)
        {
            // convert the %Timestamp:dateformat%
            string pattern = "%Timestamp:format%".Replace(":format", "\\:(?<format>[^%]+)"); // convert :format to a named format group
            // The pattern becomes %Timestamp\:(?<format>[^%]+)%. So "%Timestamp:yyyy-MM-dd%" is
            // replaced with the current time formatted as "yyyy-MM-dd". Each match reads the clock
            // separately.
            s = Regex.Replace(s, pattern, delegate (Match match)
            {
                DateTime now = DateTime.Now;
                string formatString = match.Groups["format"].Value;
                string formatted = now.ToString(formatString);
                return formatted;
            });

            // convert all the %Date%, %Event% etc if in message string.
            // NB if one is missing it will not be converted and
            // output inserted as is to help supply debugging information.
            StringBuilder sb = new StringBuilder(s);
            // "%Date%" needs a % right after "Date", so it does not match inside "%DateAndTime%".
            // %Event% and %Type% both expand to the event type.
            sb.Replace("%Date%", System.DateTime.Now.ToLongDateString());
            sb.Replace("%DateAndTime%", System.DateTime.Now.ToString());
            sb.Replace("%Event%", eventType);
            sb.Replace("%Type%", eventType);
            // A null pathFilter removes the placeholder, because StringBuilder.Replace treats a
            // null replacement as empty.
            sb.Replace("%PathFilter%", pathFilter);
            sb.Replace("%Time%", System.DateTime.Now.ToLongTimeString());
            sb.Replace("%TransferStatus%", succeeded ? "success" : "failure");
            // oldPathFilter must be non-null and non-empty, or StringBuilder.Replace throws.
            // Because this runs after the fixed placeholders, text they inserted, such as the path
            // filter, can be rewritten here. The file and login values inserted later are not
            // affected.
            sb.Replace(oldPathFilter, newPathFilter);
            // Without an address, %ClientIP% stays in the output unexpanded.
            if (ipAddress != null)
            {
                sb.Replace("%ClientIP%", ipAddress.ToString());
            }

            if (session != null)
            {
                if (path != null && path.Trim() != "")
                {
                    try
                    {
                        // The same owner and path lookup as FillFileInfo, written straight into
                        // the text. %FilePath% and %FolderPath% are always included here.
                        VirtualFile file = session.Site.Server.DataStore.GetFile(session, path);
                        ServerUser owner = session.Site.Server.UserManager.GetUser(file.GetOwnerID(session));
                        sb.Replace("%OwnerEmail%", owner.Email != null ? owner.Email : "");
                        sb.Replace("%OwnerFullName%", owner.FullName != null ? owner.FullName : "");
                        // A null owner user name removes the placeholder rather than leaving it.
                        sb.Replace("%OwnerUserName%", owner.UserName);

                        sb.Replace("%WindowsFolder%", GetWinPathFolder(path, session));
                        sb.Replace("%WindowsFileName%", Path.GetFileName(GetWinPath(path, session)));
                        sb.Replace("%WindowsPath%", GetWinPath(path, session));
                        sb.Replace("%FileName%", VirtualFile.GetName(path));
                        sb.Replace("%FilePath%", path);
                        sb.Replace("%FolderPath%", VirtualFile.GetParentPath(path));
                        sb.Replace("%VirtualFolder%", VirtualFile.GetParentPath(path));
                        sb.Replace("%VirtualPath%", path);
                    }
                    catch (Exception e)
                    {
                        logger.Debug(e.Message);
                        // The "???" fallbacks replace only the placeholders still present, so any
                        // that were expanded before the exception keep their real values.
                        sb.Replace("%OwnerEmail%", "???");
                        sb.Replace("%OwnerFullName%", "???");
                        sb.Replace("%OwnerUserName%", "???");
                        sb.Replace("%WindowsFolder%", "???");
                        sb.Replace("%WindowsFileName%", "???");
                        sb.Replace("%WindowsPath%", "???");
                        sb.Replace("%FileName%", "???");
                        sb.Replace("%FilePath%", "???");
                        sb.Replace("%FolderPath%", "???");
                        sb.Replace("%VirtualFolder%", "???");
                        sb.Replace("%VirtualPath%", "???");
                    }
                }

                // A session with no user leaves the %Login...% placeholders as written.
                if (session.User != null)
                {
                    try
                    {
                        sb.Replace("%LoginEmail%", session.User.Email != null ? session.User.Email : "");
                        sb.Replace("%LoginFullName%", session.User.FullName != null ? session.User.FullName : "");
                        sb.Replace("%LoginUserName%", session.User.UserName);
                    }
                    catch (Exception e)
                    {
                        logger.Debug(e.Message);
                        sb.Replace("%LoginEmail%", "???");
                        sb.Replace("%LoginFullName%", "???");
                        sb.Replace("%LoginUserName%", "???");
                    }
                }

                // With a session, its own site and server names are used, and the siteName and
                // serverName arguments are ignored. session.Site must therefore be non-null.
                sb.Replace("%SiteName%", session.Site.Name);
                sb.Replace("%ServerName%", session.Site.Server.Name);
                sb.Replace("%Protocol%", session.ProtocolName);
            }
            else
            {
                // With no session, a null siteName or serverName removes its placeholder.
                // %Protocol% and the file and login placeholders stay unexpanded.
                sb.Replace("%SiteName%", siteName);
                sb.Replace("%ServerName%", serverName);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Maps the virtual path to the storage adapter's file path. Any exception yields "", so
        /// the callers' fallbacks are never triggered by this helper.
        /// </summary>
        private static string GetWinPath(string path, ServerSession session)
        {
            try
            {
                return session.GetAdapterFilePath(path);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// The folder of the adapter path, found with Path.GetDirectoryName. Any exception from the
        /// mapping or from GetDirectoryName yields "".
        /// </summary>
        private static string GetWinPathFolder(string path, ServerSession session)
        {
            try
            {
                return Path.GetDirectoryName(session.GetAdapterFilePath(path));
            }
            catch
            {
                return "";
            }
        }

        #endregion

        /// <summary>
        /// The logger is created once for each instance and shared by all of its helpers.
        /// </summary>
        public Trigger()
        {
            logger = EnterpriseDT.Util.Debug.Logger.GetLogger("Triggger");
        }
    }

    /// <summary>
    /// Each NonSiteEvents entry also appears in NonUserEvents; both are fixed arrays exposed as
    /// read-only sequences.
    /// </summary>
    public class TriggerEventTypeInfo
    {
        public static IEnumerable<TriggerEventType> NonUserEvents { get; private set; } = new TriggerEventType[] { TriggerEventType.StartServer, TriggerEventType.StopServer, TriggerEventType.StartSite, TriggerEventType.StopSite, TriggerEventType.Timer, TriggerEventType.CertificateExpiring, TriggerEventType.CertificateExpired, TriggerEventType.ClusterSyncFailed };
        public static IEnumerable<TriggerEventType> NonSiteEvents { get; private set; } = new TriggerEventType[] { TriggerEventType.StartServer, TriggerEventType.StopServer, TriggerEventType.Timer, TriggerEventType.ClusterSyncFailed };
    }

    /// <summary>
    /// Holds one event's data; Succeeded and the fallback rules of IPAddress are derived from these
    /// fields on each read.
    /// </summary>
    public class TriggerEvent
    {
        private TriggerEventType eventType;
        private string siteName;
        private ISession session;
        private string path;
        private string oldPath;
        private long bytesTransferred;
        private Exception ex;
        private IPAddress ipAddress;

        /// <summary>
        /// All public-facing constructors chain to the private one, and any field a constructor
        /// does not take starts as null or 0.
        /// </summary>
        internal TriggerEvent(TriggerEventType type)
            : this(type, null, null, null, null, 0, null, null)
        {
        }

        internal TriggerEvent(TriggerEventType type, string siteName)
            : this(type, siteName, null, null, null, 0, null, null)
        {
        }

        internal TriggerEvent(TriggerEventType type, string siteName, IPAddress ipAddress)
            : this(type, siteName, null, null, null, 0, null, ipAddress)
        {
        }

        /// <summary>
        /// Session-based events leave siteName and ipAddress null, so IPAddress falls back to the
        /// session's remote endpoint.
        /// </summary>
        internal TriggerEvent(TriggerEventType type, ISession session, string path, long bytesTransferred, Exception ex)
            : this(type, null, session, path, null, bytesTransferred, ex, null)
        {
        }

        internal TriggerEvent(TriggerEventType type, ISession session, string path, string oldPath, long bytesTransferred, Exception ex)
            : this(type, null, session, path, oldPath, bytesTransferred, ex, null)
        {
        }

        private TriggerEvent(TriggerEventType type, string siteName, ISession session, string path, string oldPath, long bytesTransferred, Exception ex, IPAddress ipAddress)
        {
            this.eventType = type;
            this.siteName = siteName;
            this.session = session;
            this.path = path;
            this.oldPath = oldPath;
            this.bytesTransferred = bytesTransferred;
            this.ex = ex;
            this.ipAddress = ipAddress;
        }

        /// <summary>Gets or sets the event type</summary>
        public TriggerEventType EventType
        {
            set { this.eventType = value; }
            get { return eventType; }
        }

        /// <summary>Gets or sets the site name</summary>
        public string SiteName
        {
            set { this.siteName = value; }
            get { return siteName; }
        }

        /// <summary>Gets or sets the session that generated the event</summary>
        public ISession Session
        {
            set { this.session = value; }
            get { return session; }
        }

        /// <summary>Gets or sets the old path associated with this event</summary>
        public string OldPath
        {
            set { this.oldPath = value; }
            get { return oldPath; }
        }

        /// <summary>Gets or sets the path associated with this event</summary>
        public string Path
        {
            set { this.path = value; }
            get { return path; }
        }

        /// <summary>Gets or sets bytes transferred</summary>
        public long BytesTransferred
        {
            set { this.bytesTransferred = value; }
            get { return bytesTransferred; }
        }

        /// <summary>True if no exception</summary>
        public bool Succeeded
        {
            // Derived from the exception on each read: assigning null to Exception makes the event
            // count as succeeded.
            get { return (ex == null); }
        }

        /// <summary>Gets or sets the exception that occurred if any</summary>
        public Exception Exception
        {
            set { this.ex = value; }
            get { return ex; }
        }

        /// <summary>Gets the IP address of the client</summary>
        public IPAddress IPAddress
        {
            // Resolution order: an explicit address, then the session's remote endpoint, then
            // loopback for Timer events, else null. A StartServer event built with only a type
            // therefore returns null.
            get
            {
                if (ipAddress != null)
                {
                    return ipAddress;
                }
                if (session != null)
                {
                    return session.RemoteEndPoint.Address;
                }
                if (EventType == TriggerEventType.Timer)
                {
                    return IPAddress.Loopback;
                }
                return null;
            }
            set { this.ipAddress = value; }
        }
    }
}
