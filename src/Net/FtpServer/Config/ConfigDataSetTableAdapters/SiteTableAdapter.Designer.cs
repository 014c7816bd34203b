namespace EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters {
    
    
    public partial class SiteTableAdapter : global::System.ComponentModel.Component {
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, true)]
        public virtual int Delete(global::System.Guid Original_SiteID, string Original_Name, short Original_Enabled, int Original_PortFTP, int Original_PortFTPSImplicit, string Original_WelcomeMessage, global::System.Nullable<int> Original_MaxConnections, global::System.Nullable<int> Original_MaxLoginAttempts, global::System.Nullable<int> Original_TimeoutStalled, global::System.Nullable<int> Original_TimeoutIdle, global::System.Nullable<int> Original_TimeoutLogin, global::System.Nullable<int> Original_TimeoutPassiveWait, short Original_FTPSVerifyClient, global::System.Nullable<int> Original_AnonymousMaxConnections, string Original_DefaultCulture, short Original_FTPEnabled, short Original_FTPSEnabled, short Original_SFTPEnabled, int Original_PortSFTP, string Original_SSLCertificatePassword, global::System.Nullable<global::System.Guid> Original_AnonymousUserID, short Original_FTPSImplicitEnabled, global::System.Nullable<short> Original_AnonymousEnabled, global::System.DateTime Original_CreatedTime, global::System.DateTime Original_ModifiedTime, global::System.Nullable<global::System.Guid> Original_DefaultHomeDirID, global::System.Nullable<int> Original_PASVPortMin, global::System.Nullable<int> Original_PASVPortMax, string Original_PASVIP, short Original_System, string Original_ListingFormatID, string Original_Encoding, global::System.Nullable<int> Original_SSHCipher, global::System.Nullable<int> Original_SSHCompression, global::System.Nullable<int> Original_SSHMAC, global::System.Nullable<int> Original_SSHKeyAlgorithm, global::System.Nullable<int> Original_SSLCipherSuites, global::System.Nullable<int> Original_SSHAuthTypes, global::System.Nullable<int> Original_SSHKeyExchange, global::System.Nullable<global::System.Guid> Original_IPFilterID, short Original_SCPEnabled, short Original_HomeDirIsRoot, int Original_AutoBanTriggerCount, int Original_AutoBanTriggerPeriod, int Original_AutoBanDuration, short Original_SSHTerminalEnabled, short Original_HTTPEnabled, int Original_PortHTTP, short Original_HTTPSEnabled, int Original_PortHTTPS, long Original_TimeoutHTTP, short Original_EnableAllMimeTypes, int Original_MaxConnectionsHTTP, short Original_HideProductVersion, short Original_AnonymousHTTPEnabled, string Original_DefaultDomain, short Original_BackslashPathSep, global::System.Nullable<global::System.Guid> Original_ChangeSetID, string Original_HTMLListingTemplate, short Original_ArchiveNavEnabled, string Original_HTMLErrorTemplate, string Original_ArchiveNavSuffix, short Original_SSHForwardingEnabled, short Original_JSSEnabled, short Original_SharingEnabled, short Original_RedirectPassiveIPSecureOnly, string Original_ExternalHostname, short Original_HTTPBasicAuth, string Original_FilenameFilter, int Original_MinimumSSLVersion, global::System.Nullable<int> Original_MaxConnectionsPerUser, string Original_Permissions, short Original_ShowHiddenFiles, int Original_FileEncryptionMode, global::System.Nullable<global::System.Guid> Original_DefaultWebAppID, short Original_AllowOverWriteOnRename, string Original_Label, short Original_TwoFactorAuthEnabled, string Original_PASVWhiteList, string Original_HostNames) {
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[0])).Value = ((object)(Original_SiteID));
            if ((Original_Name == null)) {
                throw new global::System.ArgumentNullException("Original_Name");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[1])).Value = ((object)(Original_Name));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[2])).Value = ((object)(Original_Enabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[3])).Value = ((object)(Original_PortFTP));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[4])).Value = ((object)(Original_PortFTPSImplicit));
            if ((Original_WelcomeMessage == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[5])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[6])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[5])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[6])).Value = ((object)(Original_WelcomeMessage));
            }
            if ((Original_MaxConnections.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[7])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[8])).Value = ((object)(Original_MaxConnections.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[7])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[8])).Value = global::System.DBNull.Value;
            }
            if ((Original_MaxLoginAttempts.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[9])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[10])).Value = ((object)(Original_MaxLoginAttempts.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[9])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[10])).Value = global::System.DBNull.Value;
            }
            if ((Original_TimeoutStalled.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[11])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[12])).Value = ((object)(Original_TimeoutStalled.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[11])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[12])).Value = global::System.DBNull.Value;
            }
            if ((Original_TimeoutIdle.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[13])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[14])).Value = ((object)(Original_TimeoutIdle.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[13])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[14])).Value = global::System.DBNull.Value;
            }
            if ((Original_TimeoutLogin.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[15])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[16])).Value = ((object)(Original_TimeoutLogin.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[15])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[16])).Value = global::System.DBNull.Value;
            }
            if ((Original_TimeoutPassiveWait.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[17])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[18])).Value = ((object)(Original_TimeoutPassiveWait.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[17])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[18])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[19])).Value = ((object)(Original_FTPSVerifyClient));
            if ((Original_AnonymousMaxConnections.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[20])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[21])).Value = ((object)(Original_AnonymousMaxConnections.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[20])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[21])).Value = global::System.DBNull.Value;
            }
            if ((Original_DefaultCulture == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[22])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[23])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[22])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[23])).Value = ((object)(Original_DefaultCulture));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[24])).Value = ((object)(Original_FTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[25])).Value = ((object)(Original_FTPSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[26])).Value = ((object)(Original_SFTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[27])).Value = ((object)(Original_PortSFTP));
            if ((Original_SSLCertificatePassword == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[28])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[29])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[28])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[29])).Value = ((object)(Original_SSLCertificatePassword));
            }
            if ((Original_AnonymousUserID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[30])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[31])).Value = ((object)(Original_AnonymousUserID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[30])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[31])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[32])).Value = ((object)(Original_FTPSImplicitEnabled));
            if ((Original_AnonymousEnabled.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[33])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[34])).Value = ((object)(Original_AnonymousEnabled.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[33])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[34])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[35])).Value = ((object)(Original_CreatedTime));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[36])).Value = ((object)(Original_ModifiedTime));
            if ((Original_DefaultHomeDirID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[37])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[38])).Value = ((object)(Original_DefaultHomeDirID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[37])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[38])).Value = global::System.DBNull.Value;
            }
            if ((Original_PASVPortMin.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[39])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[40])).Value = ((object)(Original_PASVPortMin.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[39])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[40])).Value = global::System.DBNull.Value;
            }
            if ((Original_PASVPortMax.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[41])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[42])).Value = ((object)(Original_PASVPortMax.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[41])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[42])).Value = global::System.DBNull.Value;
            }
            if ((Original_PASVIP == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[43])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[44])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[43])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[44])).Value = ((object)(Original_PASVIP));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[45])).Value = ((object)(Original_System));
            if ((Original_ListingFormatID == null)) {
                throw new global::System.ArgumentNullException("Original_ListingFormatID");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[46])).Value = ((object)(Original_ListingFormatID));
            }
            if ((Original_Encoding == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[47])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[48])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[47])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[48])).Value = ((object)(Original_Encoding));
            }
            if ((Original_SSHCipher.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[49])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[50])).Value = ((object)(Original_SSHCipher.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[49])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[50])).Value = global::System.DBNull.Value;
            }
            if ((Original_SSHCompression.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[51])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[52])).Value = ((object)(Original_SSHCompression.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[51])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[52])).Value = global::System.DBNull.Value;
            }
            if ((Original_SSHMAC.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[53])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[54])).Value = ((object)(Original_SSHMAC.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[53])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[54])).Value = global::System.DBNull.Value;
            }
            if ((Original_SSHKeyAlgorithm.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[55])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[56])).Value = ((object)(Original_SSHKeyAlgorithm.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[55])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[56])).Value = global::System.DBNull.Value;
            }
            if ((Original_SSLCipherSuites.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[57])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[58])).Value = ((object)(Original_SSLCipherSuites.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[57])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[58])).Value = global::System.DBNull.Value;
            }
            if ((Original_SSHAuthTypes.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[59])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[60])).Value = ((object)(Original_SSHAuthTypes.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[59])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[60])).Value = global::System.DBNull.Value;
            }
            if ((Original_SSHKeyExchange.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[61])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[62])).Value = ((object)(Original_SSHKeyExchange.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[61])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[62])).Value = global::System.DBNull.Value;
            }
            if ((Original_IPFilterID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[63])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[64])).Value = ((object)(Original_IPFilterID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[63])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[64])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[65])).Value = ((object)(Original_SCPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[66])).Value = ((object)(Original_HomeDirIsRoot));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[67])).Value = ((object)(Original_AutoBanTriggerCount));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[68])).Value = ((object)(Original_AutoBanTriggerPeriod));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[69])).Value = ((object)(Original_AutoBanDuration));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[70])).Value = ((object)(Original_SSHTerminalEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[71])).Value = ((object)(Original_HTTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[72])).Value = ((object)(Original_PortHTTP));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[73])).Value = ((object)(Original_HTTPSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[74])).Value = ((object)(Original_PortHTTPS));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[75])).Value = ((object)(Original_TimeoutHTTP));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[76])).Value = ((object)(Original_EnableAllMimeTypes));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[77])).Value = ((object)(Original_MaxConnectionsHTTP));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[78])).Value = ((object)(Original_HideProductVersion));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[79])).Value = ((object)(Original_AnonymousHTTPEnabled));
            if ((Original_DefaultDomain == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[80])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[81])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[80])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[81])).Value = ((object)(Original_DefaultDomain));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[82])).Value = ((object)(Original_BackslashPathSep));
            if ((Original_ChangeSetID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[83])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[84])).Value = ((object)(Original_ChangeSetID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[83])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[84])).Value = global::System.DBNull.Value;
            }
            if ((Original_HTMLListingTemplate == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[85])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[86])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[85])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[86])).Value = ((object)(Original_HTMLListingTemplate));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[87])).Value = ((object)(Original_ArchiveNavEnabled));
            if ((Original_HTMLErrorTemplate == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[88])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[89])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[88])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[89])).Value = ((object)(Original_HTMLErrorTemplate));
            }
            if ((Original_ArchiveNavSuffix == null)) {
                throw new global::System.ArgumentNullException("Original_ArchiveNavSuffix");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[90])).Value = ((object)(Original_ArchiveNavSuffix));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[91])).Value = ((object)(Original_SSHForwardingEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[92])).Value = ((object)(Original_JSSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[93])).Value = ((object)(Original_SharingEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[94])).Value = ((object)(Original_RedirectPassiveIPSecureOnly));
            if ((Original_ExternalHostname == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[95])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[96])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[95])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[96])).Value = ((object)(Original_ExternalHostname));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[97])).Value = ((object)(Original_HTTPBasicAuth));
            if ((Original_FilenameFilter == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[98])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[99])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[98])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[99])).Value = ((object)(Original_FilenameFilter));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[100])).Value = ((object)(Original_MinimumSSLVersion));
            if ((Original_MaxConnectionsPerUser.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[101])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[102])).Value = ((object)(Original_MaxConnectionsPerUser.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[101])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[102])).Value = global::System.DBNull.Value;
            }
            if ((Original_Permissions == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[103])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[104])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[103])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[104])).Value = ((object)(Original_Permissions));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[105])).Value = ((object)(Original_ShowHiddenFiles));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[106])).Value = ((object)(Original_FileEncryptionMode));
            if ((Original_DefaultWebAppID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[107])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[108])).Value = ((object)(Original_DefaultWebAppID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[107])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[108])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[109])).Value = ((object)(Original_AllowOverWriteOnRename));
            if ((Original_Label == null)) {
                throw new global::System.ArgumentNullException("Original_Label");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[110])).Value = ((object)(Original_Label));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[111])).Value = ((object)(Original_TwoFactorAuthEnabled));
            if ((Original_PASVWhiteList == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[112])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[113])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[112])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[113])).Value = ((object)(Original_PASVWhiteList));
            }
            if ((Original_HostNames == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[114])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[115])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[114])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[115])).Value = ((object)(Original_HostNames));
            }
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.DeleteCommand.Connection.State;
            if (((this.Adapter.DeleteCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.DeleteCommand.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = this.Adapter.DeleteCommand.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.DeleteCommand.Connection.Close();
                }
            }
            return returnValue;
        }
    }
}
