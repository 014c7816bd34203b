namespace EnterpriseDT.Net.FtpServer.Config {
    public partial class ConfigDataSet : global::System.Data.DataSet {
        private AuthenticatorDataTable tableAuthenticator;
        
        private WebAppDataTable tableWebApp;
        
        private ChangeSetDataTable tableChangeSet;
        
        private GlobalDataTable tableGlobal;
        
        private GroupDataTable tableGroup;
        
        private GroupPlugInPermissionDataTable tableGroupPlugInPermission;
        
        private HttpHeaderDataTable tableHttpHeader;
        
        private IPFilterDataTable tableIPFilter;
        
        private IPFilterRuleDataTable tableIPFilterRule;
        
        private LanguageDataTable tableLanguage;
        
        private LanguageMessageDataTable tableLanguageMessage;
        
        private MembershipDataTable tableMembership;
        
        private MessageDataTable tableMessage;
        
        private MimeTypeDataTable tableMimeType;
        
        private NodeDataTable tableNode;
        
        private NodeTypeDataTable tableNodeType;
        
        private PlugInDataTable tablePlugIn;
        
        private PlugInTypeDataTable tablePlugInType;
        
        private ServerDataTable tableServer;
        private ServerSiteDataTable tableServerSite;
        
        private SiteDataTable tableSite;
        
        private SiteUserDataTable tableSiteUser;
        
        private SiteWebAppDataTable tableSiteWebApp;
        
        private SyncInfoDataTable tableSyncInfo;
        
        private TrashHeap1DataTable tableTrashHeap1;
        
        private TrashHeap2DataTable tableTrashHeap2;
        
        private UniqueUserDataTable tableUniqueUser;
        
        private UserPlugInPermissionDataTable tableUserPlugInPermission;
        
        private UserDataTable tableUser;
        
        private VersionDataTable tableVersion;
        
        private EmailNotificationUserDataTable tableEmailNotificationUser;
        
        private EmailNotificationDataTable tableEmailNotification;
        
        private EmailNotificationEventDataTable tableEmailNotificationEvent;
        
        private EmailNotificationSiteDataTable tableEmailNotificationSite;
        
        private ProcessRuleDataTable tableProcessRule;
        
        private ProcessRuleUserDataTable tableProcessRuleUser;
        
        private ProcessRuleEventDataTable tableProcessRuleEvent;
        
        private ProcessRuleSiteDataTable tableProcessRuleSite;
        private RuntimeVariableDataTable tableRuntimeVariable;
        private global::System.Data.DataRelation relationFK_Authenticator_Usr_0;
        
        private global::System.Data.DataRelation relationFK_Authenticator_Site_1;
        
        private global::System.Data.DataRelation relationFK_Authenticator_PlugIn_2;
        
        private global::System.Data.DataRelation relationFK_Authenticator_ChangeSet_3;
        
        private global::System.Data.DataRelation relationFK_WebApp_PlugIn_0;
        
        private global::System.Data.DataRelation relationFK_WebApp_ChangeSet_2;
        
        private global::System.Data.DataRelation relationFK_WebApp_Node_1;
        
        private global::System.Data.DataRelation relationFK_Global_ChangeSet_0;
        
        private global::System.Data.DataRelation relationFK_Group_ChangeSet_0;
        
        private global::System.Data.DataRelation relationFK_GroupPlugInPermission_Group_1;
        
        private global::System.Data.DataRelation relationFK_GroupPlugInPermission_PlugIn_0;
        
        private global::System.Data.DataRelation relationFK_GroupPlugInPermission_ChangeSet_2;
        
        private global::System.Data.DataRelation relationFK_HttpHeader_Site_0;
        
        private global::System.Data.DataRelation relationFK_HttpHeader_ChangeSet_1;
        
        private global::System.Data.DataRelation relationFK_IPFilter_ChangeSet_0;
        
        private global::System.Data.DataRelation relationFK_User_IPFilterRule;
        
        private global::System.Data.DataRelation relationFK_IPFilterRule_IPFilter_0;
        
        private global::System.Data.DataRelation relationFK_IPFilterRule_ChangeSet_1;
        
        private global::System.Data.DataRelation relationFK_Language_ChangeSet_0;
        
        private global::System.Data.DataRelation relationFK_LanguageMessage_Message_0;
        
        private global::System.Data.DataRelation relationFK_LanguageMessage_Language_1;
        
        private global::System.Data.DataRelation relationFK_LanguageMessage_ChangeSet_2;
        
        private global::System.Data.DataRelation relationFK_Membership_Usr_0;
        
        private global::System.Data.DataRelation relationFK_Membership_Group_1;
        
        private global::System.Data.DataRelation relationFK_Membership_ChangeSet_2;
        
        private global::System.Data.DataRelation relationFK_Message_ChangeSet_0;
        
        private global::System.Data.DataRelation relationFK_MimeType_Site_0;
        
        private global::System.Data.DataRelation relationFK_MimeType_ChangeSet_1;
        
        private global::System.Data.DataRelation relationFK_Node_Usr_1;
        
        private global::System.Data.DataRelation relationFK_Node_NodeType_0;
        
        private global::System.Data.DataRelation relationFK_Node_Group_2;
        
        private global::System.Data.DataRelation relationFK_Node_ChangeSet_3;
        
        private global::System.Data.DataRelation relationFK_NodeType_ChangeSet_1;
        
        private global::System.Data.DataRelation relationFK_PlugIn_NodeType;
        
        private global::System.Data.DataRelation relationFK_PlugIn_PlugInType_0;
        
        private global::System.Data.DataRelation relationFK_PlugIn_ChangeSet_1;
        
        private global::System.Data.DataRelation relationFK_PlugInType_ChangeSet_0;
        
        private global::System.Data.DataRelation relationFK_Server_ChangeSet_0;
        
        private global::System.Data.DataRelation relationFK_ServerSite_Site_0;
        
        private global::System.Data.DataRelation relationFK_ServerSite_Server_1;
        
        private global::System.Data.DataRelation relationFK_ServerSite_ChangeSet_2;
        
        private global::System.Data.DataRelation relationFK_Site_WebApp_0;
        
        private global::System.Data.DataRelation relationFK_Site_Usr_2;
        
        private global::System.Data.DataRelation relationFK_Site_IPFilter_1;
        
        private global::System.Data.DataRelation relationFK_Site_ChangeSet_3;
        
        private global::System.Data.DataRelation relationFK_SiteUser_WebApp_0;
        
        private global::System.Data.DataRelation relationFK_SiteUser_Usr_2;
        
        private global::System.Data.DataRelation relationFK_SiteUser_Site_3;
        
        private global::System.Data.DataRelation relationFK_SiteUser_Node_1;
        
        private global::System.Data.DataRelation relationFK_SiteUser_ChangeSet_4;
        
        private global::System.Data.DataRelation relationFK_SiteWebApp_WebApp_0;
        
        private global::System.Data.DataRelation relationFK_SiteWebApp_Site_1;
        
        private global::System.Data.DataRelation relationFK_SiteWebApp_ChangeSet_2;
        
        private global::System.Data.DataRelation relationFK_SyncInfo_Server_0;
        
        private global::System.Data.DataRelation relationFK_TrashHeap1_ChangeSet_0;
        
        private global::System.Data.DataRelation relationFK_TrashHeap2_ChangeSet_0;
        
        private global::System.Data.DataRelation relationFK_UniqueUser_Usr_0;
        
        private global::System.Data.DataRelation relationFK_UniqueUser_ChangeSet_1;
        
        private global::System.Data.DataRelation relationFK_UserPlugInPermission_Usr_0;
        
        private global::System.Data.DataRelation relationFK_UserPlugInPermission_PlugIn_1;
        
        private global::System.Data.DataRelation relationFK_UserPlugInPermission_ChangeSet_2;
        
        private global::System.Data.DataRelation relationFK_Usr_Language_0;
        
        private global::System.Data.DataRelation relationFK_Usr_ChangeSet_1;
        
        private global::System.Data.DataRelation relationFK_EmailNotificationUser_Usr_1;
        
        private global::System.Data.DataRelation relationFK_EmailNotificationUser_EmailNotification_0;
        
        private global::System.Data.DataRelation relationFK_EmailNotificationEvent_EmailNotification_0;
        
        private global::System.Data.DataRelation relationFK_EmailNotificationSite_Site_1;
        
        private global::System.Data.DataRelation relationFK_EmailNotificationSite_EmailNotification_0;
        
        private global::System.Data.DataRelation relationFK_ProcessRuleUser_Usr_1;
        
        private global::System.Data.DataRelation relationFK_ProcessRuleUser_ProcessRule_0;
        
        private global::System.Data.DataRelation relationFK_ProcessRuleEvent_ProcessRule_0;
        
        private global::System.Data.DataRelation relationFK_ProcessRuleSite_Site_1;
        
        private global::System.Data.DataRelation relationFK_ProcessRuleSite_ProcessRule_0;
        public AuthenticatorDataTable Authenticator {
            get {
                return this.tableAuthenticator;
            }
        }
        
        public WebAppDataTable WebApp {
            get {
                return this.tableWebApp;
            }
        }
        
        public ChangeSetDataTable ChangeSet {
            get {
                return this.tableChangeSet;
            }
        }
        
        public GlobalDataTable Global {
            get {
                return this.tableGlobal;
            }
        }
        
        public GroupDataTable Group {
            get {
                return this.tableGroup;
            }
        }
        
        public GroupPlugInPermissionDataTable GroupPlugInPermission {
            get {
                return this.tableGroupPlugInPermission;
            }
        }
        
        public HttpHeaderDataTable HttpHeader {
            get {
                return this.tableHttpHeader;
            }
        }
        
        public IPFilterDataTable IPFilter {
            get {
                return this.tableIPFilter;
            }
        }
        
        public IPFilterRuleDataTable IPFilterRule {
            get {
                return this.tableIPFilterRule;
            }
        }
        
        public LanguageDataTable Language {
            get {
                return this.tableLanguage;
            }
        }
        
        public LanguageMessageDataTable LanguageMessage {
            get {
                return this.tableLanguageMessage;
            }
        }
        
        public MembershipDataTable Membership {
            get {
                return this.tableMembership;
            }
        }
        
        public MessageDataTable Message {
            get {
                return this.tableMessage;
            }
        }
        
        public MimeTypeDataTable MimeType {
            get {
                return this.tableMimeType;
            }
        }
        
        public NodeDataTable Node {
            get {
                return this.tableNode;
            }
        }
        
        public NodeTypeDataTable NodeType {
            get {
                return this.tableNodeType;
            }
        }
        
        public PlugInDataTable PlugIn {
            get {
                return this.tablePlugIn;
            }
        }
        
        public PlugInTypeDataTable PlugInType {
            get {
                return this.tablePlugInType;
            }
        }
        
        public ServerDataTable Server {
            get {
                return this.tableServer;
            }
        }
        
        public ServerSiteDataTable ServerSite {
            get {
                return this.tableServerSite;
            }
        }
        
        public SiteDataTable Site {
            get {
                return this.tableSite;
            }
        }
        
        public SiteUserDataTable SiteUser {
            get {
                return this.tableSiteUser;
            }
        }
        
        public SiteWebAppDataTable SiteWebApp {
            get {
                return this.tableSiteWebApp;
            }
        }
        
        public SyncInfoDataTable SyncInfo {
            get {
                return this.tableSyncInfo;
            }
        }
        
        public TrashHeap1DataTable TrashHeap1 {
            get {
                return this.tableTrashHeap1;
            }
        }
        
        public TrashHeap2DataTable TrashHeap2 {
            get {
                return this.tableTrashHeap2;
            }
        }
        
        public UniqueUserDataTable UniqueUser {
            get {
                return this.tableUniqueUser;
            }
        }
        
        public UserPlugInPermissionDataTable UserPlugInPermission {
            get {
                return this.tableUserPlugInPermission;
            }
        }
        
        public UserDataTable User {
            get {
                return this.tableUser;
            }
        }
        
        public VersionDataTable Version {
            get {
                return this.tableVersion;
            }
        }
        
        public EmailNotificationUserDataTable EmailNotificationUser {
            get {
                return this.tableEmailNotificationUser;
            }
        }
        
        public EmailNotificationDataTable EmailNotification {
            get {
                return this.tableEmailNotification;
            }
        }
        
        public EmailNotificationEventDataTable EmailNotificationEvent {
            get {
                return this.tableEmailNotificationEvent;
            }
        }
        
        public EmailNotificationSiteDataTable EmailNotificationSite {
            get {
                return this.tableEmailNotificationSite;
            }
        }
        
        public ProcessRuleDataTable ProcessRule {
            get {
                return this.tableProcessRule;
            }
        }
        
        public ProcessRuleUserDataTable ProcessRuleUser {
            get {
                return this.tableProcessRuleUser;
            }
        }
        
        public ProcessRuleEventDataTable ProcessRuleEvent {
            get {
                return this.tableProcessRuleEvent;
            }
        }
        
        public ProcessRuleSiteDataTable ProcessRuleSite {
            get {
                return this.tableProcessRuleSite;
            }
        }
        
        public RuntimeVariableDataTable RuntimeVariable {
            get {
                return this.tableRuntimeVariable;
            }
        }
        
        public new global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        public new global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal void InitVars(bool initTable) {
            this.tableAuthenticator = ((AuthenticatorDataTable)(base.Tables["Authenticator"]));
            if ((initTable == true)) {
                if ((this.tableAuthenticator != null)) {
                    this.tableAuthenticator.InitVars();
                }
            }
            this.tableWebApp = ((WebAppDataTable)(base.Tables["WebApp"]));
            if ((initTable == true)) {
                if ((this.tableWebApp != null)) {
                    this.tableWebApp.InitVars();
                }
            }
            this.tableChangeSet = ((ChangeSetDataTable)(base.Tables["ChangeSet"]));
            if ((initTable == true)) {
                if ((this.tableChangeSet != null)) {
                    this.tableChangeSet.InitVars();
                }
            }
            this.tableGlobal = ((GlobalDataTable)(base.Tables["Global"]));
            if ((initTable == true)) {
                if ((this.tableGlobal != null)) {
                    this.tableGlobal.InitVars();
                }
            }
            this.tableGroup = ((GroupDataTable)(base.Tables["Group"]));
            if ((initTable == true)) {
                if ((this.tableGroup != null)) {
                    this.tableGroup.InitVars();
                }
            }
            this.tableGroupPlugInPermission = ((GroupPlugInPermissionDataTable)(base.Tables["GroupPlugInPermission"]));
            if ((initTable == true)) {
                if ((this.tableGroupPlugInPermission != null)) {
                    this.tableGroupPlugInPermission.InitVars();
                }
            }
            this.tableHttpHeader = ((HttpHeaderDataTable)(base.Tables["HttpHeader"]));
            if ((initTable == true)) {
                if ((this.tableHttpHeader != null)) {
                    this.tableHttpHeader.InitVars();
                }
            }
            this.tableIPFilter = ((IPFilterDataTable)(base.Tables["IPFilter"]));
            if ((initTable == true)) {
                if ((this.tableIPFilter != null)) {
                    this.tableIPFilter.InitVars();
                }
            }
            this.tableIPFilterRule = ((IPFilterRuleDataTable)(base.Tables["IPFilterRule"]));
            if ((initTable == true)) {
                if ((this.tableIPFilterRule != null)) {
                    this.tableIPFilterRule.InitVars();
                }
            }
            this.tableLanguage = ((LanguageDataTable)(base.Tables["Language"]));
            if ((initTable == true)) {
                if ((this.tableLanguage != null)) {
                    this.tableLanguage.InitVars();
                }
            }
            this.tableLanguageMessage = ((LanguageMessageDataTable)(base.Tables["LanguageMessage"]));
            if ((initTable == true)) {
                if ((this.tableLanguageMessage != null)) {
                    this.tableLanguageMessage.InitVars();
                }
            }
            this.tableMembership = ((MembershipDataTable)(base.Tables["Membership"]));
            if ((initTable == true)) {
                if ((this.tableMembership != null)) {
                    this.tableMembership.InitVars();
                }
            }
            this.tableMessage = ((MessageDataTable)(base.Tables["Message"]));
            if ((initTable == true)) {
                if ((this.tableMessage != null)) {
                    this.tableMessage.InitVars();
                }
            }
            this.tableMimeType = ((MimeTypeDataTable)(base.Tables["MimeType"]));
            if ((initTable == true)) {
                if ((this.tableMimeType != null)) {
                    this.tableMimeType.InitVars();
                }
            }
            this.tableNode = ((NodeDataTable)(base.Tables["Node"]));
            if ((initTable == true)) {
                if ((this.tableNode != null)) {
                    this.tableNode.InitVars();
                }
            }
            this.tableNodeType = ((NodeTypeDataTable)(base.Tables["NodeType"]));
            if ((initTable == true)) {
                if ((this.tableNodeType != null)) {
                    this.tableNodeType.InitVars();
                }
            }
            this.tablePlugIn = ((PlugInDataTable)(base.Tables["PlugIn"]));
            if ((initTable == true)) {
                if ((this.tablePlugIn != null)) {
                    this.tablePlugIn.InitVars();
                }
            }
            this.tablePlugInType = ((PlugInTypeDataTable)(base.Tables["PlugInType"]));
            if ((initTable == true)) {
                if ((this.tablePlugInType != null)) {
                    this.tablePlugInType.InitVars();
                }
            }
            this.tableServer = ((ServerDataTable)(base.Tables["Server"]));
            if ((initTable == true)) {
                if ((this.tableServer != null)) {
                    this.tableServer.InitVars();
                }
            }
            this.tableServerSite = ((ServerSiteDataTable)(base.Tables["ServerSite"]));
            if ((initTable == true)) {
                if ((this.tableServerSite != null)) {
                    this.tableServerSite.InitVars();
                }
            }
            this.tableSite = ((SiteDataTable)(base.Tables["Site"]));
            if ((initTable == true)) {
                if ((this.tableSite != null)) {
                    this.tableSite.InitVars();
                }
            }
            this.tableSiteUser = ((SiteUserDataTable)(base.Tables["SiteUser"]));
            if ((initTable == true)) {
                if ((this.tableSiteUser != null)) {
                    this.tableSiteUser.InitVars();
                }
            }
            this.tableSiteWebApp = ((SiteWebAppDataTable)(base.Tables["SiteWebApp"]));
            if ((initTable == true)) {
                if ((this.tableSiteWebApp != null)) {
                    this.tableSiteWebApp.InitVars();
                }
            }
            this.tableSyncInfo = ((SyncInfoDataTable)(base.Tables["SyncInfo"]));
            if ((initTable == true)) {
                if ((this.tableSyncInfo != null)) {
                    this.tableSyncInfo.InitVars();
                }
            }
            this.tableTrashHeap1 = ((TrashHeap1DataTable)(base.Tables["TrashHeap1"]));
            if ((initTable == true)) {
                if ((this.tableTrashHeap1 != null)) {
                    this.tableTrashHeap1.InitVars();
                }
            }
            this.tableTrashHeap2 = ((TrashHeap2DataTable)(base.Tables["TrashHeap2"]));
            if ((initTable == true)) {
                if ((this.tableTrashHeap2 != null)) {
                    this.tableTrashHeap2.InitVars();
                }
            }
            this.tableUniqueUser = ((UniqueUserDataTable)(base.Tables["UniqueUser"]));
            if ((initTable == true)) {
                if ((this.tableUniqueUser != null)) {
                    this.tableUniqueUser.InitVars();
                }
            }
            this.tableUserPlugInPermission = ((UserPlugInPermissionDataTable)(base.Tables["UserPlugInPermission"]));
            if ((initTable == true)) {
                if ((this.tableUserPlugInPermission != null)) {
                    this.tableUserPlugInPermission.InitVars();
                }
            }
            this.tableUser = ((UserDataTable)(base.Tables["User"]));
            if ((initTable == true)) {
                if ((this.tableUser != null)) {
                    this.tableUser.InitVars();
                }
            }
            this.tableVersion = ((VersionDataTable)(base.Tables["Version"]));
            if ((initTable == true)) {
                if ((this.tableVersion != null)) {
                    this.tableVersion.InitVars();
                }
            }
            this.tableEmailNotificationUser = ((EmailNotificationUserDataTable)(base.Tables["EmailNotificationUser"]));
            if ((initTable == true)) {
                if ((this.tableEmailNotificationUser != null)) {
                    this.tableEmailNotificationUser.InitVars();
                }
            }
            this.tableEmailNotification = ((EmailNotificationDataTable)(base.Tables["EmailNotification"]));
            if ((initTable == true)) {
                if ((this.tableEmailNotification != null)) {
                    this.tableEmailNotification.InitVars();
                }
            }
            this.tableEmailNotificationEvent = ((EmailNotificationEventDataTable)(base.Tables["EmailNotificationEvent"]));
            if ((initTable == true)) {
                if ((this.tableEmailNotificationEvent != null)) {
                    this.tableEmailNotificationEvent.InitVars();
                }
            }
            this.tableEmailNotificationSite = ((EmailNotificationSiteDataTable)(base.Tables["EmailNotificationSite"]));
            if ((initTable == true)) {
                if ((this.tableEmailNotificationSite != null)) {
                    this.tableEmailNotificationSite.InitVars();
                }
            }
            this.tableProcessRule = ((ProcessRuleDataTable)(base.Tables["ProcessRule"]));
            if ((initTable == true)) {
                if ((this.tableProcessRule != null)) {
                    this.tableProcessRule.InitVars();
                }
            }
            this.tableProcessRuleUser = ((ProcessRuleUserDataTable)(base.Tables["ProcessRuleUser"]));
            if ((initTable == true)) {
                if ((this.tableProcessRuleUser != null)) {
                    this.tableProcessRuleUser.InitVars();
                }
            }
            this.tableProcessRuleEvent = ((ProcessRuleEventDataTable)(base.Tables["ProcessRuleEvent"]));
            if ((initTable == true)) {
                if ((this.tableProcessRuleEvent != null)) {
                    this.tableProcessRuleEvent.InitVars();
                }
            }
            this.tableProcessRuleSite = ((ProcessRuleSiteDataTable)(base.Tables["ProcessRuleSite"]));
            if ((initTable == true)) {
                if ((this.tableProcessRuleSite != null)) {
                    this.tableProcessRuleSite.InitVars();
                }
            }
            this.tableRuntimeVariable = ((RuntimeVariableDataTable)(base.Tables["RuntimeVariable"]));
            if ((initTable == true)) {
                if ((this.tableRuntimeVariable != null)) {
                    this.tableRuntimeVariable.InitVars();
                }
            }
            this.relationFK_Authenticator_Usr_0 = this.Relations["FK_Authenticator_Usr_0"];
            this.relationFK_Authenticator_Site_1 = this.Relations["FK_Authenticator_Site_1"];
            this.relationFK_Authenticator_PlugIn_2 = this.Relations["FK_Authenticator_PlugIn_2"];
            this.relationFK_Authenticator_ChangeSet_3 = this.Relations["FK_Authenticator_ChangeSet_3"];
            this.relationFK_WebApp_PlugIn_0 = this.Relations["FK_WebApp_PlugIn_0"];
            this.relationFK_WebApp_ChangeSet_2 = this.Relations["FK_WebApp_ChangeSet_2"];
            this.relationFK_WebApp_Node_1 = this.Relations["FK_WebApp_Node_1"];
            this.relationFK_Global_ChangeSet_0 = this.Relations["FK_Global_ChangeSet_0"];
            this.relationFK_Group_ChangeSet_0 = this.Relations["FK_Group_ChangeSet_0"];
            this.relationFK_GroupPlugInPermission_Group_1 = this.Relations["FK_GroupPlugInPermission_Group_1"];
            this.relationFK_GroupPlugInPermission_PlugIn_0 = this.Relations["FK_GroupPlugInPermission_PlugIn_0"];
            this.relationFK_GroupPlugInPermission_ChangeSet_2 = this.Relations["FK_GroupPlugInPermission_ChangeSet_2"];
            this.relationFK_HttpHeader_Site_0 = this.Relations["FK_HttpHeader_Site_0"];
            this.relationFK_HttpHeader_ChangeSet_1 = this.Relations["FK_HttpHeader_ChangeSet_1"];
            this.relationFK_IPFilter_ChangeSet_0 = this.Relations["FK_IPFilter_ChangeSet_0"];
            this.relationFK_User_IPFilterRule = this.Relations["FK_User_IPFilterRule"];
            this.relationFK_IPFilterRule_IPFilter_0 = this.Relations["FK_IPFilterRule_IPFilter_0"];
            this.relationFK_IPFilterRule_ChangeSet_1 = this.Relations["FK_IPFilterRule_ChangeSet_1"];
            this.relationFK_Language_ChangeSet_0 = this.Relations["FK_Language_ChangeSet_0"];
            this.relationFK_LanguageMessage_Message_0 = this.Relations["FK_LanguageMessage_Message_0"];
            this.relationFK_LanguageMessage_Language_1 = this.Relations["FK_LanguageMessage_Language_1"];
            this.relationFK_LanguageMessage_ChangeSet_2 = this.Relations["FK_LanguageMessage_ChangeSet_2"];
            this.relationFK_Membership_Usr_0 = this.Relations["FK_Membership_Usr_0"];
            this.relationFK_Membership_Group_1 = this.Relations["FK_Membership_Group_1"];
            this.relationFK_Membership_ChangeSet_2 = this.Relations["FK_Membership_ChangeSet_2"];
            this.relationFK_Message_ChangeSet_0 = this.Relations["FK_Message_ChangeSet_0"];
            this.relationFK_MimeType_Site_0 = this.Relations["FK_MimeType_Site_0"];
            this.relationFK_MimeType_ChangeSet_1 = this.Relations["FK_MimeType_ChangeSet_1"];
            this.relationFK_Node_Usr_1 = this.Relations["FK_Node_Usr_1"];
            this.relationFK_Node_NodeType_0 = this.Relations["FK_Node_NodeType_0"];
            this.relationFK_Node_Group_2 = this.Relations["FK_Node_Group_2"];
            this.relationFK_Node_ChangeSet_3 = this.Relations["FK_Node_ChangeSet_3"];
            this.relationFK_NodeType_ChangeSet_1 = this.Relations["FK_NodeType_ChangeSet_1"];
            this.relationFK_PlugIn_NodeType = this.Relations["FK_PlugIn_NodeType"];
            this.relationFK_PlugIn_PlugInType_0 = this.Relations["FK_PlugIn_PlugInType_0"];
            this.relationFK_PlugIn_ChangeSet_1 = this.Relations["FK_PlugIn_ChangeSet_1"];
            this.relationFK_PlugInType_ChangeSet_0 = this.Relations["FK_PlugInType_ChangeSet_0"];
            this.relationFK_Server_ChangeSet_0 = this.Relations["FK_Server_ChangeSet_0"];
            this.relationFK_ServerSite_Site_0 = this.Relations["FK_ServerSite_Site_0"];
            this.relationFK_ServerSite_Server_1 = this.Relations["FK_ServerSite_Server_1"];
            this.relationFK_ServerSite_ChangeSet_2 = this.Relations["FK_ServerSite_ChangeSet_2"];
            this.relationFK_Site_WebApp_0 = this.Relations["FK_Site_WebApp_0"];
            this.relationFK_Site_Usr_2 = this.Relations["FK_Site_Usr_2"];
            this.relationFK_Site_IPFilter_1 = this.Relations["FK_Site_IPFilter_1"];
            this.relationFK_Site_ChangeSet_3 = this.Relations["FK_Site_ChangeSet_3"];
            this.relationFK_SiteUser_WebApp_0 = this.Relations["FK_SiteUser_WebApp_0"];
            this.relationFK_SiteUser_Usr_2 = this.Relations["FK_SiteUser_Usr_2"];
            this.relationFK_SiteUser_Site_3 = this.Relations["FK_SiteUser_Site_3"];
            this.relationFK_SiteUser_Node_1 = this.Relations["FK_SiteUser_Node_1"];
            this.relationFK_SiteUser_ChangeSet_4 = this.Relations["FK_SiteUser_ChangeSet_4"];
            this.relationFK_SiteWebApp_WebApp_0 = this.Relations["FK_SiteWebApp_WebApp_0"];
            this.relationFK_SiteWebApp_Site_1 = this.Relations["FK_SiteWebApp_Site_1"];
            this.relationFK_SiteWebApp_ChangeSet_2 = this.Relations["FK_SiteWebApp_ChangeSet_2"];
            this.relationFK_SyncInfo_Server_0 = this.Relations["FK_SyncInfo_Server_0"];
            this.relationFK_TrashHeap1_ChangeSet_0 = this.Relations["FK_TrashHeap1_ChangeSet_0"];
            this.relationFK_TrashHeap2_ChangeSet_0 = this.Relations["FK_TrashHeap2_ChangeSet_0"];
            this.relationFK_UniqueUser_Usr_0 = this.Relations["FK_UniqueUser_Usr_0"];
            this.relationFK_UniqueUser_ChangeSet_1 = this.Relations["FK_UniqueUser_ChangeSet_1"];
            this.relationFK_UserPlugInPermission_Usr_0 = this.Relations["FK_UserPlugInPermission_Usr_0"];
            this.relationFK_UserPlugInPermission_PlugIn_1 = this.Relations["FK_UserPlugInPermission_PlugIn_1"];
            this.relationFK_UserPlugInPermission_ChangeSet_2 = this.Relations["FK_UserPlugInPermission_ChangeSet_2"];
            this.relationFK_Usr_Language_0 = this.Relations["FK_Usr_Language_0"];
            this.relationFK_Usr_ChangeSet_1 = this.Relations["FK_Usr_ChangeSet_1"];
            this.relationFK_EmailNotificationUser_Usr_1 = this.Relations["FK_EmailNotificationUser_Usr_1"];
            this.relationFK_EmailNotificationUser_EmailNotification_0 = this.Relations["FK_EmailNotificationUser_EmailNotification_0"];
            this.relationFK_EmailNotificationEvent_EmailNotification_0 = this.Relations["FK_EmailNotificationEvent_EmailNotification_0"];
            this.relationFK_EmailNotificationSite_Site_1 = this.Relations["FK_EmailNotificationSite_Site_1"];
            this.relationFK_EmailNotificationSite_EmailNotification_0 = this.Relations["FK_EmailNotificationSite_EmailNotification_0"];
            this.relationFK_ProcessRuleUser_Usr_1 = this.Relations["FK_ProcessRuleUser_Usr_1"];
            this.relationFK_ProcessRuleUser_ProcessRule_0 = this.Relations["FK_ProcessRuleUser_ProcessRule_0"];
            this.relationFK_ProcessRuleEvent_ProcessRule_0 = this.Relations["FK_ProcessRuleEvent_ProcessRule_0"];
            this.relationFK_ProcessRuleSite_Site_1 = this.Relations["FK_ProcessRuleSite_Site_1"];
            this.relationFK_ProcessRuleSite_ProcessRule_0 = this.Relations["FK_ProcessRuleSite_ProcessRule_0"];
        }
    }
}
