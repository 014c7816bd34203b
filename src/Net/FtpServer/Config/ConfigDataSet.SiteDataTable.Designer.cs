namespace EnterpriseDT.Net.FtpServer.Config {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ConfigDataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SiteDataTable : global::System.Data.TypedTableBase<SiteRow> {
            
            private global::System.Data.DataColumn columnSiteID;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnEnabled;
            
            private global::System.Data.DataColumn columnPortFTP;
            
            private global::System.Data.DataColumn columnPortFTPSImplicit;
            
            private global::System.Data.DataColumn columnWelcomeMessage;
            
            private global::System.Data.DataColumn columnMaxConnections;
            
            private global::System.Data.DataColumn columnMaxLoginAttempts;
            
            private global::System.Data.DataColumn columnTimeoutStalled;
            
            private global::System.Data.DataColumn columnTimeoutIdle;
            
            private global::System.Data.DataColumn columnTimeoutLogin;
            
            private global::System.Data.DataColumn columnTimeoutPassiveWait;
            
            private global::System.Data.DataColumn columnFTPSVerifyClient;
            
            private global::System.Data.DataColumn columnAnonymousMaxConnections;
            
            private global::System.Data.DataColumn columnDefaultCulture;
            
            private global::System.Data.DataColumn columnFTPEnabled;
            
            private global::System.Data.DataColumn columnFTPSEnabled;
            
            private global::System.Data.DataColumn columnSFTPEnabled;
            
            private global::System.Data.DataColumn columnPortSFTP;
            
            private global::System.Data.DataColumn columnSSLCertificate;
            
            private global::System.Data.DataColumn columnSSLCertificatePassword;
            
            private global::System.Data.DataColumn columnAnonymousUserID;
            
            private global::System.Data.DataColumn columnFTPSImplicitEnabled;
            
            private global::System.Data.DataColumn columnAnonymousEnabled;
            
            private global::System.Data.DataColumn columnCreatedTime;
            
            private global::System.Data.DataColumn columnModifiedTime;
            
            private global::System.Data.DataColumn columnDefaultHomeDirID;
            
            private global::System.Data.DataColumn columnPASVPortMin;
            
            private global::System.Data.DataColumn columnPASVPortMax;
            
            private global::System.Data.DataColumn columnPASVIP;
            
            private global::System.Data.DataColumn columnSystem;
            
            private global::System.Data.DataColumn columnListingFormatID;
            
            private global::System.Data.DataColumn columnEncoding;
            
            private global::System.Data.DataColumn columnSSHKeyPairRSA;
            
            private global::System.Data.DataColumn columnSSHKeyPairDSA;
            
            private global::System.Data.DataColumn columnSSHCipher;
            
            private global::System.Data.DataColumn columnSSHCompression;
            
            private global::System.Data.DataColumn columnSSHMAC;
            
            private global::System.Data.DataColumn columnSSHKeyAlgorithm;
            
            private global::System.Data.DataColumn columnSSLCipherSuites;
            
            private global::System.Data.DataColumn columnSSHAuthTypes;
            
            private global::System.Data.DataColumn columnSSHKeyExchange;
            
            private global::System.Data.DataColumn columnIPFilterID;
            
            private global::System.Data.DataColumn columnSCPEnabled;
            
            private global::System.Data.DataColumn columnHomeDirIsRoot;
            
            private global::System.Data.DataColumn columnAutoBanTriggerCount;
            
            private global::System.Data.DataColumn columnAutoBanTriggerPeriod;
            
            private global::System.Data.DataColumn columnAutoBanDuration;
            
            private global::System.Data.DataColumn columnSSHTerminalEnabled;
            
            private global::System.Data.DataColumn columnHTTPEnabled;
            
            private global::System.Data.DataColumn columnPortHTTP;
            
            private global::System.Data.DataColumn columnHTTPSEnabled;
            
            private global::System.Data.DataColumn columnPortHTTPS;
            
            private global::System.Data.DataColumn columnTimeoutHTTP;
            
            private global::System.Data.DataColumn columnEnableAllMimeTypes;
            
            private global::System.Data.DataColumn columnMaxConnectionsHTTP;
            
            private global::System.Data.DataColumn columnHideProductVersion;
            
            private global::System.Data.DataColumn columnAnonymousHTTPEnabled;
            
            private global::System.Data.DataColumn columnDefaultDomain;
            
            private global::System.Data.DataColumn columnBackslashPathSep;
            
            private global::System.Data.DataColumn columnChangeSetID;
            
            private global::System.Data.DataColumn columnHTMLListingTemplate;
            
            private global::System.Data.DataColumn columnArchiveNavEnabled;
            
            private global::System.Data.DataColumn columnHTMLErrorTemplate;
            
            private global::System.Data.DataColumn columnArchiveNavSuffix;
            
            private global::System.Data.DataColumn columnSSHForwardingEnabled;
            
            private global::System.Data.DataColumn columnJSSEnabled;
            
            private global::System.Data.DataColumn columnSharingEnabled;
            
            private global::System.Data.DataColumn columnRedirectPassiveIPSecureOnly;
            
            private global::System.Data.DataColumn columnExternalHostname;
            
            private global::System.Data.DataColumn columnHTTPBasicAuth;
            
            private global::System.Data.DataColumn columnFilenameFilter;
            
            private global::System.Data.DataColumn columnMinimumSSLVersion;
            
            private global::System.Data.DataColumn columnMaxConnectionsPerUser;
            
            private global::System.Data.DataColumn columnPermissions;
            
            private global::System.Data.DataColumn columnShowHiddenFiles;
            
            private global::System.Data.DataColumn columnFileEncryptionMode;
            
            private global::System.Data.DataColumn columnDefaultWebAppID;
            
            private global::System.Data.DataColumn columnAllowOverWriteOnRename;
            
            private global::System.Data.DataColumn columnSSHKeyPairsECDSA;
            
            private global::System.Data.DataColumn columnLabel;
            
            private global::System.Data.DataColumn columnTwoFactorAuthEnabled;
            
            private global::System.Data.DataColumn columnPASVWhiteList;
            
            private global::System.Data.DataColumn columnSSHKeyPairEd25519;
            
            private global::System.Data.DataColumn columnHostNames;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event SiteRowChangeEventHandler SiteRowDeleting;
            
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public event SiteRowChangeEventHandler SiteRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void AddSiteRow(SiteRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public SiteRow AddSiteRow(System.Guid SiteID, string Name, bool Enabled, int PortFTP, int PortFTPSImplicit, string WelcomeMessage, int MaxConnections, int MaxLoginAttempts, int TimeoutStalled, int TimeoutIdle, int TimeoutLogin, int TimeoutPassiveWait, bool FTPSVerifyClient, int AnonymousMaxConnections, string DefaultCulture, bool FTPEnabled, bool FTPSEnabled, bool SFTPEnabled, int PortSFTP, byte[] SSLCertificate, string SSLCertificatePassword, UserRow parentUserRowByFK_Site_Usr_2, bool FTPSImplicitEnabled, bool AnonymousEnabled, System.DateTime CreatedTime, System.DateTime ModifiedTime, System.Guid DefaultHomeDirID, int PASVPortMin, int PASVPortMax, string PASVIP, bool System, string ListingFormatID, string Encoding, byte[] SSHKeyPairRSA, byte[] SSHKeyPairDSA, int SSHCipher, int SSHCompression, int SSHMAC, int SSHKeyAlgorithm, int SSLCipherSuites, int SSHAuthTypes, int SSHKeyExchange, IPFilterRow parentIPFilterRowByFK_Site_IPFilter_1, bool SCPEnabled, bool HomeDirIsRoot, int AutoBanTriggerCount, int AutoBanTriggerPeriod, int AutoBanDuration, bool SSHTerminalEnabled, bool HTTPEnabled, int PortHTTP, bool HTTPSEnabled, int PortHTTPS, long TimeoutHTTP, bool EnableAllMimeTypes, int MaxConnectionsHTTP, bool HideProductVersion, bool AnonymousHTTPEnabled, string DefaultDomain, bool BackslashPathSep, ChangeSetRow parentChangeSetRowByFK_Site_ChangeSet_3, string HTMLListingTemplate, bool ArchiveNavEnabled, string HTMLErrorTemplate, string ArchiveNavSuffix, bool SSHForwardingEnabled, bool JSSEnabled, bool SharingEnabled, bool RedirectPassiveIPSecureOnly, string ExternalHostname, bool HTTPBasicAuth, string FilenameFilter, int MinimumSSLVersion, int MaxConnectionsPerUser, string Permissions, bool ShowHiddenFiles, int FileEncryptionMode, WebAppRow parentWebAppRowByFK_Site_WebApp_0, bool AllowOverWriteOnRename, byte[] SSHKeyPairsECDSA, string Label, bool TwoFactorAuthEnabled, string PASVWhiteList, byte[] SSHKeyPairEd25519, string HostNames) {
                SiteRow rowSiteRow = ((SiteRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        SiteID,
                        Name,
                        Enabled,
                        PortFTP,
                        PortFTPSImplicit,
                        WelcomeMessage,
                        MaxConnections,
                        MaxLoginAttempts,
                        TimeoutStalled,
                        TimeoutIdle,
                        TimeoutLogin,
                        TimeoutPassiveWait,
                        FTPSVerifyClient,
                        AnonymousMaxConnections,
                        DefaultCulture,
                        FTPEnabled,
                        FTPSEnabled,
                        SFTPEnabled,
                        PortSFTP,
                        SSLCertificate,
                        SSLCertificatePassword,
                        null,
                        FTPSImplicitEnabled,
                        AnonymousEnabled,
                        CreatedTime,
                        ModifiedTime,
                        DefaultHomeDirID,
                        PASVPortMin,
                        PASVPortMax,
                        PASVIP,
                        System,
                        ListingFormatID,
                        Encoding,
                        SSHKeyPairRSA,
                        SSHKeyPairDSA,
                        SSHCipher,
                        SSHCompression,
                        SSHMAC,
                        SSHKeyAlgorithm,
                        SSLCipherSuites,
                        SSHAuthTypes,
                        SSHKeyExchange,
                        null,
                        SCPEnabled,
                        HomeDirIsRoot,
                        AutoBanTriggerCount,
                        AutoBanTriggerPeriod,
                        AutoBanDuration,
                        SSHTerminalEnabled,
                        HTTPEnabled,
                        PortHTTP,
                        HTTPSEnabled,
                        PortHTTPS,
                        TimeoutHTTP,
                        EnableAllMimeTypes,
                        MaxConnectionsHTTP,
                        HideProductVersion,
                        AnonymousHTTPEnabled,
                        DefaultDomain,
                        BackslashPathSep,
                        null,
                        HTMLListingTemplate,
                        ArchiveNavEnabled,
                        HTMLErrorTemplate,
                        ArchiveNavSuffix,
                        SSHForwardingEnabled,
                        JSSEnabled,
                        SharingEnabled,
                        RedirectPassiveIPSecureOnly,
                        ExternalHostname,
                        HTTPBasicAuth,
                        FilenameFilter,
                        MinimumSSLVersion,
                        MaxConnectionsPerUser,
                        Permissions,
                        ShowHiddenFiles,
                        FileEncryptionMode,
                        null,
                        AllowOverWriteOnRename,
                        SSHKeyPairsECDSA,
                        Label,
                        TwoFactorAuthEnabled,
                        PASVWhiteList,
                        SSHKeyPairEd25519,
                        HostNames};
                if ((parentUserRowByFK_Site_Usr_2 != null)) {
                    columnValuesArray[21] = parentUserRowByFK_Site_Usr_2[0];
                }
                if ((parentIPFilterRowByFK_Site_IPFilter_1 != null)) {
                    columnValuesArray[42] = parentIPFilterRowByFK_Site_IPFilter_1[0];
                }
                if ((parentChangeSetRowByFK_Site_ChangeSet_3 != null)) {
                    columnValuesArray[60] = parentChangeSetRowByFK_Site_ChangeSet_3[0];
                }
                if ((parentWebAppRowByFK_Site_WebApp_0 != null)) {
                    columnValuesArray[77] = parentWebAppRowByFK_Site_WebApp_0[0];
                }
                rowSiteRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSiteRow);
                return rowSiteRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public SiteRow FindBySiteID(System.Guid SiteID) {
                return ((SiteRow)(this.Rows.Find(new object[] {
                            SiteID})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public override global::System.Data.DataTable Clone() {
                SiteDataTable cln = ((SiteDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SiteDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal void InitVars() {
                this.columnSiteID = base.Columns["SiteID"];
                this.columnName = base.Columns["Name"];
                this.columnEnabled = base.Columns["Enabled"];
                this.columnPortFTP = base.Columns["PortFTP"];
                this.columnPortFTPSImplicit = base.Columns["PortFTPSImplicit"];
                this.columnWelcomeMessage = base.Columns["WelcomeMessage"];
                this.columnMaxConnections = base.Columns["MaxConnections"];
                this.columnMaxLoginAttempts = base.Columns["MaxLoginAttempts"];
                this.columnTimeoutStalled = base.Columns["TimeoutStalled"];
                this.columnTimeoutIdle = base.Columns["TimeoutIdle"];
                this.columnTimeoutLogin = base.Columns["TimeoutLogin"];
                this.columnTimeoutPassiveWait = base.Columns["TimeoutPassiveWait"];
                this.columnFTPSVerifyClient = base.Columns["FTPSVerifyClient"];
                this.columnAnonymousMaxConnections = base.Columns["AnonymousMaxConnections"];
                this.columnDefaultCulture = base.Columns["DefaultCulture"];
                this.columnFTPEnabled = base.Columns["FTPEnabled"];
                this.columnFTPSEnabled = base.Columns["FTPSEnabled"];
                this.columnSFTPEnabled = base.Columns["SFTPEnabled"];
                this.columnPortSFTP = base.Columns["PortSFTP"];
                this.columnSSLCertificate = base.Columns["SSLCertificate"];
                this.columnSSLCertificatePassword = base.Columns["SSLCertificatePassword"];
                this.columnAnonymousUserID = base.Columns["AnonymousUserID"];
                this.columnFTPSImplicitEnabled = base.Columns["FTPSImplicitEnabled"];
                this.columnAnonymousEnabled = base.Columns["AnonymousEnabled"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnDefaultHomeDirID = base.Columns["DefaultHomeDirID"];
                this.columnPASVPortMin = base.Columns["PASVPortMin"];
                this.columnPASVPortMax = base.Columns["PASVPortMax"];
                this.columnPASVIP = base.Columns["PASVIP"];
                this.columnSystem = base.Columns["System"];
                this.columnListingFormatID = base.Columns["ListingFormatID"];
                this.columnEncoding = base.Columns["Encoding"];
                this.columnSSHKeyPairRSA = base.Columns["SSHKeyPairRSA"];
                this.columnSSHKeyPairDSA = base.Columns["SSHKeyPairDSA"];
                this.columnSSHCipher = base.Columns["SSHCipher"];
                this.columnSSHCompression = base.Columns["SSHCompression"];
                this.columnSSHMAC = base.Columns["SSHMAC"];
                this.columnSSHKeyAlgorithm = base.Columns["SSHKeyAlgorithm"];
                this.columnSSLCipherSuites = base.Columns["SSLCipherSuites"];
                this.columnSSHAuthTypes = base.Columns["SSHAuthTypes"];
                this.columnSSHKeyExchange = base.Columns["SSHKeyExchange"];
                this.columnIPFilterID = base.Columns["IPFilterID"];
                this.columnSCPEnabled = base.Columns["SCPEnabled"];
                this.columnHomeDirIsRoot = base.Columns["HomeDirIsRoot"];
                this.columnAutoBanTriggerCount = base.Columns["AutoBanTriggerCount"];
                this.columnAutoBanTriggerPeriod = base.Columns["AutoBanTriggerPeriod"];
                this.columnAutoBanDuration = base.Columns["AutoBanDuration"];
                this.columnSSHTerminalEnabled = base.Columns["SSHTerminalEnabled"];
                this.columnHTTPEnabled = base.Columns["HTTPEnabled"];
                this.columnPortHTTP = base.Columns["PortHTTP"];
                this.columnHTTPSEnabled = base.Columns["HTTPSEnabled"];
                this.columnPortHTTPS = base.Columns["PortHTTPS"];
                this.columnTimeoutHTTP = base.Columns["TimeoutHTTP"];
                this.columnEnableAllMimeTypes = base.Columns["EnableAllMimeTypes"];
                this.columnMaxConnectionsHTTP = base.Columns["MaxConnectionsHTTP"];
                this.columnHideProductVersion = base.Columns["HideProductVersion"];
                this.columnAnonymousHTTPEnabled = base.Columns["AnonymousHTTPEnabled"];
                this.columnDefaultDomain = base.Columns["DefaultDomain"];
                this.columnBackslashPathSep = base.Columns["BackslashPathSep"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
                this.columnHTMLListingTemplate = base.Columns["HTMLListingTemplate"];
                this.columnArchiveNavEnabled = base.Columns["ArchiveNavEnabled"];
                this.columnHTMLErrorTemplate = base.Columns["HTMLErrorTemplate"];
                this.columnArchiveNavSuffix = base.Columns["ArchiveNavSuffix"];
                this.columnSSHForwardingEnabled = base.Columns["SSHForwardingEnabled"];
                this.columnJSSEnabled = base.Columns["JSSEnabled"];
                this.columnSharingEnabled = base.Columns["SharingEnabled"];
                this.columnRedirectPassiveIPSecureOnly = base.Columns["RedirectPassiveIPSecureOnly"];
                this.columnExternalHostname = base.Columns["ExternalHostname"];
                this.columnHTTPBasicAuth = base.Columns["HTTPBasicAuth"];
                this.columnFilenameFilter = base.Columns["FilenameFilter"];
                this.columnMinimumSSLVersion = base.Columns["MinimumSSLVersion"];
                this.columnMaxConnectionsPerUser = base.Columns["MaxConnectionsPerUser"];
                this.columnPermissions = base.Columns["Permissions"];
                this.columnShowHiddenFiles = base.Columns["ShowHiddenFiles"];
                this.columnFileEncryptionMode = base.Columns["FileEncryptionMode"];
                this.columnDefaultWebAppID = base.Columns["DefaultWebAppID"];
                this.columnAllowOverWriteOnRename = base.Columns["AllowOverWriteOnRename"];
                this.columnSSHKeyPairsECDSA = base.Columns["SSHKeyPairsECDSA"];
                this.columnLabel = base.Columns["Label"];
                this.columnTwoFactorAuthEnabled = base.Columns["TwoFactorAuthEnabled"];
                this.columnPASVWhiteList = base.Columns["PASVWhiteList"];
                this.columnSSHKeyPairEd25519 = base.Columns["SSHKeyPairEd25519"];
                this.columnHostNames = base.Columns["HostNames"];
            }
        }
    }
}

#pragma warning restore 1591
