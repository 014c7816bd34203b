/*
 * Writes one new row of site settings to the database through the command held in the adapter's
 * InsertCommand. Insert copies each of its 85 arguments into that command's parameter collection
 * by position, index 0 through 84, so the argument order, the parameter order and the command's
 * column list must stay in step. Null strings and byte arrays, and nullable values with no value,
 * become DBNull.Value. Four strings are required instead, and a null there raises
 * ArgumentNullException. Once every parameter is set, the method opens the connection if needed
 * and runs the command once with ExecuteNonQuery. It closes the connection again only if it
 * started closed, then returns the affected row count.
 */
namespace EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters {
    
    
    public partial class SiteTableAdapter : global::System.ComponentModel.Component {

        /// <summary>
        ///Insert command
        ///</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, true)]
        public virtual int Insert(System.Guid SiteID, string Name, short Enabled, int PortFTP, int PortFTPSImplicit, string WelcomeMessage, System.Nullable<int> MaxConnections, System.Nullable<int> MaxLoginAttempts, System.Nullable<int> TimeoutStalled, System.Nullable<int> TimeoutIdle, System.Nullable<int> TimeoutLogin, System.Nullable<int> TimeoutPassiveWait, short FTPSVerifyClient, System.Nullable<int> AnonymousMaxConnections, string DefaultCulture, short FTPEnabled, short FTPSEnabled, short SFTPEnabled, int PortSFTP, byte[] SSLCertificate, string SSLCertificatePassword, System.Nullable<System.Guid> AnonymousUserID, short FTPSImplicitEnabled, System.Nullable<short> AnonymousEnabled, System.DateTime CreatedTime, System.DateTime ModifiedTime, System.Nullable<System.Guid> DefaultHomeDirID, System.Nullable<int> PASVPortMin, System.Nullable<int> PASVPortMax, string PASVIP, short System, string ListingFormatID, string Encoding, byte[] SSHKeyPairRSA, byte[] SSHKeyPairDSA, System.Nullable<int> SSHCipher, System.Nullable<int> SSHCompression, System.Nullable<int> SSHMAC, System.Nullable<int> SSHKeyAlgorithm, System.Nullable<int> SSLCipherSuites, System.Nullable<int> SSHAuthTypes, System.Nullable<int> SSHKeyExchange, System.Nullable<System.Guid> IPFilterID, short SCPEnabled, short HomeDirIsRoot, int AutoBanTriggerCount, int AutoBanTriggerPeriod, int AutoBanDuration, short SSHTerminalEnabled, short HTTPEnabled, int PortHTTP, short HTTPSEnabled, int PortHTTPS, long TimeoutHTTP, short EnableAllMimeTypes, int MaxConnectionsHTTP, short HideProductVersion, short AnonymousHTTPEnabled, string DefaultDomain, short BackslashPathSep, System.Nullable<System.Guid> ChangeSetID, string HTMLListingTemplate, short ArchiveNavEnabled, string HTMLErrorTemplate, string ArchiveNavSuffix, short SSHForwardingEnabled, short JSSEnabled, short SharingEnabled, short RedirectPassiveIPSecureOnly, string ExternalHostname, short HTTPBasicAuth, string FilenameFilter, int MinimumSSLVersion, System.Nullable<int> MaxConnectionsPerUser, string Permissions, short ShowHiddenFiles, int FileEncryptionMode, System.Nullable<System.Guid> DefaultWebAppID, short AllowOverWriteOnRename, byte[] SSHKeyPairsECDSA, string Label, short TwoFactorAuthEnabled, string PASVWhiteList, byte[] SSHKeyPairEd25519, string HostNames) {
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[0])).Value = ((System.Guid)(SiteID));
            // Name is the first of four required strings; the others are ListingFormatID,
            // ArchiveNavSuffix and Label. A null raises ArgumentNullException naming the argument,
            // but an empty string passes this test and is sent as is. The checks run in parameter
            // order, so a null Name stops the call after Parameters[0] already holds this call's
            // SiteID, and nothing is executed.
            if ((Name == null)) {
                throw new global::System.ArgumentNullException("Name");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[1])).Value = ((string)(Name));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[2])).Value = ((short)(Enabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[3])).Value = ((int)(PortFTP));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[4])).Value = ((int)(PortFTPSImplicit));
            // Optional strings follow one rule, starting with WelcomeMessage here. Null becomes
            // DBNull.Value so the column is stored as SQL NULL, and any other value, including an
            // empty string, is stored as given.
            if ((WelcomeMessage == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[5])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[5])).Value = ((string)(WelcomeMessage));
            }
            // Nullable<int> arguments are unwrapped: when HasValue is true the plain int is
            // written, otherwise DBNull.Value. For example, MaxConnections = 50 puts 50 in
            // Parameters[6], and MaxConnections = null puts DBNull.Value there. A value of 0 is
            // not treated as missing and is stored as 0.
            if ((MaxConnections.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[6])).Value = ((int)(MaxConnections.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[6])).Value = global::System.DBNull.Value;
            }
            // The index, not the argument name, decides which command parameter gets the value.
            // Reordering arguments without renumbering these indexes would send values into the
            // wrong columns.
            if ((MaxLoginAttempts.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[7])).Value = ((int)(MaxLoginAttempts.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[7])).Value = global::System.DBNull.Value;
            }
            // The four timeout arguments fill indexes 8 to 11 in turn. Each is independent, so
            // giving one does not require the others, and the method attaches no unit or range to
            // any of them.
            if ((TimeoutStalled.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[8])).Value = ((int)(TimeoutStalled.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[8])).Value = global::System.DBNull.Value;
            }
            if ((TimeoutIdle.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[9])).Value = ((int)(TimeoutIdle.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[9])).Value = global::System.DBNull.Value;
            }
            if ((TimeoutLogin.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[10])).Value = ((int)(TimeoutLogin.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[10])).Value = global::System.DBNull.Value;
            }
            if ((TimeoutPassiveWait.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[11])).Value = ((int)(TimeoutPassiveWait.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[11])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[12])).Value = ((short)(FTPSVerifyClient));
            // AnonymousMaxConnections is written on its own at index 13, and nothing here relates
            // it to MaxConnections at index 6.
            if ((AnonymousMaxConnections.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[13])).Value = ((int)(AnonymousMaxConnections.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[13])).Value = global::System.DBNull.Value;
            }
            // DefaultCulture is optional, and a null is stored as DBNull.Value rather than any
            // fallback name, because this method supplies no defaults of its own.
            if ((DefaultCulture == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[14])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[14])).Value = ((string)(DefaultCulture));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[15])).Value = ((short)(FTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[16])).Value = ((short)(FTPSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[17])).Value = ((short)(SFTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[18])).Value = ((int)(PortSFTP));
            // A byte array such as SSLCertificate is assigned to the parameter's Value as it is. A
            // null array becomes DBNull.Value, while an empty array is not null and is sent as a
            // zero-length value.
            if ((SSLCertificate == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[19])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[19])).Value = ((byte[])(SSLCertificate));
            }
            // SSLCertificatePassword is handled like any other optional string, and it is written
            // independently of the certificate at index 19, so either may be NULL while the other
            // is set.
            if ((SSLCertificatePassword == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[20])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[20])).Value = ((string)(SSLCertificatePassword));
            }
            // Optional Guid arguments such as AnonymousUserID are written as the Guid when
            // HasValue is true and as DBNull.Value otherwise.
            if ((AnonymousUserID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[21])).Value = ((System.Guid)(AnonymousUserID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[21])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[22])).Value = ((short)(FTPSImplicitEnabled));
            // AnonymousEnabled is the only nullable short argument. Every other short argument
            // always carries a number, but this one can be stored as NULL when no value is given.
            if ((AnonymousEnabled.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[23])).Value = ((short)(AnonymousEnabled.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[23])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[24])).Value = ((System.DateTime)(CreatedTime));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[25])).Value = ((System.DateTime)(ModifiedTime));
            // The two DateTime arguments written just before this are plain values and always
            // stored; the method does not fill in the current time, so the caller supplies both.
            // DefaultHomeDirID follows the optional Guid rule.
            if ((DefaultHomeDirID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[26])).Value = ((System.Guid)(DefaultHomeDirID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[26])).Value = global::System.DBNull.Value;
            }
            // PASVPortMin and PASVPortMax are written separately to indexes 27 and 28. Either can
            // be NULL while the other has a value, and whatever pair is passed, such as 50000 and
            // 50100, is stored exactly as given.
            if ((PASVPortMin.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[27])).Value = ((int)(PASVPortMin.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[27])).Value = global::System.DBNull.Value;
            }
            if ((PASVPortMax.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[28])).Value = ((int)(PASVPortMax.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[28])).Value = global::System.DBNull.Value;
            }
            // PASVIP is optional text, stored exactly as passed with no parsing of its contents
            // here.
            if ((PASVIP == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[29])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[29])).Value = ((string)(PASVIP));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[30])).Value = ((short)(System));
            // ListingFormatID is required like Name, and a null here throws after parameters 0 to
            // 30 already hold this call's values. Those values stay on the adapter's command
            // object until a later call overwrites them, but no statement runs in this call.
            if ((ListingFormatID == null)) {
                throw new global::System.ArgumentNullException("ListingFormatID");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[31])).Value = ((string)(ListingFormatID));
            }
            // Encoding is a string argument, not a System.Text.Encoding object, so whatever text
            // the caller passes is stored, and null becomes DBNull.Value.
            if ((Encoding == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[32])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[32])).Value = ((string)(Encoding));
            }
            // The key pair blobs at indexes 33 and 34 are each optional. The method stores
            // whichever arrays it receives and leaves the rest NULL, so a row can hold any mix of
            // them, including none.
            if ((SSHKeyPairRSA == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[33])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[33])).Value = ((byte[])(SSHKeyPairRSA));
            }
            if ((SSHKeyPairDSA == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[34])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[34])).Value = ((byte[])(SSHKeyPairDSA));
            }
            // The integer options at indexes 35 to 41 are copied as plain numbers. This method
            // does not interpret their meaning or allowed values, and a missing one is stored as
            // NULL.
            if ((SSHCipher.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[35])).Value = ((int)(SSHCipher.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[35])).Value = global::System.DBNull.Value;
            }
            if ((SSHCompression.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[36])).Value = ((int)(SSHCompression.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[36])).Value = global::System.DBNull.Value;
            }
            if ((SSHMAC.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[37])).Value = ((int)(SSHMAC.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[37])).Value = global::System.DBNull.Value;
            }
            if ((SSHKeyAlgorithm.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[38])).Value = ((int)(SSHKeyAlgorithm.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[38])).Value = global::System.DBNull.Value;
            }
            if ((SSLCipherSuites.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[39])).Value = ((int)(SSLCipherSuites.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[39])).Value = global::System.DBNull.Value;
            }
            if ((SSHAuthTypes.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[40])).Value = ((int)(SSHAuthTypes.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[40])).Value = global::System.DBNull.Value;
            }
            if ((SSHKeyExchange.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[41])).Value = ((int)(SSHKeyExchange.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[41])).Value = global::System.DBNull.Value;
            }
            // IPFilterID is an optional Guid at index 42. After it, indexes 43 to 57 take
            // non-nullable shorts and ints plus one long, TimeoutHTTP at index 53. Their C# types
            // cannot hold null, so those columns never receive DBNull from this method.
            if ((IPFilterID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[42])).Value = ((System.Guid)(IPFilterID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[42])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[43])).Value = ((short)(SCPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[44])).Value = ((short)(HomeDirIsRoot));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[45])).Value = ((int)(AutoBanTriggerCount));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[46])).Value = ((int)(AutoBanTriggerPeriod));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[47])).Value = ((int)(AutoBanDuration));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[48])).Value = ((short)(SSHTerminalEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[49])).Value = ((short)(HTTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[50])).Value = ((int)(PortHTTP));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[51])).Value = ((short)(HTTPSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[52])).Value = ((int)(PortHTTPS));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[53])).Value = ((long)(TimeoutHTTP));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[54])).Value = ((short)(EnableAllMimeTypes));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[55])).Value = ((int)(MaxConnectionsHTTP));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[56])).Value = ((short)(HideProductVersion));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[57])).Value = ((short)(AnonymousHTTPEnabled));
            // DefaultDomain is optional text, and like every string here it gets no length check
            // from this method.
            if ((DefaultDomain == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[58])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[58])).Value = ((string)(DefaultDomain));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[59])).Value = ((short)(BackslashPathSep));
            // ChangeSetID is an optional Guid at index 60, so a row can be inserted with no change
            // set given.
            if ((ChangeSetID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[60])).Value = ((System.Guid)(ChangeSetID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[60])).Value = global::System.DBNull.Value;
            }
            // HTMLListingTemplate is stored as raw text when present; nothing here parses or
            // validates its contents.
            if ((HTMLListingTemplate == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[61])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[61])).Value = ((string)(HTMLListingTemplate));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[62])).Value = ((short)(ArchiveNavEnabled));
            // HTMLErrorTemplate sits at index 63, after ArchiveNavEnabled at 62, and follows the
            // same optional text rule as the listing template.
            if ((HTMLErrorTemplate == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[63])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[63])).Value = ((string)(HTMLErrorTemplate));
            }
            // ArchiveNavSuffix is the third required string. A null throws with parameters 0 to 63
            // already set from this call and before any database work begins.
            if ((ArchiveNavSuffix == null)) {
                throw new global::System.ArgumentNullException("ArchiveNavSuffix");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[64])).Value = ((string)(ArchiveNavSuffix));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[65])).Value = ((short)(SSHForwardingEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[66])).Value = ((short)(JSSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[67])).Value = ((short)(SharingEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[68])).Value = ((short)(RedirectPassiveIPSecureOnly));
            // ExternalHostname is optional and stored unchanged. It is written separately from the
            // HostNames argument at index 84, and the method does not relate the two.
            if ((ExternalHostname == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[69])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[69])).Value = ((string)(ExternalHostname));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[70])).Value = ((short)(HTTPBasicAuth));
            // FilenameFilter is optional. Only null maps to DBNull.Value, so NULL and an empty
            // string end up as different values in the column.
            if ((FilenameFilter == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[71])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[71])).Value = ((string)(FilenameFilter));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[72])).Value = ((int)(MinimumSSLVersion));
            // MaxConnectionsPerUser is a nullable int. MinimumSSLVersion, just before it at index
            // 72, is a plain int and is always stored.
            if ((MaxConnectionsPerUser.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[73])).Value = ((int)(MaxConnectionsPerUser.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[73])).Value = global::System.DBNull.Value;
            }
            // Permissions is optional text stored as a single value; the method does not split or
            // parse it.
            if ((Permissions == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[74])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[74])).Value = ((string)(Permissions));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[75])).Value = ((short)(ShowHiddenFiles));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[76])).Value = ((int)(FileEncryptionMode));
            // DefaultWebAppID at index 77 follows the optional Guid rule. ShowHiddenFiles and
            // FileEncryptionMode, written before it, are plain values and always stored.
            if ((DefaultWebAppID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[77])).Value = ((System.Guid)(DefaultWebAppID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[77])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[78])).Value = ((short)(AllowOverWriteOnRename));
            // SSHKeyPairsECDSA is handled like the other key blobs: the array as given, or NULL
            // when it is null.
            if ((SSHKeyPairsECDSA == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[79])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[79])).Value = ((byte[])(SSHKeyPairsECDSA));
            }
            // Label is the last required string. When it is null, the exception comes after 80 of
            // the 85 parameters are set and before the connection is checked, so no open or close
            // happens.
            if ((Label == null)) {
                throw new global::System.ArgumentNullException("Label");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[80])).Value = ((string)(Label));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[81])).Value = ((short)(TwoFactorAuthEnabled));
            // PASVWhiteList is optional text, written separately from PASVIP at index 29; both are
            // stored as given.
            if ((PASVWhiteList == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[82])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[82])).Value = ((string)(PASVWhiteList));
            }
            // SSHKeyPairEd25519 follows the same optional byte array rule as the other key pairs.
            if ((SSHKeyPairEd25519 == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[83])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[83])).Value = ((byte[])(SSHKeyPairEd25519));
            }
            // HostNames fills the final index, 84. The command must define all 85 parameters in
            // this order, because a shorter collection would fail at one of these index lookups
            // before anything runs.
            if ((HostNames == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[84])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[84])).Value = ((string)(HostNames));
            }
            // The state is recorded before any change so the finally block can tell whether this
            // method or the caller opened the connection.
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
            // ConnectionState is a flags enumeration, so the test masks the Open bit instead of
            // comparing for equality. A state such as Open combined with Executing still counts as
            // open, and the connection is reused without calling Open.
            if (((this.Adapter.InsertCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                // Open is called outside the try block. If opening fails, the exception propagates
                // straight out and the finally block below is never reached.
                this.Adapter.InsertCommand.Connection.Open();
            }
            int returnValue;
            try {
                // ExecuteNonQuery runs the insert once with the parameter values set above and
                // returns the count of affected rows reported by the provider. Any database error
                // is thrown from here, after which the finally block still runs.
                returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally {
                // Only a connection that was Closed on entry is closed again, and this happens
                // even when ExecuteNonQuery throws. For example, a caller that opened the
                // connection for several inserts finds it still open afterwards, while a caller
                // that left it closed gets it back closed.
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.InsertCommand.Connection.Close();
                }
            }
            // The row count from ExecuteNonQuery is returned unchanged. The method does not check
            // it, so judging whether the expected number of rows was inserted is left to the
            // caller.
            return returnValue;
        }
    }
}
