/*
 * Writes one edited Site row back to the database through the adapter's update command, sending
 * both the new column values and the values the row held before editing. The single Update method
 * copies each new value into the command's parameters by fixed position, turning null references
 * and empty Nullable values into DBNull. It then copies the Original_ values, pairing each
 * nullable one with a 1/0 null flag. It opens the command's connection only when it is not already
 * open, runs the command once, closes the connection afterwards only if it started out closed, and
 * returns the affected-row count.
 */
namespace EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters {
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    [global::System.ComponentModel.DesignerAttribute("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner" +
        ", Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
    public partial class SiteTableAdapter : global::System.ComponentModel.Component {
        /// <summary>
        /// Fills every parameter of Adapter.UpdateCommand from the arguments and executes it,
        /// returning the affected-row count from ExecuteNonQuery. The first 85 arguments (SiteID
        /// through HostNames) are new values at parameter indexes 0 to 84, and the Original_
        /// arguments fill indexes 85 to 200, so the command must declare exactly 201 parameters in
        /// this order. Eight string arguments reject null with ArgumentNullException: Name,
        /// ListingFormatID, ArchiveNavSuffix, Label and their Original_ forms. The five byte-array
        /// arguments have no Original_ counterparts, so their values are sent only as new data. The
        /// DataObjectMethod attribute marks this as the default Update method for data-binding
        /// designers.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(System.Guid SiteID, string Name, short Enabled, int PortFTP, int PortFTPSImplicit, string WelcomeMessage, System.Nullable<int> MaxConnections, System.Nullable<int> MaxLoginAttempts, System.Nullable<int> TimeoutStalled, System.Nullable<int> TimeoutIdle, System.Nullable<int> TimeoutLogin, System.Nullable<int> TimeoutPassiveWait, short FTPSVerifyClient, System.Nullable<int> AnonymousMaxConnections, string DefaultCulture, short FTPEnabled, short FTPSEnabled, short SFTPEnabled, int PortSFTP, byte[] SSLCertificate, string SSLCertificatePassword, System.Nullable<System.Guid> AnonymousUserID, short FTPSImplicitEnabled, System.Nullable<short> AnonymousEnabled, System.DateTime CreatedTime, System.DateTime ModifiedTime, System.Nullable<System.Guid> DefaultHomeDirID, System.Nullable<int> PASVPortMin, System.Nullable<int> PASVPortMax, string PASVIP, short System, string ListingFormatID, string Encoding, byte[] SSHKeyPairRSA, byte[] SSHKeyPairDSA, System.Nullable<int> SSHCipher, System.Nullable<int> SSHCompression, System.Nullable<int> SSHMAC, System.Nullable<int> SSHKeyAlgorithm, System.Nullable<int> SSLCipherSuites, System.Nullable<int> SSHAuthTypes, System.Nullable<int> SSHKeyExchange, System.Nullable<System.Guid> IPFilterID, short SCPEnabled, short HomeDirIsRoot, int AutoBanTriggerCount, int AutoBanTriggerPeriod, int AutoBanDuration, short SSHTerminalEnabled, short HTTPEnabled, int PortHTTP, short HTTPSEnabled, int PortHTTPS, long TimeoutHTTP, short EnableAllMimeTypes, int MaxConnectionsHTTP, short HideProductVersion, short AnonymousHTTPEnabled, string DefaultDomain, short BackslashPathSep, System.Nullable<System.Guid> ChangeSetID, string HTMLListingTemplate, short ArchiveNavEnabled, string HTMLErrorTemplate, string ArchiveNavSuffix, short SSHForwardingEnabled, short JSSEnabled, short SharingEnabled, short RedirectPassiveIPSecureOnly, string ExternalHostname, short HTTPBasicAuth, string FilenameFilter, int MinimumSSLVersion, System.Nullable<int> MaxConnectionsPerUser, string Permissions, short ShowHiddenFiles, int FileEncryptionMode, System.Nullable<System.Guid> DefaultWebAppID, short AllowOverWriteOnRename, byte[] SSHKeyPairsECDSA, string Label, short TwoFactorAuthEnabled, string PASVWhiteList, byte[] SSHKeyPairEd25519, string HostNames, global::System.Guid Original_SiteID, string Original_Name, short Original_Enabled, int Original_PortFTP, int Original_PortFTPSImplicit, string Original_WelcomeMessage, System.Nullable<int> Original_MaxConnections, System.Nullable<int> Original_MaxLoginAttempts, System.Nullable<int> Original_TimeoutStalled, System.Nullable<int> Original_TimeoutIdle, System.Nullable<int> Original_TimeoutLogin, System.Nullable<int> Original_TimeoutPassiveWait, short Original_FTPSVerifyClient, System.Nullable<int> Original_AnonymousMaxConnections, string Original_DefaultCulture, short Original_FTPEnabled, short Original_FTPSEnabled, short Original_SFTPEnabled, int Original_PortSFTP, string Original_SSLCertificatePassword, System.Nullable<global::System.Guid> Original_AnonymousUserID, short Original_FTPSImplicitEnabled, System.Nullable<short> Original_AnonymousEnabled, System.DateTime Original_CreatedTime, System.DateTime Original_ModifiedTime, System.Nullable<global::System.Guid> Original_DefaultHomeDirID, System.Nullable<int> Original_PASVPortMin, System.Nullable<int> Original_PASVPortMax, string Original_PASVIP, short Original_System, string Original_ListingFormatID, string Original_Encoding, System.Nullable<int> Original_SSHCipher, System.Nullable<int> Original_SSHCompression, System.Nullable<int> Original_SSHMAC, System.Nullable<int> Original_SSHKeyAlgorithm, System.Nullable<int> Original_SSLCipherSuites, System.Nullable<int> Original_SSHAuthTypes, System.Nullable<int> Original_SSHKeyExchange, System.Nullable<global::System.Guid> Original_IPFilterID, short Original_SCPEnabled, short Original_HomeDirIsRoot, int Original_AutoBanTriggerCount, int Original_AutoBanTriggerPeriod, int Original_AutoBanDuration, short Original_SSHTerminalEnabled, short Original_HTTPEnabled, int Original_PortHTTP, short Original_HTTPSEnabled, int Original_PortHTTPS, long Original_TimeoutHTTP, short Original_EnableAllMimeTypes, int Original_MaxConnectionsHTTP, short Original_HideProductVersion, short Original_AnonymousHTTPEnabled, string Original_DefaultDomain, short Original_BackslashPathSep, System.Nullable<global::System.Guid> Original_ChangeSetID, string Original_HTMLListingTemplate, short Original_ArchiveNavEnabled, string Original_HTMLErrorTemplate, string Original_ArchiveNavSuffix, short Original_SSHForwardingEnabled, short Original_JSSEnabled, short Original_SharingEnabled, short Original_RedirectPassiveIPSecureOnly, string Original_ExternalHostname, short Original_HTTPBasicAuth, string Original_FilenameFilter, int Original_MinimumSSLVersion, System.Nullable<int> Original_MaxConnectionsPerUser, string Original_Permissions, short Original_ShowHiddenFiles, int Original_FileEncryptionMode, System.Nullable<global::System.Guid> Original_DefaultWebAppID, short Original_AllowOverWriteOnRename, string Original_Label, short Original_TwoFactorAuthEnabled, string Original_PASVWhiteList, string Original_HostNames) {
                // Parameters are addressed only by position, never by name, so index n here must
                // be the nth parameter declared on UpdateCommand. Adding, removing or reordering a
                // column means shifting every later index in both the new-value half and the
                // original-value half. A wrong index is not caught here; it only shows up when the
                // database rejects the value or stores it in the wrong column.
                this.Adapter.UpdateCommand.Parameters[0].Value = ((global::System.Guid)(SiteID));
                // Name is required. A null argument throws here, but index 0 already holds the new
                // SiteID. The command is shared across calls, so it keeps that partly overwritten
                // parameter set until the next call refills every index.
                if ((Name == null)) {
                    throw new global::System.ArgumentNullException("Name");
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[1].Value = ((string)(Name));
                }
                // On/off settings such as Enabled are short, not bool, and are stored exactly as
                // given. Nothing limits them to 0 or 1, so any short value reaches the database.
                this.Adapter.UpdateCommand.Parameters[2].Value = ((short)(Enabled));
                // Ports are plain ints with no range check. A value such as 70000 would be sent
                // unchanged, and these columns can never be NULL because the arguments are not
                // nullable.
                this.Adapter.UpdateCommand.Parameters[3].Value = ((int)(PortFTP));
                this.Adapter.UpdateCommand.Parameters[4].Value = ((int)(PortFTPSImplicit));
                // Optional strings map null to DBNull.Value, which the provider sends as a
                // database NULL. Assigning null itself would leave the parameter without a value
                // rather than giving it NULL.
                if ((WelcomeMessage == null)) {
                    this.Adapter.UpdateCommand.Parameters[5].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[5].Value = ((string)(WelcomeMessage));
                }
                // Nullable numbers follow the same rule as optional strings, only chosen by
                // HasValue. For example, MaxConnections = 200 puts 200 at index 6, and
                // MaxConnections = null puts DBNull there. Zero counts as a real value and is sent
                // as 0, not as NULL.
                if ((MaxConnections.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[6].Value = ((int)(MaxConnections.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[6].Value = global::System.DBNull.Value;
                }
                if ((MaxLoginAttempts.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[7].Value = ((int)(MaxLoginAttempts.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[7].Value = global::System.DBNull.Value;
                }
                // The four timeout settings at indexes 8 to 11 take the same path. Their numbers
                // pass through unchanged: no unit conversion or bounds check happens here.
                if ((TimeoutStalled.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[8].Value = ((int)(TimeoutStalled.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[8].Value = global::System.DBNull.Value;
                }
                if ((TimeoutIdle.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[9].Value = ((int)(TimeoutIdle.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[9].Value = global::System.DBNull.Value;
                }
                if ((TimeoutLogin.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[10].Value = ((int)(TimeoutLogin.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[10].Value = global::System.DBNull.Value;
                }
                if ((TimeoutPassiveWait.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[11].Value = ((int)(TimeoutPassiveWait.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[11].Value = global::System.DBNull.Value;
                }
                // FTPSVerifyClient sits among the nullable values but is a plain short, so it is
                // always written and can never become NULL.
                this.Adapter.UpdateCommand.Parameters[12].Value = ((short)(FTPSVerifyClient));
                if ((AnonymousMaxConnections.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[13].Value = ((int)(AnonymousMaxConnections.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[13].Value = global::System.DBNull.Value;
                }
                // DefaultCulture at index 14 is optional. Null becomes DBNull, and any other
                // string, whether or not it names a real culture, is sent as is.
                if ((DefaultCulture == null)) {
                    this.Adapter.UpdateCommand.Parameters[14].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[14].Value = ((string)(DefaultCulture));
                }
                // Indexes 15 to 18 are written without branching because none of these four
                // arguments can be null.
                this.Adapter.UpdateCommand.Parameters[15].Value = ((short)(FTPEnabled));
                this.Adapter.UpdateCommand.Parameters[16].Value = ((short)(FTPSEnabled));
                this.Adapter.UpdateCommand.Parameters[17].Value = ((short)(SFTPEnabled));
                this.Adapter.UpdateCommand.Parameters[18].Value = ((int)(PortSFTP));
                // Byte arrays are checked only for null. A null array becomes DBNull, while an
                // empty array is not null, so it takes the else branch and is assigned as a
                // zero-length value.
                if ((SSLCertificate == null)) {
                    this.Adapter.UpdateCommand.Parameters[19].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[19].Value = ((byte[])(SSLCertificate));
                }
                // SSLCertificatePassword at index 20 is assigned exactly as received. Nothing in
                // this method transforms it, and null becomes DBNull.
                if ((SSLCertificatePassword == null)) {
                    this.Adapter.UpdateCommand.Parameters[20].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[20].Value = ((string)(SSLCertificatePassword));
                }
                // Nullable Guid references use HasValue like the nullable numbers: the Guid is
                // sent when present, and DBNull when absent.
                if ((AnonymousUserID.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[21].Value = ((System.Guid)(AnonymousUserID.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[21].Value = global::System.DBNull.Value;
                }
                this.Adapter.UpdateCommand.Parameters[22].Value = ((short)(FTPSImplicitEnabled));
                // AnonymousEnabled is the only new flag declared as Nullable<short>. A null here
                // becomes DBNull, which is a different stored value from 0.
                if ((AnonymousEnabled.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[23].Value = ((short)(AnonymousEnabled.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[23].Value = global::System.DBNull.Value;
                }
                // Both timestamps are always sent as the caller supplied them. This method does
                // not stamp ModifiedTime itself, so a caller that wants a fresh modification time
                // must pass one.
                this.Adapter.UpdateCommand.Parameters[24].Value = ((System.DateTime)(CreatedTime));
                this.Adapter.UpdateCommand.Parameters[25].Value = ((System.DateTime)(ModifiedTime));
                // DefaultHomeDirID at index 26 is an optional reference. Null clears it to DBNull.
                if ((DefaultHomeDirID.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[26].Value = ((System.Guid)(DefaultHomeDirID.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[26].Value = global::System.DBNull.Value;
                }
                // PASVPortMin and PASVPortMax at 27 and 28 are independent nullable values.
                // Nothing checks that the minimum is below the maximum: min 6000 with max 5000 is
                // sent as given, and either one can be NULL while the other is not.
                if ((PASVPortMin.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[27].Value = ((int)(PASVPortMin.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[27].Value = global::System.DBNull.Value;
                }
                if ((PASVPortMax.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[28].Value = ((int)(PASVPortMax.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[28].Value = global::System.DBNull.Value;
                }
                // PASVIP at index 29 is an optional string and is not parsed or validated as an
                // address here.
                if ((PASVIP == null)) {
                    this.Adapter.UpdateCommand.Parameters[29].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[29].Value = ((string)(PASVIP));
                }
                // The parameter named System shadows the System namespace inside this method body.
                // That is why expressions such as global::System.DBNull.Value carry the global::
                // prefix; without it, System.DBNull would resolve against the short parameter and
                // fail to compile.
                this.Adapter.UpdateCommand.Parameters[30].Value = ((short)(System));
                // ListingFormatID is the second required string. A null throws after indexes 0 to
                // 30 have already been overwritten.
                if ((ListingFormatID == null)) {
                    throw new global::System.ArgumentNullException("ListingFormatID");
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[31].Value = ((string)(ListingFormatID));
                }
                // Encoding at index 32 is optional. Null clears it, and any other string is sent
                // without checking that it names a known encoding.
                if ((Encoding == null)) {
                    this.Adapter.UpdateCommand.Parameters[32].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[32].Value = ((string)(Encoding));
                }
                // The RSA and DSA key pairs at 33 and 34 are new-value-only columns. No Original_
                // argument exists for them, so the original half of the command carries nothing
                // for these bytes.
                if ((SSHKeyPairRSA == null)) {
                    this.Adapter.UpdateCommand.Parameters[33].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[33].Value = ((byte[])(SSHKeyPairRSA));
                }
                if ((SSHKeyPairDSA == null)) {
                    this.Adapter.UpdateCommand.Parameters[34].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[34].Value = ((byte[])(SSHKeyPairDSA));
                }
                // Seven nullable SSH and SSL settings occupy indexes 35 to 41 and all follow the
                // HasValue pattern. Their ints are passed through without checking that they are
                // recognised values.
                if ((SSHCipher.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[35].Value = ((int)(SSHCipher.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[35].Value = global::System.DBNull.Value;
                }
                if ((SSHCompression.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[36].Value = ((int)(SSHCompression.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[36].Value = global::System.DBNull.Value;
                }
                if ((SSHMAC.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[37].Value = ((int)(SSHMAC.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[37].Value = global::System.DBNull.Value;
                }
                if ((SSHKeyAlgorithm.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[38].Value = ((int)(SSHKeyAlgorithm.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[38].Value = global::System.DBNull.Value;
                }
                if ((SSLCipherSuites.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[39].Value = ((int)(SSLCipherSuites.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[39].Value = global::System.DBNull.Value;
                }
                if ((SSHAuthTypes.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[40].Value = ((int)(SSHAuthTypes.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[40].Value = global::System.DBNull.Value;
                }
                if ((SSHKeyExchange.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[41].Value = ((int)(SSHKeyExchange.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[41].Value = global::System.DBNull.Value;
                }
                // IPFilterID at index 42 is the last nullable value before a long run of
                // non-nullable settings.
                if ((IPFilterID.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[42].Value = ((System.Guid)(IPFilterID.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[42].Value = global::System.DBNull.Value;
                }
                // Indexes 43 to 57 hold fifteen non-nullable values, written one after another
                // with no branching. Each is always present and none can be cleared to NULL
                // through this method.
                this.Adapter.UpdateCommand.Parameters[43].Value = ((short)(SCPEnabled));
                this.Adapter.UpdateCommand.Parameters[44].Value = ((short)(HomeDirIsRoot));
                // The three AutoBan settings are plain ints. A value of 0 is sent as 0, since
                // there is no NULL option for them.
                this.Adapter.UpdateCommand.Parameters[45].Value = ((int)(AutoBanTriggerCount));
                this.Adapter.UpdateCommand.Parameters[46].Value = ((int)(AutoBanTriggerPeriod));
                this.Adapter.UpdateCommand.Parameters[47].Value = ((int)(AutoBanDuration));
                this.Adapter.UpdateCommand.Parameters[48].Value = ((short)(SSHTerminalEnabled));
                this.Adapter.UpdateCommand.Parameters[49].Value = ((short)(HTTPEnabled));
                this.Adapter.UpdateCommand.Parameters[50].Value = ((int)(PortHTTP));
                this.Adapter.UpdateCommand.Parameters[51].Value = ((short)(HTTPSEnabled));
                this.Adapter.UpdateCommand.Parameters[52].Value = ((int)(PortHTTPS));
                // TimeoutHTTP is the only 64-bit value and is boxed as a long. Changing its type
                // means changing Original_TimeoutHTTP at index 160 to match.
                this.Adapter.UpdateCommand.Parameters[53].Value = ((long)(TimeoutHTTP));
                this.Adapter.UpdateCommand.Parameters[54].Value = ((short)(EnableAllMimeTypes));
                this.Adapter.UpdateCommand.Parameters[55].Value = ((int)(MaxConnectionsHTTP));
                this.Adapter.UpdateCommand.Parameters[56].Value = ((short)(HideProductVersion));
                this.Adapter.UpdateCommand.Parameters[57].Value = ((short)(AnonymousHTTPEnabled));
                // DefaultDomain at index 58 is optional. Null becomes DBNull.
                if ((DefaultDomain == null)) {
                    this.Adapter.UpdateCommand.Parameters[58].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[58].Value = ((string)(DefaultDomain));
                }
                // BackslashPathSep at index 59 is a non-nullable flag and is always written.
                this.Adapter.UpdateCommand.Parameters[59].Value = ((short)(BackslashPathSep));
                // ChangeSetID at index 60 is a nullable Guid. Null clears the reference to DBNull.
                if ((ChangeSetID.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[60].Value = ((System.Guid)(ChangeSetID.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[60].Value = global::System.DBNull.Value;
                }
                // HTMLListingTemplate at 61 and HTMLErrorTemplate at 63 are optional strings with
                // no length check here. A template of any size is assigned as is.
                if ((HTMLListingTemplate == null)) {
                    this.Adapter.UpdateCommand.Parameters[61].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[61].Value = ((string)(HTMLListingTemplate));
                }
                // ArchiveNavEnabled at index 62 is a plain short flag.
                this.Adapter.UpdateCommand.Parameters[62].Value = ((short)(ArchiveNavEnabled));
                if ((HTMLErrorTemplate == null)) {
                    this.Adapter.UpdateCommand.Parameters[63].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[63].Value = ((string)(HTMLErrorTemplate));
                }
                // ArchiveNavSuffix is required even when ArchiveNavEnabled is 0, because this null
                // check does not look at the flag. A null throws after indexes 0 to 63 are filled.
                if ((ArchiveNavSuffix == null)) {
                    throw new global::System.ArgumentNullException("ArchiveNavSuffix");
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[64].Value = ((string)(ArchiveNavSuffix));
                }
                // Indexes 65 to 68 are four non-nullable flags written unconditionally.
                this.Adapter.UpdateCommand.Parameters[65].Value = ((short)(SSHForwardingEnabled));
                this.Adapter.UpdateCommand.Parameters[66].Value = ((short)(JSSEnabled));
                this.Adapter.UpdateCommand.Parameters[67].Value = ((short)(SharingEnabled));
                this.Adapter.UpdateCommand.Parameters[68].Value = ((short)(RedirectPassiveIPSecureOnly));
                // ExternalHostname at index 69 is optional. Null becomes DBNull.
                if ((ExternalHostname == null)) {
                    this.Adapter.UpdateCommand.Parameters[69].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[69].Value = ((string)(ExternalHostname));
                }
                this.Adapter.UpdateCommand.Parameters[70].Value = ((short)(HTTPBasicAuth));
                // FilenameFilter at index 71 is optional, and its text is passed through without
                // being parsed here.
                if ((FilenameFilter == null)) {
                    this.Adapter.UpdateCommand.Parameters[71].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[71].Value = ((string)(FilenameFilter));
                }
                // MinimumSSLVersion is a non-nullable int. The number is sent as given, with no
                // check that it is a supported version.
                this.Adapter.UpdateCommand.Parameters[72].Value = ((int)(MinimumSSLVersion));
                // MaxConnectionsPerUser at index 73 can be NULL, unlike MaxConnectionsHTTP at
                // index 55, which is always a number.
                if ((MaxConnectionsPerUser.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[73].Value = ((int)(MaxConnectionsPerUser.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[73].Value = global::System.DBNull.Value;
                }
                // Permissions at index 74 is an optional string. Null becomes DBNull.
                if ((Permissions == null)) {
                    this.Adapter.UpdateCommand.Parameters[74].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[74].Value = ((string)(Permissions));
                }
                this.Adapter.UpdateCommand.Parameters[75].Value = ((short)(ShowHiddenFiles));
                // FileEncryptionMode at index 76 is a plain int with no range check.
                this.Adapter.UpdateCommand.Parameters[76].Value = ((int)(FileEncryptionMode));
                // DefaultWebAppID at index 77 is a nullable Guid reference.
                if ((DefaultWebAppID.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[77].Value = ((System.Guid)(DefaultWebAppID.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[77].Value = global::System.DBNull.Value;
                }
                this.Adapter.UpdateCommand.Parameters[78].Value = ((short)(AllowOverWriteOnRename));
                // The ECDSA key data at index 79 sits between AllowOverWriteOnRename and Label, so
                // byte-array columns are interleaved with the others rather than grouped at the
                // end.
                if ((SSHKeyPairsECDSA == null)) {
                    this.Adapter.UpdateCommand.Parameters[79].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[79].Value = ((byte[])(SSHKeyPairsECDSA));
                }
                // Label is the last required new value. A null throws after indexes 0 to 79 are
                // filled.
                if ((Label == null)) {
                    throw new global::System.ArgumentNullException("Label");
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[80].Value = ((string)(Label));
                }
                // TwoFactorAuthEnabled at index 81 is a non-nullable short flag.
                this.Adapter.UpdateCommand.Parameters[81].Value = ((short)(TwoFactorAuthEnabled));
                // PASVWhiteList at index 82 is an optional string. Null becomes DBNull.
                if ((PASVWhiteList == null)) {
                    this.Adapter.UpdateCommand.Parameters[82].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[82].Value = ((string)(PASVWhiteList));
                }
                // The Ed25519 key data at index 83 is the fifth and last byte-array column. Like
                // the other four, it has no Original_ counterpart.
                if ((SSHKeyPairEd25519 == null)) {
                    this.Adapter.UpdateCommand.Parameters[83].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[83].Value = ((byte[])(SSHKeyPairEd25519));
                }
                // HostNames at index 84 is the last new value. Index 85 begins the original-value
                // half.
                if ((HostNames == null)) {
                    this.Adapter.UpdateCommand.Parameters[84].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[84].Value = ((string)(HostNames));
                }
                // From here on, each non-nullable original takes one parameter, while each
                // nullable original takes two consecutive ones: a flag and the value. Indexes
                // therefore drift ahead of the new-value half. For example,
                // Original_FTPSVerifyClient lands at 104, not at 12 + 85 = 97, because seven
                // nullable originals before it (WelcomeMessage through TimeoutPassiveWait) each
                // add one extra flag.
                this.Adapter.UpdateCommand.Parameters[85].Value = ((global::System.Guid)(Original_SiteID));
                // The same four strings that are required as new values are also required as
                // originals. Original_Name null throws here, after all 85 new values and
                // Original_SiteID are already set.
                if ((Original_Name == null)) {
                    throw new global::System.ArgumentNullException("Original_Name");
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[86].Value = ((string)(Original_Name));
                }
                this.Adapter.UpdateCommand.Parameters[87].Value = ((short)(Original_Enabled));
                this.Adapter.UpdateCommand.Parameters[88].Value = ((int)(Original_PortFTP));
                this.Adapter.UpdateCommand.Parameters[89].Value = ((int)(Original_PortFTPSImplicit));
                // Each nullable original uses a flag convention: 1 with DBNull when the original
                // is null, and 0 with the value otherwise. In SQL, comparing a column to NULL with
                // = is never true, so the flag lets the command tell a NULL original apart from a
                // present one. For example, a null Original_WelcomeMessage gives index 90 = 1 and
                // index 91 = DBNull.
                if ((Original_WelcomeMessage == null)) {
                    this.Adapter.UpdateCommand.Parameters[90].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[91].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[90].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[91].Value = ((string)(Original_WelcomeMessage));
                }
                // For Nullable originals, the test is HasValue, so the branches appear in the
                // opposite order from the string checks, but the mapping is the same.
                // Original_MaxConnections = 50 gives 92 = 0 and 93 = 50; null gives 92 = 1 and 93
                // = DBNull.
                if ((Original_MaxConnections.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[92].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[93].Value = ((int)(Original_MaxConnections.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[92].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[93].Value = global::System.DBNull.Value;
                }
                if ((Original_MaxLoginAttempts.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[94].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[95].Value = ((int)(Original_MaxLoginAttempts.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[94].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[95].Value = global::System.DBNull.Value;
                }
                if ((Original_TimeoutStalled.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[96].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[97].Value = ((int)(Original_TimeoutStalled.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[96].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[97].Value = global::System.DBNull.Value;
                }
                if ((Original_TimeoutIdle.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[98].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[99].Value = ((int)(Original_TimeoutIdle.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[98].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[99].Value = global::System.DBNull.Value;
                }
                if ((Original_TimeoutLogin.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[100].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[101].Value = ((int)(Original_TimeoutLogin.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[100].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[101].Value = global::System.DBNull.Value;
                }
                if ((Original_TimeoutPassiveWait.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[102].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[103].Value = ((int)(Original_TimeoutPassiveWait.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[102].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[103].Value = global::System.DBNull.Value;
                }
                // Non-nullable originals such as this one get no flag, because the argument type
                // cannot carry a null.
                this.Adapter.UpdateCommand.Parameters[104].Value = ((short)(Original_FTPSVerifyClient));
                if ((Original_AnonymousMaxConnections.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[105].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[106].Value = ((int)(Original_AnonymousMaxConnections.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[105].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[106].Value = global::System.DBNull.Value;
                }
                // Original_DefaultCulture takes the flag pair at 107 and 108.
                if ((Original_DefaultCulture == null)) {
                    this.Adapter.UpdateCommand.Parameters[107].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[108].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[107].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[108].Value = ((string)(Original_DefaultCulture));
                }
                // Indexes 109 to 112 hold four non-nullable originals, written directly.
                this.Adapter.UpdateCommand.Parameters[109].Value = ((short)(Original_FTPEnabled));
                this.Adapter.UpdateCommand.Parameters[110].Value = ((short)(Original_FTPSEnabled));
                this.Adapter.UpdateCommand.Parameters[111].Value = ((short)(Original_SFTPEnabled));
                this.Adapter.UpdateCommand.Parameters[112].Value = ((int)(Original_PortSFTP));
                // The SSL password original gets a flag pair at 113 and 114. There is no
                // Original_SSLCertificate argument, so certificate bytes never appear in the
                // original half.
                if ((Original_SSLCertificatePassword == null)) {
                    this.Adapter.UpdateCommand.Parameters[113].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[114].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[113].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[114].Value = ((string)(Original_SSLCertificatePassword));
                }
                // Original_AnonymousUserID uses the Guid flag pair at 115 and 116.
                if ((Original_AnonymousUserID.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[115].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[116].Value = ((System.Guid)(Original_AnonymousUserID.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[115].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[116].Value = global::System.DBNull.Value;
                }
                // Original_FTPSImplicitEnabled at index 117 is a plain short with no flag.
                this.Adapter.UpdateCommand.Parameters[117].Value = ((short)(Original_FTPSImplicitEnabled));
                // Original_AnonymousEnabled is the only nullable short original. Its value is sent
                // as a short at 119, and its flag is at 118.
                if ((Original_AnonymousEnabled.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[118].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[119].Value = ((short)(Original_AnonymousEnabled.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[118].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[119].Value = global::System.DBNull.Value;
                }
                // Both original timestamps are always sent as full DateTime values. Any difference
                // at all, even below a second, between these and the stored values is passed
                // through as is.
                this.Adapter.UpdateCommand.Parameters[120].Value = ((System.DateTime)(Original_CreatedTime));
                this.Adapter.UpdateCommand.Parameters[121].Value = ((System.DateTime)(Original_ModifiedTime));
                // Original_DefaultHomeDirID takes the flag pair at 122 and 123.
                if ((Original_DefaultHomeDirID.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[122].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[123].Value = ((System.Guid)(Original_DefaultHomeDirID.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[122].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[123].Value = global::System.DBNull.Value;
                }
                // The PASV port originals take two flag pairs, 124/125 and 126/127, each set
                // independently.
                if ((Original_PASVPortMin.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[124].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[125].Value = ((int)(Original_PASVPortMin.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[124].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[125].Value = global::System.DBNull.Value;
                }
                if ((Original_PASVPortMax.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[126].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[127].Value = ((int)(Original_PASVPortMax.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[126].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[127].Value = global::System.DBNull.Value;
                }
                // Original_PASVIP uses the string flag pair at 128 and 129.
                if ((Original_PASVIP == null)) {
                    this.Adapter.UpdateCommand.Parameters[128].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[129].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[128].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[129].Value = ((string)(Original_PASVIP));
                }
                // Original_System at index 130 is a plain short, the counterpart of the shadowing
                // parameter at index 30.
                this.Adapter.UpdateCommand.Parameters[130].Value = ((short)(Original_System));
                // Original_ListingFormatID is required. A null throws here after indexes 0 to 130
                // are set.
                if ((Original_ListingFormatID == null)) {
                    throw new global::System.ArgumentNullException("Original_ListingFormatID");
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[131].Value = ((string)(Original_ListingFormatID));
                }
                // Original_Encoding takes 132 and 133. The RSA and DSA key pairs have no
                // originals, so the SSHCipher pair follows directly at 134.
                if ((Original_Encoding == null)) {
                    this.Adapter.UpdateCommand.Parameters[132].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[133].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[132].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[133].Value = ((string)(Original_Encoding));
                }
                // Seven SSH and SSL originals take seven flag pairs, using indexes 134 to 147,
                // which is fourteen parameters.
                if ((Original_SSHCipher.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[134].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[135].Value = ((int)(Original_SSHCipher.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[134].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[135].Value = global::System.DBNull.Value;
                }
                if ((Original_SSHCompression.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[136].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[137].Value = ((int)(Original_SSHCompression.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[136].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[137].Value = global::System.DBNull.Value;
                }
                if ((Original_SSHMAC.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[138].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[139].Value = ((int)(Original_SSHMAC.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[138].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[139].Value = global::System.DBNull.Value;
                }
                if ((Original_SSHKeyAlgorithm.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[140].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[141].Value = ((int)(Original_SSHKeyAlgorithm.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[140].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[141].Value = global::System.DBNull.Value;
                }
                if ((Original_SSLCipherSuites.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[142].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[143].Value = ((int)(Original_SSLCipherSuites.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[142].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[143].Value = global::System.DBNull.Value;
                }
                if ((Original_SSHAuthTypes.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[144].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[145].Value = ((int)(Original_SSHAuthTypes.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[144].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[145].Value = global::System.DBNull.Value;
                }
                if ((Original_SSHKeyExchange.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[146].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[147].Value = ((int)(Original_SSHKeyExchange.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[146].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[147].Value = global::System.DBNull.Value;
                }
                // Original_IPFilterID takes the pair at 148 and 149.
                if ((Original_IPFilterID.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[148].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[149].Value = ((System.Guid)(Original_IPFilterID.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[148].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[149].Value = global::System.DBNull.Value;
                }
                // Indexes 150 to 164 mirror the fifteen non-nullable new values at 43 to 57,
                // shifted by 107, and carry no flags.
                this.Adapter.UpdateCommand.Parameters[150].Value = ((short)(Original_SCPEnabled));
                this.Adapter.UpdateCommand.Parameters[151].Value = ((short)(Original_HomeDirIsRoot));
                this.Adapter.UpdateCommand.Parameters[152].Value = ((int)(Original_AutoBanTriggerCount));
                this.Adapter.UpdateCommand.Parameters[153].Value = ((int)(Original_AutoBanTriggerPeriod));
                this.Adapter.UpdateCommand.Parameters[154].Value = ((int)(Original_AutoBanDuration));
                this.Adapter.UpdateCommand.Parameters[155].Value = ((short)(Original_SSHTerminalEnabled));
                this.Adapter.UpdateCommand.Parameters[156].Value = ((short)(Original_HTTPEnabled));
                this.Adapter.UpdateCommand.Parameters[157].Value = ((int)(Original_PortHTTP));
                this.Adapter.UpdateCommand.Parameters[158].Value = ((short)(Original_HTTPSEnabled));
                this.Adapter.UpdateCommand.Parameters[159].Value = ((int)(Original_PortHTTPS));
                // Original_TimeoutHTTP is boxed as a long to match TimeoutHTTP at index 53.
                this.Adapter.UpdateCommand.Parameters[160].Value = ((long)(Original_TimeoutHTTP));
                this.Adapter.UpdateCommand.Parameters[161].Value = ((short)(Original_EnableAllMimeTypes));
                this.Adapter.UpdateCommand.Parameters[162].Value = ((int)(Original_MaxConnectionsHTTP));
                this.Adapter.UpdateCommand.Parameters[163].Value = ((short)(Original_HideProductVersion));
                this.Adapter.UpdateCommand.Parameters[164].Value = ((short)(Original_AnonymousHTTPEnabled));
                // Original_DefaultDomain takes the string pair at 165 and 166.
                if ((Original_DefaultDomain == null)) {
                    this.Adapter.UpdateCommand.Parameters[165].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[166].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[165].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[166].Value = ((string)(Original_DefaultDomain));
                }
                // Original_BackslashPathSep at index 167 is a plain flag.
                this.Adapter.UpdateCommand.Parameters[167].Value = ((short)(Original_BackslashPathSep));
                // Original_ChangeSetID takes the Guid pair at 168 and 169.
                if ((Original_ChangeSetID.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[168].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[169].Value = ((System.Guid)(Original_ChangeSetID.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[168].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[169].Value = global::System.DBNull.Value;
                }
                // Original_HTMLListingTemplate takes 170 and 171. The whole template text is sent
                // as the original value.
                if ((Original_HTMLListingTemplate == null)) {
                    this.Adapter.UpdateCommand.Parameters[170].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[171].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[170].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[171].Value = ((string)(Original_HTMLListingTemplate));
                }
                // Original_ArchiveNavEnabled at index 172 has no flag.
                this.Adapter.UpdateCommand.Parameters[172].Value = ((short)(Original_ArchiveNavEnabled));
                // Original_HTMLErrorTemplate takes the pair at 173 and 174.
                if ((Original_HTMLErrorTemplate == null)) {
                    this.Adapter.UpdateCommand.Parameters[173].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[174].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[173].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[174].Value = ((string)(Original_HTMLErrorTemplate));
                }
                // Original_ArchiveNavSuffix is required, matching the rule for the new value,
                // regardless of the ArchiveNavEnabled flag.
                if ((Original_ArchiveNavSuffix == null)) {
                    throw new global::System.ArgumentNullException("Original_ArchiveNavSuffix");
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[175].Value = ((string)(Original_ArchiveNavSuffix));
                }
                // Indexes 176 to 179 are four non-nullable flag originals.
                this.Adapter.UpdateCommand.Parameters[176].Value = ((short)(Original_SSHForwardingEnabled));
                this.Adapter.UpdateCommand.Parameters[177].Value = ((short)(Original_JSSEnabled));
                this.Adapter.UpdateCommand.Parameters[178].Value = ((short)(Original_SharingEnabled));
                this.Adapter.UpdateCommand.Parameters[179].Value = ((short)(Original_RedirectPassiveIPSecureOnly));
                // Original_ExternalHostname takes the pair at 180 and 181.
                if ((Original_ExternalHostname == null)) {
                    this.Adapter.UpdateCommand.Parameters[180].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[181].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[180].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[181].Value = ((string)(Original_ExternalHostname));
                }
                // Original_HTTPBasicAuth at index 182 has no flag.
                this.Adapter.UpdateCommand.Parameters[182].Value = ((short)(Original_HTTPBasicAuth));
                // Original_FilenameFilter takes the pair at 183 and 184.
                if ((Original_FilenameFilter == null)) {
                    this.Adapter.UpdateCommand.Parameters[183].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[184].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[183].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[184].Value = ((string)(Original_FilenameFilter));
                }
                // Original_MinimumSSLVersion at index 185 is a plain int.
                this.Adapter.UpdateCommand.Parameters[185].Value = ((int)(Original_MinimumSSLVersion));
                // Original_MaxConnectionsPerUser takes the pair at 186 and 187.
                if ((Original_MaxConnectionsPerUser.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[186].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[187].Value = ((int)(Original_MaxConnectionsPerUser.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[186].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[187].Value = global::System.DBNull.Value;
                }
                // Original_Permissions takes the pair at 188 and 189.
                if ((Original_Permissions == null)) {
                    this.Adapter.UpdateCommand.Parameters[188].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[189].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[188].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[189].Value = ((string)(Original_Permissions));
                }
                // Indexes 190 and 191 are non-nullable originals written directly.
                this.Adapter.UpdateCommand.Parameters[190].Value = ((short)(Original_ShowHiddenFiles));
                this.Adapter.UpdateCommand.Parameters[191].Value = ((int)(Original_FileEncryptionMode));
                // Original_DefaultWebAppID takes the Guid pair at 192 and 193.
                if ((Original_DefaultWebAppID.HasValue == true)) {
                    this.Adapter.UpdateCommand.Parameters[192].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[193].Value = ((System.Guid)(Original_DefaultWebAppID.Value));
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[192].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[193].Value = global::System.DBNull.Value;
                }
                // No ECDSA original follows Original_AllowOverWriteOnRename, so Original_Label
                // comes straight after it.
                this.Adapter.UpdateCommand.Parameters[194].Value = ((short)(Original_AllowOverWriteOnRename));
                // Original_Label is the last check that can throw. Once it passes, every parameter
                // from 0 to 195 holds this call's values.
                if ((Original_Label == null)) {
                    throw new global::System.ArgumentNullException("Original_Label");
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[195].Value = ((string)(Original_Label));
                }
                // Original_TwoFactorAuthEnabled at index 196 is a plain short.
                this.Adapter.UpdateCommand.Parameters[196].Value = ((short)(Original_TwoFactorAuthEnabled));
                // Original_PASVWhiteList takes the pair at 197 and 198.
                if ((Original_PASVWhiteList == null)) {
                    this.Adapter.UpdateCommand.Parameters[197].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[198].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[197].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[198].Value = ((string)(Original_PASVWhiteList));
                }
                // Original_HostNames takes the final pair at 199 and 200, which completes all 201
                // parameters before execution.
                if ((Original_HostNames == null)) {
                    this.Adapter.UpdateCommand.Parameters[199].Value = ((object)(1));
                    this.Adapter.UpdateCommand.Parameters[200].Value = global::System.DBNull.Value;
                }
                else {
                    this.Adapter.UpdateCommand.Parameters[199].Value = ((object)(0));
                    this.Adapter.UpdateCommand.Parameters[200].Value = ((string)(Original_HostNames));
                }
                // The state is captured before any opening, so the finally block can tell whether
                // this method opened the connection itself.
                global::System.Data.ConnectionState previousConnectionState = this.Adapter.UpdateCommand.Connection.State;
                // ConnectionState is a flags enumeration, so the test masks with Open instead of
                // comparing for equality. A connection reporting Open together with another flag
                // still counts as open and is not reopened.
                if (((this.Adapter.UpdateCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                            != global::System.Data.ConnectionState.Open)) {
                    // If Open throws, the exception leaves before the try block begins, so there
                    // is nothing for the finally block to close.
                    this.Adapter.UpdateCommand.Connection.Open();
                }
                int returnValue;
                try {
                    // ExecuteNonQuery returns the number of rows the command changed. A caller can
                    // treat 0 as no row having been updated and 1 as a single row having been
                    // written.
                    returnValue = this.Adapter.UpdateCommand.ExecuteNonQuery();
                }
                finally {
                    // The connection is closed only if it was Closed before the call. A connection
                    // the caller opened, for example to run several adapter calls in sequence, is
                    // left open, and this also happens when ExecuteNonQuery throws.
                    if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                        this.Adapter.UpdateCommand.Connection.Close();
                    }
                }
                // The count is returned unchanged. This method neither checks the count nor raises
                // an error when it is 0.
                return returnValue;
            }
    }
}
