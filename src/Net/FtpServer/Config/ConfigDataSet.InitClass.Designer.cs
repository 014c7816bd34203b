namespace EnterpriseDT.Net.FtpServer.Config {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("ConfigDataSet")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class ConfigDataSet : global::System.Data.DataSet {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitClass() {
            this.DataSetName = "ConfigDataSet";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/ConfigDataSet.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableAuthenticator = new AuthenticatorDataTable();
            base.Tables.Add(this.tableAuthenticator);
            this.tableWebApp = new WebAppDataTable();
            base.Tables.Add(this.tableWebApp);
            this.tableChangeSet = new ChangeSetDataTable();
            base.Tables.Add(this.tableChangeSet);
            this.tableGlobal = new GlobalDataTable();
            base.Tables.Add(this.tableGlobal);
            this.tableGroup = new GroupDataTable();
            base.Tables.Add(this.tableGroup);
            this.tableGroupPlugInPermission = new GroupPlugInPermissionDataTable();
            base.Tables.Add(this.tableGroupPlugInPermission);
            this.tableHttpHeader = new HttpHeaderDataTable();
            base.Tables.Add(this.tableHttpHeader);
            this.tableIPFilter = new IPFilterDataTable();
            base.Tables.Add(this.tableIPFilter);
            this.tableIPFilterRule = new IPFilterRuleDataTable();
            base.Tables.Add(this.tableIPFilterRule);
            this.tableLanguage = new LanguageDataTable();
            base.Tables.Add(this.tableLanguage);
            this.tableLanguageMessage = new LanguageMessageDataTable();
            base.Tables.Add(this.tableLanguageMessage);
            this.tableMembership = new MembershipDataTable();
            base.Tables.Add(this.tableMembership);
            this.tableMessage = new MessageDataTable();
            base.Tables.Add(this.tableMessage);
            this.tableMimeType = new MimeTypeDataTable();
            base.Tables.Add(this.tableMimeType);
            this.tableNode = new NodeDataTable();
            base.Tables.Add(this.tableNode);
            this.tableNodeType = new NodeTypeDataTable();
            base.Tables.Add(this.tableNodeType);
            this.tablePlugIn = new PlugInDataTable();
            base.Tables.Add(this.tablePlugIn);
            this.tablePlugInType = new PlugInTypeDataTable();
            base.Tables.Add(this.tablePlugInType);
            this.tableServer = new ServerDataTable();
            base.Tables.Add(this.tableServer);
            this.tableServerSite = new ServerSiteDataTable();
            base.Tables.Add(this.tableServerSite);
            this.tableSite = new SiteDataTable();
            base.Tables.Add(this.tableSite);
            this.tableSiteUser = new SiteUserDataTable();
            base.Tables.Add(this.tableSiteUser);
            this.tableSiteWebApp = new SiteWebAppDataTable();
            base.Tables.Add(this.tableSiteWebApp);
            this.tableSyncInfo = new SyncInfoDataTable();
            base.Tables.Add(this.tableSyncInfo);
            this.tableTrashHeap1 = new TrashHeap1DataTable();
            base.Tables.Add(this.tableTrashHeap1);
            this.tableTrashHeap2 = new TrashHeap2DataTable();
            base.Tables.Add(this.tableTrashHeap2);
            this.tableUniqueUser = new UniqueUserDataTable();
            base.Tables.Add(this.tableUniqueUser);
            this.tableUserPlugInPermission = new UserPlugInPermissionDataTable();
            base.Tables.Add(this.tableUserPlugInPermission);
            this.tableUser = new UserDataTable();
            base.Tables.Add(this.tableUser);
            this.tableVersion = new VersionDataTable();
            base.Tables.Add(this.tableVersion);
            this.tableEmailNotificationUser = new EmailNotificationUserDataTable();
            base.Tables.Add(this.tableEmailNotificationUser);
            this.tableEmailNotification = new EmailNotificationDataTable();
            base.Tables.Add(this.tableEmailNotification);
            this.tableEmailNotificationEvent = new EmailNotificationEventDataTable();
            base.Tables.Add(this.tableEmailNotificationEvent);
            this.tableEmailNotificationSite = new EmailNotificationSiteDataTable();
            base.Tables.Add(this.tableEmailNotificationSite);
            this.tableProcessRule = new ProcessRuleDataTable();
            base.Tables.Add(this.tableProcessRule);
            this.tableProcessRuleUser = new ProcessRuleUserDataTable();
            base.Tables.Add(this.tableProcessRuleUser);
            this.tableProcessRuleEvent = new ProcessRuleEventDataTable();
            base.Tables.Add(this.tableProcessRuleEvent);
            this.tableProcessRuleSite = new ProcessRuleSiteDataTable();
            base.Tables.Add(this.tableProcessRuleSite);
            this.tableRuntimeVariable = new RuntimeVariableDataTable();
            base.Tables.Add(this.tableRuntimeVariable);
            global::System.Data.ForeignKeyConstraint fkc;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Authenticator_Usr_0", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableAuthenticator.UserIDColumn});
            this.tableAuthenticator.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Authenticator_Site_1", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableAuthenticator.SiteIDColumn});
            this.tableAuthenticator.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Authenticator_PlugIn_2", new global::System.Data.DataColumn[] {
                        this.tablePlugIn.PlugInIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableAuthenticator.PlugInIDColumn});
            this.tableAuthenticator.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Authenticator_ChangeSet_3", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableAuthenticator.ChangeSetIDColumn});
            this.tableAuthenticator.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_WebApp_PlugIn_0", new global::System.Data.DataColumn[] {
                        this.tablePlugIn.PlugInIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableWebApp.PlugInIDColumn});
            this.tableWebApp.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_WebApp_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableWebApp.ChangeSetIDColumn});
            this.tableWebApp.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_WebApp_Node_1", new global::System.Data.DataColumn[] {
                        this.tableNode.NodeIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableWebApp.NodeIDColumn});
            this.tableWebApp.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Global_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableGlobal.ChangeSetIDColumn});
            this.tableGlobal.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Group_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroup.ChangeSetIDColumn});
            this.tableGroup.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_GroupPlugInPermission_Group_1", new global::System.Data.DataColumn[] {
                        this.tableGroup.GroupIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroupPlugInPermission.GroupIDColumn});
            this.tableGroupPlugInPermission.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_GroupPlugInPermission_PlugIn_0", new global::System.Data.DataColumn[] {
                        this.tablePlugIn.PlugInIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroupPlugInPermission.PlugInIDColumn});
            this.tableGroupPlugInPermission.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_GroupPlugInPermission_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroupPlugInPermission.ChangeSetIDColumn});
            this.tableGroupPlugInPermission.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_HttpHeader_Site_0", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableHttpHeader.SiteIDColumn});
            this.tableHttpHeader.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_HttpHeader_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableHttpHeader.ChangeSetIDColumn});
            this.tableHttpHeader.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_IPFilter_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableIPFilter.ChangeSetIDColumn});
            this.tableIPFilter.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_User_IPFilterRule", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableIPFilterRule.UserIDColumn});
            this.tableIPFilterRule.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_IPFilterRule_IPFilter_0", new global::System.Data.DataColumn[] {
                        this.tableIPFilter.IPFilterIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableIPFilterRule.IPFilterIDColumn});
            this.tableIPFilterRule.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_IPFilterRule_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableIPFilterRule.ChangeSetIDColumn});
            this.tableIPFilterRule.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Language_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableLanguage.ChangeSetIDColumn});
            this.tableLanguage.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_LanguageMessage_Message_0", new global::System.Data.DataColumn[] {
                        this.tableMessage.MessageIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableLanguageMessage.MessageIDColumn});
            this.tableLanguageMessage.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_LanguageMessage_Language_1", new global::System.Data.DataColumn[] {
                        this.tableLanguage.LanguageIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableLanguageMessage.LanguageIDColumn});
            this.tableLanguageMessage.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_LanguageMessage_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableLanguageMessage.ChangeSetIDColumn});
            this.tableLanguageMessage.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Membership_Usr_0", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableMembership.UserIDColumn});
            this.tableMembership.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Membership_Group_1", new global::System.Data.DataColumn[] {
                        this.tableGroup.GroupIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableMembership.GroupIDColumn});
            this.tableMembership.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Membership_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableMembership.ChangeSetIDColumn});
            this.tableMembership.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Message_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableMessage.ChangeSetIDColumn});
            this.tableMessage.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_MimeType_Site_0", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableMimeType.SiteIDColumn});
            this.tableMimeType.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_MimeType_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableMimeType.ChangeSetIDColumn});
            this.tableMimeType.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Node_Usr_1", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.OwnerIDColumn});
            this.tableNode.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.None;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Node_NodeType_0", new global::System.Data.DataColumn[] {
                        this.tableNodeType.NodeTypeIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.NodeTypeIDColumn});
            this.tableNode.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Node_Group_2", new global::System.Data.DataColumn[] {
                        this.tableGroup.GroupIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.GroupIDColumn});
            this.tableNode.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Node_ChangeSet_3", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.ChangeSetIDColumn});
            this.tableNode.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_NodeType_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableNodeType.ChangeSetIDColumn});
            this.tableNodeType.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_PlugIn_NodeType", new global::System.Data.DataColumn[] {
                        this.tablePlugIn.PlugInIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableNodeType.PlugInIDColumn});
            this.tableNodeType.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_PlugIn_PlugInType_0", new global::System.Data.DataColumn[] {
                        this.tablePlugInType.PlugInTypeIDColumn}, new global::System.Data.DataColumn[] {
                        this.tablePlugIn.PlugInTypeIDColumn});
            this.tablePlugIn.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_PlugIn_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tablePlugIn.ChangeSetIDColumn});
            this.tablePlugIn.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_PlugInType_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tablePlugInType.ChangeSetIDColumn});
            this.tablePlugInType.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Server_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableServer.ChangeSetIDColumn});
            this.tableServer.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ServerSite_Site_0", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableServerSite.SiteIDColumn});
            this.tableServerSite.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ServerSite_Server_1", new global::System.Data.DataColumn[] {
                        this.tableServer.ServerIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableServerSite.ServerIDColumn});
            this.tableServerSite.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ServerSite_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableServerSite.ChangeSetIDColumn});
            this.tableServerSite.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Site_WebApp_0", new global::System.Data.DataColumn[] {
                        this.tableWebApp.WebAppIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSite.DefaultWebAppIDColumn});
            this.tableSite.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Site_Usr_2", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSite.AnonymousUserIDColumn});
            this.tableSite.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Site_IPFilter_1", new global::System.Data.DataColumn[] {
                        this.tableIPFilter.IPFilterIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSite.IPFilterIDColumn});
            this.tableSite.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Site_ChangeSet_3", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSite.ChangeSetIDColumn});
            this.tableSite.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_SiteUser_WebApp_0", new global::System.Data.DataColumn[] {
                        this.tableWebApp.WebAppIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteUser.DefaultWebAppIDColumn});
            this.tableSiteUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_SiteUser_Usr_2", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteUser.UserIDColumn});
            this.tableSiteUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_SiteUser_Site_3", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteUser.SiteIDColumn});
            this.tableSiteUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_SiteUser_Node_1", new global::System.Data.DataColumn[] {
                        this.tableNode.NodeIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteUser.NodeIDColumn});
            this.tableSiteUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_SiteUser_ChangeSet_4", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteUser.ChangeSetIDColumn});
            this.tableSiteUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_SiteWebApp_WebApp_0", new global::System.Data.DataColumn[] {
                        this.tableWebApp.WebAppIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteWebApp.WebAppIDColumn});
            this.tableSiteWebApp.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_SiteWebApp_Site_1", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteWebApp.SiteIDColumn});
            this.tableSiteWebApp.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_SiteWebApp_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteWebApp.ChangeSetIDColumn});
            this.tableSiteWebApp.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_SyncInfo_Server_0", new global::System.Data.DataColumn[] {
                        this.tableServer.ServerIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSyncInfo.ServerIDColumn});
            this.tableSyncInfo.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_TrashHeap1_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTrashHeap1.ChangeSetIDColumn});
            this.tableTrashHeap1.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_TrashHeap2_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTrashHeap2.ChangeSetIDColumn});
            this.tableTrashHeap2.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_UniqueUser_Usr_0", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUniqueUser.UserIDColumn});
            this.tableUniqueUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_UniqueUser_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUniqueUser.ChangeSetIDColumn});
            this.tableUniqueUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_UserPlugInPermission_Usr_0", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUserPlugInPermission.UserIDColumn});
            this.tableUserPlugInPermission.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_UserPlugInPermission_PlugIn_1", new global::System.Data.DataColumn[] {
                        this.tablePlugIn.PlugInIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUserPlugInPermission.PlugInIDColumn});
            this.tableUserPlugInPermission.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_UserPlugInPermission_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUserPlugInPermission.ChangeSetIDColumn});
            this.tableUserPlugInPermission.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Usr_Language_0", new global::System.Data.DataColumn[] {
                        this.tableLanguage.LanguageIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUser.LanguageIDColumn});
            this.tableUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Usr_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUser.ChangeSetIDColumn});
            this.tableUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_EmailNotificationUser_Usr_1", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableEmailNotificationUser.UserIDColumn});
            this.tableEmailNotificationUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_EmailNotificationUser_EmailNotification_0", new global::System.Data.DataColumn[] {
                        this.tableEmailNotification.EmailNotificationIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableEmailNotificationUser.EmailNotificationIDColumn});
            this.tableEmailNotificationUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_EmailNotificationEvent_EmailNotification_0", new global::System.Data.DataColumn[] {
                        this.tableEmailNotification.EmailNotificationIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableEmailNotificationEvent.EmailNotificationIDColumn});
            this.tableEmailNotificationEvent.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_EmailNotificationSite_Site_1", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableEmailNotificationSite.SiteIDColumn});
            this.tableEmailNotificationSite.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_EmailNotificationSite_EmailNotification_0", new global::System.Data.DataColumn[] {
                        this.tableEmailNotification.EmailNotificationIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableEmailNotificationSite.EmailNotificationIDColumn});
            this.tableEmailNotificationSite.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ProcessRuleUser_Usr_1", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableProcessRuleUser.UserIDColumn});
            this.tableProcessRuleUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ProcessRuleUser_ProcessRule_0", new global::System.Data.DataColumn[] {
                        this.tableProcessRule.ProcessRuleIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableProcessRuleUser.ProcessRuleIDColumn});
            this.tableProcessRuleUser.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ProcessRuleEvent_ProcessRule_0", new global::System.Data.DataColumn[] {
                        this.tableProcessRule.ProcessRuleIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableProcessRuleEvent.ProcessRuleIDColumn});
            this.tableProcessRuleEvent.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ProcessRuleSite_Site_1", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableProcessRuleSite.SiteIDColumn});
            this.tableProcessRuleSite.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_ProcessRuleSite_ProcessRule_0", new global::System.Data.DataColumn[] {
                        this.tableProcessRule.ProcessRuleIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableProcessRuleSite.ProcessRuleIDColumn});
            this.tableProcessRuleSite.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.None;
            this.relationFK_Authenticator_Usr_0 = new global::System.Data.DataRelation("FK_Authenticator_Usr_0", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableAuthenticator.UserIDColumn}, false);
            base.Relations.Add(this.relationFK_Authenticator_Usr_0);
            this.relationFK_Authenticator_Site_1 = new global::System.Data.DataRelation("FK_Authenticator_Site_1", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableAuthenticator.SiteIDColumn}, false);
            base.Relations.Add(this.relationFK_Authenticator_Site_1);
            this.relationFK_Authenticator_PlugIn_2 = new global::System.Data.DataRelation("FK_Authenticator_PlugIn_2", new global::System.Data.DataColumn[] {
                        this.tablePlugIn.PlugInIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableAuthenticator.PlugInIDColumn}, false);
            base.Relations.Add(this.relationFK_Authenticator_PlugIn_2);
            this.relationFK_Authenticator_ChangeSet_3 = new global::System.Data.DataRelation("FK_Authenticator_ChangeSet_3", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableAuthenticator.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_Authenticator_ChangeSet_3);
            this.relationFK_WebApp_PlugIn_0 = new global::System.Data.DataRelation("FK_WebApp_PlugIn_0", new global::System.Data.DataColumn[] {
                        this.tablePlugIn.PlugInIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableWebApp.PlugInIDColumn}, false);
            base.Relations.Add(this.relationFK_WebApp_PlugIn_0);
            this.relationFK_WebApp_ChangeSet_2 = new global::System.Data.DataRelation("FK_WebApp_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableWebApp.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_WebApp_ChangeSet_2);
            this.relationFK_WebApp_Node_1 = new global::System.Data.DataRelation("FK_WebApp_Node_1", new global::System.Data.DataColumn[] {
                        this.tableNode.NodeIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableWebApp.NodeIDColumn}, false);
            base.Relations.Add(this.relationFK_WebApp_Node_1);
            this.relationFK_Global_ChangeSet_0 = new global::System.Data.DataRelation("FK_Global_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableGlobal.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_Global_ChangeSet_0);
            this.relationFK_Group_ChangeSet_0 = new global::System.Data.DataRelation("FK_Group_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroup.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_Group_ChangeSet_0);
            this.relationFK_GroupPlugInPermission_Group_1 = new global::System.Data.DataRelation("FK_GroupPlugInPermission_Group_1", new global::System.Data.DataColumn[] {
                        this.tableGroup.GroupIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroupPlugInPermission.GroupIDColumn}, false);
            base.Relations.Add(this.relationFK_GroupPlugInPermission_Group_1);
            this.relationFK_GroupPlugInPermission_PlugIn_0 = new global::System.Data.DataRelation("FK_GroupPlugInPermission_PlugIn_0", new global::System.Data.DataColumn[] {
                        this.tablePlugIn.PlugInIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroupPlugInPermission.PlugInIDColumn}, false);
            base.Relations.Add(this.relationFK_GroupPlugInPermission_PlugIn_0);
            this.relationFK_GroupPlugInPermission_ChangeSet_2 = new global::System.Data.DataRelation("FK_GroupPlugInPermission_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroupPlugInPermission.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_GroupPlugInPermission_ChangeSet_2);
            this.relationFK_HttpHeader_Site_0 = new global::System.Data.DataRelation("FK_HttpHeader_Site_0", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableHttpHeader.SiteIDColumn}, false);
            base.Relations.Add(this.relationFK_HttpHeader_Site_0);
            this.relationFK_HttpHeader_ChangeSet_1 = new global::System.Data.DataRelation("FK_HttpHeader_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableHttpHeader.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_HttpHeader_ChangeSet_1);
            this.relationFK_IPFilter_ChangeSet_0 = new global::System.Data.DataRelation("FK_IPFilter_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableIPFilter.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_IPFilter_ChangeSet_0);
            this.relationFK_User_IPFilterRule = new global::System.Data.DataRelation("FK_User_IPFilterRule", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableIPFilterRule.UserIDColumn}, false);
            base.Relations.Add(this.relationFK_User_IPFilterRule);
            this.relationFK_IPFilterRule_IPFilter_0 = new global::System.Data.DataRelation("FK_IPFilterRule_IPFilter_0", new global::System.Data.DataColumn[] {
                        this.tableIPFilter.IPFilterIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableIPFilterRule.IPFilterIDColumn}, false);
            base.Relations.Add(this.relationFK_IPFilterRule_IPFilter_0);
            this.relationFK_IPFilterRule_ChangeSet_1 = new global::System.Data.DataRelation("FK_IPFilterRule_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableIPFilterRule.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_IPFilterRule_ChangeSet_1);
            this.relationFK_Language_ChangeSet_0 = new global::System.Data.DataRelation("FK_Language_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableLanguage.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_Language_ChangeSet_0);
            this.relationFK_LanguageMessage_Message_0 = new global::System.Data.DataRelation("FK_LanguageMessage_Message_0", new global::System.Data.DataColumn[] {
                        this.tableMessage.MessageIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableLanguageMessage.MessageIDColumn}, false);
            base.Relations.Add(this.relationFK_LanguageMessage_Message_0);
            this.relationFK_LanguageMessage_Language_1 = new global::System.Data.DataRelation("FK_LanguageMessage_Language_1", new global::System.Data.DataColumn[] {
                        this.tableLanguage.LanguageIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableLanguageMessage.LanguageIDColumn}, false);
            base.Relations.Add(this.relationFK_LanguageMessage_Language_1);
            this.relationFK_LanguageMessage_ChangeSet_2 = new global::System.Data.DataRelation("FK_LanguageMessage_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableLanguageMessage.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_LanguageMessage_ChangeSet_2);
            this.relationFK_Membership_Usr_0 = new global::System.Data.DataRelation("FK_Membership_Usr_0", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableMembership.UserIDColumn}, false);
            base.Relations.Add(this.relationFK_Membership_Usr_0);
            this.relationFK_Membership_Group_1 = new global::System.Data.DataRelation("FK_Membership_Group_1", new global::System.Data.DataColumn[] {
                        this.tableGroup.GroupIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableMembership.GroupIDColumn}, false);
            base.Relations.Add(this.relationFK_Membership_Group_1);
            this.relationFK_Membership_ChangeSet_2 = new global::System.Data.DataRelation("FK_Membership_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableMembership.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_Membership_ChangeSet_2);
            this.relationFK_Message_ChangeSet_0 = new global::System.Data.DataRelation("FK_Message_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableMessage.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_Message_ChangeSet_0);
            this.relationFK_MimeType_Site_0 = new global::System.Data.DataRelation("FK_MimeType_Site_0", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableMimeType.SiteIDColumn}, false);
            base.Relations.Add(this.relationFK_MimeType_Site_0);
            this.relationFK_MimeType_ChangeSet_1 = new global::System.Data.DataRelation("FK_MimeType_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableMimeType.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_MimeType_ChangeSet_1);
            this.relationFK_Node_Usr_1 = new global::System.Data.DataRelation("FK_Node_Usr_1", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.OwnerIDColumn}, false);
            base.Relations.Add(this.relationFK_Node_Usr_1);
            this.relationFK_Node_NodeType_0 = new global::System.Data.DataRelation("FK_Node_NodeType_0", new global::System.Data.DataColumn[] {
                        this.tableNodeType.NodeTypeIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.NodeTypeIDColumn}, false);
            base.Relations.Add(this.relationFK_Node_NodeType_0);
            this.relationFK_Node_Group_2 = new global::System.Data.DataRelation("FK_Node_Group_2", new global::System.Data.DataColumn[] {
                        this.tableGroup.GroupIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.GroupIDColumn}, false);
            base.Relations.Add(this.relationFK_Node_Group_2);
            this.relationFK_Node_ChangeSet_3 = new global::System.Data.DataRelation("FK_Node_ChangeSet_3", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_Node_ChangeSet_3);
            this.relationFK_NodeType_ChangeSet_1 = new global::System.Data.DataRelation("FK_NodeType_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableNodeType.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_NodeType_ChangeSet_1);
            this.relationFK_PlugIn_NodeType = new global::System.Data.DataRelation("FK_PlugIn_NodeType", new global::System.Data.DataColumn[] {
                        this.tablePlugIn.PlugInIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableNodeType.PlugInIDColumn}, false);
            base.Relations.Add(this.relationFK_PlugIn_NodeType);
            this.relationFK_PlugIn_PlugInType_0 = new global::System.Data.DataRelation("FK_PlugIn_PlugInType_0", new global::System.Data.DataColumn[] {
                        this.tablePlugInType.PlugInTypeIDColumn}, new global::System.Data.DataColumn[] {
                        this.tablePlugIn.PlugInTypeIDColumn}, false);
            base.Relations.Add(this.relationFK_PlugIn_PlugInType_0);
            this.relationFK_PlugIn_ChangeSet_1 = new global::System.Data.DataRelation("FK_PlugIn_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tablePlugIn.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_PlugIn_ChangeSet_1);
            this.relationFK_PlugInType_ChangeSet_0 = new global::System.Data.DataRelation("FK_PlugInType_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tablePlugInType.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_PlugInType_ChangeSet_0);
            this.relationFK_Server_ChangeSet_0 = new global::System.Data.DataRelation("FK_Server_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableServer.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_Server_ChangeSet_0);
            this.relationFK_ServerSite_Site_0 = new global::System.Data.DataRelation("FK_ServerSite_Site_0", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableServerSite.SiteIDColumn}, false);
            base.Relations.Add(this.relationFK_ServerSite_Site_0);
            this.relationFK_ServerSite_Server_1 = new global::System.Data.DataRelation("FK_ServerSite_Server_1", new global::System.Data.DataColumn[] {
                        this.tableServer.ServerIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableServerSite.ServerIDColumn}, false);
            base.Relations.Add(this.relationFK_ServerSite_Server_1);
            this.relationFK_ServerSite_ChangeSet_2 = new global::System.Data.DataRelation("FK_ServerSite_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableServerSite.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_ServerSite_ChangeSet_2);
            this.relationFK_Site_WebApp_0 = new global::System.Data.DataRelation("FK_Site_WebApp_0", new global::System.Data.DataColumn[] {
                        this.tableWebApp.WebAppIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSite.DefaultWebAppIDColumn}, false);
            base.Relations.Add(this.relationFK_Site_WebApp_0);
            this.relationFK_Site_Usr_2 = new global::System.Data.DataRelation("FK_Site_Usr_2", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSite.AnonymousUserIDColumn}, false);
            base.Relations.Add(this.relationFK_Site_Usr_2);
            this.relationFK_Site_IPFilter_1 = new global::System.Data.DataRelation("FK_Site_IPFilter_1", new global::System.Data.DataColumn[] {
                        this.tableIPFilter.IPFilterIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSite.IPFilterIDColumn}, false);
            base.Relations.Add(this.relationFK_Site_IPFilter_1);
            this.relationFK_Site_ChangeSet_3 = new global::System.Data.DataRelation("FK_Site_ChangeSet_3", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSite.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_Site_ChangeSet_3);
            this.relationFK_SiteUser_WebApp_0 = new global::System.Data.DataRelation("FK_SiteUser_WebApp_0", new global::System.Data.DataColumn[] {
                        this.tableWebApp.WebAppIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteUser.DefaultWebAppIDColumn}, false);
            base.Relations.Add(this.relationFK_SiteUser_WebApp_0);
            this.relationFK_SiteUser_Usr_2 = new global::System.Data.DataRelation("FK_SiteUser_Usr_2", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteUser.UserIDColumn}, false);
            base.Relations.Add(this.relationFK_SiteUser_Usr_2);
            this.relationFK_SiteUser_Site_3 = new global::System.Data.DataRelation("FK_SiteUser_Site_3", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteUser.SiteIDColumn}, false);
            base.Relations.Add(this.relationFK_SiteUser_Site_3);
            this.relationFK_SiteUser_Node_1 = new global::System.Data.DataRelation("FK_SiteUser_Node_1", new global::System.Data.DataColumn[] {
                        this.tableNode.NodeIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteUser.NodeIDColumn}, false);
            base.Relations.Add(this.relationFK_SiteUser_Node_1);
            this.relationFK_SiteUser_ChangeSet_4 = new global::System.Data.DataRelation("FK_SiteUser_ChangeSet_4", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteUser.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_SiteUser_ChangeSet_4);
            this.relationFK_SiteWebApp_WebApp_0 = new global::System.Data.DataRelation("FK_SiteWebApp_WebApp_0", new global::System.Data.DataColumn[] {
                        this.tableWebApp.WebAppIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteWebApp.WebAppIDColumn}, false);
            base.Relations.Add(this.relationFK_SiteWebApp_WebApp_0);
            this.relationFK_SiteWebApp_Site_1 = new global::System.Data.DataRelation("FK_SiteWebApp_Site_1", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteWebApp.SiteIDColumn}, false);
            base.Relations.Add(this.relationFK_SiteWebApp_Site_1);
            this.relationFK_SiteWebApp_ChangeSet_2 = new global::System.Data.DataRelation("FK_SiteWebApp_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSiteWebApp.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_SiteWebApp_ChangeSet_2);
            this.relationFK_SyncInfo_Server_0 = new global::System.Data.DataRelation("FK_SyncInfo_Server_0", new global::System.Data.DataColumn[] {
                        this.tableServer.ServerIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableSyncInfo.ServerIDColumn}, false);
            base.Relations.Add(this.relationFK_SyncInfo_Server_0);
            this.relationFK_TrashHeap1_ChangeSet_0 = new global::System.Data.DataRelation("FK_TrashHeap1_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTrashHeap1.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_TrashHeap1_ChangeSet_0);
            this.relationFK_TrashHeap2_ChangeSet_0 = new global::System.Data.DataRelation("FK_TrashHeap2_ChangeSet_0", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableTrashHeap2.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_TrashHeap2_ChangeSet_0);
            this.relationFK_UniqueUser_Usr_0 = new global::System.Data.DataRelation("FK_UniqueUser_Usr_0", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUniqueUser.UserIDColumn}, false);
            base.Relations.Add(this.relationFK_UniqueUser_Usr_0);
            this.relationFK_UniqueUser_ChangeSet_1 = new global::System.Data.DataRelation("FK_UniqueUser_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUniqueUser.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_UniqueUser_ChangeSet_1);
            this.relationFK_UserPlugInPermission_Usr_0 = new global::System.Data.DataRelation("FK_UserPlugInPermission_Usr_0", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUserPlugInPermission.UserIDColumn}, false);
            base.Relations.Add(this.relationFK_UserPlugInPermission_Usr_0);
            this.relationFK_UserPlugInPermission_PlugIn_1 = new global::System.Data.DataRelation("FK_UserPlugInPermission_PlugIn_1", new global::System.Data.DataColumn[] {
                        this.tablePlugIn.PlugInIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUserPlugInPermission.PlugInIDColumn}, false);
            base.Relations.Add(this.relationFK_UserPlugInPermission_PlugIn_1);
            this.relationFK_UserPlugInPermission_ChangeSet_2 = new global::System.Data.DataRelation("FK_UserPlugInPermission_ChangeSet_2", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUserPlugInPermission.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_UserPlugInPermission_ChangeSet_2);
            this.relationFK_Usr_Language_0 = new global::System.Data.DataRelation("FK_Usr_Language_0", new global::System.Data.DataColumn[] {
                        this.tableLanguage.LanguageIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUser.LanguageIDColumn}, false);
            base.Relations.Add(this.relationFK_Usr_Language_0);
            this.relationFK_Usr_ChangeSet_1 = new global::System.Data.DataRelation("FK_Usr_ChangeSet_1", new global::System.Data.DataColumn[] {
                        this.tableChangeSet.ChangeSetIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableUser.ChangeSetIDColumn}, false);
            base.Relations.Add(this.relationFK_Usr_ChangeSet_1);
            this.relationFK_EmailNotificationUser_Usr_1 = new global::System.Data.DataRelation("FK_EmailNotificationUser_Usr_1", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableEmailNotificationUser.UserIDColumn}, false);
            base.Relations.Add(this.relationFK_EmailNotificationUser_Usr_1);
            this.relationFK_EmailNotificationUser_EmailNotification_0 = new global::System.Data.DataRelation("FK_EmailNotificationUser_EmailNotification_0", new global::System.Data.DataColumn[] {
                        this.tableEmailNotification.EmailNotificationIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableEmailNotificationUser.EmailNotificationIDColumn}, false);
            base.Relations.Add(this.relationFK_EmailNotificationUser_EmailNotification_0);
            this.relationFK_EmailNotificationEvent_EmailNotification_0 = new global::System.Data.DataRelation("FK_EmailNotificationEvent_EmailNotification_0", new global::System.Data.DataColumn[] {
                        this.tableEmailNotification.EmailNotificationIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableEmailNotificationEvent.EmailNotificationIDColumn}, false);
            base.Relations.Add(this.relationFK_EmailNotificationEvent_EmailNotification_0);
            this.relationFK_EmailNotificationSite_Site_1 = new global::System.Data.DataRelation("FK_EmailNotificationSite_Site_1", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableEmailNotificationSite.SiteIDColumn}, false);
            base.Relations.Add(this.relationFK_EmailNotificationSite_Site_1);
            this.relationFK_EmailNotificationSite_EmailNotification_0 = new global::System.Data.DataRelation("FK_EmailNotificationSite_EmailNotification_0", new global::System.Data.DataColumn[] {
                        this.tableEmailNotification.EmailNotificationIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableEmailNotificationSite.EmailNotificationIDColumn}, false);
            base.Relations.Add(this.relationFK_EmailNotificationSite_EmailNotification_0);
            this.relationFK_ProcessRuleUser_Usr_1 = new global::System.Data.DataRelation("FK_ProcessRuleUser_Usr_1", new global::System.Data.DataColumn[] {
                        this.tableUser.UserIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableProcessRuleUser.UserIDColumn}, false);
            base.Relations.Add(this.relationFK_ProcessRuleUser_Usr_1);
            this.relationFK_ProcessRuleUser_ProcessRule_0 = new global::System.Data.DataRelation("FK_ProcessRuleUser_ProcessRule_0", new global::System.Data.DataColumn[] {
                        this.tableProcessRule.ProcessRuleIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableProcessRuleUser.ProcessRuleIDColumn}, false);
            base.Relations.Add(this.relationFK_ProcessRuleUser_ProcessRule_0);
            this.relationFK_ProcessRuleEvent_ProcessRule_0 = new global::System.Data.DataRelation("FK_ProcessRuleEvent_ProcessRule_0", new global::System.Data.DataColumn[] {
                        this.tableProcessRule.ProcessRuleIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableProcessRuleEvent.ProcessRuleIDColumn}, false);
            base.Relations.Add(this.relationFK_ProcessRuleEvent_ProcessRule_0);
            this.relationFK_ProcessRuleSite_Site_1 = new global::System.Data.DataRelation("FK_ProcessRuleSite_Site_1", new global::System.Data.DataColumn[] {
                        this.tableSite.SiteIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableProcessRuleSite.SiteIDColumn}, false);
            base.Relations.Add(this.relationFK_ProcessRuleSite_Site_1);
            this.relationFK_ProcessRuleSite_ProcessRule_0 = new global::System.Data.DataRelation("FK_ProcessRuleSite_ProcessRule_0", new global::System.Data.DataColumn[] {
                        this.tableProcessRule.ProcessRuleIDColumn}, new global::System.Data.DataColumn[] {
                        this.tableProcessRuleSite.ProcessRuleIDColumn}, false);
            base.Relations.Add(this.relationFK_ProcessRuleSite_ProcessRule_0);
        }
    }
}
#pragma warning restore 1591
