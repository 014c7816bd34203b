/*
 * Wraps a stored IUser and forwards most of its properties, while adding state that exists only
 * while the user has active sessions. The first session passed to RegisterListener starts
 * disk-usage tracking: the proxy attaches a size watcher to each node the user owns and sums their
 * reported sizes, so AdjustDiskUsage can enforce the storage quota. The last DeregisterListener
 * call releases the watchers and saves the known usage into a static cache keyed by UserID.
 * HandleUserChanged reacts to edits of the wrapped user by updating the two bandwidth controllers
 * and starting or stopping size tracking. Two-factor and password-reset data live in per-login
 * UniqueUser rows of the configuration data set, which are created on first write. The proxy also
 * checks passwords and SSH signatures. sizeLock guards the disk-usage fields, and the session list
 * is locked on itself; where both are taken, the order is session list, then sizeLock, then the
 * static cache.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Principal;
using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Impersonation;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Net.Ssh;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Utility.Compression;
using EnterpriseDT.Utility;

namespace EnterpriseDT.Net.FtpServer.Core {
  /// <summary>
  /// Base-class for the <see cref="User"/> entity.
  /// </summary>
  internal abstract class UserProxy : IUser {
    #region Instance Variables
    private Logger log = Logger.GetLogger("User");
    protected UserManager site;
    protected IUser user;
    private WinUserProfile winprofile;
    protected string fullPath;
    private BandwidthController upController;
    private BandwidthController downController;

    /// <summary>
    /// Sessions added by RegisterListener; when this list empties, size tracking stops and the
    /// proxy is removed from the site's user cache. The list object itself is the lock for these
    /// changes.
    /// </summary>
    private List<AuthenticatedUserRow> authenticatedUsers = new List<AuthenticatedUserRow>();
    /// <summary>
    /// Shared by every proxy in the process and keyed by UserID; it receives a proxy's last known
    /// disk usage when its watchers are released. It is read at activation before the usage is
    /// recomputed, and it is always locked inside sizeLock.
    /// </summary>
    private static Dictionary<Guid, long> sizeCache = new Dictionary<Guid, long>();

    /// <summary>
    /// -1 if the disk-usage is not known
    /// </summary>
    private long diskUsage = -1;
    /// <summary>
    /// Guards diskUsage, sizeWatchers and sizeWatcherValues; UpdateDiskUsage relies on callers
    /// already holding it.
    /// </summary>
    private object sizeLock = new object();
    private List<ISizeWatcher> sizeWatchers = new List<ISizeWatcher>();
    /// <summary>
    /// Holds only the watchers that have reported a size so far; UpdateDiskUsage compares its count
    /// with sizeWatchers to tell whether the total is complete.
    /// </summary>
    private Dictionary<ISizeWatcher, long> sizeWatcherValues = new Dictionary<ISizeWatcher, long>();
    private string identity;
    /// <summary>
    /// Set under the authenticatedUsers lock by RegisterListener and HandleUserChanged, so only the
    /// first registration activates the watchers.
    /// </summary>
    private bool sizeTrackingEnabled = false;
    #endregion

    #region Constructor
    /// <summary>
    /// The speed limits are read from the wrapped user, with -1 passed when a limit is disabled.
    /// The Changed subscription is removed only when the last listener deregisters.
    /// </summary>
    protected UserProxy(UserManager site, IUser user, string identity) {
      this.site = site;
      this.user = user;
      this.identity = identity;
      upController = new BandwidthController(QuotaSpeedUploadEnabled ? QuotaSpeedUpload : -1);
      downController = new BandwidthController(QuotaSpeedDownloadEnabled ? QuotaSpeedDownload : -1);

      user.Changed += HandleUserChanged;
    }
    #endregion

    public abstract string UserName {
      get;
    }

    private ServerConfiguration GetConfiguration() {
      return site.Server.GetServerConfiguration();
    }

    public IUser GetUser() {
      return user;
    }

    public Guid UserID {
      get { return user.UserID; }
    }

    public string IdentityName {
      get { return identity; }
    }

    public uint Revision {
      get { return user.Revision; }
    }

    public string FullName {
      get { return user.FullName; }
    }

    public string Email {
      get { return user.Email; }
    }

    public string Description {
      get { return user.Description; }
    }

    public bool Enabled {
      get { return user.Enabled; }
    }

    public DateTime ExpiryDate {
      get { return user.ExpiryDate; }
    }

    public bool FTPEnabled {
      get { return user.FTPEnabled; }
    }

    public bool FTPSEnabled {
      get { return user.FTPSEnabled; }
    }

    public bool HTTPEnabled {
      get { return user.HTTPEnabled; }
    }

    public bool HTTPSEnabled {
      get { return user.HTTPSEnabled; }
    }

    public bool SCPEnabled {
      get { return user.SCPEnabled; }
    }

    public bool SFTPEnabled {
      get { return user.SFTPEnabled; }
    }

    public bool SSHTerminalEnabled {
      get { return user.SSHTerminalEnabled; }
    }

    public string SSHTerminalShell {
      get { return user.SSHTerminalShell; }
    }

    public bool SSHForwardingEnabled {
      get { return user.SSHForwardingEnabled; }
    }

    public SSHAuthenticationType SSHAuthentication {
      get { return user.SSHAuthentication; }
    }

    public bool JSSEnabled {
      get { return user.JSSEnabled; }
    }

    public bool SharingEnabled {
      get { return user.SharingEnabled; }
    }

    public bool APIEnabled {
      get { return user.APIEnabled; }
    }

    public bool ReportDecryptedSize {
      get { return user.ReportDecryptedSize; }
    }

    public FileEncryptionMode FileEncryptionMode {
      get { return user.FileEncryptionMode; }
    }

    public string AuthenticationMethod {
      get { return user.AuthenticationMethod; }
    }

    public UserAuthenticationSource AuthenticationSource {
      get { return user.AuthenticationSource; }
    }

    public bool IsOSUser {
      get { return user.IsOSUser; }
    }

    public PermissionsType PermissionsMode {
      get { return user.PermissionsMode; }
    }

    public bool EmailValidated {
      get { return user.EmailValidated; }
    }

    public virtual string PasswordHash {
      get { return user.PasswordHash; }
    }

    public virtual DateTime? PasswordChangeTime {
      get { return user.PasswordChangeTime; }
    }

    public bool PasswordChangeForced {
      get { return user.PasswordChangeForced; }
    }

    public bool PasswordChangeAllowed {
      get { return user.PasswordChangeAllowed; }
    }

    public bool WebPasswordChangeAllowed {
      get { return user.WebPasswordChangeAllowed; }
    }

    public PublicKeyDSA[] SSHPublicKeyDSA {
      get { return user.SSHPublicKeyDSA; }
    }

    public PublicKeyRSA[] SSHPublicKeyRSA {
      get { return user.SSHPublicKeyRSA; }
    }

    public PublicKeyEd25519[] SSHPublicKeyEd25519 {
      get { return user.SSHPublicKeyEd25519; }
    }

    public PublicKeyECDSA[] SSHPublicKeyECDSA {
      get { return user.SSHPublicKeyECDSA; }
    }

    public bool QuotaStorageEnabled {
      get { return user.QuotaStorageEnabled; }
    }

    public long QuotaStorage {
      get { return user.QuotaStorage; }
    }

    public bool QuotaSpeedUploadEnabled {
      get { return user.QuotaSpeedUploadEnabled; }
    }

    public long QuotaSpeedUpload {
      get { return user.QuotaSpeedUpload; }
    }

    public bool QuotaSpeedDownloadEnabled {
      get { return user.QuotaSpeedDownloadEnabled; }
    }

    public long QuotaSpeedDownload {
      get { return user.QuotaSpeedDownload; }
    }

    public bool IsDeleted {
      get { return user.IsDeleted; }
    }

    /// <summary>
    /// Always null here; subclasses may override it.
    /// </summary>
    public virtual string ExtHomePath {
        get {
            return null;
        }
    }

    public bool IsHomeDirRoot {
      get { return user.IsHomeDirRoot; }
    }

    public UserPermissions Permissions {
      get { return user.Permissions; }
    }

    public virtual string[] Groups {
      get { return user.Groups; }
    }

    internal BandwidthController GetUploadBandwidthController() {
      return upController;
    }

    internal BandwidthController GetDownloadBandwidthController() {
      return downController;
    }

    /// <summary>
    /// Returns the current total without recomputing it; -1 means it is unknown, for example while
    /// some watchers have not yet reported.
    /// </summary>
    internal long GetSizeNoRefresh() {
      lock (sizeLock) {
        return diskUsage;
      }
    }

    /// <summary>
    /// Gets the identity of this object.
    /// <para>
    /// The identity is used to determine which user objects match.
    /// Two user objects may point to the same user, but have different
    /// path-lengths. In this case only the object-ref with the longest
    /// path-ref is considered to be the current user.
    /// </para>
    /// </summary>
    public uint Identity {
      // Derived from the UserName hash rather than UserID, so two proxies with equal names report
      // the same Identity.
      get { return (uint)UserName.GetHashCode(); }
    }

    public bool TwoFactorAuthEnabled {
      get { return user.TwoFactorAuthEnabled; }
    }

    public bool TwoFactorAuthInitialized {
      get {
        ConfigDataSet config = site.Server.GetConfiguration();
        ConfigDataSet.UniqueUserRow uniqueUserRow = config.UniqueUser.FindByUserIDLoginUserName(UserID, UserName);
        // A user with no UniqueUser row reads as not initialized.
        return uniqueUserRow != null && uniqueUserRow.TwoFactorAuthInitialized;
      }
    }

    /// <summary>
    /// Rows are looked up by the pair UserID and UserName. The method returns early when nothing
    /// would change, or when there is no row and value is false, so a default value never creates a
    /// row. Otherwise it creates the row if needed, sets the flag and saves the configuration
    /// through ConfigStore.AddUser.
    /// </summary>
    public void SetTwoFactorAuthInitialized(ISession session, bool value) {
      ConfigDataSet config = site.Server.GetConfiguration();
      ConfigDataSet.UniqueUserRow uniqueUserRow = config.UniqueUser.FindByUserIDLoginUserName(UserID, UserName);
      if (uniqueUserRow != null && uniqueUserRow.TwoFactorAuthInitialized == value) {
        return;
      }
      if (uniqueUserRow == null && !value) {
        return;
      }
      
      if (uniqueUserRow == null) {
        uniqueUserRow = NewUniqueUser(config);
      }
      
      uniqueUserRow.TwoFactorAuthInitialized = value;
      // A row from NewUniqueUser is still detached, so it is added to the table only after its
      // fields are set.
      if (uniqueUserRow.RowState == System.Data.DataRowState.Detached) {
        config.UniqueUser.AddUniqueUserRow(uniqueUserRow);
      }
      
      // The save runs inside an ImpersonationManager Elevate scope, which is disposed when the
      // block ends.
      using (ImpersonationManager.GetInstance().Elevate()) {
        site.Server.ConfigStore.AddUser(session, true);
      }
    }
    
    public string[] TwoFactorAuthBackupPINs {
      get {
        ConfigDataSet config = site.Server.GetConfiguration();
        ConfigDataSet.UniqueUserRow uniqueUserRow = config.UniqueUser.FindByUserIDLoginUserName(UserID, UserName);
        // A missing row, a null column or blank text each give an empty array rather than null.
        if (uniqueUserRow == null || uniqueUserRow.IsTwoFactorAuthBackupPINsNull() || string.IsNullOrWhiteSpace(uniqueUserRow.TwoFactorAuthBackupPINs)) {
          return new string[0];
        }
        // Values are stored comma-joined, but reading also splits on space, semicolon and tab. For
        // example, "111;222" yields ["111","222"].
        return uniqueUserRow.TwoFactorAuthBackupPINs.Split(new[] { ',', ' ', ';', '\t' });
      }
    }
    
    public void SetTwoFactorAuthBackupPINs(ISession session, string[] value) {
      ConfigDataSet config = site.Server.GetConfiguration();
      ConfigDataSet.UniqueUserRow uniqueUserRow = config.UniqueUser.FindByUserIDLoginUserName(UserID, UserName);
      // The change check compares the stored text with the comma-joined new array, so the same
      // PINs in the same order cause no write.
      if (uniqueUserRow != null && !uniqueUserRow.IsTwoFactorAuthBackupPINsNull() && uniqueUserRow.TwoFactorAuthBackupPINs == string.Join(",", value)) {
        return;
      }
      // With no row, a null or empty array writes nothing.
      if (uniqueUserRow == null && (value == null || value.Length == 0)) {
        return;
      }

      if (uniqueUserRow == null) {
        uniqueUserRow = NewUniqueUser(config);
      }

      uniqueUserRow.TwoFactorAuthBackupPINs = String.Join(",", value);
      if (uniqueUserRow.RowState == System.Data.DataRowState.Detached) {
        config.UniqueUser.AddUniqueUserRow(uniqueUserRow);
      }

      using (ImpersonationManager.GetInstance().Elevate()) {
        site.Server.ConfigStore.AddUser(session, true);
      }
    }

    public string PasswordResetKey {
      get {
        ConfigDataSet config = site.Server.GetConfiguration();
        ConfigDataSet.UniqueUserRow uniqueUserRow = config.UniqueUser.FindByUserIDLoginUserName(UserID, UserName);
        if (uniqueUserRow == null || uniqueUserRow.IsPasswordResetKeyNull()) {
          return null;
        }
        return uniqueUserRow.PasswordResetKey;
      }
    }

    /// <summary>
    /// Works like SetTwoFactorAuthBackupPINs: a blank key with no existing row creates nothing, and
    /// an unchanged key causes no save.
    /// </summary>
    public void SetPasswordResetKey(ISession session, string value) {
      ConfigDataSet config = site.Server.GetConfiguration();
      ConfigDataSet.UniqueUserRow uniqueUserRow = config.UniqueUser.FindByUserIDLoginUserName(UserID, UserName);
      if (uniqueUserRow != null && !uniqueUserRow.IsPasswordResetKeyNull() && uniqueUserRow.PasswordResetKey == value) {
        return;
      }
      if (uniqueUserRow == null && string.IsNullOrWhiteSpace(value)) {
        return;
      }

      if (uniqueUserRow == null) {
        uniqueUserRow = NewUniqueUser(config);
      }

      uniqueUserRow.PasswordResetKey = value;
      if (uniqueUserRow.RowState == System.Data.DataRowState.Detached) {
        config.UniqueUser.AddUniqueUserRow(uniqueUserRow);
      }

      using (ImpersonationManager.GetInstance().Elevate()) {
        site.Server.ConfigStore.AddUser(session, true);
      }
    }

    public DateTime? PasswordResetTime {
      get {
        ConfigDataSet config = site.Server.GetConfiguration();
        ConfigDataSet.UniqueUserRow uniqueUserRow = config.UniqueUser.FindByUserIDLoginUserName(UserID, UserName);
        if (uniqueUserRow == null || uniqueUserRow.IsPasswordResetTimeNull()) {
          return null;
        }
        return uniqueUserRow.PasswordResetTime;
      }
    }

    /// <summary>
    /// A null value with no row does nothing. A null value on an existing row clears the column
    /// through SetPasswordResetTimeNull, because a DateTime column can't be assigned null directly.
    /// </summary>
    public void SetPasswordResetTime(ISession session, DateTime? value) {
      ConfigDataSet config = site.Server.GetConfiguration();
      ConfigDataSet.UniqueUserRow uniqueUserRow = config.UniqueUser.FindByUserIDLoginUserName(UserID, UserName);
      if (uniqueUserRow != null && !uniqueUserRow.IsPasswordResetTimeNull() && uniqueUserRow.PasswordResetTime == value) {
        return;
      }
      if (uniqueUserRow == null && value == null) {
        return;
      }

      if (uniqueUserRow == null) {
        uniqueUserRow = NewUniqueUser(config);
      }

      if (value == null) {
        uniqueUserRow.SetPasswordResetTimeNull();
      } else {
        uniqueUserRow.PasswordResetTime = value.Value;
      }
      if (uniqueUserRow.RowState == System.Data.DataRowState.Detached) {
        config.UniqueUser.AddUniqueUserRow(uniqueUserRow);
      }

      using (ImpersonationManager.GetInstance().Elevate()) {
        site.Server.ConfigStore.AddUser(session, true);
      }
    }

    /// <summary>
    /// Requires the server-wide switch, and then either no external authenticator with a SERVER
    /// authentication source, or an authenticator that supports password changes.
    /// </summary>
    public virtual bool AllowChangePassword(AuthenticatedUserRow session) {
      Authenticator authenticator = session.Authenticator;
      return site.Server.GetServerConfiguration().AllowChangePassword
          && ((authenticator == null && AuthenticationSource == UserAuthenticationSource.SERVER)
          || (authenticator != null && authenticator.SupportsChangePassword));
    }

    /// <summary>
    /// Returns true if the user must change their password because it has expired.
    /// <para>
    /// To prevent lock-out situations we do not require the administrator's
    /// password to expire.
    /// </para>
    /// </summary>
    public virtual bool IsPasswordChangeRequired(AuthenticatedUserRow a) {
      // we don't require the administrator's password to expire to prevent locking "ourselves" from the server
      if (user.IsMemberOf(site.GetGroup(SystemGuids.AdminsGroup))) {
        // This exemption is checked before anything else, so admins are never asked to change
        // their password.
        return false;
      }
      
      if (!AllowChangePassword(a)) {
        return false;
      }
      
      // This is the soft expiry from the server configuration; null turns it off.
      int? expirySoftDays = GetConfiguration().PasswordExpirySoftDays;
      if (expirySoftDays == null) {
        return false;
      }

      if (user.PasswordChangeTime == null) {
        log.Warn("User {0} has no password change time and therefore won't be asked to change their password.", UserName);
        return false;
      }

      // The test is strict. With 90 soft days, a password changed 90.5 days ago gives true, and
      // one changed exactly 90 days ago gives false.
      return (DateTime.UtcNow - user.PasswordChangeTime.Value).TotalDays > expirySoftDays.Value;
    }

    /// <summary>
    /// Builds a detached row keyed by UserID and UserName, with two-factor off; each caller adds it
    /// to the table after setting its own field.
    /// </summary>
    private ConfigDataSet.UniqueUserRow NewUniqueUser(ConfigDataSet config) {
      ConfigDataSet.UniqueUserRow uniqueUserRow = config.UniqueUser.NewUniqueUserRow();
      uniqueUserRow.UserID = UserID;
      uniqueUserRow.LoginUserName = UserName;
      uniqueUserRow.TwoFactorAuthInitialized = false;
      return uniqueUserRow;
    }
    
    #region Convenience Members
    /// <summary>
    /// Handlers are attached to the wrapped user, not to this proxy, so they stay subscribed as
    /// long as that user object lives.
    /// </summary>
    public event EventHandler Changed {
      add { user.Changed += value; }
      remove { user.Changed -= value; }
    }
    #endregion

    /// <summary>
    /// Does nothing in the base class.
    /// </summary>
    internal virtual void Copy(UserProxy p) {
    }

    /// <summary>
    /// Called by RegisterListener or HandleUserChanged with a session used for file-system lookups.
    /// It does nothing for API-enabled users or when the storage quota is off.
    /// </summary>
    private void ActivateSizeWatchers(AuthenticatedUserRow session) {
      log.Debug("ActivateSizeWatchers()");
      if (APIEnabled) {
        return;
      }
      
      if (!QuotaStorageEnabled) {
        return;
      }

      lock (sizeLock) {
        lock (sizeCache) {
          if (sizeCache.ContainsKey(UserID)) {
            // Seeds diskUsage from the shared cache; the recompute at the end of this method
            // assigns diskUsage again.
            diskUsage = sizeCache[UserID];
            log.Debug("Disk-usage initialized from cache to {0}", diskUsage);
          }
        }
        
        Node[] owned = GetOwnedNodes(session);
        log.Log(Level.ALL, "Found {0} owned nodes for {1}", owned.Length, session.UserName);
        // The owned nodes are resolved and their watchers created under the session's Elevate
        // scope.
        using (session.Elevate(false)) {
          foreach (Node node in owned) {
            IFile file = session.LookupFileSystem().GetFile(session, node, null);
            try {
              ISizeWatcher watcher = file.CreateSizeWatcher(session);
              // Watchers already in the list, judged by Contains, are skipped, so the same watcher
              // is never attached or subscribed twice.
              if (watcher != null && !sizeWatchers.Contains(watcher)) {
                sizeWatchers.Add(watcher);
                watcher.Attach();
                if (watcher.IsAvailable) {
                  // A watcher that isn't available yet gets no entry, which keeps the total
                  // unknown until its first SizeUpdated event.
                  sizeWatcherValues[watcher] = watcher.Size;
                }
                watcher.SizeUpdated += HandleWatcherUpdated;
              }
            } catch (VirtualNotFoundException) {
              // A failure on one node is logged and that node is skipped. Its watcher is never
              // added, so the total covers only the watchers that were created.
              log.Warn("Could not create watcher for {0}: Folder not found {1}", (Exception)null, file.VirtualLocation, file.GetLocation(session));
            } catch (Exception e) {
              log.Warn("Could not create watcher for {0}: {1}", (Exception)null, file.VirtualLocation, e.Message);
            }
          }
        }

        if (owned.Length == 0) {
          // The user doesn't own any files yet, therefore we know the exact disk-usage
          diskUsage = 0;
        } else {
          // If every watcher failed to be created, UpdateDiskUsage finds none and sets diskUsage
          // to -1.
          UpdateDiskUsage();
        }
      }
    }

    /// <summary>
    /// Each release failure is logged and the loop goes on. The total is cached only when known (0
    /// or more), so -1 never overwrites a cached value.
    /// </summary>
    private void ReleaseSizeWatchers() {
      lock (sizeLock) {
        foreach (ISizeWatcher watcher in sizeWatchers) {
          try {
            watcher.Release();
          } catch (Exception e) {
            log.Error("Error while disposing of size-watcher for {0}", e, watcher.Path);
          }
        }
        sizeWatchers.Clear();
        sizeWatcherValues.Clear();
        if (diskUsage >= 0) {
          lock (sizeCache) {
            sizeCache[UserID] = diskUsage;
          }
        }
      }
    }

    /// <summary>
    /// Only increases are checked against the quota, and the QuotaException carries the excess. For
    /// example, with usage 900, quota 1000 and an adjustment of +200, it throws with 100 and
    /// diskUsage stays 900. Decreases are always applied.
    /// </summary>
    public void AdjustDiskUsage(long adjustment) {
      lock (sizeLock) {
        if (adjustment > 0 && (diskUsage + adjustment) > QuotaStorage) {
          throw new QuotaException(diskUsage + adjustment - QuotaStorage);
        }
        diskUsage += adjustment;
      }
    }

    private void HandleWatcherUpdated(object sender, SizeEventArgs args) {
      lock (sizeLock) {
        log.Debug("Size-watcher {0} updated size from {1} to {2} bytes", args.Directory, args.OldSize, args.NewSize);
        // Records the new size for this watcher, which also covers one that was unavailable when
        // attached, then recomputes the total.
        sizeWatcherValues[(ISizeWatcher)sender] = args.NewSize;
        UpdateDiskUsage();
      }
    }

    /// <summary>
    /// There are three outcomes. No watchers gives -1. If every watcher has reported, the result is
    /// their sum; for example, 100, 200 and 300 give 600. If some are still missing, it gives -1,
    /// so a partial sum is never reported.
    /// </summary>
    private void UpdateDiskUsage() {
      if (sizeWatchers.Count == 0) {
        diskUsage = -1;
      } else if (sizeWatcherValues.Count == sizeWatchers.Count) {
        diskUsage = 0;
        foreach (long size in sizeWatcherValues.Values) {
          diskUsage += size;
        }
        log.Debug("Total disk usage for {0} is {1} bytes", UserName, diskUsage);
      } else {
        log.Debug("Waiting for {0} size-watchers", sizeWatchers.Count - sizeWatcherValues.Count);
        diskUsage = -1;
      }
    }

    /// <summary>
    /// Only the first registration starts tracking. Activation runs after the list lock is
    /// released, so file-system work is done without holding it.
    /// </summary>
    internal void RegisterListener(AuthenticatedUserRow listener) {
      bool activateWatchers = false;
      lock (authenticatedUsers) {
        authenticatedUsers.Add(listener);
        if (!sizeTrackingEnabled) {
          activateWatchers = true;
          sizeTrackingEnabled = true;
        }
      }
      if (activateWatchers) {
        ActivateSizeWatchers(listener);
      }
    }

    /// <summary>
    /// When the list becomes empty, the proxy unsubscribes from user changes, releases its watchers
    /// into the cache and asks the site to drop it from its user cache.
    /// </summary>
    internal void DeregisterListener(AuthenticatedUserRow listener) {
      bool releaseWatchers = false;
      lock (authenticatedUsers) {
        authenticatedUsers.Remove(listener);
        releaseWatchers = authenticatedUsers.Count == 0;
      }
      if (releaseWatchers) {
        user.Changed -= HandleUserChanged;
        ReleaseSizeWatchers();
        sizeTrackingEnabled = false;
        site.RemoveUser(listener.Site, this); //make sure our cache doesn't contain this user anymore
      }
    }

    public Node[] GetOwnedNodes(IContext context) {
      return user.GetOwnedNodes(context);
    }

    public virtual Node GetHomeDir(IContext context) {
      return user.GetHomeDir(context);
    }

    public virtual bool IsMemberOf(Site asite) {
      return user.IsMemberOf(asite);
    }

    public string GetPassword(string password) {
      return user.GetPassword(password);
    }

    /// <summary>
    /// Rejects a new password equal to the old one. Server-managed users change it through the
    /// wrapped user; OS users change it through PAM with the normalized user name, and a nonzero
    /// result becomes a PasswordChangeException.
    /// </summary>
    public virtual void SetPassword(AuthenticatedUserRow session, string oldPassword, string newPassword) {
      if (oldPassword == newPassword) {
        string msg = "New password cannot be identical to old password";
        log.Error(msg);
        throw new InvalidPasswordException(msg);
      }
      
      if (!IsOSUser) {
        SetPassword(newPassword);
      } else {
        int err = NativeUsers.PAMChangePassword(null, OSUserNames.Normalize(UserName), oldPassword, newPassword);
        if (err != 0) {
          throw new PasswordChangeException("Could not change password: " + WinUserProfile.GetErrorMessage(err));
        }
      }
    }

    public virtual void SetPassword(string password) {
      user.SetPassword(password);
    }

    public virtual bool IsMemberOf(Group group) {
      return user.IsMemberOf(group);
    }

    public bool IsEnabledOn(Site asite) {
      return user.IsEnabledOn(asite);
    }

    public string Encrypt(Site asite) {
      return user.Encrypt(asite);
    }

    /// <summary>
    /// Chooses the verifier from the algorithm: the three RSA variants, the three NIST ECDSA
    /// curves, Ed25519, and DSA for anything else. The verifier's result is not inspected, so a
    /// failed check has to surface as an exception, the same way GetCachedPasswordKey treats it.
    /// </summary>
    public virtual CachedPublicKey GetCachedPublicKey(AuthenticatedUserRow session, PublicKeyAlgorithm algorithm, byte[] authToSign, byte[] signature) {
      switch (algorithm) {
        case PublicKeyAlgorithm.RSA:
        case PublicKeyAlgorithm.RSA_SHA2_256:
        case PublicKeyAlgorithm.RSA_SHA2_512:
          SSHPublicKey.VerifyRSA(SSHPublicKeyRSA, authToSign, signature, algorithm);
          break;
        default:
          if (algorithm == PublicKeyAlgorithm.ECDSA_SHA2_NISTP256 ||
              algorithm == PublicKeyAlgorithm.ECDSA_SHA2_NISTP384 ||
              algorithm == PublicKeyAlgorithm.ECDSA_SHA2_NISTP521) {
            SSHPublicKey.VerifyECDSA(SSHPublicKeyECDSA, authToSign, signature);
          } else if (algorithm == PublicKeyAlgorithm.Ed25519) {
            SSHPublicKey.VerifyEd25519(SSHPublicKeyEd25519, authToSign, signature);
          } else {
            SSHPublicKey.VerifyDSA(SSHPublicKeyDSA, authToSign, signature);
          }
          break;
      };
      
      // don't cache for OS users
      return IsOSUser ? null : new CachedPublicKey(this, null);
    }

    /// <summary>
    /// Has three paths: a password that parses as an ECDSA-style signature, an OS account, and a
    /// server-managed password hash. Any exception is wrapped in ServerException; impersonation
    /// failures are logged as warnings and all others as errors.
    /// </summary>
    public virtual CachedPublicKey GetCachedPasswordKey(AuthenticatedUserRow session, string password) {
      try {
        log.Debug("Authenticating {0}Windows user {1}", IsOSUser ? "" : "non-", session.User.UserName);

        byte[] authToSign;
        byte[] signature;
        // The keys used here come from session.User rather than this proxy. ECDSA, the three RSA
        // variants and Ed25519 are tried in that order, and each failure is swallowed. DSA is
        // tried last without a catch, so if every check fails, the DSA exception is what gets
        // thrown.
        if (SSHPublicKey.ParseEcdsaSignature(password, out authToSign, out signature)) {
          bool verified = false;
          try {
            SSHPublicKey.VerifyECDSA(session.User.SSHPublicKeyECDSA, authToSign, signature);
            verified = true;
          } catch (Exception) {
          }
          if (!verified) {
            try {
              SSHPublicKey.VerifyRSA(session.User.SSHPublicKeyRSA, authToSign, signature, PublicKeyAlgorithm.RSA);
              verified = true;
            } catch (Exception) {
            }
          }
          if (!verified) {
            try {
              SSHPublicKey.VerifyRSA(session.User.SSHPublicKeyRSA, authToSign, signature, PublicKeyAlgorithm.RSA_SHA2_256);
              verified = true;
            } catch (Exception) {
            }
          }
          if (!verified) {
            try {
              SSHPublicKey.VerifyRSA(session.User.SSHPublicKeyRSA, authToSign, signature, PublicKeyAlgorithm.RSA_SHA2_512);
              verified = true;
            } catch (Exception) {
            }
          }
          if (!verified) {
            try {
              SSHPublicKey.VerifyEd25519(session.User.SSHPublicKeyEd25519, authToSign, signature);
              verified = true;
            } catch (Exception) {
            }
          }
          if (!verified) {
            SSHPublicKey.VerifyDSA(session.User.SSHPublicKeyDSA, authToSign, signature);
          }
          return new CachedPublicKey(this, null);
        }

        if (IsOSUser) {
          WindowsIdentity userToken;
          // Outside Windows, PAM checks the password, and an OS-permissions mode is rejected only
          // after the password has been accepted.
          if (!System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows)) {
            if (PamAuthenticator.CheckPassword(UserName, password)) {
              if (PermissionsMode == PermissionsType.WINDOWS) {
                throw new ConfigException("OS permissions are not supported on Linux");
              }
              return new CachedPublicKey(this, null);
            }
            throw new AuthenticationException("Invalid user-name or password");
          }
          userToken = NativeUsers.GetUserToken(UserName, password);
          // Windows impersonation with the token happens only when the returned factory is called,
          // not here.
          return new CachedPublicKey(this, () => new ImpersonationContext(NativeImpersonation.Impersonate(userToken)));
        } else {
          if (PasswordHash == null) {
            throw new AuthenticationException("Password not set");
          }
          // The hard expiry is checked before the password itself is verified.
          if (IsPasswordChangeForced(session)) {
            throw new PasswordExpiredException("Password has expired");
          }
          // UserID's string form is passed to the verifier along with the stored hash and the
          // password.
          if (!PasswordHasher.VerifyPassword(PasswordHash, UserID.ToString(), password)) {
            throw new AuthenticationException("Incorrect password");
          }
          return new CachedPublicKey(this, null);
        }
      } catch (ImpersonationException e) {
        log.Warn(e.Message);
        throw new ServerException(e, e.Message);
      } catch (Exception e) {
        log.Error(e.Message, e);
        throw new ServerException(e, e.Message);
      }
    }

    /// <summary>
    /// Returns true if the given user's password has expired.
    /// </summary>
    public bool IsPasswordChangeForced(AuthenticatedUserRow session) {
      // backup, http and admin ports don't block expired users
      if (session.Site.IsLocalSite) {
        return false;
      }

      // community edition doesn't expire any passwords
      if (site.Server.GetConfiguration().ConfigEdition <= ConfigEdition.COMMUNITY) {
        return false;
      }
      
      if (!AllowChangePassword(session)) {
        return false;
      }

      // The hard limit comes from the session's site configuration, while the soft limit comes
      // from the server configuration.
      int? expiryHardDays = session.Site.Configuration.GetEncryptionFolderSecurity().PasswordExpiryHardDays;
      if (expiryHardDays == null) {
        return false;
      }

      if (PasswordChangeTime == null) {
        log.Warn("No password change time is set for " + UserName);
        return false;
      }

      double delta = (DateTime.UtcNow - PasswordChangeTime.Value).TotalDays;
      int? expiry = session.Site.Configuration.GetEncryptionFolderSecurity().PasswordExpiryHardDays;
      // Unlike the soft check, this test includes the boundary. With 30 hard days, a password
      // changed exactly 30 days ago counts as expired.
      return delta >= expiry;
    }

    #region OS Impersonation
    /// <summary>
    /// Loads a profile only once, using the current Windows identity. If creating the profile
    /// throws, winprofile stays null and a later call tries again; if only Load throws, the profile
    /// is kept and no retry happens.
    /// </summary>
    public void Prepare() {
      if (winprofile == null) {
        AddProfileFromCurrentUser(WindowsIdentity.GetCurrent());
      }
    }

    /// <summary>
    /// Creates a profile that can be used when impersonating the user
    /// </summary>
    private void AddProfileFromCurrentUser(WindowsIdentity user) {
      using (ImpersonationManager.GetInstance().Elevate()) {
        try {
          winprofile = new WinUserProfile(user);
          winprofile.Load();
        } catch (Exception e) {
          log.Error("Could not load user-profile for {0} - Make sure the Windows user {0} has logged in on this machine at least once.", e, UserName);
        }
      }
    }
    #endregion //OS Impersonation

    /// <summary>
    /// Runs whenever the wrapped user changes. It first applies the current speed limits to both
    /// controllers, then starts tracking with the first registered session if there are sessions,
    /// no watchers and the quota is now on. If the quota has been turned off, it releases the
    /// watchers while still holding the session-list lock.
    /// </summary>
    private void HandleUserChanged(object sender, EventArgs e) {
      upController.ChangeMaxBytesPerSecond(QuotaSpeedUploadEnabled ? QuotaSpeedUpload : -1);
      downController.ChangeMaxBytesPerSecond(QuotaSpeedDownloadEnabled ? QuotaSpeedDownload : -1);

      bool activateWatchers = false;
      AuthenticatedUserRow listener = null;

      lock (authenticatedUsers) {
        if (authenticatedUsers.Count > 0 && sizeWatchers.Count == 0 && QuotaStorageEnabled) {
          activateWatchers = true;
          sizeTrackingEnabled = true;
          listener = authenticatedUsers[0];
        } else if (sizeWatchers.Count > 0 && !QuotaStorageEnabled) {
          ReleaseSizeWatchers();
          sizeTrackingEnabled = false;
        }
      }
      if (activateWatchers) {
        ActivateSizeWatchers(listener);
      }
    }

    /// <summary>
    /// Hashing and equality both use UserID, so two proxies for the same stored user are equal even
    /// when their names differ.
    /// </summary>
    public override int GetHashCode() {
      return UserID.GetHashCode();
    }

    public override bool Equals(Object o) {
      return o is UserProxy && ((UserProxy)o).UserID == UserID;
    }

    public override string ToString() {
      return UserName;
    }
  }
}
