// Typed tables and rows of ConfigDataSet: one DataTable class, one DataRow class and one row-change
// event type per table. The column lists are those of the configuration database (User is stored as Usr).
#pragma warning disable 1591
namespace EnterpriseDT.Net.FtpServer.Config {
    public partial class ConfigDataSet {

        /// <summary>The Authenticator table.</summary>
        public partial class AuthenticatorDataTable {
            public event AuthenticatorRowChangeEventHandler AuthenticatorRowChanging { add { authenticatorRowChanging += value; } remove { authenticatorRowChanging -= value; } }
            public event AuthenticatorRowChangeEventHandler AuthenticatorRowChanged { add { authenticatorRowChanged += value; } remove { authenticatorRowChanged -= value; } }
            public event AuthenticatorRowChangeEventHandler AuthenticatorRowDeleting { add { authenticatorRowDeleting += value; } remove { authenticatorRowDeleting -= value; } }
            public event AuthenticatorRowChangeEventHandler AuthenticatorRowDeleted { add { authenticatorRowDeleted += value; } remove { authenticatorRowDeleted -= value; } }

            public global::System.Data.DataColumn EnabledColumn { get { return this.columnEnabled; } }
            public global::System.Data.DataColumn ConfigurationColumn { get { return this.columnConfiguration; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public AuthenticatorRow this[int index] { get { return (AuthenticatorRow)this.Rows[index]; } }

            public void AddAuthenticatorRow(AuthenticatorRow row) {
                this.Rows.Add(row);
            }

            public AuthenticatorRow AddAuthenticatorRow(PlugInRow parentPlugInRowByFK_Authenticator_PlugIn_2, SiteRow parentSiteRowByFK_Authenticator_Site_1, UserRow parentUserRowByFK_Authenticator_Usr_0, bool Enabled, string Configuration, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_Authenticator_ChangeSet_3) {
                AuthenticatorRow row = (AuthenticatorRow)this.NewRow();
                object[] values = new object[] { null, null, null, Enabled, Configuration, CreatedTime, ModifiedTime, null };
                if (parentPlugInRowByFK_Authenticator_PlugIn_2 != null)
                    values[0] = parentPlugInRowByFK_Authenticator_PlugIn_2["PlugInID"];
                if (parentSiteRowByFK_Authenticator_Site_1 != null)
                    values[1] = parentSiteRowByFK_Authenticator_Site_1["SiteID"];
                if (parentUserRowByFK_Authenticator_Usr_0 != null)
                    values[2] = parentUserRowByFK_Authenticator_Usr_0["UserID"];
                if (parentChangeSetRowByFK_Authenticator_ChangeSet_3 != null)
                    values[7] = parentChangeSetRowByFK_Authenticator_ChangeSet_3["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public AuthenticatorRow FindByPlugInIDSiteID(global::System.Guid PlugInID, global::System.Guid SiteID) {
                return (AuthenticatorRow)this.Rows.Find(new object[] { PlugInID, SiteID });
            }

            public override global::System.Data.DataTable Clone() {
                AuthenticatorDataTable cln = (AuthenticatorDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new AuthenticatorDataTable();
            }

            internal void InitVars() {
                this.columnPlugInID = base.Columns["PlugInID"];
                this.columnSiteID = base.Columns["SiteID"];
                this.columnUserID = base.Columns["UserID"];
                this.columnEnabled = base.Columns["Enabled"];
                this.columnConfiguration = base.Columns["Configuration"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnPlugInID = new global::System.Data.DataColumn("PlugInID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlugInID);
                this.columnSiteID = new global::System.Data.DataColumn("SiteID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteID);
                this.columnUserID = new global::System.Data.DataColumn("UserID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserID);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.columnConfiguration = new global::System.Data.DataColumn("Configuration", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConfiguration);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnPlugInID, this.columnSiteID }, true));
                this.columnPlugInID.AllowDBNull = false;
                this.columnSiteID.AllowDBNull = false;
                this.columnEnabled.AllowDBNull = false;
                this.columnEnabled.DefaultValue = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public AuthenticatorRow NewAuthenticatorRow() {
                return (AuthenticatorRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AuthenticatorRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(AuthenticatorRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.authenticatorRowChanged != null)
                    this.authenticatorRowChanged(this, new AuthenticatorRowChangeEvent((AuthenticatorRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.authenticatorRowChanging != null)
                    this.authenticatorRowChanging(this, new AuthenticatorRowChangeEvent((AuthenticatorRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.authenticatorRowDeleted != null)
                    this.authenticatorRowDeleted(this, new AuthenticatorRowChangeEvent((AuthenticatorRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.authenticatorRowDeleting != null)
                    this.authenticatorRowDeleting(this, new AuthenticatorRowChangeEvent((AuthenticatorRow)e.Row, e.Action));
            }

            public void RemoveAuthenticatorRow(AuthenticatorRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the Authenticator table.</summary>
        public partial class AuthenticatorRow : global::System.Data.DataRow {
            private AuthenticatorDataTable tableAuthenticator;

            internal AuthenticatorRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableAuthenticator = (AuthenticatorDataTable)this.Table;
            }

            public global::System.Guid PlugInID {
                get { return (global::System.Guid)this[this.tableAuthenticator.PlugInIDColumn]; }
                set { this[this.tableAuthenticator.PlugInIDColumn] = value; }
            }

            public global::System.Guid SiteID {
                get { return (global::System.Guid)this[this.tableAuthenticator.SiteIDColumn]; }
                set { this[this.tableAuthenticator.SiteIDColumn] = value; }
            }

            public global::System.Guid UserID {
                get {
                    if (this.IsNull(this.tableAuthenticator.UserIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'UserID' in table 'Authenticator' is DBNull.", null);
                    return (global::System.Guid)this[this.tableAuthenticator.UserIDColumn];
                }
                set { this[this.tableAuthenticator.UserIDColumn] = value; }
            }

            public bool IsUserIDNull() { return this.IsNull(this.tableAuthenticator.UserIDColumn); }

            public void SetUserIDNull() { this[this.tableAuthenticator.UserIDColumn] = global::System.Convert.DBNull; }

            public bool Enabled {
                get { return (bool)this[this.tableAuthenticator.EnabledColumn]; }
                set { this[this.tableAuthenticator.EnabledColumn] = value; }
            }

            public string Configuration {
                get { return this.IsNull(this.tableAuthenticator.ConfigurationColumn) ? null : (string)this[this.tableAuthenticator.ConfigurationColumn]; }
                set { this[this.tableAuthenticator.ConfigurationColumn] = value; }
            }

            public bool IsConfigurationNull() { return this.IsNull(this.tableAuthenticator.ConfigurationColumn); }

            public void SetConfigurationNull() { this[this.tableAuthenticator.ConfigurationColumn] = global::System.Convert.DBNull; }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableAuthenticator.CreatedTimeColumn]; }
                set { this[this.tableAuthenticator.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableAuthenticator.ModifiedTimeColumn]; }
                set { this[this.tableAuthenticator.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableAuthenticator.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'Authenticator' is DBNull.", null);
                    return (global::System.Guid)this[this.tableAuthenticator.ChangeSetIDColumn];
                }
                set { this[this.tableAuthenticator.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableAuthenticator.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableAuthenticator.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public UserRow UserRow {
                get { return (UserRow)this.GetParentRow(this.Table.ParentRelations["FK_Authenticator_Usr_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Authenticator_Usr_0"]); }
            }

            public SiteRow SiteRow {
                get { return (SiteRow)this.GetParentRow(this.Table.ParentRelations["FK_Authenticator_Site_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Authenticator_Site_1"]); }
            }

            public PlugInRow PlugInRow {
                get { return (PlugInRow)this.GetParentRow(this.Table.ParentRelations["FK_Authenticator_PlugIn_2"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Authenticator_PlugIn_2"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_Authenticator_ChangeSet_3"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Authenticator_ChangeSet_3"]); }
            }
        }

        /// <summary>Arguments of the Authenticator row-change events.</summary>
        public class AuthenticatorRowChangeEvent : global::System.EventArgs {
            private AuthenticatorRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public AuthenticatorRowChangeEvent(AuthenticatorRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public AuthenticatorRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void AuthenticatorRowChangeEventHandler(object sender, AuthenticatorRowChangeEvent e);

        /// <summary>The WebApp table.</summary>
        [global::System.Serializable()]
        public partial class WebAppDataTable : global::System.Data.TypedTableBase<WebAppRow> {
            private global::System.Data.DataColumn columnWebAppID;
            private global::System.Data.DataColumn columnPlugInID;
            private global::System.Data.DataColumn columnNodeID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnConfiguration;
            private global::System.Data.DataColumn columnSystem;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event WebAppRowChangeEventHandler WebAppRowChanging;
            public event WebAppRowChangeEventHandler WebAppRowChanged;
            public event WebAppRowChangeEventHandler WebAppRowDeleting;
            public event WebAppRowChangeEventHandler WebAppRowDeleted;

            public WebAppDataTable() {
                this.TableName = "WebApp";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn WebAppIDColumn { get { return this.columnWebAppID; } }
            public global::System.Data.DataColumn PlugInIDColumn { get { return this.columnPlugInID; } }
            public global::System.Data.DataColumn NodeIDColumn { get { return this.columnNodeID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn ConfigurationColumn { get { return this.columnConfiguration; } }
            public global::System.Data.DataColumn SystemColumn { get { return this.columnSystem; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public WebAppRow this[int index] { get { return (WebAppRow)this.Rows[index]; } }

            public void AddWebAppRow(WebAppRow row) {
                this.Rows.Add(row);
            }

            public WebAppRow AddWebAppRow(global::System.Guid WebAppID, PlugInRow parentPlugInRowByFK_WebApp_PlugIn_0, NodeRow parentNodeRowByFK_WebApp_Node_1, string Name, string Configuration, bool System, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_WebApp_ChangeSet_2) {
                WebAppRow row = (WebAppRow)this.NewRow();
                object[] values = new object[] { WebAppID, null, null, Name, Configuration, System, CreatedTime, ModifiedTime, null };
                if (parentPlugInRowByFK_WebApp_PlugIn_0 != null)
                    values[1] = parentPlugInRowByFK_WebApp_PlugIn_0["PlugInID"];
                if (parentNodeRowByFK_WebApp_Node_1 != null)
                    values[2] = parentNodeRowByFK_WebApp_Node_1["NodeID"];
                if (parentChangeSetRowByFK_WebApp_ChangeSet_2 != null)
                    values[8] = parentChangeSetRowByFK_WebApp_ChangeSet_2["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public WebAppRow FindByWebAppID(global::System.Guid WebAppID) {
                return (WebAppRow)this.Rows.Find(new object[] { WebAppID });
            }

            public override global::System.Data.DataTable Clone() {
                WebAppDataTable cln = (WebAppDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new WebAppDataTable();
            }

            internal void InitVars() {
                this.columnWebAppID = base.Columns["WebAppID"];
                this.columnPlugInID = base.Columns["PlugInID"];
                this.columnNodeID = base.Columns["NodeID"];
                this.columnName = base.Columns["Name"];
                this.columnConfiguration = base.Columns["Configuration"];
                this.columnSystem = base.Columns["System"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnWebAppID = new global::System.Data.DataColumn("WebAppID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWebAppID);
                this.columnPlugInID = new global::System.Data.DataColumn("PlugInID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlugInID);
                this.columnNodeID = new global::System.Data.DataColumn("NodeID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNodeID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnConfiguration = new global::System.Data.DataColumn("Configuration", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConfiguration);
                this.columnSystem = new global::System.Data.DataColumn("System", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystem);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnWebAppID }, true));
                this.columnWebAppID.AllowDBNull = false;
                this.columnWebAppID.Unique = true;
                this.columnPlugInID.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnSystem.AllowDBNull = false;
                this.columnSystem.DefaultValue = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public WebAppRow NewWebAppRow() {
                return (WebAppRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new WebAppRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(WebAppRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.WebAppRowChanged != null)
                    this.WebAppRowChanged(this, new WebAppRowChangeEvent((WebAppRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.WebAppRowChanging != null)
                    this.WebAppRowChanging(this, new WebAppRowChangeEvent((WebAppRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.WebAppRowDeleted != null)
                    this.WebAppRowDeleted(this, new WebAppRowChangeEvent((WebAppRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.WebAppRowDeleting != null)
                    this.WebAppRowDeleting(this, new WebAppRowChangeEvent((WebAppRow)e.Row, e.Action));
            }

            public void RemoveWebAppRow(WebAppRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the WebApp table.</summary>
        public partial class WebAppRow : global::System.Data.DataRow {
            private WebAppDataTable tableWebApp;

            internal WebAppRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableWebApp = (WebAppDataTable)this.Table;
            }

            public global::System.Guid WebAppID {
                get { return (global::System.Guid)this[this.tableWebApp.WebAppIDColumn]; }
                set { this[this.tableWebApp.WebAppIDColumn] = value; }
            }

            public global::System.Guid PlugInID {
                get { return (global::System.Guid)this[this.tableWebApp.PlugInIDColumn]; }
                set { this[this.tableWebApp.PlugInIDColumn] = value; }
            }

            public global::System.Guid NodeID {
                get {
                    if (this.IsNull(this.tableWebApp.NodeIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'NodeID' in table 'WebApp' is DBNull.", null);
                    return (global::System.Guid)this[this.tableWebApp.NodeIDColumn];
                }
                set { this[this.tableWebApp.NodeIDColumn] = value; }
            }

            public bool IsNodeIDNull() { return this.IsNull(this.tableWebApp.NodeIDColumn); }

            public void SetNodeIDNull() { this[this.tableWebApp.NodeIDColumn] = global::System.Convert.DBNull; }

            public string Name {
                get { return this.IsNull(this.tableWebApp.NameColumn) ? null : (string)this[this.tableWebApp.NameColumn]; }
                set { this[this.tableWebApp.NameColumn] = value; }
            }

            public string Configuration {
                get { return this.IsNull(this.tableWebApp.ConfigurationColumn) ? null : (string)this[this.tableWebApp.ConfigurationColumn]; }
                set { this[this.tableWebApp.ConfigurationColumn] = value; }
            }

            public bool IsConfigurationNull() { return this.IsNull(this.tableWebApp.ConfigurationColumn); }

            public void SetConfigurationNull() { this[this.tableWebApp.ConfigurationColumn] = global::System.Convert.DBNull; }

            public bool System {
                get { return (bool)this[this.tableWebApp.SystemColumn]; }
                set { this[this.tableWebApp.SystemColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableWebApp.CreatedTimeColumn]; }
                set { this[this.tableWebApp.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableWebApp.ModifiedTimeColumn]; }
                set { this[this.tableWebApp.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableWebApp.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'WebApp' is DBNull.", null);
                    return (global::System.Guid)this[this.tableWebApp.ChangeSetIDColumn];
                }
                set { this[this.tableWebApp.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableWebApp.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableWebApp.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public PlugInRow PlugInRow {
                get { return (PlugInRow)this.GetParentRow(this.Table.ParentRelations["FK_WebApp_PlugIn_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_WebApp_PlugIn_0"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_WebApp_ChangeSet_2"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_WebApp_ChangeSet_2"]); }
            }

            public NodeRow NodeRow {
                get { return (NodeRow)this.GetParentRow(this.Table.ParentRelations["FK_WebApp_Node_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_WebApp_Node_1"]); }
            }

            public SiteRow[] GetSiteRows() {
                if (this.Table.ChildRelations["FK_Site_WebApp_0"] == null)
                    return new SiteRow[0];
                return (SiteRow[])base.GetChildRows(this.Table.ChildRelations["FK_Site_WebApp_0"]);
            }

            public SiteUserRow[] GetSiteUserRows() {
                if (this.Table.ChildRelations["FK_SiteUser_WebApp_0"] == null)
                    return new SiteUserRow[0];
                return (SiteUserRow[])base.GetChildRows(this.Table.ChildRelations["FK_SiteUser_WebApp_0"]);
            }

            public SiteWebAppRow[] GetSiteWebAppRows() {
                if (this.Table.ChildRelations["FK_SiteWebApp_WebApp_0"] == null)
                    return new SiteWebAppRow[0];
                return (SiteWebAppRow[])base.GetChildRows(this.Table.ChildRelations["FK_SiteWebApp_WebApp_0"]);
            }
        }

        /// <summary>Arguments of the WebApp row-change events.</summary>
        public class WebAppRowChangeEvent : global::System.EventArgs {
            private WebAppRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public WebAppRowChangeEvent(WebAppRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public WebAppRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void WebAppRowChangeEventHandler(object sender, WebAppRowChangeEvent e);

        /// <summary>The ChangeSet table.</summary>
        [global::System.Serializable()]
        public partial class ChangeSetDataTable : global::System.Data.TypedTableBase<ChangeSetRow> {
            private global::System.Data.DataColumn columnChangeSetID;
            private global::System.Data.DataColumn columnSequence;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnIsPrimary;
            public event ChangeSetRowChangeEventHandler ChangeSetRowChanging;
            public event ChangeSetRowChangeEventHandler ChangeSetRowChanged;
            public event ChangeSetRowChangeEventHandler ChangeSetRowDeleting;
            public event ChangeSetRowChangeEventHandler ChangeSetRowDeleted;

            public ChangeSetDataTable() {
                this.TableName = "ChangeSet";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }
            public global::System.Data.DataColumn SequenceColumn { get { return this.columnSequence; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn IsPrimaryColumn { get { return this.columnIsPrimary; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public ChangeSetRow this[int index] { get { return (ChangeSetRow)this.Rows[index]; } }

            public void AddChangeSetRow(ChangeSetRow row) {
                this.Rows.Add(row);
            }

            public ChangeSetRow AddChangeSetRow(global::System.Guid ChangeSetID, int Sequence, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, bool IsPrimary) {
                ChangeSetRow row = (ChangeSetRow)this.NewRow();
                object[] values = new object[] { ChangeSetID, Sequence, CreatedTime, ModifiedTime, IsPrimary };
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public ChangeSetRow FindByChangeSetID(global::System.Guid ChangeSetID) {
                return (ChangeSetRow)this.Rows.Find(new object[] { ChangeSetID });
            }

            public override global::System.Data.DataTable Clone() {
                ChangeSetDataTable cln = (ChangeSetDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ChangeSetDataTable();
            }

            internal void InitVars() {
                this.columnChangeSetID = base.Columns["ChangeSetID"];
                this.columnSequence = base.Columns["Sequence"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnIsPrimary = base.Columns["IsPrimary"];
            }

            private void InitClass() {
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.columnSequence = new global::System.Data.DataColumn("Sequence", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSequence);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnIsPrimary = new global::System.Data.DataColumn("IsPrimary", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsPrimary);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnChangeSetID }, true));
                this.columnChangeSetID.AllowDBNull = false;
                this.columnChangeSetID.Unique = true;
                this.columnSequence.AllowDBNull = false;
                this.columnSequence.DefaultValue = 0;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
                this.columnIsPrimary.AllowDBNull = false;
                this.columnIsPrimary.DefaultValue = false;
            }

            public ChangeSetRow NewChangeSetRow() {
                return (ChangeSetRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ChangeSetRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ChangeSetRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.ChangeSetRowChanged != null)
                    this.ChangeSetRowChanged(this, new ChangeSetRowChangeEvent((ChangeSetRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.ChangeSetRowChanging != null)
                    this.ChangeSetRowChanging(this, new ChangeSetRowChangeEvent((ChangeSetRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.ChangeSetRowDeleted != null)
                    this.ChangeSetRowDeleted(this, new ChangeSetRowChangeEvent((ChangeSetRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.ChangeSetRowDeleting != null)
                    this.ChangeSetRowDeleting(this, new ChangeSetRowChangeEvent((ChangeSetRow)e.Row, e.Action));
            }

            public void RemoveChangeSetRow(ChangeSetRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the ChangeSet table.</summary>
        public partial class ChangeSetRow : global::System.Data.DataRow {
            private ChangeSetDataTable tableChangeSet;

            internal ChangeSetRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableChangeSet = (ChangeSetDataTable)this.Table;
            }

            public global::System.Guid ChangeSetID {
                get { return (global::System.Guid)this[this.tableChangeSet.ChangeSetIDColumn]; }
                set { this[this.tableChangeSet.ChangeSetIDColumn] = value; }
            }

            public int Sequence {
                get { return (int)this[this.tableChangeSet.SequenceColumn]; }
                set { this[this.tableChangeSet.SequenceColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableChangeSet.CreatedTimeColumn]; }
                set { this[this.tableChangeSet.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableChangeSet.ModifiedTimeColumn]; }
                set { this[this.tableChangeSet.ModifiedTimeColumn] = value; }
            }

            public bool IsPrimary {
                get { return (bool)this[this.tableChangeSet.IsPrimaryColumn]; }
                set { this[this.tableChangeSet.IsPrimaryColumn] = value; }
            }

            public AuthenticatorRow[] GetAuthenticatorRows() {
                if (this.Table.ChildRelations["FK_Authenticator_ChangeSet_3"] == null)
                    return new AuthenticatorRow[0];
                return (AuthenticatorRow[])base.GetChildRows(this.Table.ChildRelations["FK_Authenticator_ChangeSet_3"]);
            }

            public WebAppRow[] GetWebAppRows() {
                if (this.Table.ChildRelations["FK_WebApp_ChangeSet_2"] == null)
                    return new WebAppRow[0];
                return (WebAppRow[])base.GetChildRows(this.Table.ChildRelations["FK_WebApp_ChangeSet_2"]);
            }

            public GlobalRow[] GetGlobalRows() {
                if (this.Table.ChildRelations["FK_Global_ChangeSet_0"] == null)
                    return new GlobalRow[0];
                return (GlobalRow[])base.GetChildRows(this.Table.ChildRelations["FK_Global_ChangeSet_0"]);
            }

            public GroupRow[] GetGroupRows() {
                if (this.Table.ChildRelations["FK_Group_ChangeSet_0"] == null)
                    return new GroupRow[0];
                return (GroupRow[])base.GetChildRows(this.Table.ChildRelations["FK_Group_ChangeSet_0"]);
            }

            public GroupPlugInPermissionRow[] GetGroupPlugInPermissionRows() {
                if (this.Table.ChildRelations["FK_GroupPlugInPermission_ChangeSet_2"] == null)
                    return new GroupPlugInPermissionRow[0];
                return (GroupPlugInPermissionRow[])base.GetChildRows(this.Table.ChildRelations["FK_GroupPlugInPermission_ChangeSet_2"]);
            }

            public HttpHeaderRow[] GetHttpHeaderRows() {
                if (this.Table.ChildRelations["FK_HttpHeader_ChangeSet_1"] == null)
                    return new HttpHeaderRow[0];
                return (HttpHeaderRow[])base.GetChildRows(this.Table.ChildRelations["FK_HttpHeader_ChangeSet_1"]);
            }

            public IPFilterRow[] GetIPFilterRows() {
                if (this.Table.ChildRelations["FK_IPFilter_ChangeSet_0"] == null)
                    return new IPFilterRow[0];
                return (IPFilterRow[])base.GetChildRows(this.Table.ChildRelations["FK_IPFilter_ChangeSet_0"]);
            }

            public IPFilterRuleRow[] GetIPFilterRuleRows() {
                if (this.Table.ChildRelations["FK_IPFilterRule_ChangeSet_1"] == null)
                    return new IPFilterRuleRow[0];
                return (IPFilterRuleRow[])base.GetChildRows(this.Table.ChildRelations["FK_IPFilterRule_ChangeSet_1"]);
            }

            public LanguageRow[] GetLanguageRows() {
                if (this.Table.ChildRelations["FK_Language_ChangeSet_0"] == null)
                    return new LanguageRow[0];
                return (LanguageRow[])base.GetChildRows(this.Table.ChildRelations["FK_Language_ChangeSet_0"]);
            }

            public LanguageMessageRow[] GetLanguageMessageRows() {
                if (this.Table.ChildRelations["FK_LanguageMessage_ChangeSet_2"] == null)
                    return new LanguageMessageRow[0];
                return (LanguageMessageRow[])base.GetChildRows(this.Table.ChildRelations["FK_LanguageMessage_ChangeSet_2"]);
            }

            public MembershipRow[] GetMembershipRows() {
                if (this.Table.ChildRelations["FK_Membership_ChangeSet_2"] == null)
                    return new MembershipRow[0];
                return (MembershipRow[])base.GetChildRows(this.Table.ChildRelations["FK_Membership_ChangeSet_2"]);
            }

            public MessageRow[] GetMessageRows() {
                if (this.Table.ChildRelations["FK_Message_ChangeSet_0"] == null)
                    return new MessageRow[0];
                return (MessageRow[])base.GetChildRows(this.Table.ChildRelations["FK_Message_ChangeSet_0"]);
            }

            public MimeTypeRow[] GetMimeTypeRows() {
                if (this.Table.ChildRelations["FK_MimeType_ChangeSet_1"] == null)
                    return new MimeTypeRow[0];
                return (MimeTypeRow[])base.GetChildRows(this.Table.ChildRelations["FK_MimeType_ChangeSet_1"]);
            }

            public NodeRow[] GetNodeRows() {
                if (this.Table.ChildRelations["FK_Node_ChangeSet_3"] == null)
                    return new NodeRow[0];
                return (NodeRow[])base.GetChildRows(this.Table.ChildRelations["FK_Node_ChangeSet_3"]);
            }

            public NodeTypeRow[] GetNodeTypeRows() {
                if (this.Table.ChildRelations["FK_NodeType_ChangeSet_1"] == null)
                    return new NodeTypeRow[0];
                return (NodeTypeRow[])base.GetChildRows(this.Table.ChildRelations["FK_NodeType_ChangeSet_1"]);
            }

            public PlugInRow[] GetPlugInRows() {
                if (this.Table.ChildRelations["FK_PlugIn_ChangeSet_1"] == null)
                    return new PlugInRow[0];
                return (PlugInRow[])base.GetChildRows(this.Table.ChildRelations["FK_PlugIn_ChangeSet_1"]);
            }

            public PlugInTypeRow[] GetPlugInTypeRows() {
                if (this.Table.ChildRelations["FK_PlugInType_ChangeSet_0"] == null)
                    return new PlugInTypeRow[0];
                return (PlugInTypeRow[])base.GetChildRows(this.Table.ChildRelations["FK_PlugInType_ChangeSet_0"]);
            }

            public ServerRow[] GetServerRows() {
                if (this.Table.ChildRelations["FK_Server_ChangeSet_0"] == null)
                    return new ServerRow[0];
                return (ServerRow[])base.GetChildRows(this.Table.ChildRelations["FK_Server_ChangeSet_0"]);
            }

            public ServerSiteRow[] GetServerSiteRows() {
                if (this.Table.ChildRelations["FK_ServerSite_ChangeSet_2"] == null)
                    return new ServerSiteRow[0];
                return (ServerSiteRow[])base.GetChildRows(this.Table.ChildRelations["FK_ServerSite_ChangeSet_2"]);
            }

            public SiteRow[] GetSiteRows() {
                if (this.Table.ChildRelations["FK_Site_ChangeSet_3"] == null)
                    return new SiteRow[0];
                return (SiteRow[])base.GetChildRows(this.Table.ChildRelations["FK_Site_ChangeSet_3"]);
            }

            public SiteUserRow[] GetSiteUserRows() {
                if (this.Table.ChildRelations["FK_SiteUser_ChangeSet_4"] == null)
                    return new SiteUserRow[0];
                return (SiteUserRow[])base.GetChildRows(this.Table.ChildRelations["FK_SiteUser_ChangeSet_4"]);
            }

            public SiteWebAppRow[] GetSiteWebAppRows() {
                if (this.Table.ChildRelations["FK_SiteWebApp_ChangeSet_2"] == null)
                    return new SiteWebAppRow[0];
                return (SiteWebAppRow[])base.GetChildRows(this.Table.ChildRelations["FK_SiteWebApp_ChangeSet_2"]);
            }

            public TrashHeap1Row[] GetTrashHeap1Rows() {
                if (this.Table.ChildRelations["FK_TrashHeap1_ChangeSet_0"] == null)
                    return new TrashHeap1Row[0];
                return (TrashHeap1Row[])base.GetChildRows(this.Table.ChildRelations["FK_TrashHeap1_ChangeSet_0"]);
            }

            public TrashHeap2Row[] GetTrashHeap2Rows() {
                if (this.Table.ChildRelations["FK_TrashHeap2_ChangeSet_0"] == null)
                    return new TrashHeap2Row[0];
                return (TrashHeap2Row[])base.GetChildRows(this.Table.ChildRelations["FK_TrashHeap2_ChangeSet_0"]);
            }

            public UniqueUserRow[] GetUniqueUserRows() {
                if (this.Table.ChildRelations["FK_UniqueUser_ChangeSet_1"] == null)
                    return new UniqueUserRow[0];
                return (UniqueUserRow[])base.GetChildRows(this.Table.ChildRelations["FK_UniqueUser_ChangeSet_1"]);
            }

            public UserPlugInPermissionRow[] GetUserPlugInPermissionRows() {
                if (this.Table.ChildRelations["FK_UserPlugInPermission_ChangeSet_2"] == null)
                    return new UserPlugInPermissionRow[0];
                return (UserPlugInPermissionRow[])base.GetChildRows(this.Table.ChildRelations["FK_UserPlugInPermission_ChangeSet_2"]);
            }

            public UserRow[] GetUserRows() {
                if (this.Table.ChildRelations["FK_Usr_ChangeSet_1"] == null)
                    return new UserRow[0];
                return (UserRow[])base.GetChildRows(this.Table.ChildRelations["FK_Usr_ChangeSet_1"]);
            }
        }

        /// <summary>Arguments of the ChangeSet row-change events.</summary>
        public class ChangeSetRowChangeEvent : global::System.EventArgs {
            private ChangeSetRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public ChangeSetRowChangeEvent(ChangeSetRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ChangeSetRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void ChangeSetRowChangeEventHandler(object sender, ChangeSetRowChangeEvent e);

        /// <summary>The Global table.</summary>
        [global::System.Serializable()]
        public partial class GlobalDataTable : global::System.Data.TypedTableBase<GlobalRow> {
            private global::System.Data.DataColumn columnGlobalID;
            private global::System.Data.DataColumn columnEncryptionPassword;
            private global::System.Data.DataColumn columnStorePasswords;
            private global::System.Data.DataColumn columnPasswordMinLength;
            private global::System.Data.DataColumn columnPasswordMixedCase;
            private global::System.Data.DataColumn columnPasswordDigit;
            private global::System.Data.DataColumn columnPasswordSpecial;
            private global::System.Data.DataColumn columnAllowChangePassword;
            private global::System.Data.DataColumn columnPasswordExpirySoftDays;
            private global::System.Data.DataColumn columnPasswordExpiryHardDays;
            private global::System.Data.DataColumn columnSmtpAddress;
            private global::System.Data.DataColumn columnSmtpPort;
            private global::System.Data.DataColumn columnSmtpUserName;
            private global::System.Data.DataColumn columnSmtpPasswordEncrypted;
            private global::System.Data.DataColumn columnSmtpEnableSSL;
            private global::System.Data.DataColumn columnEmailFromDefault;
            private global::System.Data.DataColumn columnProcessKillOnExit;
            private global::System.Data.DataColumn columnProcessRunTimeout;
            private global::System.Data.DataColumn columnProcessMax;
            private global::System.Data.DataColumn columnProcessRunSequentially;
            private global::System.Data.DataColumn columnAuditEnabled;
            private global::System.Data.DataColumn columnAuditUseRollingFiles;
            private global::System.Data.DataColumn columnAuditMaxRollingFiles;
            private global::System.Data.DataColumn columnEventRecordingEnabled;
            private global::System.Data.DataColumn columnEventImportAuditing;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event GlobalRowChangeEventHandler GlobalRowChanging;
            public event GlobalRowChangeEventHandler GlobalRowChanged;
            public event GlobalRowChangeEventHandler GlobalRowDeleting;
            public event GlobalRowChangeEventHandler GlobalRowDeleted;

            public GlobalDataTable() {
                this.TableName = "Global";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn GlobalIDColumn { get { return this.columnGlobalID; } }
            public global::System.Data.DataColumn EncryptionPasswordColumn { get { return this.columnEncryptionPassword; } }
            public global::System.Data.DataColumn StorePasswordsColumn { get { return this.columnStorePasswords; } }
            public global::System.Data.DataColumn PasswordMinLengthColumn { get { return this.columnPasswordMinLength; } }
            public global::System.Data.DataColumn PasswordMixedCaseColumn { get { return this.columnPasswordMixedCase; } }
            public global::System.Data.DataColumn PasswordDigitColumn { get { return this.columnPasswordDigit; } }
            public global::System.Data.DataColumn PasswordSpecialColumn { get { return this.columnPasswordSpecial; } }
            public global::System.Data.DataColumn AllowChangePasswordColumn { get { return this.columnAllowChangePassword; } }
            public global::System.Data.DataColumn PasswordExpirySoftDaysColumn { get { return this.columnPasswordExpirySoftDays; } }
            public global::System.Data.DataColumn PasswordExpiryHardDaysColumn { get { return this.columnPasswordExpiryHardDays; } }
            public global::System.Data.DataColumn SmtpAddressColumn { get { return this.columnSmtpAddress; } }
            public global::System.Data.DataColumn SmtpPortColumn { get { return this.columnSmtpPort; } }
            public global::System.Data.DataColumn SmtpUserNameColumn { get { return this.columnSmtpUserName; } }
            public global::System.Data.DataColumn SmtpPasswordEncryptedColumn { get { return this.columnSmtpPasswordEncrypted; } }
            public global::System.Data.DataColumn SmtpEnableSSLColumn { get { return this.columnSmtpEnableSSL; } }
            public global::System.Data.DataColumn EmailFromDefaultColumn { get { return this.columnEmailFromDefault; } }
            public global::System.Data.DataColumn ProcessKillOnExitColumn { get { return this.columnProcessKillOnExit; } }
            public global::System.Data.DataColumn ProcessRunTimeoutColumn { get { return this.columnProcessRunTimeout; } }
            public global::System.Data.DataColumn ProcessMaxColumn { get { return this.columnProcessMax; } }
            public global::System.Data.DataColumn ProcessRunSequentiallyColumn { get { return this.columnProcessRunSequentially; } }
            public global::System.Data.DataColumn AuditEnabledColumn { get { return this.columnAuditEnabled; } }
            public global::System.Data.DataColumn AuditUseRollingFilesColumn { get { return this.columnAuditUseRollingFiles; } }
            public global::System.Data.DataColumn AuditMaxRollingFilesColumn { get { return this.columnAuditMaxRollingFiles; } }
            public global::System.Data.DataColumn EventRecordingEnabledColumn { get { return this.columnEventRecordingEnabled; } }
            public global::System.Data.DataColumn EventImportAuditingColumn { get { return this.columnEventImportAuditing; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public GlobalRow this[int index] { get { return (GlobalRow)this.Rows[index]; } }

            public void AddGlobalRow(GlobalRow row) {
                this.Rows.Add(row);
            }

            public GlobalRow AddGlobalRow(global::System.Guid GlobalID, string EncryptionPassword, bool StorePasswords, short PasswordMinLength, bool PasswordMixedCase, bool PasswordDigit, bool PasswordSpecial, bool AllowChangePassword, int PasswordExpirySoftDays, int PasswordExpiryHardDays, string SmtpAddress, int SmtpPort, string SmtpUserName, byte[] SmtpPasswordEncrypted, bool SmtpEnableSSL, string EmailFromDefault, bool ProcessKillOnExit, int ProcessRunTimeout, int ProcessMax, bool ProcessRunSequentially, bool AuditEnabled, bool AuditUseRollingFiles, int AuditMaxRollingFiles, bool EventRecordingEnabled, bool EventImportAuditing, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_Global_ChangeSet_0) {
                GlobalRow row = (GlobalRow)this.NewRow();
                object[] values = new object[] { GlobalID, EncryptionPassword, StorePasswords, PasswordMinLength, PasswordMixedCase, PasswordDigit, PasswordSpecial, AllowChangePassword, PasswordExpirySoftDays, PasswordExpiryHardDays, SmtpAddress, SmtpPort, SmtpUserName, SmtpPasswordEncrypted, SmtpEnableSSL, EmailFromDefault, ProcessKillOnExit, ProcessRunTimeout, ProcessMax, ProcessRunSequentially, AuditEnabled, AuditUseRollingFiles, AuditMaxRollingFiles, EventRecordingEnabled, EventImportAuditing, CreatedTime, ModifiedTime, null };
                if (parentChangeSetRowByFK_Global_ChangeSet_0 != null)
                    values[27] = parentChangeSetRowByFK_Global_ChangeSet_0["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public GlobalRow FindByGlobalID(global::System.Guid GlobalID) {
                return (GlobalRow)this.Rows.Find(new object[] { GlobalID });
            }

            public override global::System.Data.DataTable Clone() {
                GlobalDataTable cln = (GlobalDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new GlobalDataTable();
            }

            internal void InitVars() {
                this.columnGlobalID = base.Columns["GlobalID"];
                this.columnEncryptionPassword = base.Columns["EncryptionPassword"];
                this.columnStorePasswords = base.Columns["StorePasswords"];
                this.columnPasswordMinLength = base.Columns["PasswordMinLength"];
                this.columnPasswordMixedCase = base.Columns["PasswordMixedCase"];
                this.columnPasswordDigit = base.Columns["PasswordDigit"];
                this.columnPasswordSpecial = base.Columns["PasswordSpecial"];
                this.columnAllowChangePassword = base.Columns["AllowChangePassword"];
                this.columnPasswordExpirySoftDays = base.Columns["PasswordExpirySoftDays"];
                this.columnPasswordExpiryHardDays = base.Columns["PasswordExpiryHardDays"];
                this.columnSmtpAddress = base.Columns["SmtpAddress"];
                this.columnSmtpPort = base.Columns["SmtpPort"];
                this.columnSmtpUserName = base.Columns["SmtpUserName"];
                this.columnSmtpPasswordEncrypted = base.Columns["SmtpPasswordEncrypted"];
                this.columnSmtpEnableSSL = base.Columns["SmtpEnableSSL"];
                this.columnEmailFromDefault = base.Columns["EmailFromDefault"];
                this.columnProcessKillOnExit = base.Columns["ProcessKillOnExit"];
                this.columnProcessRunTimeout = base.Columns["ProcessRunTimeout"];
                this.columnProcessMax = base.Columns["ProcessMax"];
                this.columnProcessRunSequentially = base.Columns["ProcessRunSequentially"];
                this.columnAuditEnabled = base.Columns["AuditEnabled"];
                this.columnAuditUseRollingFiles = base.Columns["AuditUseRollingFiles"];
                this.columnAuditMaxRollingFiles = base.Columns["AuditMaxRollingFiles"];
                this.columnEventRecordingEnabled = base.Columns["EventRecordingEnabled"];
                this.columnEventImportAuditing = base.Columns["EventImportAuditing"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnGlobalID = new global::System.Data.DataColumn("GlobalID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGlobalID);
                this.columnEncryptionPassword = new global::System.Data.DataColumn("EncryptionPassword", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncryptionPassword);
                this.columnStorePasswords = new global::System.Data.DataColumn("StorePasswords", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStorePasswords);
                this.columnPasswordMinLength = new global::System.Data.DataColumn("PasswordMinLength", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasswordMinLength);
                this.columnPasswordMixedCase = new global::System.Data.DataColumn("PasswordMixedCase", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasswordMixedCase);
                this.columnPasswordDigit = new global::System.Data.DataColumn("PasswordDigit", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasswordDigit);
                this.columnPasswordSpecial = new global::System.Data.DataColumn("PasswordSpecial", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasswordSpecial);
                this.columnAllowChangePassword = new global::System.Data.DataColumn("AllowChangePassword", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllowChangePassword);
                this.columnPasswordExpirySoftDays = new global::System.Data.DataColumn("PasswordExpirySoftDays", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasswordExpirySoftDays);
                this.columnPasswordExpiryHardDays = new global::System.Data.DataColumn("PasswordExpiryHardDays", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasswordExpiryHardDays);
                this.columnSmtpAddress = new global::System.Data.DataColumn("SmtpAddress", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmtpAddress);
                this.columnSmtpPort = new global::System.Data.DataColumn("SmtpPort", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmtpPort);
                this.columnSmtpUserName = new global::System.Data.DataColumn("SmtpUserName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmtpUserName);
                this.columnSmtpPasswordEncrypted = new global::System.Data.DataColumn("SmtpPasswordEncrypted", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmtpPasswordEncrypted);
                this.columnSmtpEnableSSL = new global::System.Data.DataColumn("SmtpEnableSSL", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSmtpEnableSSL);
                this.columnEmailFromDefault = new global::System.Data.DataColumn("EmailFromDefault", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmailFromDefault);
                this.columnProcessKillOnExit = new global::System.Data.DataColumn("ProcessKillOnExit", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcessKillOnExit);
                this.columnProcessRunTimeout = new global::System.Data.DataColumn("ProcessRunTimeout", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcessRunTimeout);
                this.columnProcessMax = new global::System.Data.DataColumn("ProcessMax", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcessMax);
                this.columnProcessRunSequentially = new global::System.Data.DataColumn("ProcessRunSequentially", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcessRunSequentially);
                this.columnAuditEnabled = new global::System.Data.DataColumn("AuditEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAuditEnabled);
                this.columnAuditUseRollingFiles = new global::System.Data.DataColumn("AuditUseRollingFiles", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAuditUseRollingFiles);
                this.columnAuditMaxRollingFiles = new global::System.Data.DataColumn("AuditMaxRollingFiles", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAuditMaxRollingFiles);
                this.columnEventRecordingEnabled = new global::System.Data.DataColumn("EventRecordingEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEventRecordingEnabled);
                this.columnEventImportAuditing = new global::System.Data.DataColumn("EventImportAuditing", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEventImportAuditing);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnGlobalID }, true));
                this.columnGlobalID.AllowDBNull = false;
                this.columnGlobalID.Unique = true;
                this.columnEncryptionPassword.AllowDBNull = false;
                this.columnEncryptionPassword.MaxLength = 1024;
                this.columnStorePasswords.AllowDBNull = false;
                this.columnStorePasswords.DefaultValue = false;
                this.columnPasswordMinLength.AllowDBNull = false;
                this.columnPasswordMinLength.DefaultValue = (short)0;
                this.columnPasswordMixedCase.AllowDBNull = false;
                this.columnPasswordMixedCase.DefaultValue = false;
                this.columnPasswordDigit.AllowDBNull = false;
                this.columnPasswordDigit.DefaultValue = false;
                this.columnPasswordSpecial.AllowDBNull = false;
                this.columnPasswordSpecial.DefaultValue = false;
                this.columnAllowChangePassword.AllowDBNull = false;
                this.columnAllowChangePassword.DefaultValue = false;
                this.columnSmtpAddress.MaxLength = 1024;
                this.columnSmtpUserName.MaxLength = 1024;
                this.columnEmailFromDefault.MaxLength = 1024;
                this.columnProcessKillOnExit.AllowDBNull = false;
                this.columnProcessKillOnExit.DefaultValue = false;
                this.columnProcessRunSequentially.AllowDBNull = false;
                this.columnProcessRunSequentially.DefaultValue = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public GlobalRow NewGlobalRow() {
                return (GlobalRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new GlobalRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(GlobalRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.GlobalRowChanged != null)
                    this.GlobalRowChanged(this, new GlobalRowChangeEvent((GlobalRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.GlobalRowChanging != null)
                    this.GlobalRowChanging(this, new GlobalRowChangeEvent((GlobalRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.GlobalRowDeleted != null)
                    this.GlobalRowDeleted(this, new GlobalRowChangeEvent((GlobalRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.GlobalRowDeleting != null)
                    this.GlobalRowDeleting(this, new GlobalRowChangeEvent((GlobalRow)e.Row, e.Action));
            }

            public void RemoveGlobalRow(GlobalRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the Global table.</summary>
        public partial class GlobalRow : global::System.Data.DataRow {
            private GlobalDataTable tableGlobal;

            internal GlobalRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableGlobal = (GlobalDataTable)this.Table;
            }

            public global::System.Guid GlobalID {
                get { return (global::System.Guid)this[this.tableGlobal.GlobalIDColumn]; }
                set { this[this.tableGlobal.GlobalIDColumn] = value; }
            }

            public string EncryptionPassword {
                get { return this.IsNull(this.tableGlobal.EncryptionPasswordColumn) ? null : (string)this[this.tableGlobal.EncryptionPasswordColumn]; }
                set { this[this.tableGlobal.EncryptionPasswordColumn] = value; }
            }

            public bool StorePasswords {
                get { return (bool)this[this.tableGlobal.StorePasswordsColumn]; }
                set { this[this.tableGlobal.StorePasswordsColumn] = value; }
            }

            public short PasswordMinLength {
                get { return (short)this[this.tableGlobal.PasswordMinLengthColumn]; }
                set { this[this.tableGlobal.PasswordMinLengthColumn] = value; }
            }

            public bool PasswordMixedCase {
                get { return (bool)this[this.tableGlobal.PasswordMixedCaseColumn]; }
                set { this[this.tableGlobal.PasswordMixedCaseColumn] = value; }
            }

            public bool PasswordDigit {
                get { return (bool)this[this.tableGlobal.PasswordDigitColumn]; }
                set { this[this.tableGlobal.PasswordDigitColumn] = value; }
            }

            public bool PasswordSpecial {
                get { return (bool)this[this.tableGlobal.PasswordSpecialColumn]; }
                set { this[this.tableGlobal.PasswordSpecialColumn] = value; }
            }

            public bool AllowChangePassword {
                get { return (bool)this[this.tableGlobal.AllowChangePasswordColumn]; }
                set { this[this.tableGlobal.AllowChangePasswordColumn] = value; }
            }

            public int PasswordExpirySoftDays {
                get {
                    if (this.IsNull(this.tableGlobal.PasswordExpirySoftDaysColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'PasswordExpirySoftDays' in table 'Global' is DBNull.", null);
                    return (int)this[this.tableGlobal.PasswordExpirySoftDaysColumn];
                }
                set { this[this.tableGlobal.PasswordExpirySoftDaysColumn] = value; }
            }

            public bool IsPasswordExpirySoftDaysNull() { return this.IsNull(this.tableGlobal.PasswordExpirySoftDaysColumn); }

            public void SetPasswordExpirySoftDaysNull() { this[this.tableGlobal.PasswordExpirySoftDaysColumn] = global::System.Convert.DBNull; }

            public int PasswordExpiryHardDays {
                get {
                    if (this.IsNull(this.tableGlobal.PasswordExpiryHardDaysColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'PasswordExpiryHardDays' in table 'Global' is DBNull.", null);
                    return (int)this[this.tableGlobal.PasswordExpiryHardDaysColumn];
                }
                set { this[this.tableGlobal.PasswordExpiryHardDaysColumn] = value; }
            }

            public bool IsPasswordExpiryHardDaysNull() { return this.IsNull(this.tableGlobal.PasswordExpiryHardDaysColumn); }

            public void SetPasswordExpiryHardDaysNull() { this[this.tableGlobal.PasswordExpiryHardDaysColumn] = global::System.Convert.DBNull; }

            public string SmtpAddress {
                get { return this.IsNull(this.tableGlobal.SmtpAddressColumn) ? null : (string)this[this.tableGlobal.SmtpAddressColumn]; }
                set { this[this.tableGlobal.SmtpAddressColumn] = value; }
            }

            public bool IsSmtpAddressNull() { return this.IsNull(this.tableGlobal.SmtpAddressColumn); }

            public void SetSmtpAddressNull() { this[this.tableGlobal.SmtpAddressColumn] = global::System.Convert.DBNull; }

            public int SmtpPort {
                get {
                    if (this.IsNull(this.tableGlobal.SmtpPortColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'SmtpPort' in table 'Global' is DBNull.", null);
                    return (int)this[this.tableGlobal.SmtpPortColumn];
                }
                set { this[this.tableGlobal.SmtpPortColumn] = value; }
            }

            public bool IsSmtpPortNull() { return this.IsNull(this.tableGlobal.SmtpPortColumn); }

            public void SetSmtpPortNull() { this[this.tableGlobal.SmtpPortColumn] = global::System.Convert.DBNull; }

            public string SmtpUserName {
                get { return this.IsNull(this.tableGlobal.SmtpUserNameColumn) ? null : (string)this[this.tableGlobal.SmtpUserNameColumn]; }
                set { this[this.tableGlobal.SmtpUserNameColumn] = value; }
            }

            public bool IsSmtpUserNameNull() { return this.IsNull(this.tableGlobal.SmtpUserNameColumn); }

            public void SetSmtpUserNameNull() { this[this.tableGlobal.SmtpUserNameColumn] = global::System.Convert.DBNull; }

            public byte[] SmtpPasswordEncrypted {
                get { return this.IsNull(this.tableGlobal.SmtpPasswordEncryptedColumn) ? null : (byte[])this[this.tableGlobal.SmtpPasswordEncryptedColumn]; }
                set { this[this.tableGlobal.SmtpPasswordEncryptedColumn] = value; }
            }

            public bool IsSmtpPasswordEncryptedNull() { return this.IsNull(this.tableGlobal.SmtpPasswordEncryptedColumn); }

            public void SetSmtpPasswordEncryptedNull() { this[this.tableGlobal.SmtpPasswordEncryptedColumn] = global::System.Convert.DBNull; }

            public bool SmtpEnableSSL {
                get {
                    if (this.IsNull(this.tableGlobal.SmtpEnableSSLColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'SmtpEnableSSL' in table 'Global' is DBNull.", null);
                    return (bool)this[this.tableGlobal.SmtpEnableSSLColumn];
                }
                set { this[this.tableGlobal.SmtpEnableSSLColumn] = value; }
            }

            public bool IsSmtpEnableSSLNull() { return this.IsNull(this.tableGlobal.SmtpEnableSSLColumn); }

            public void SetSmtpEnableSSLNull() { this[this.tableGlobal.SmtpEnableSSLColumn] = global::System.Convert.DBNull; }

            public string EmailFromDefault {
                get { return this.IsNull(this.tableGlobal.EmailFromDefaultColumn) ? null : (string)this[this.tableGlobal.EmailFromDefaultColumn]; }
                set { this[this.tableGlobal.EmailFromDefaultColumn] = value; }
            }

            public bool IsEmailFromDefaultNull() { return this.IsNull(this.tableGlobal.EmailFromDefaultColumn); }

            public void SetEmailFromDefaultNull() { this[this.tableGlobal.EmailFromDefaultColumn] = global::System.Convert.DBNull; }

            public bool ProcessKillOnExit {
                get { return (bool)this[this.tableGlobal.ProcessKillOnExitColumn]; }
                set { this[this.tableGlobal.ProcessKillOnExitColumn] = value; }
            }

            public int ProcessRunTimeout {
                get {
                    if (this.IsNull(this.tableGlobal.ProcessRunTimeoutColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ProcessRunTimeout' in table 'Global' is DBNull.", null);
                    return (int)this[this.tableGlobal.ProcessRunTimeoutColumn];
                }
                set { this[this.tableGlobal.ProcessRunTimeoutColumn] = value; }
            }

            public bool IsProcessRunTimeoutNull() { return this.IsNull(this.tableGlobal.ProcessRunTimeoutColumn); }

            public void SetProcessRunTimeoutNull() { this[this.tableGlobal.ProcessRunTimeoutColumn] = global::System.Convert.DBNull; }

            public int ProcessMax {
                get {
                    if (this.IsNull(this.tableGlobal.ProcessMaxColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ProcessMax' in table 'Global' is DBNull.", null);
                    return (int)this[this.tableGlobal.ProcessMaxColumn];
                }
                set { this[this.tableGlobal.ProcessMaxColumn] = value; }
            }

            public bool IsProcessMaxNull() { return this.IsNull(this.tableGlobal.ProcessMaxColumn); }

            public void SetProcessMaxNull() { this[this.tableGlobal.ProcessMaxColumn] = global::System.Convert.DBNull; }

            public bool ProcessRunSequentially {
                get { return (bool)this[this.tableGlobal.ProcessRunSequentiallyColumn]; }
                set { this[this.tableGlobal.ProcessRunSequentiallyColumn] = value; }
            }

            public bool AuditEnabled {
                get {
                    if (this.IsNull(this.tableGlobal.AuditEnabledColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'AuditEnabled' in table 'Global' is DBNull.", null);
                    return (bool)this[this.tableGlobal.AuditEnabledColumn];
                }
                set { this[this.tableGlobal.AuditEnabledColumn] = value; }
            }

            public bool IsAuditEnabledNull() { return this.IsNull(this.tableGlobal.AuditEnabledColumn); }

            public void SetAuditEnabledNull() { this[this.tableGlobal.AuditEnabledColumn] = global::System.Convert.DBNull; }

            public bool AuditUseRollingFiles {
                get {
                    if (this.IsNull(this.tableGlobal.AuditUseRollingFilesColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'AuditUseRollingFiles' in table 'Global' is DBNull.", null);
                    return (bool)this[this.tableGlobal.AuditUseRollingFilesColumn];
                }
                set { this[this.tableGlobal.AuditUseRollingFilesColumn] = value; }
            }

            public bool IsAuditUseRollingFilesNull() { return this.IsNull(this.tableGlobal.AuditUseRollingFilesColumn); }

            public void SetAuditUseRollingFilesNull() { this[this.tableGlobal.AuditUseRollingFilesColumn] = global::System.Convert.DBNull; }

            public int AuditMaxRollingFiles {
                get {
                    if (this.IsNull(this.tableGlobal.AuditMaxRollingFilesColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'AuditMaxRollingFiles' in table 'Global' is DBNull.", null);
                    return (int)this[this.tableGlobal.AuditMaxRollingFilesColumn];
                }
                set { this[this.tableGlobal.AuditMaxRollingFilesColumn] = value; }
            }

            public bool IsAuditMaxRollingFilesNull() { return this.IsNull(this.tableGlobal.AuditMaxRollingFilesColumn); }

            public void SetAuditMaxRollingFilesNull() { this[this.tableGlobal.AuditMaxRollingFilesColumn] = global::System.Convert.DBNull; }

            public bool EventRecordingEnabled {
                get {
                    if (this.IsNull(this.tableGlobal.EventRecordingEnabledColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'EventRecordingEnabled' in table 'Global' is DBNull.", null);
                    return (bool)this[this.tableGlobal.EventRecordingEnabledColumn];
                }
                set { this[this.tableGlobal.EventRecordingEnabledColumn] = value; }
            }

            public bool IsEventRecordingEnabledNull() { return this.IsNull(this.tableGlobal.EventRecordingEnabledColumn); }

            public void SetEventRecordingEnabledNull() { this[this.tableGlobal.EventRecordingEnabledColumn] = global::System.Convert.DBNull; }

            public bool EventImportAuditing {
                get {
                    if (this.IsNull(this.tableGlobal.EventImportAuditingColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'EventImportAuditing' in table 'Global' is DBNull.", null);
                    return (bool)this[this.tableGlobal.EventImportAuditingColumn];
                }
                set { this[this.tableGlobal.EventImportAuditingColumn] = value; }
            }

            public bool IsEventImportAuditingNull() { return this.IsNull(this.tableGlobal.EventImportAuditingColumn); }

            public void SetEventImportAuditingNull() { this[this.tableGlobal.EventImportAuditingColumn] = global::System.Convert.DBNull; }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableGlobal.CreatedTimeColumn]; }
                set { this[this.tableGlobal.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableGlobal.ModifiedTimeColumn]; }
                set { this[this.tableGlobal.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableGlobal.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'Global' is DBNull.", null);
                    return (global::System.Guid)this[this.tableGlobal.ChangeSetIDColumn];
                }
                set { this[this.tableGlobal.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableGlobal.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableGlobal.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_Global_ChangeSet_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Global_ChangeSet_0"]); }
            }
        }

        /// <summary>Arguments of the Global row-change events.</summary>
        public class GlobalRowChangeEvent : global::System.EventArgs {
            private GlobalRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public GlobalRowChangeEvent(GlobalRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public GlobalRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void GlobalRowChangeEventHandler(object sender, GlobalRowChangeEvent e);

        /// <summary>The Group table.</summary>
        [global::System.Serializable()]
        public partial class GroupDataTable : global::System.Data.TypedTableBase<GroupRow> {
            private global::System.Data.DataColumn columnGroupID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnSystem;
            private global::System.Data.DataColumn columnChangeSetID;
            public event GroupRowChangeEventHandler GroupRowChanging;
            public event GroupRowChangeEventHandler GroupRowChanged;
            public event GroupRowChangeEventHandler GroupRowDeleting;
            public event GroupRowChangeEventHandler GroupRowDeleted;

            public GroupDataTable() {
                this.TableName = "Group";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn GroupIDColumn { get { return this.columnGroupID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn SystemColumn { get { return this.columnSystem; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public GroupRow this[int index] { get { return (GroupRow)this.Rows[index]; } }

            public void AddGroupRow(GroupRow row) {
                this.Rows.Add(row);
            }

            public GroupRow AddGroupRow(global::System.Guid GroupID, string Name, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, bool System, ChangeSetRow parentChangeSetRowByFK_Group_ChangeSet_0) {
                GroupRow row = (GroupRow)this.NewRow();
                object[] values = new object[] { GroupID, Name, CreatedTime, ModifiedTime, System, null };
                if (parentChangeSetRowByFK_Group_ChangeSet_0 != null)
                    values[5] = parentChangeSetRowByFK_Group_ChangeSet_0["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public GroupRow FindByGroupID(global::System.Guid GroupID) {
                return (GroupRow)this.Rows.Find(new object[] { GroupID });
            }

            public override global::System.Data.DataTable Clone() {
                GroupDataTable cln = (GroupDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new GroupDataTable();
            }

            internal void InitVars() {
                this.columnGroupID = base.Columns["GroupID"];
                this.columnName = base.Columns["Name"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnSystem = base.Columns["System"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnGroupID = new global::System.Data.DataColumn("GroupID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGroupID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnSystem = new global::System.Data.DataColumn("System", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystem);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnGroupID }, true));
                this.columnGroupID.AllowDBNull = false;
                this.columnGroupID.Unique = true;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
                this.columnSystem.AllowDBNull = false;
                this.columnSystem.DefaultValue = false;
            }

            public GroupRow NewGroupRow() {
                return (GroupRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new GroupRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(GroupRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.GroupRowChanged != null)
                    this.GroupRowChanged(this, new GroupRowChangeEvent((GroupRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.GroupRowChanging != null)
                    this.GroupRowChanging(this, new GroupRowChangeEvent((GroupRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.GroupRowDeleted != null)
                    this.GroupRowDeleted(this, new GroupRowChangeEvent((GroupRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.GroupRowDeleting != null)
                    this.GroupRowDeleting(this, new GroupRowChangeEvent((GroupRow)e.Row, e.Action));
            }

            public void RemoveGroupRow(GroupRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the Group table.</summary>
        public partial class GroupRow : global::System.Data.DataRow {
            private GroupDataTable tableGroup;

            internal GroupRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableGroup = (GroupDataTable)this.Table;
            }

            public global::System.Guid GroupID {
                get { return (global::System.Guid)this[this.tableGroup.GroupIDColumn]; }
                set { this[this.tableGroup.GroupIDColumn] = value; }
            }

            public string Name {
                get { return this.IsNull(this.tableGroup.NameColumn) ? null : (string)this[this.tableGroup.NameColumn]; }
                set { this[this.tableGroup.NameColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableGroup.CreatedTimeColumn]; }
                set { this[this.tableGroup.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableGroup.ModifiedTimeColumn]; }
                set { this[this.tableGroup.ModifiedTimeColumn] = value; }
            }

            public bool System {
                get { return (bool)this[this.tableGroup.SystemColumn]; }
                set { this[this.tableGroup.SystemColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableGroup.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'Group' is DBNull.", null);
                    return (global::System.Guid)this[this.tableGroup.ChangeSetIDColumn];
                }
                set { this[this.tableGroup.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableGroup.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableGroup.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_Group_ChangeSet_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Group_ChangeSet_0"]); }
            }

            public GroupPlugInPermissionRow[] GetGroupPlugInPermissionRows() {
                if (this.Table.ChildRelations["FK_GroupPlugInPermission_Group_1"] == null)
                    return new GroupPlugInPermissionRow[0];
                return (GroupPlugInPermissionRow[])base.GetChildRows(this.Table.ChildRelations["FK_GroupPlugInPermission_Group_1"]);
            }

            public MembershipRow[] GetMembershipRows() {
                if (this.Table.ChildRelations["FK_Membership_Group_1"] == null)
                    return new MembershipRow[0];
                return (MembershipRow[])base.GetChildRows(this.Table.ChildRelations["FK_Membership_Group_1"]);
            }

            public NodeRow[] GetNodeRows() {
                if (this.Table.ChildRelations["FK_Node_Group_2"] == null)
                    return new NodeRow[0];
                return (NodeRow[])base.GetChildRows(this.Table.ChildRelations["FK_Node_Group_2"]);
            }
        }

        /// <summary>Arguments of the Group row-change events.</summary>
        public class GroupRowChangeEvent : global::System.EventArgs {
            private GroupRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public GroupRowChangeEvent(GroupRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public GroupRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void GroupRowChangeEventHandler(object sender, GroupRowChangeEvent e);

        /// <summary>The GroupPlugInPermission table.</summary>
        [global::System.Serializable()]
        public partial class GroupPlugInPermissionDataTable : global::System.Data.TypedTableBase<GroupPlugInPermissionRow> {
            private global::System.Data.DataColumn columnGroupID;
            private global::System.Data.DataColumn columnPlugInID;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event GroupPlugInPermissionRowChangeEventHandler GroupPlugInPermissionRowChanging;
            public event GroupPlugInPermissionRowChangeEventHandler GroupPlugInPermissionRowChanged;
            public event GroupPlugInPermissionRowChangeEventHandler GroupPlugInPermissionRowDeleting;
            public event GroupPlugInPermissionRowChangeEventHandler GroupPlugInPermissionRowDeleted;

            public GroupPlugInPermissionDataTable() {
                this.TableName = "GroupPlugInPermission";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn GroupIDColumn { get { return this.columnGroupID; } }
            public global::System.Data.DataColumn PlugInIDColumn { get { return this.columnPlugInID; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public GroupPlugInPermissionRow this[int index] { get { return (GroupPlugInPermissionRow)this.Rows[index]; } }

            public void AddGroupPlugInPermissionRow(GroupPlugInPermissionRow row) {
                this.Rows.Add(row);
            }

            public GroupPlugInPermissionRow AddGroupPlugInPermissionRow(GroupRow parentGroupRowByFK_GroupPlugInPermission_Group_1, PlugInRow parentPlugInRowByFK_GroupPlugInPermission_PlugIn_0, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_GroupPlugInPermission_ChangeSet_2) {
                GroupPlugInPermissionRow row = (GroupPlugInPermissionRow)this.NewRow();
                object[] values = new object[] { null, null, CreatedTime, ModifiedTime, null };
                if (parentGroupRowByFK_GroupPlugInPermission_Group_1 != null)
                    values[0] = parentGroupRowByFK_GroupPlugInPermission_Group_1["GroupID"];
                if (parentPlugInRowByFK_GroupPlugInPermission_PlugIn_0 != null)
                    values[1] = parentPlugInRowByFK_GroupPlugInPermission_PlugIn_0["PlugInID"];
                if (parentChangeSetRowByFK_GroupPlugInPermission_ChangeSet_2 != null)
                    values[4] = parentChangeSetRowByFK_GroupPlugInPermission_ChangeSet_2["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public GroupPlugInPermissionRow FindByGroupIDPlugInID(global::System.Guid GroupID, global::System.Guid PlugInID) {
                return (GroupPlugInPermissionRow)this.Rows.Find(new object[] { GroupID, PlugInID });
            }

            public override global::System.Data.DataTable Clone() {
                GroupPlugInPermissionDataTable cln = (GroupPlugInPermissionDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new GroupPlugInPermissionDataTable();
            }

            internal void InitVars() {
                this.columnGroupID = base.Columns["GroupID"];
                this.columnPlugInID = base.Columns["PlugInID"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnGroupID = new global::System.Data.DataColumn("GroupID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGroupID);
                this.columnPlugInID = new global::System.Data.DataColumn("PlugInID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlugInID);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnGroupID, this.columnPlugInID }, true));
                this.columnGroupID.AllowDBNull = false;
                this.columnPlugInID.AllowDBNull = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public GroupPlugInPermissionRow NewGroupPlugInPermissionRow() {
                return (GroupPlugInPermissionRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new GroupPlugInPermissionRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(GroupPlugInPermissionRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.GroupPlugInPermissionRowChanged != null)
                    this.GroupPlugInPermissionRowChanged(this, new GroupPlugInPermissionRowChangeEvent((GroupPlugInPermissionRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.GroupPlugInPermissionRowChanging != null)
                    this.GroupPlugInPermissionRowChanging(this, new GroupPlugInPermissionRowChangeEvent((GroupPlugInPermissionRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.GroupPlugInPermissionRowDeleted != null)
                    this.GroupPlugInPermissionRowDeleted(this, new GroupPlugInPermissionRowChangeEvent((GroupPlugInPermissionRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.GroupPlugInPermissionRowDeleting != null)
                    this.GroupPlugInPermissionRowDeleting(this, new GroupPlugInPermissionRowChangeEvent((GroupPlugInPermissionRow)e.Row, e.Action));
            }

            public void RemoveGroupPlugInPermissionRow(GroupPlugInPermissionRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the GroupPlugInPermission table.</summary>
        public partial class GroupPlugInPermissionRow : global::System.Data.DataRow {
            private GroupPlugInPermissionDataTable tableGroupPlugInPermission;

            internal GroupPlugInPermissionRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableGroupPlugInPermission = (GroupPlugInPermissionDataTable)this.Table;
            }

            public global::System.Guid GroupID {
                get { return (global::System.Guid)this[this.tableGroupPlugInPermission.GroupIDColumn]; }
                set { this[this.tableGroupPlugInPermission.GroupIDColumn] = value; }
            }

            public global::System.Guid PlugInID {
                get { return (global::System.Guid)this[this.tableGroupPlugInPermission.PlugInIDColumn]; }
                set { this[this.tableGroupPlugInPermission.PlugInIDColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableGroupPlugInPermission.CreatedTimeColumn]; }
                set { this[this.tableGroupPlugInPermission.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableGroupPlugInPermission.ModifiedTimeColumn]; }
                set { this[this.tableGroupPlugInPermission.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableGroupPlugInPermission.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'GroupPlugInPermission' is DBNull.", null);
                    return (global::System.Guid)this[this.tableGroupPlugInPermission.ChangeSetIDColumn];
                }
                set { this[this.tableGroupPlugInPermission.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableGroupPlugInPermission.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableGroupPlugInPermission.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public GroupRow GroupRow {
                get { return (GroupRow)this.GetParentRow(this.Table.ParentRelations["FK_GroupPlugInPermission_Group_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_GroupPlugInPermission_Group_1"]); }
            }

            public PlugInRow PlugInRow {
                get { return (PlugInRow)this.GetParentRow(this.Table.ParentRelations["FK_GroupPlugInPermission_PlugIn_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_GroupPlugInPermission_PlugIn_0"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_GroupPlugInPermission_ChangeSet_2"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_GroupPlugInPermission_ChangeSet_2"]); }
            }
        }

        /// <summary>Arguments of the GroupPlugInPermission row-change events.</summary>
        public class GroupPlugInPermissionRowChangeEvent : global::System.EventArgs {
            private GroupPlugInPermissionRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public GroupPlugInPermissionRowChangeEvent(GroupPlugInPermissionRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public GroupPlugInPermissionRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void GroupPlugInPermissionRowChangeEventHandler(object sender, GroupPlugInPermissionRowChangeEvent e);

        /// <summary>The HttpHeader table.</summary>
        [global::System.Serializable()]
        public partial class HttpHeaderDataTable : global::System.Data.TypedTableBase<HttpHeaderRow> {
            private global::System.Data.DataColumn columnHttpHeaderID;
            private global::System.Data.DataColumn columnSiteID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnValue;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event HttpHeaderRowChangeEventHandler HttpHeaderRowChanging;
            public event HttpHeaderRowChangeEventHandler HttpHeaderRowChanged;
            public event HttpHeaderRowChangeEventHandler HttpHeaderRowDeleting;
            public event HttpHeaderRowChangeEventHandler HttpHeaderRowDeleted;

            public HttpHeaderDataTable() {
                this.TableName = "HttpHeader";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn HttpHeaderIDColumn { get { return this.columnHttpHeaderID; } }
            public global::System.Data.DataColumn SiteIDColumn { get { return this.columnSiteID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn ValueColumn { get { return this.columnValue; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public HttpHeaderRow this[int index] { get { return (HttpHeaderRow)this.Rows[index]; } }

            public void AddHttpHeaderRow(HttpHeaderRow row) {
                this.Rows.Add(row);
            }

            public HttpHeaderRow AddHttpHeaderRow(global::System.Guid HttpHeaderID, SiteRow parentSiteRowByFK_HttpHeader_Site_0, string Name, string Value, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_HttpHeader_ChangeSet_1) {
                HttpHeaderRow row = (HttpHeaderRow)this.NewRow();
                object[] values = new object[] { HttpHeaderID, null, Name, Value, CreatedTime, ModifiedTime, null };
                if (parentSiteRowByFK_HttpHeader_Site_0 != null)
                    values[1] = parentSiteRowByFK_HttpHeader_Site_0["SiteID"];
                if (parentChangeSetRowByFK_HttpHeader_ChangeSet_1 != null)
                    values[6] = parentChangeSetRowByFK_HttpHeader_ChangeSet_1["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public HttpHeaderRow FindByHttpHeaderID(global::System.Guid HttpHeaderID) {
                return (HttpHeaderRow)this.Rows.Find(new object[] { HttpHeaderID });
            }

            public override global::System.Data.DataTable Clone() {
                HttpHeaderDataTable cln = (HttpHeaderDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new HttpHeaderDataTable();
            }

            internal void InitVars() {
                this.columnHttpHeaderID = base.Columns["HttpHeaderID"];
                this.columnSiteID = base.Columns["SiteID"];
                this.columnName = base.Columns["Name"];
                this.columnValue = base.Columns["Value"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnHttpHeaderID = new global::System.Data.DataColumn("HttpHeaderID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHttpHeaderID);
                this.columnSiteID = new global::System.Data.DataColumn("SiteID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnValue = new global::System.Data.DataColumn("Value", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnHttpHeaderID }, true));
                this.columnHttpHeaderID.AllowDBNull = false;
                this.columnHttpHeaderID.Unique = true;
                this.columnSiteID.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnValue.MaxLength = 1024;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public HttpHeaderRow NewHttpHeaderRow() {
                return (HttpHeaderRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new HttpHeaderRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(HttpHeaderRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.HttpHeaderRowChanged != null)
                    this.HttpHeaderRowChanged(this, new HttpHeaderRowChangeEvent((HttpHeaderRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.HttpHeaderRowChanging != null)
                    this.HttpHeaderRowChanging(this, new HttpHeaderRowChangeEvent((HttpHeaderRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.HttpHeaderRowDeleted != null)
                    this.HttpHeaderRowDeleted(this, new HttpHeaderRowChangeEvent((HttpHeaderRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.HttpHeaderRowDeleting != null)
                    this.HttpHeaderRowDeleting(this, new HttpHeaderRowChangeEvent((HttpHeaderRow)e.Row, e.Action));
            }

            public void RemoveHttpHeaderRow(HttpHeaderRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the HttpHeader table.</summary>
        public partial class HttpHeaderRow : global::System.Data.DataRow {
            private HttpHeaderDataTable tableHttpHeader;

            internal HttpHeaderRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableHttpHeader = (HttpHeaderDataTable)this.Table;
            }

            public global::System.Guid HttpHeaderID {
                get { return (global::System.Guid)this[this.tableHttpHeader.HttpHeaderIDColumn]; }
                set { this[this.tableHttpHeader.HttpHeaderIDColumn] = value; }
            }

            public global::System.Guid SiteID {
                get { return (global::System.Guid)this[this.tableHttpHeader.SiteIDColumn]; }
                set { this[this.tableHttpHeader.SiteIDColumn] = value; }
            }

            public string Name {
                get { return this.IsNull(this.tableHttpHeader.NameColumn) ? null : (string)this[this.tableHttpHeader.NameColumn]; }
                set { this[this.tableHttpHeader.NameColumn] = value; }
            }

            public string Value {
                get { return this.IsNull(this.tableHttpHeader.ValueColumn) ? null : (string)this[this.tableHttpHeader.ValueColumn]; }
                set { this[this.tableHttpHeader.ValueColumn] = value; }
            }

            public bool IsValueNull() { return this.IsNull(this.tableHttpHeader.ValueColumn); }

            public void SetValueNull() { this[this.tableHttpHeader.ValueColumn] = global::System.Convert.DBNull; }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableHttpHeader.CreatedTimeColumn]; }
                set { this[this.tableHttpHeader.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableHttpHeader.ModifiedTimeColumn]; }
                set { this[this.tableHttpHeader.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableHttpHeader.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'HttpHeader' is DBNull.", null);
                    return (global::System.Guid)this[this.tableHttpHeader.ChangeSetIDColumn];
                }
                set { this[this.tableHttpHeader.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableHttpHeader.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableHttpHeader.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public SiteRow SiteRow {
                get { return (SiteRow)this.GetParentRow(this.Table.ParentRelations["FK_HttpHeader_Site_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_HttpHeader_Site_0"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_HttpHeader_ChangeSet_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_HttpHeader_ChangeSet_1"]); }
            }
        }

        /// <summary>Arguments of the HttpHeader row-change events.</summary>
        public class HttpHeaderRowChangeEvent : global::System.EventArgs {
            private HttpHeaderRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public HttpHeaderRowChangeEvent(HttpHeaderRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public HttpHeaderRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void HttpHeaderRowChangeEventHandler(object sender, HttpHeaderRowChangeEvent e);

        /// <summary>The IPFilter table.</summary>
        [global::System.Serializable()]
        public partial class IPFilterDataTable : global::System.Data.TypedTableBase<IPFilterRow> {
            private global::System.Data.DataColumn columnIPFilterID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnIsDenyBeforeAllow;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event IPFilterRowChangeEventHandler IPFilterRowChanging;
            public event IPFilterRowChangeEventHandler IPFilterRowChanged;
            public event IPFilterRowChangeEventHandler IPFilterRowDeleting;
            public event IPFilterRowChangeEventHandler IPFilterRowDeleted;

            public IPFilterDataTable() {
                this.TableName = "IPFilter";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn IPFilterIDColumn { get { return this.columnIPFilterID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn IsDenyBeforeAllowColumn { get { return this.columnIsDenyBeforeAllow; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public IPFilterRow this[int index] { get { return (IPFilterRow)this.Rows[index]; } }

            public void AddIPFilterRow(IPFilterRow row) {
                this.Rows.Add(row);
            }

            public IPFilterRow AddIPFilterRow(global::System.Guid IPFilterID, string Name, bool IsDenyBeforeAllow, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_IPFilter_ChangeSet_0) {
                IPFilterRow row = (IPFilterRow)this.NewRow();
                object[] values = new object[] { IPFilterID, Name, IsDenyBeforeAllow, CreatedTime, ModifiedTime, null };
                if (parentChangeSetRowByFK_IPFilter_ChangeSet_0 != null)
                    values[5] = parentChangeSetRowByFK_IPFilter_ChangeSet_0["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public IPFilterRow FindByIPFilterID(global::System.Guid IPFilterID) {
                return (IPFilterRow)this.Rows.Find(new object[] { IPFilterID });
            }

            public override global::System.Data.DataTable Clone() {
                IPFilterDataTable cln = (IPFilterDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new IPFilterDataTable();
            }

            internal void InitVars() {
                this.columnIPFilterID = base.Columns["IPFilterID"];
                this.columnName = base.Columns["Name"];
                this.columnIsDenyBeforeAllow = base.Columns["IsDenyBeforeAllow"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnIPFilterID = new global::System.Data.DataColumn("IPFilterID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIPFilterID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnIsDenyBeforeAllow = new global::System.Data.DataColumn("IsDenyBeforeAllow", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsDenyBeforeAllow);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnIPFilterID }, true));
                this.columnIPFilterID.AllowDBNull = false;
                this.columnIPFilterID.Unique = true;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnIsDenyBeforeAllow.AllowDBNull = false;
                this.columnIsDenyBeforeAllow.DefaultValue = false;
                this.columnCreatedTime.AllowDBNull = false;
            }

            public IPFilterRow NewIPFilterRow() {
                return (IPFilterRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new IPFilterRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(IPFilterRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.IPFilterRowChanged != null)
                    this.IPFilterRowChanged(this, new IPFilterRowChangeEvent((IPFilterRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.IPFilterRowChanging != null)
                    this.IPFilterRowChanging(this, new IPFilterRowChangeEvent((IPFilterRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.IPFilterRowDeleted != null)
                    this.IPFilterRowDeleted(this, new IPFilterRowChangeEvent((IPFilterRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.IPFilterRowDeleting != null)
                    this.IPFilterRowDeleting(this, new IPFilterRowChangeEvent((IPFilterRow)e.Row, e.Action));
            }

            public void RemoveIPFilterRow(IPFilterRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the IPFilter table.</summary>
        public partial class IPFilterRow : global::System.Data.DataRow {
            private IPFilterDataTable tableIPFilter;

            internal IPFilterRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableIPFilter = (IPFilterDataTable)this.Table;
            }

            public global::System.Guid IPFilterID {
                get { return (global::System.Guid)this[this.tableIPFilter.IPFilterIDColumn]; }
                set { this[this.tableIPFilter.IPFilterIDColumn] = value; }
            }

            public string Name {
                get { return this.IsNull(this.tableIPFilter.NameColumn) ? null : (string)this[this.tableIPFilter.NameColumn]; }
                set { this[this.tableIPFilter.NameColumn] = value; }
            }

            public bool IsDenyBeforeAllow {
                get { return (bool)this[this.tableIPFilter.IsDenyBeforeAllowColumn]; }
                set { this[this.tableIPFilter.IsDenyBeforeAllowColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableIPFilter.CreatedTimeColumn]; }
                set { this[this.tableIPFilter.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get {
                    if (this.IsNull(this.tableIPFilter.ModifiedTimeColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ModifiedTime' in table 'IPFilter' is DBNull.", null);
                    return (global::System.DateTime)this[this.tableIPFilter.ModifiedTimeColumn];
                }
                set { this[this.tableIPFilter.ModifiedTimeColumn] = value; }
            }

            public bool IsModifiedTimeNull() { return this.IsNull(this.tableIPFilter.ModifiedTimeColumn); }

            public void SetModifiedTimeNull() { this[this.tableIPFilter.ModifiedTimeColumn] = global::System.Convert.DBNull; }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableIPFilter.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'IPFilter' is DBNull.", null);
                    return (global::System.Guid)this[this.tableIPFilter.ChangeSetIDColumn];
                }
                set { this[this.tableIPFilter.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableIPFilter.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableIPFilter.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_IPFilter_ChangeSet_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_IPFilter_ChangeSet_0"]); }
            }

            public IPFilterRuleRow[] GetIPFilterRuleRows() {
                if (this.Table.ChildRelations["FK_IPFilterRule_IPFilter_0"] == null)
                    return new IPFilterRuleRow[0];
                return (IPFilterRuleRow[])base.GetChildRows(this.Table.ChildRelations["FK_IPFilterRule_IPFilter_0"]);
            }

            public SiteRow[] GetSiteRows() {
                if (this.Table.ChildRelations["FK_Site_IPFilter_1"] == null)
                    return new SiteRow[0];
                return (SiteRow[])base.GetChildRows(this.Table.ChildRelations["FK_Site_IPFilter_1"]);
            }
        }

        /// <summary>Arguments of the IPFilter row-change events.</summary>
        public class IPFilterRowChangeEvent : global::System.EventArgs {
            private IPFilterRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public IPFilterRowChangeEvent(IPFilterRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public IPFilterRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void IPFilterRowChangeEventHandler(object sender, IPFilterRowChangeEvent e);

        /// <summary>The IPFilterRule table.</summary>
        [global::System.Serializable()]
        public partial class IPFilterRuleDataTable : global::System.Data.TypedTableBase<IPFilterRuleRow> {
            private global::System.Data.DataColumn columnIPFilterRuleID;
            private global::System.Data.DataColumn columnIPFilterID;
            private global::System.Data.DataColumn columnMask;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            private global::System.Data.DataColumn columnAction;
            private global::System.Data.DataColumn columnUserID;
            private global::System.Data.DataColumn columnSystem;
            public event IPFilterRuleRowChangeEventHandler IPFilterRuleRowChanging;
            public event IPFilterRuleRowChangeEventHandler IPFilterRuleRowChanged;
            public event IPFilterRuleRowChangeEventHandler IPFilterRuleRowDeleting;
            public event IPFilterRuleRowChangeEventHandler IPFilterRuleRowDeleted;

            public IPFilterRuleDataTable() {
                this.TableName = "IPFilterRule";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn IPFilterRuleIDColumn { get { return this.columnIPFilterRuleID; } }
            public global::System.Data.DataColumn IPFilterIDColumn { get { return this.columnIPFilterID; } }
            public global::System.Data.DataColumn MaskColumn { get { return this.columnMask; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }
            public global::System.Data.DataColumn ActionColumn { get { return this.columnAction; } }
            public global::System.Data.DataColumn UserIDColumn { get { return this.columnUserID; } }
            public global::System.Data.DataColumn SystemColumn { get { return this.columnSystem; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public IPFilterRuleRow this[int index] { get { return (IPFilterRuleRow)this.Rows[index]; } }

            public void AddIPFilterRuleRow(IPFilterRuleRow row) {
                this.Rows.Add(row);
            }

            public IPFilterRuleRow AddIPFilterRuleRow(global::System.Guid IPFilterRuleID, IPFilterRow parentIPFilterRowByFK_IPFilterRule_IPFilter_0, string Mask, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_IPFilterRule_ChangeSet_1, int Action, UserRow parentUserRowByFK_User_IPFilterRule, bool System) {
                IPFilterRuleRow row = (IPFilterRuleRow)this.NewRow();
                object[] values = new object[] { IPFilterRuleID, null, Mask, CreatedTime, ModifiedTime, null, Action, null, System };
                if (parentIPFilterRowByFK_IPFilterRule_IPFilter_0 != null)
                    values[1] = parentIPFilterRowByFK_IPFilterRule_IPFilter_0["IPFilterID"];
                if (parentChangeSetRowByFK_IPFilterRule_ChangeSet_1 != null)
                    values[5] = parentChangeSetRowByFK_IPFilterRule_ChangeSet_1["ChangeSetID"];
                if (parentUserRowByFK_User_IPFilterRule != null)
                    values[7] = parentUserRowByFK_User_IPFilterRule["UserID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public IPFilterRuleRow FindByIPFilterRuleID(global::System.Guid IPFilterRuleID) {
                return (IPFilterRuleRow)this.Rows.Find(new object[] { IPFilterRuleID });
            }

            public override global::System.Data.DataTable Clone() {
                IPFilterRuleDataTable cln = (IPFilterRuleDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new IPFilterRuleDataTable();
            }

            internal void InitVars() {
                this.columnIPFilterRuleID = base.Columns["IPFilterRuleID"];
                this.columnIPFilterID = base.Columns["IPFilterID"];
                this.columnMask = base.Columns["Mask"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
                this.columnAction = base.Columns["Action"];
                this.columnUserID = base.Columns["UserID"];
                this.columnSystem = base.Columns["System"];
            }

            private void InitClass() {
                this.columnIPFilterRuleID = new global::System.Data.DataColumn("IPFilterRuleID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIPFilterRuleID);
                this.columnIPFilterID = new global::System.Data.DataColumn("IPFilterID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIPFilterID);
                this.columnMask = new global::System.Data.DataColumn("Mask", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMask);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.columnAction = new global::System.Data.DataColumn("Action", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAction);
                this.columnUserID = new global::System.Data.DataColumn("UserID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserID);
                this.columnSystem = new global::System.Data.DataColumn("System", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystem);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnIPFilterRuleID }, true));
                this.columnIPFilterRuleID.AllowDBNull = false;
                this.columnIPFilterRuleID.Unique = true;
                this.columnIPFilterID.AllowDBNull = false;
                this.columnMask.AllowDBNull = false;
                this.columnMask.MaxLength = 1024;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
                this.columnAction.AllowDBNull = false;
                this.columnAction.DefaultValue = 0;
                this.columnSystem.AllowDBNull = false;
                this.columnSystem.DefaultValue = false;
            }

            public IPFilterRuleRow NewIPFilterRuleRow() {
                return (IPFilterRuleRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new IPFilterRuleRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(IPFilterRuleRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.IPFilterRuleRowChanged != null)
                    this.IPFilterRuleRowChanged(this, new IPFilterRuleRowChangeEvent((IPFilterRuleRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.IPFilterRuleRowChanging != null)
                    this.IPFilterRuleRowChanging(this, new IPFilterRuleRowChangeEvent((IPFilterRuleRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.IPFilterRuleRowDeleted != null)
                    this.IPFilterRuleRowDeleted(this, new IPFilterRuleRowChangeEvent((IPFilterRuleRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.IPFilterRuleRowDeleting != null)
                    this.IPFilterRuleRowDeleting(this, new IPFilterRuleRowChangeEvent((IPFilterRuleRow)e.Row, e.Action));
            }

            public void RemoveIPFilterRuleRow(IPFilterRuleRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the IPFilterRule table.</summary>
        public partial class IPFilterRuleRow : global::System.Data.DataRow {
            private IPFilterRuleDataTable tableIPFilterRule;

            internal IPFilterRuleRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableIPFilterRule = (IPFilterRuleDataTable)this.Table;
            }

            public global::System.Guid IPFilterRuleID {
                get { return (global::System.Guid)this[this.tableIPFilterRule.IPFilterRuleIDColumn]; }
                set { this[this.tableIPFilterRule.IPFilterRuleIDColumn] = value; }
            }

            public global::System.Guid IPFilterID {
                get { return (global::System.Guid)this[this.tableIPFilterRule.IPFilterIDColumn]; }
                set { this[this.tableIPFilterRule.IPFilterIDColumn] = value; }
            }

            public string Mask {
                get { return this.IsNull(this.tableIPFilterRule.MaskColumn) ? null : (string)this[this.tableIPFilterRule.MaskColumn]; }
                set { this[this.tableIPFilterRule.MaskColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableIPFilterRule.CreatedTimeColumn]; }
                set { this[this.tableIPFilterRule.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableIPFilterRule.ModifiedTimeColumn]; }
                set { this[this.tableIPFilterRule.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableIPFilterRule.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'IPFilterRule' is DBNull.", null);
                    return (global::System.Guid)this[this.tableIPFilterRule.ChangeSetIDColumn];
                }
                set { this[this.tableIPFilterRule.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableIPFilterRule.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableIPFilterRule.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public int Action {
                get { return (int)this[this.tableIPFilterRule.ActionColumn]; }
                set { this[this.tableIPFilterRule.ActionColumn] = value; }
            }

            public global::System.Guid UserID {
                get {
                    if (this.IsNull(this.tableIPFilterRule.UserIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'UserID' in table 'IPFilterRule' is DBNull.", null);
                    return (global::System.Guid)this[this.tableIPFilterRule.UserIDColumn];
                }
                set { this[this.tableIPFilterRule.UserIDColumn] = value; }
            }

            public bool IsUserIDNull() { return this.IsNull(this.tableIPFilterRule.UserIDColumn); }

            public void SetUserIDNull() { this[this.tableIPFilterRule.UserIDColumn] = global::System.Convert.DBNull; }

            public bool System {
                get { return (bool)this[this.tableIPFilterRule.SystemColumn]; }
                set { this[this.tableIPFilterRule.SystemColumn] = value; }
            }

            public UserRow UserRow {
                get { return (UserRow)this.GetParentRow(this.Table.ParentRelations["FK_User_IPFilterRule"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_User_IPFilterRule"]); }
            }

            public IPFilterRow IPFilterRow {
                get { return (IPFilterRow)this.GetParentRow(this.Table.ParentRelations["FK_IPFilterRule_IPFilter_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_IPFilterRule_IPFilter_0"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_IPFilterRule_ChangeSet_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_IPFilterRule_ChangeSet_1"]); }
            }
        }

        /// <summary>Arguments of the IPFilterRule row-change events.</summary>
        public class IPFilterRuleRowChangeEvent : global::System.EventArgs {
            private IPFilterRuleRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public IPFilterRuleRowChangeEvent(IPFilterRuleRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public IPFilterRuleRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void IPFilterRuleRowChangeEventHandler(object sender, IPFilterRuleRowChangeEvent e);

        /// <summary>The Language table.</summary>
        [global::System.Serializable()]
        public partial class LanguageDataTable : global::System.Data.TypedTableBase<LanguageRow> {
            private global::System.Data.DataColumn columnLanguageID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event LanguageRowChangeEventHandler LanguageRowChanging;
            public event LanguageRowChangeEventHandler LanguageRowChanged;
            public event LanguageRowChangeEventHandler LanguageRowDeleting;
            public event LanguageRowChangeEventHandler LanguageRowDeleted;

            public LanguageDataTable() {
                this.TableName = "Language";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn LanguageIDColumn { get { return this.columnLanguageID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public LanguageRow this[int index] { get { return (LanguageRow)this.Rows[index]; } }

            public void AddLanguageRow(LanguageRow row) {
                this.Rows.Add(row);
            }

            public LanguageRow AddLanguageRow(string LanguageID, string Name, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_Language_ChangeSet_0) {
                LanguageRow row = (LanguageRow)this.NewRow();
                object[] values = new object[] { LanguageID, Name, CreatedTime, ModifiedTime, null };
                if (parentChangeSetRowByFK_Language_ChangeSet_0 != null)
                    values[4] = parentChangeSetRowByFK_Language_ChangeSet_0["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public LanguageRow FindByLanguageID(string LanguageID) {
                return (LanguageRow)this.Rows.Find(new object[] { LanguageID });
            }

            public override global::System.Data.DataTable Clone() {
                LanguageDataTable cln = (LanguageDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new LanguageDataTable();
            }

            internal void InitVars() {
                this.columnLanguageID = base.Columns["LanguageID"];
                this.columnName = base.Columns["Name"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnLanguageID = new global::System.Data.DataColumn("LanguageID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLanguageID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnLanguageID }, true));
                this.columnLanguageID.AllowDBNull = false;
                this.columnLanguageID.MaxLength = 1024;
                this.columnLanguageID.Unique = true;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public LanguageRow NewLanguageRow() {
                return (LanguageRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new LanguageRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(LanguageRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.LanguageRowChanged != null)
                    this.LanguageRowChanged(this, new LanguageRowChangeEvent((LanguageRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.LanguageRowChanging != null)
                    this.LanguageRowChanging(this, new LanguageRowChangeEvent((LanguageRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.LanguageRowDeleted != null)
                    this.LanguageRowDeleted(this, new LanguageRowChangeEvent((LanguageRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.LanguageRowDeleting != null)
                    this.LanguageRowDeleting(this, new LanguageRowChangeEvent((LanguageRow)e.Row, e.Action));
            }

            public void RemoveLanguageRow(LanguageRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the Language table.</summary>
        public partial class LanguageRow : global::System.Data.DataRow {
            private LanguageDataTable tableLanguage;

            internal LanguageRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableLanguage = (LanguageDataTable)this.Table;
            }

            public string LanguageID {
                get { return this.IsNull(this.tableLanguage.LanguageIDColumn) ? null : (string)this[this.tableLanguage.LanguageIDColumn]; }
                set { this[this.tableLanguage.LanguageIDColumn] = value; }
            }

            public string Name {
                get { return this.IsNull(this.tableLanguage.NameColumn) ? null : (string)this[this.tableLanguage.NameColumn]; }
                set { this[this.tableLanguage.NameColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableLanguage.CreatedTimeColumn]; }
                set { this[this.tableLanguage.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableLanguage.ModifiedTimeColumn]; }
                set { this[this.tableLanguage.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableLanguage.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'Language' is DBNull.", null);
                    return (global::System.Guid)this[this.tableLanguage.ChangeSetIDColumn];
                }
                set { this[this.tableLanguage.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableLanguage.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableLanguage.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_Language_ChangeSet_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Language_ChangeSet_0"]); }
            }

            public LanguageMessageRow[] GetLanguageMessageRows() {
                if (this.Table.ChildRelations["FK_LanguageMessage_Language_1"] == null)
                    return new LanguageMessageRow[0];
                return (LanguageMessageRow[])base.GetChildRows(this.Table.ChildRelations["FK_LanguageMessage_Language_1"]);
            }

            public UserRow[] GetUserRows() {
                if (this.Table.ChildRelations["FK_Usr_Language_0"] == null)
                    return new UserRow[0];
                return (UserRow[])base.GetChildRows(this.Table.ChildRelations["FK_Usr_Language_0"]);
            }
        }

        /// <summary>Arguments of the Language row-change events.</summary>
        public class LanguageRowChangeEvent : global::System.EventArgs {
            private LanguageRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public LanguageRowChangeEvent(LanguageRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public LanguageRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void LanguageRowChangeEventHandler(object sender, LanguageRowChangeEvent e);

        /// <summary>The LanguageMessage table.</summary>
        [global::System.Serializable()]
        public partial class LanguageMessageDataTable : global::System.Data.TypedTableBase<LanguageMessageRow> {
            private global::System.Data.DataColumn columnMessageID;
            private global::System.Data.DataColumn columnLanguageID;
            private global::System.Data.DataColumn columnText;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event LanguageMessageRowChangeEventHandler LanguageMessageRowChanging;
            public event LanguageMessageRowChangeEventHandler LanguageMessageRowChanged;
            public event LanguageMessageRowChangeEventHandler LanguageMessageRowDeleting;
            public event LanguageMessageRowChangeEventHandler LanguageMessageRowDeleted;

            public LanguageMessageDataTable() {
                this.TableName = "LanguageMessage";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn MessageIDColumn { get { return this.columnMessageID; } }
            public global::System.Data.DataColumn LanguageIDColumn { get { return this.columnLanguageID; } }
            public global::System.Data.DataColumn TextColumn { get { return this.columnText; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public LanguageMessageRow this[int index] { get { return (LanguageMessageRow)this.Rows[index]; } }

            public void AddLanguageMessageRow(LanguageMessageRow row) {
                this.Rows.Add(row);
            }

            public LanguageMessageRow AddLanguageMessageRow(MessageRow parentMessageRowByFK_LanguageMessage_Message_0, LanguageRow parentLanguageRowByFK_LanguageMessage_Language_1, string Text, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_LanguageMessage_ChangeSet_2) {
                LanguageMessageRow row = (LanguageMessageRow)this.NewRow();
                object[] values = new object[] { null, null, Text, CreatedTime, ModifiedTime, null };
                if (parentMessageRowByFK_LanguageMessage_Message_0 != null)
                    values[0] = parentMessageRowByFK_LanguageMessage_Message_0["MessageID"];
                if (parentLanguageRowByFK_LanguageMessage_Language_1 != null)
                    values[1] = parentLanguageRowByFK_LanguageMessage_Language_1["LanguageID"];
                if (parentChangeSetRowByFK_LanguageMessage_ChangeSet_2 != null)
                    values[5] = parentChangeSetRowByFK_LanguageMessage_ChangeSet_2["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public LanguageMessageRow FindByMessageIDLanguageID(string MessageID, string LanguageID) {
                return (LanguageMessageRow)this.Rows.Find(new object[] { MessageID, LanguageID });
            }

            public override global::System.Data.DataTable Clone() {
                LanguageMessageDataTable cln = (LanguageMessageDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new LanguageMessageDataTable();
            }

            internal void InitVars() {
                this.columnMessageID = base.Columns["MessageID"];
                this.columnLanguageID = base.Columns["LanguageID"];
                this.columnText = base.Columns["Text"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnMessageID = new global::System.Data.DataColumn("MessageID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMessageID);
                this.columnLanguageID = new global::System.Data.DataColumn("LanguageID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLanguageID);
                this.columnText = new global::System.Data.DataColumn("Text", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnText);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnMessageID, this.columnLanguageID }, true));
                this.columnMessageID.AllowDBNull = false;
                this.columnMessageID.MaxLength = 1024;
                this.columnLanguageID.AllowDBNull = false;
                this.columnLanguageID.MaxLength = 1024;
                this.columnText.AllowDBNull = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public LanguageMessageRow NewLanguageMessageRow() {
                return (LanguageMessageRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new LanguageMessageRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(LanguageMessageRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.LanguageMessageRowChanged != null)
                    this.LanguageMessageRowChanged(this, new LanguageMessageRowChangeEvent((LanguageMessageRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.LanguageMessageRowChanging != null)
                    this.LanguageMessageRowChanging(this, new LanguageMessageRowChangeEvent((LanguageMessageRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.LanguageMessageRowDeleted != null)
                    this.LanguageMessageRowDeleted(this, new LanguageMessageRowChangeEvent((LanguageMessageRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.LanguageMessageRowDeleting != null)
                    this.LanguageMessageRowDeleting(this, new LanguageMessageRowChangeEvent((LanguageMessageRow)e.Row, e.Action));
            }

            public void RemoveLanguageMessageRow(LanguageMessageRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the LanguageMessage table.</summary>
        public partial class LanguageMessageRow : global::System.Data.DataRow {
            private LanguageMessageDataTable tableLanguageMessage;

            internal LanguageMessageRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableLanguageMessage = (LanguageMessageDataTable)this.Table;
            }

            public string MessageID {
                get { return this.IsNull(this.tableLanguageMessage.MessageIDColumn) ? null : (string)this[this.tableLanguageMessage.MessageIDColumn]; }
                set { this[this.tableLanguageMessage.MessageIDColumn] = value; }
            }

            public string LanguageID {
                get { return this.IsNull(this.tableLanguageMessage.LanguageIDColumn) ? null : (string)this[this.tableLanguageMessage.LanguageIDColumn]; }
                set { this[this.tableLanguageMessage.LanguageIDColumn] = value; }
            }

            public string Text {
                get { return this.IsNull(this.tableLanguageMessage.TextColumn) ? null : (string)this[this.tableLanguageMessage.TextColumn]; }
                set { this[this.tableLanguageMessage.TextColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableLanguageMessage.CreatedTimeColumn]; }
                set { this[this.tableLanguageMessage.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableLanguageMessage.ModifiedTimeColumn]; }
                set { this[this.tableLanguageMessage.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableLanguageMessage.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'LanguageMessage' is DBNull.", null);
                    return (global::System.Guid)this[this.tableLanguageMessage.ChangeSetIDColumn];
                }
                set { this[this.tableLanguageMessage.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableLanguageMessage.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableLanguageMessage.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public MessageRow MessageRow {
                get { return (MessageRow)this.GetParentRow(this.Table.ParentRelations["FK_LanguageMessage_Message_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_LanguageMessage_Message_0"]); }
            }

            public LanguageRow LanguageRow {
                get { return (LanguageRow)this.GetParentRow(this.Table.ParentRelations["FK_LanguageMessage_Language_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_LanguageMessage_Language_1"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_LanguageMessage_ChangeSet_2"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_LanguageMessage_ChangeSet_2"]); }
            }
        }

        /// <summary>Arguments of the LanguageMessage row-change events.</summary>
        public class LanguageMessageRowChangeEvent : global::System.EventArgs {
            private LanguageMessageRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public LanguageMessageRowChangeEvent(LanguageMessageRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public LanguageMessageRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void LanguageMessageRowChangeEventHandler(object sender, LanguageMessageRowChangeEvent e);

        /// <summary>The Membership table.</summary>
        [global::System.Serializable()]
        public partial class MembershipDataTable : global::System.Data.TypedTableBase<MembershipRow> {
            private global::System.Data.DataColumn columnUserID;
            private global::System.Data.DataColumn columnGroupID;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event MembershipRowChangeEventHandler MembershipRowChanging;
            public event MembershipRowChangeEventHandler MembershipRowChanged;
            public event MembershipRowChangeEventHandler MembershipRowDeleting;
            public event MembershipRowChangeEventHandler MembershipRowDeleted;

            public MembershipDataTable() {
                this.TableName = "Membership";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn UserIDColumn { get { return this.columnUserID; } }
            public global::System.Data.DataColumn GroupIDColumn { get { return this.columnGroupID; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public MembershipRow this[int index] { get { return (MembershipRow)this.Rows[index]; } }

            public void AddMembershipRow(MembershipRow row) {
                this.Rows.Add(row);
            }

            public MembershipRow AddMembershipRow(UserRow parentUserRowByFK_Membership_Usr_0, GroupRow parentGroupRowByFK_Membership_Group_1, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_Membership_ChangeSet_2) {
                MembershipRow row = (MembershipRow)this.NewRow();
                object[] values = new object[] { null, null, CreatedTime, ModifiedTime, null };
                if (parentUserRowByFK_Membership_Usr_0 != null)
                    values[0] = parentUserRowByFK_Membership_Usr_0["UserID"];
                if (parentGroupRowByFK_Membership_Group_1 != null)
                    values[1] = parentGroupRowByFK_Membership_Group_1["GroupID"];
                if (parentChangeSetRowByFK_Membership_ChangeSet_2 != null)
                    values[4] = parentChangeSetRowByFK_Membership_ChangeSet_2["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public MembershipRow FindByUserIDGroupID(global::System.Guid UserID, global::System.Guid GroupID) {
                return (MembershipRow)this.Rows.Find(new object[] { UserID, GroupID });
            }

            public override global::System.Data.DataTable Clone() {
                MembershipDataTable cln = (MembershipDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new MembershipDataTable();
            }

            internal void InitVars() {
                this.columnUserID = base.Columns["UserID"];
                this.columnGroupID = base.Columns["GroupID"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnUserID = new global::System.Data.DataColumn("UserID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserID);
                this.columnGroupID = new global::System.Data.DataColumn("GroupID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGroupID);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnUserID, this.columnGroupID }, true));
                this.columnUserID.AllowDBNull = false;
                this.columnGroupID.AllowDBNull = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public MembershipRow NewMembershipRow() {
                return (MembershipRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MembershipRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(MembershipRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.MembershipRowChanged != null)
                    this.MembershipRowChanged(this, new MembershipRowChangeEvent((MembershipRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.MembershipRowChanging != null)
                    this.MembershipRowChanging(this, new MembershipRowChangeEvent((MembershipRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.MembershipRowDeleted != null)
                    this.MembershipRowDeleted(this, new MembershipRowChangeEvent((MembershipRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.MembershipRowDeleting != null)
                    this.MembershipRowDeleting(this, new MembershipRowChangeEvent((MembershipRow)e.Row, e.Action));
            }

            public void RemoveMembershipRow(MembershipRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the Membership table.</summary>
        public partial class MembershipRow : global::System.Data.DataRow {
            private MembershipDataTable tableMembership;

            internal MembershipRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableMembership = (MembershipDataTable)this.Table;
            }

            public global::System.Guid UserID {
                get { return (global::System.Guid)this[this.tableMembership.UserIDColumn]; }
                set { this[this.tableMembership.UserIDColumn] = value; }
            }

            public global::System.Guid GroupID {
                get { return (global::System.Guid)this[this.tableMembership.GroupIDColumn]; }
                set { this[this.tableMembership.GroupIDColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableMembership.CreatedTimeColumn]; }
                set { this[this.tableMembership.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableMembership.ModifiedTimeColumn]; }
                set { this[this.tableMembership.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableMembership.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'Membership' is DBNull.", null);
                    return (global::System.Guid)this[this.tableMembership.ChangeSetIDColumn];
                }
                set { this[this.tableMembership.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableMembership.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableMembership.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public UserRow UserRow {
                get { return (UserRow)this.GetParentRow(this.Table.ParentRelations["FK_Membership_Usr_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Membership_Usr_0"]); }
            }

            public GroupRow GroupRow {
                get { return (GroupRow)this.GetParentRow(this.Table.ParentRelations["FK_Membership_Group_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Membership_Group_1"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_Membership_ChangeSet_2"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Membership_ChangeSet_2"]); }
            }
        }

        /// <summary>Arguments of the Membership row-change events.</summary>
        public class MembershipRowChangeEvent : global::System.EventArgs {
            private MembershipRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public MembershipRowChangeEvent(MembershipRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public MembershipRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void MembershipRowChangeEventHandler(object sender, MembershipRowChangeEvent e);

        /// <summary>The Message table.</summary>
        [global::System.Serializable()]
        public partial class MessageDataTable : global::System.Data.TypedTableBase<MessageRow> {
            private global::System.Data.DataColumn columnMessageID;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event MessageRowChangeEventHandler MessageRowChanging;
            public event MessageRowChangeEventHandler MessageRowChanged;
            public event MessageRowChangeEventHandler MessageRowDeleting;
            public event MessageRowChangeEventHandler MessageRowDeleted;

            public MessageDataTable() {
                this.TableName = "Message";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn MessageIDColumn { get { return this.columnMessageID; } }
            public global::System.Data.DataColumn DescriptionColumn { get { return this.columnDescription; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public MessageRow this[int index] { get { return (MessageRow)this.Rows[index]; } }

            public void AddMessageRow(MessageRow row) {
                this.Rows.Add(row);
            }

            public MessageRow AddMessageRow(string MessageID, string Description, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_Message_ChangeSet_0) {
                MessageRow row = (MessageRow)this.NewRow();
                object[] values = new object[] { MessageID, Description, CreatedTime, ModifiedTime, null };
                if (parentChangeSetRowByFK_Message_ChangeSet_0 != null)
                    values[4] = parentChangeSetRowByFK_Message_ChangeSet_0["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public MessageRow FindByMessageID(string MessageID) {
                return (MessageRow)this.Rows.Find(new object[] { MessageID });
            }

            public override global::System.Data.DataTable Clone() {
                MessageDataTable cln = (MessageDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new MessageDataTable();
            }

            internal void InitVars() {
                this.columnMessageID = base.Columns["MessageID"];
                this.columnDescription = base.Columns["Description"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnMessageID = new global::System.Data.DataColumn("MessageID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMessageID);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnMessageID }, true));
                this.columnMessageID.AllowDBNull = false;
                this.columnMessageID.MaxLength = 1024;
                this.columnMessageID.Unique = true;
                this.columnDescription.MaxLength = 1024;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public MessageRow NewMessageRow() {
                return (MessageRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MessageRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(MessageRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.MessageRowChanged != null)
                    this.MessageRowChanged(this, new MessageRowChangeEvent((MessageRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.MessageRowChanging != null)
                    this.MessageRowChanging(this, new MessageRowChangeEvent((MessageRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.MessageRowDeleted != null)
                    this.MessageRowDeleted(this, new MessageRowChangeEvent((MessageRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.MessageRowDeleting != null)
                    this.MessageRowDeleting(this, new MessageRowChangeEvent((MessageRow)e.Row, e.Action));
            }

            public void RemoveMessageRow(MessageRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the Message table.</summary>
        public partial class MessageRow : global::System.Data.DataRow {
            private MessageDataTable tableMessage;

            internal MessageRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableMessage = (MessageDataTable)this.Table;
            }

            public string MessageID {
                get { return this.IsNull(this.tableMessage.MessageIDColumn) ? null : (string)this[this.tableMessage.MessageIDColumn]; }
                set { this[this.tableMessage.MessageIDColumn] = value; }
            }

            public string Description {
                get { return this.IsNull(this.tableMessage.DescriptionColumn) ? null : (string)this[this.tableMessage.DescriptionColumn]; }
                set { this[this.tableMessage.DescriptionColumn] = value; }
            }

            public bool IsDescriptionNull() { return this.IsNull(this.tableMessage.DescriptionColumn); }

            public void SetDescriptionNull() { this[this.tableMessage.DescriptionColumn] = global::System.Convert.DBNull; }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableMessage.CreatedTimeColumn]; }
                set { this[this.tableMessage.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableMessage.ModifiedTimeColumn]; }
                set { this[this.tableMessage.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableMessage.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'Message' is DBNull.", null);
                    return (global::System.Guid)this[this.tableMessage.ChangeSetIDColumn];
                }
                set { this[this.tableMessage.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableMessage.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableMessage.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_Message_ChangeSet_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Message_ChangeSet_0"]); }
            }

            public LanguageMessageRow[] GetLanguageMessageRows() {
                if (this.Table.ChildRelations["FK_LanguageMessage_Message_0"] == null)
                    return new LanguageMessageRow[0];
                return (LanguageMessageRow[])base.GetChildRows(this.Table.ChildRelations["FK_LanguageMessage_Message_0"]);
            }
        }

        /// <summary>Arguments of the Message row-change events.</summary>
        public class MessageRowChangeEvent : global::System.EventArgs {
            private MessageRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public MessageRowChangeEvent(MessageRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public MessageRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void MessageRowChangeEventHandler(object sender, MessageRowChangeEvent e);

        /// <summary>The MimeType table.</summary>
        [global::System.Serializable()]
        public partial class MimeTypeDataTable : global::System.Data.TypedTableBase<MimeTypeRow> {
            private global::System.Data.DataColumn columnMimeTypeID;
            private global::System.Data.DataColumn columnSiteID;
            private global::System.Data.DataColumn columnExtension;
            private global::System.Data.DataColumn columnContentType;
            private global::System.Data.DataColumn columnEnabled;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event MimeTypeRowChangeEventHandler MimeTypeRowChanging;
            public event MimeTypeRowChangeEventHandler MimeTypeRowChanged;
            public event MimeTypeRowChangeEventHandler MimeTypeRowDeleting;
            public event MimeTypeRowChangeEventHandler MimeTypeRowDeleted;

            public MimeTypeDataTable() {
                this.TableName = "MimeType";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn MimeTypeIDColumn { get { return this.columnMimeTypeID; } }
            public global::System.Data.DataColumn SiteIDColumn { get { return this.columnSiteID; } }
            public global::System.Data.DataColumn ExtensionColumn { get { return this.columnExtension; } }
            public global::System.Data.DataColumn ContentTypeColumn { get { return this.columnContentType; } }
            public global::System.Data.DataColumn EnabledColumn { get { return this.columnEnabled; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public MimeTypeRow this[int index] { get { return (MimeTypeRow)this.Rows[index]; } }

            public void AddMimeTypeRow(MimeTypeRow row) {
                this.Rows.Add(row);
            }

            public MimeTypeRow AddMimeTypeRow(global::System.Guid MimeTypeID, SiteRow parentSiteRowByFK_MimeType_Site_0, string Extension, string ContentType, bool Enabled, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_MimeType_ChangeSet_1) {
                MimeTypeRow row = (MimeTypeRow)this.NewRow();
                object[] values = new object[] { MimeTypeID, null, Extension, ContentType, Enabled, CreatedTime, ModifiedTime, null };
                if (parentSiteRowByFK_MimeType_Site_0 != null)
                    values[1] = parentSiteRowByFK_MimeType_Site_0["SiteID"];
                if (parentChangeSetRowByFK_MimeType_ChangeSet_1 != null)
                    values[7] = parentChangeSetRowByFK_MimeType_ChangeSet_1["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public MimeTypeRow FindByMimeTypeID(global::System.Guid MimeTypeID) {
                return (MimeTypeRow)this.Rows.Find(new object[] { MimeTypeID });
            }

            public override global::System.Data.DataTable Clone() {
                MimeTypeDataTable cln = (MimeTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new MimeTypeDataTable();
            }

            internal void InitVars() {
                this.columnMimeTypeID = base.Columns["MimeTypeID"];
                this.columnSiteID = base.Columns["SiteID"];
                this.columnExtension = base.Columns["Extension"];
                this.columnContentType = base.Columns["ContentType"];
                this.columnEnabled = base.Columns["Enabled"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnMimeTypeID = new global::System.Data.DataColumn("MimeTypeID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMimeTypeID);
                this.columnSiteID = new global::System.Data.DataColumn("SiteID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteID);
                this.columnExtension = new global::System.Data.DataColumn("Extension", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExtension);
                this.columnContentType = new global::System.Data.DataColumn("ContentType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnContentType);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnMimeTypeID }, true));
                this.columnMimeTypeID.AllowDBNull = false;
                this.columnMimeTypeID.Unique = true;
                this.columnSiteID.AllowDBNull = false;
                this.columnExtension.AllowDBNull = false;
                this.columnExtension.MaxLength = 1024;
                this.columnContentType.AllowDBNull = false;
                this.columnContentType.MaxLength = 1024;
                this.columnEnabled.AllowDBNull = false;
                this.columnEnabled.DefaultValue = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public MimeTypeRow NewMimeTypeRow() {
                return (MimeTypeRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MimeTypeRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(MimeTypeRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.MimeTypeRowChanged != null)
                    this.MimeTypeRowChanged(this, new MimeTypeRowChangeEvent((MimeTypeRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.MimeTypeRowChanging != null)
                    this.MimeTypeRowChanging(this, new MimeTypeRowChangeEvent((MimeTypeRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.MimeTypeRowDeleted != null)
                    this.MimeTypeRowDeleted(this, new MimeTypeRowChangeEvent((MimeTypeRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.MimeTypeRowDeleting != null)
                    this.MimeTypeRowDeleting(this, new MimeTypeRowChangeEvent((MimeTypeRow)e.Row, e.Action));
            }

            public void RemoveMimeTypeRow(MimeTypeRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the MimeType table.</summary>
        public partial class MimeTypeRow : global::System.Data.DataRow {
            private MimeTypeDataTable tableMimeType;

            internal MimeTypeRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableMimeType = (MimeTypeDataTable)this.Table;
            }

            public global::System.Guid MimeTypeID {
                get { return (global::System.Guid)this[this.tableMimeType.MimeTypeIDColumn]; }
                set { this[this.tableMimeType.MimeTypeIDColumn] = value; }
            }

            public global::System.Guid SiteID {
                get { return (global::System.Guid)this[this.tableMimeType.SiteIDColumn]; }
                set { this[this.tableMimeType.SiteIDColumn] = value; }
            }

            public string Extension {
                get { return this.IsNull(this.tableMimeType.ExtensionColumn) ? null : (string)this[this.tableMimeType.ExtensionColumn]; }
                set { this[this.tableMimeType.ExtensionColumn] = value; }
            }

            public string ContentType {
                get { return this.IsNull(this.tableMimeType.ContentTypeColumn) ? null : (string)this[this.tableMimeType.ContentTypeColumn]; }
                set { this[this.tableMimeType.ContentTypeColumn] = value; }
            }

            public bool Enabled {
                get { return (bool)this[this.tableMimeType.EnabledColumn]; }
                set { this[this.tableMimeType.EnabledColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableMimeType.CreatedTimeColumn]; }
                set { this[this.tableMimeType.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableMimeType.ModifiedTimeColumn]; }
                set { this[this.tableMimeType.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableMimeType.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'MimeType' is DBNull.", null);
                    return (global::System.Guid)this[this.tableMimeType.ChangeSetIDColumn];
                }
                set { this[this.tableMimeType.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableMimeType.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableMimeType.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public SiteRow SiteRow {
                get { return (SiteRow)this.GetParentRow(this.Table.ParentRelations["FK_MimeType_Site_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_MimeType_Site_0"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_MimeType_ChangeSet_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_MimeType_ChangeSet_1"]); }
            }
        }

        /// <summary>Arguments of the MimeType row-change events.</summary>
        public class MimeTypeRowChangeEvent : global::System.EventArgs {
            private MimeTypeRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public MimeTypeRowChangeEvent(MimeTypeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public MimeTypeRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void MimeTypeRowChangeEventHandler(object sender, MimeTypeRowChangeEvent e);

        /// <summary>The Node table.</summary>
        [global::System.Serializable()]
        public partial class NodeDataTable : global::System.Data.TypedTableBase<NodeRow> {
            private global::System.Data.DataColumn columnNodeID;
            private global::System.Data.DataColumn columnParentNodeID;
            private global::System.Data.DataColumn columnNodeTypeID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnOwnerID;
            private global::System.Data.DataColumn columnGroupID;
            private global::System.Data.DataColumn columnPermissions;
            private global::System.Data.DataColumn columnConfiguration;
            private global::System.Data.DataColumn columnHidden;
            private global::System.Data.DataColumn columnShowRecursiveListing;
            private global::System.Data.DataColumn columnSystem;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event NodeRowChangeEventHandler NodeRowChanging;
            public event NodeRowChangeEventHandler NodeRowChanged;
            public event NodeRowChangeEventHandler NodeRowDeleting;
            public event NodeRowChangeEventHandler NodeRowDeleted;

            public NodeDataTable() {
                this.TableName = "Node";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn NodeIDColumn { get { return this.columnNodeID; } }
            public global::System.Data.DataColumn ParentNodeIDColumn { get { return this.columnParentNodeID; } }
            public global::System.Data.DataColumn NodeTypeIDColumn { get { return this.columnNodeTypeID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn OwnerIDColumn { get { return this.columnOwnerID; } }
            public global::System.Data.DataColumn GroupIDColumn { get { return this.columnGroupID; } }
            public global::System.Data.DataColumn PermissionsColumn { get { return this.columnPermissions; } }
            public global::System.Data.DataColumn ConfigurationColumn { get { return this.columnConfiguration; } }
            public global::System.Data.DataColumn HiddenColumn { get { return this.columnHidden; } }
            public global::System.Data.DataColumn ShowRecursiveListingColumn { get { return this.columnShowRecursiveListing; } }
            public global::System.Data.DataColumn SystemColumn { get { return this.columnSystem; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public NodeRow this[int index] { get { return (NodeRow)this.Rows[index]; } }

            public void AddNodeRow(NodeRow row) {
                this.Rows.Add(row);
            }

            public NodeRow AddNodeRow(global::System.Guid NodeID, global::System.Guid ParentNodeID, NodeTypeRow parentNodeTypeRowByFK_Node_NodeType_0, string Name, UserRow parentUserRowByFK_Node_Usr_1, GroupRow parentGroupRowByFK_Node_Group_2, string Permissions, string Configuration, bool Hidden, bool ShowRecursiveListing, bool System, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_Node_ChangeSet_3) {
                NodeRow row = (NodeRow)this.NewRow();
                object[] values = new object[] { NodeID, ParentNodeID, null, Name, null, null, Permissions, Configuration, Hidden, ShowRecursiveListing, System, CreatedTime, ModifiedTime, null };
                if (parentNodeTypeRowByFK_Node_NodeType_0 != null)
                    values[2] = parentNodeTypeRowByFK_Node_NodeType_0["NodeTypeID"];
                if (parentUserRowByFK_Node_Usr_1 != null)
                    values[4] = parentUserRowByFK_Node_Usr_1["UserID"];
                if (parentGroupRowByFK_Node_Group_2 != null)
                    values[5] = parentGroupRowByFK_Node_Group_2["GroupID"];
                if (parentChangeSetRowByFK_Node_ChangeSet_3 != null)
                    values[13] = parentChangeSetRowByFK_Node_ChangeSet_3["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public NodeRow FindByNodeID(global::System.Guid NodeID) {
                return (NodeRow)this.Rows.Find(new object[] { NodeID });
            }

            public override global::System.Data.DataTable Clone() {
                NodeDataTable cln = (NodeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new NodeDataTable();
            }

            internal void InitVars() {
                this.columnNodeID = base.Columns["NodeID"];
                this.columnParentNodeID = base.Columns["ParentNodeID"];
                this.columnNodeTypeID = base.Columns["NodeTypeID"];
                this.columnName = base.Columns["Name"];
                this.columnOwnerID = base.Columns["OwnerID"];
                this.columnGroupID = base.Columns["GroupID"];
                this.columnPermissions = base.Columns["Permissions"];
                this.columnConfiguration = base.Columns["Configuration"];
                this.columnHidden = base.Columns["Hidden"];
                this.columnShowRecursiveListing = base.Columns["ShowRecursiveListing"];
                this.columnSystem = base.Columns["System"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnNodeID = new global::System.Data.DataColumn("NodeID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNodeID);
                this.columnParentNodeID = new global::System.Data.DataColumn("ParentNodeID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnParentNodeID);
                this.columnNodeTypeID = new global::System.Data.DataColumn("NodeTypeID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNodeTypeID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnOwnerID = new global::System.Data.DataColumn("OwnerID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOwnerID);
                this.columnGroupID = new global::System.Data.DataColumn("GroupID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGroupID);
                this.columnPermissions = new global::System.Data.DataColumn("Permissions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPermissions);
                this.columnConfiguration = new global::System.Data.DataColumn("Configuration", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConfiguration);
                this.columnHidden = new global::System.Data.DataColumn("Hidden", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHidden);
                this.columnShowRecursiveListing = new global::System.Data.DataColumn("ShowRecursiveListing", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnShowRecursiveListing);
                this.columnSystem = new global::System.Data.DataColumn("System", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystem);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnNodeID }, true));
                this.columnNodeID.AllowDBNull = false;
                this.columnNodeID.Unique = true;
                this.columnNodeTypeID.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnPermissions.MaxLength = 1024;
                this.columnHidden.AllowDBNull = false;
                this.columnHidden.DefaultValue = false;
                this.columnShowRecursiveListing.AllowDBNull = false;
                this.columnShowRecursiveListing.DefaultValue = false;
                this.columnSystem.AllowDBNull = false;
                this.columnSystem.DefaultValue = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public NodeRow NewNodeRow() {
                return (NodeRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new NodeRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(NodeRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.NodeRowChanged != null)
                    this.NodeRowChanged(this, new NodeRowChangeEvent((NodeRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.NodeRowChanging != null)
                    this.NodeRowChanging(this, new NodeRowChangeEvent((NodeRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.NodeRowDeleted != null)
                    this.NodeRowDeleted(this, new NodeRowChangeEvent((NodeRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.NodeRowDeleting != null)
                    this.NodeRowDeleting(this, new NodeRowChangeEvent((NodeRow)e.Row, e.Action));
            }

            public void RemoveNodeRow(NodeRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the Node table.</summary>
        public partial class NodeRow : global::System.Data.DataRow {
            private NodeDataTable tableNode;

            internal NodeRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableNode = (NodeDataTable)this.Table;
            }

            public global::System.Guid NodeID {
                get { return (global::System.Guid)this[this.tableNode.NodeIDColumn]; }
                set { this[this.tableNode.NodeIDColumn] = value; }
            }

            public global::System.Guid ParentNodeID {
                get {
                    if (this.IsNull(this.tableNode.ParentNodeIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ParentNodeID' in table 'Node' is DBNull.", null);
                    return (global::System.Guid)this[this.tableNode.ParentNodeIDColumn];
                }
                set { this[this.tableNode.ParentNodeIDColumn] = value; }
            }

            public bool IsParentNodeIDNull() { return this.IsNull(this.tableNode.ParentNodeIDColumn); }

            public void SetParentNodeIDNull() { this[this.tableNode.ParentNodeIDColumn] = global::System.Convert.DBNull; }

            public global::System.Guid NodeTypeID {
                get { return (global::System.Guid)this[this.tableNode.NodeTypeIDColumn]; }
                set { this[this.tableNode.NodeTypeIDColumn] = value; }
            }

            public string Name {
                get { return this.IsNull(this.tableNode.NameColumn) ? null : (string)this[this.tableNode.NameColumn]; }
                set { this[this.tableNode.NameColumn] = value; }
            }

            public global::System.Guid OwnerID {
                get {
                    if (this.IsNull(this.tableNode.OwnerIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'OwnerID' in table 'Node' is DBNull.", null);
                    return (global::System.Guid)this[this.tableNode.OwnerIDColumn];
                }
                set { this[this.tableNode.OwnerIDColumn] = value; }
            }

            public bool IsOwnerIDNull() { return this.IsNull(this.tableNode.OwnerIDColumn); }

            public void SetOwnerIDNull() { this[this.tableNode.OwnerIDColumn] = global::System.Convert.DBNull; }

            public global::System.Guid GroupID {
                get {
                    if (this.IsNull(this.tableNode.GroupIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'GroupID' in table 'Node' is DBNull.", null);
                    return (global::System.Guid)this[this.tableNode.GroupIDColumn];
                }
                set { this[this.tableNode.GroupIDColumn] = value; }
            }

            public bool IsGroupIDNull() { return this.IsNull(this.tableNode.GroupIDColumn); }

            public void SetGroupIDNull() { this[this.tableNode.GroupIDColumn] = global::System.Convert.DBNull; }

            public string Permissions {
                get { return this.IsNull(this.tableNode.PermissionsColumn) ? null : (string)this[this.tableNode.PermissionsColumn]; }
                set { this[this.tableNode.PermissionsColumn] = value; }
            }

            public bool IsPermissionsNull() { return this.IsNull(this.tableNode.PermissionsColumn); }

            public void SetPermissionsNull() { this[this.tableNode.PermissionsColumn] = global::System.Convert.DBNull; }

            public string Configuration {
                get { return this.IsNull(this.tableNode.ConfigurationColumn) ? null : (string)this[this.tableNode.ConfigurationColumn]; }
                set { this[this.tableNode.ConfigurationColumn] = value; }
            }

            public bool IsConfigurationNull() { return this.IsNull(this.tableNode.ConfigurationColumn); }

            public void SetConfigurationNull() { this[this.tableNode.ConfigurationColumn] = global::System.Convert.DBNull; }

            public bool Hidden {
                get { return (bool)this[this.tableNode.HiddenColumn]; }
                set { this[this.tableNode.HiddenColumn] = value; }
            }

            public bool ShowRecursiveListing {
                get { return (bool)this[this.tableNode.ShowRecursiveListingColumn]; }
                set { this[this.tableNode.ShowRecursiveListingColumn] = value; }
            }

            public bool System {
                get { return (bool)this[this.tableNode.SystemColumn]; }
                set { this[this.tableNode.SystemColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableNode.CreatedTimeColumn]; }
                set { this[this.tableNode.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableNode.ModifiedTimeColumn]; }
                set { this[this.tableNode.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableNode.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'Node' is DBNull.", null);
                    return (global::System.Guid)this[this.tableNode.ChangeSetIDColumn];
                }
                set { this[this.tableNode.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableNode.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableNode.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public UserRow UserRow {
                get { return (UserRow)this.GetParentRow(this.Table.ParentRelations["FK_Node_Usr_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Node_Usr_1"]); }
            }

            public NodeTypeRow NodeTypeRow {
                get { return (NodeTypeRow)this.GetParentRow(this.Table.ParentRelations["FK_Node_NodeType_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Node_NodeType_0"]); }
            }

            public GroupRow GroupRow {
                get { return (GroupRow)this.GetParentRow(this.Table.ParentRelations["FK_Node_Group_2"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Node_Group_2"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_Node_ChangeSet_3"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Node_ChangeSet_3"]); }
            }

            public WebAppRow[] GetWebAppRows() {
                if (this.Table.ChildRelations["FK_WebApp_Node_1"] == null)
                    return new WebAppRow[0];
                return (WebAppRow[])base.GetChildRows(this.Table.ChildRelations["FK_WebApp_Node_1"]);
            }

            public SiteUserRow[] GetSiteUserRows() {
                if (this.Table.ChildRelations["FK_SiteUser_Node_1"] == null)
                    return new SiteUserRow[0];
                return (SiteUserRow[])base.GetChildRows(this.Table.ChildRelations["FK_SiteUser_Node_1"]);
            }
        }

        /// <summary>Arguments of the Node row-change events.</summary>
        public class NodeRowChangeEvent : global::System.EventArgs {
            private NodeRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public NodeRowChangeEvent(NodeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public NodeRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void NodeRowChangeEventHandler(object sender, NodeRowChangeEvent e);

        /// <summary>The NodeType table.</summary>
        [global::System.Serializable()]
        public partial class NodeTypeDataTable : global::System.Data.TypedTableBase<NodeTypeRow> {
            private global::System.Data.DataColumn columnNodeTypeID;
            private global::System.Data.DataColumn columnPlugInID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnCanHaveChildren;
            private global::System.Data.DataColumn columnSystem;
            private global::System.Data.DataColumn columnVisible;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event NodeTypeRowChangeEventHandler NodeTypeRowChanging;
            public event NodeTypeRowChangeEventHandler NodeTypeRowChanged;
            public event NodeTypeRowChangeEventHandler NodeTypeRowDeleting;
            public event NodeTypeRowChangeEventHandler NodeTypeRowDeleted;

            public NodeTypeDataTable() {
                this.TableName = "NodeType";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn NodeTypeIDColumn { get { return this.columnNodeTypeID; } }
            public global::System.Data.DataColumn PlugInIDColumn { get { return this.columnPlugInID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn CanHaveChildrenColumn { get { return this.columnCanHaveChildren; } }
            public global::System.Data.DataColumn SystemColumn { get { return this.columnSystem; } }
            public global::System.Data.DataColumn VisibleColumn { get { return this.columnVisible; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public NodeTypeRow this[int index] { get { return (NodeTypeRow)this.Rows[index]; } }

            public void AddNodeTypeRow(NodeTypeRow row) {
                this.Rows.Add(row);
            }

            public NodeTypeRow AddNodeTypeRow(global::System.Guid NodeTypeID, PlugInRow parentPlugInRowByFK_PlugIn_NodeType, string Name, bool CanHaveChildren, bool System, bool Visible, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_NodeType_ChangeSet_1) {
                NodeTypeRow row = (NodeTypeRow)this.NewRow();
                object[] values = new object[] { NodeTypeID, null, Name, CanHaveChildren, System, Visible, CreatedTime, ModifiedTime, null };
                if (parentPlugInRowByFK_PlugIn_NodeType != null)
                    values[1] = parentPlugInRowByFK_PlugIn_NodeType["PlugInID"];
                if (parentChangeSetRowByFK_NodeType_ChangeSet_1 != null)
                    values[8] = parentChangeSetRowByFK_NodeType_ChangeSet_1["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public NodeTypeRow FindByNodeTypeID(global::System.Guid NodeTypeID) {
                return (NodeTypeRow)this.Rows.Find(new object[] { NodeTypeID });
            }

            public override global::System.Data.DataTable Clone() {
                NodeTypeDataTable cln = (NodeTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new NodeTypeDataTable();
            }

            internal void InitVars() {
                this.columnNodeTypeID = base.Columns["NodeTypeID"];
                this.columnPlugInID = base.Columns["PlugInID"];
                this.columnName = base.Columns["Name"];
                this.columnCanHaveChildren = base.Columns["CanHaveChildren"];
                this.columnSystem = base.Columns["System"];
                this.columnVisible = base.Columns["Visible"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnNodeTypeID = new global::System.Data.DataColumn("NodeTypeID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNodeTypeID);
                this.columnPlugInID = new global::System.Data.DataColumn("PlugInID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlugInID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnCanHaveChildren = new global::System.Data.DataColumn("CanHaveChildren", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCanHaveChildren);
                this.columnSystem = new global::System.Data.DataColumn("System", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystem);
                this.columnVisible = new global::System.Data.DataColumn("Visible", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVisible);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnNodeTypeID }, true));
                this.columnNodeTypeID.AllowDBNull = false;
                this.columnNodeTypeID.Unique = true;
                this.columnPlugInID.AllowDBNull = false;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnCanHaveChildren.AllowDBNull = false;
                this.columnCanHaveChildren.DefaultValue = false;
                this.columnSystem.AllowDBNull = false;
                this.columnSystem.DefaultValue = false;
                this.columnVisible.AllowDBNull = false;
                this.columnVisible.DefaultValue = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public NodeTypeRow NewNodeTypeRow() {
                return (NodeTypeRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new NodeTypeRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(NodeTypeRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.NodeTypeRowChanged != null)
                    this.NodeTypeRowChanged(this, new NodeTypeRowChangeEvent((NodeTypeRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.NodeTypeRowChanging != null)
                    this.NodeTypeRowChanging(this, new NodeTypeRowChangeEvent((NodeTypeRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.NodeTypeRowDeleted != null)
                    this.NodeTypeRowDeleted(this, new NodeTypeRowChangeEvent((NodeTypeRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.NodeTypeRowDeleting != null)
                    this.NodeTypeRowDeleting(this, new NodeTypeRowChangeEvent((NodeTypeRow)e.Row, e.Action));
            }

            public void RemoveNodeTypeRow(NodeTypeRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the NodeType table.</summary>
        public partial class NodeTypeRow : global::System.Data.DataRow {
            private NodeTypeDataTable tableNodeType;

            internal NodeTypeRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableNodeType = (NodeTypeDataTable)this.Table;
            }

            public global::System.Guid NodeTypeID {
                get { return (global::System.Guid)this[this.tableNodeType.NodeTypeIDColumn]; }
                set { this[this.tableNodeType.NodeTypeIDColumn] = value; }
            }

            public global::System.Guid PlugInID {
                get { return (global::System.Guid)this[this.tableNodeType.PlugInIDColumn]; }
                set { this[this.tableNodeType.PlugInIDColumn] = value; }
            }

            public string Name {
                get { return this.IsNull(this.tableNodeType.NameColumn) ? null : (string)this[this.tableNodeType.NameColumn]; }
                set { this[this.tableNodeType.NameColumn] = value; }
            }

            public bool CanHaveChildren {
                get { return (bool)this[this.tableNodeType.CanHaveChildrenColumn]; }
                set { this[this.tableNodeType.CanHaveChildrenColumn] = value; }
            }

            public bool System {
                get { return (bool)this[this.tableNodeType.SystemColumn]; }
                set { this[this.tableNodeType.SystemColumn] = value; }
            }

            public bool Visible {
                get { return (bool)this[this.tableNodeType.VisibleColumn]; }
                set { this[this.tableNodeType.VisibleColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableNodeType.CreatedTimeColumn]; }
                set { this[this.tableNodeType.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableNodeType.ModifiedTimeColumn]; }
                set { this[this.tableNodeType.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableNodeType.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'NodeType' is DBNull.", null);
                    return (global::System.Guid)this[this.tableNodeType.ChangeSetIDColumn];
                }
                set { this[this.tableNodeType.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableNodeType.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableNodeType.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_NodeType_ChangeSet_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_NodeType_ChangeSet_1"]); }
            }

            public PlugInRow PlugInRow {
                get { return (PlugInRow)this.GetParentRow(this.Table.ParentRelations["FK_PlugIn_NodeType"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_PlugIn_NodeType"]); }
            }

            public NodeRow[] GetNodeRows() {
                if (this.Table.ChildRelations["FK_Node_NodeType_0"] == null)
                    return new NodeRow[0];
                return (NodeRow[])base.GetChildRows(this.Table.ChildRelations["FK_Node_NodeType_0"]);
            }
        }

        /// <summary>Arguments of the NodeType row-change events.</summary>
        public class NodeTypeRowChangeEvent : global::System.EventArgs {
            private NodeTypeRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public NodeTypeRowChangeEvent(NodeTypeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public NodeTypeRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void NodeTypeRowChangeEventHandler(object sender, NodeTypeRowChangeEvent e);

        /// <summary>The PlugIn table.</summary>
        [global::System.Serializable()]
        public partial class PlugInDataTable : global::System.Data.TypedTableBase<PlugInRow> {
            private global::System.Data.DataColumn columnPlugInID;
            private global::System.Data.DataColumn columnPlugInTypeID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnClassName;
            private global::System.Data.DataColumn columnAssemblyPath;
            private global::System.Data.DataColumn columnConfiguration;
            private global::System.Data.DataColumn columnConfigurationPath;
            private global::System.Data.DataColumn columnEditorClassName;
            private global::System.Data.DataColumn columnMinimumEdition;
            private global::System.Data.DataColumn columnSystem;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event PlugInRowChangeEventHandler PlugInRowChanging;
            public event PlugInRowChangeEventHandler PlugInRowChanged;
            public event PlugInRowChangeEventHandler PlugInRowDeleting;
            public event PlugInRowChangeEventHandler PlugInRowDeleted;

            public PlugInDataTable() {
                this.TableName = "PlugIn";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn PlugInIDColumn { get { return this.columnPlugInID; } }
            public global::System.Data.DataColumn PlugInTypeIDColumn { get { return this.columnPlugInTypeID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn ClassNameColumn { get { return this.columnClassName; } }
            public global::System.Data.DataColumn AssemblyPathColumn { get { return this.columnAssemblyPath; } }
            public global::System.Data.DataColumn ConfigurationColumn { get { return this.columnConfiguration; } }
            public global::System.Data.DataColumn ConfigurationPathColumn { get { return this.columnConfigurationPath; } }
            public global::System.Data.DataColumn EditorClassNameColumn { get { return this.columnEditorClassName; } }
            public global::System.Data.DataColumn MinimumEditionColumn { get { return this.columnMinimumEdition; } }
            public global::System.Data.DataColumn SystemColumn { get { return this.columnSystem; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public PlugInRow this[int index] { get { return (PlugInRow)this.Rows[index]; } }

            public void AddPlugInRow(PlugInRow row) {
                this.Rows.Add(row);
            }

            public PlugInRow AddPlugInRow(global::System.Guid PlugInID, PlugInTypeRow parentPlugInTypeRowByFK_PlugIn_PlugInType_0, string Name, string ClassName, string AssemblyPath, string Configuration, string ConfigurationPath, string EditorClassName, int MinimumEdition, bool System, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_PlugIn_ChangeSet_1) {
                PlugInRow row = (PlugInRow)this.NewRow();
                object[] values = new object[] { PlugInID, null, Name, ClassName, AssemblyPath, Configuration, ConfigurationPath, EditorClassName, MinimumEdition, System, CreatedTime, ModifiedTime, null };
                if (parentPlugInTypeRowByFK_PlugIn_PlugInType_0 != null)
                    values[1] = parentPlugInTypeRowByFK_PlugIn_PlugInType_0["PlugInTypeID"];
                if (parentChangeSetRowByFK_PlugIn_ChangeSet_1 != null)
                    values[12] = parentChangeSetRowByFK_PlugIn_ChangeSet_1["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public PlugInRow FindByPlugInID(global::System.Guid PlugInID) {
                return (PlugInRow)this.Rows.Find(new object[] { PlugInID });
            }

            public override global::System.Data.DataTable Clone() {
                PlugInDataTable cln = (PlugInDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new PlugInDataTable();
            }

            internal void InitVars() {
                this.columnPlugInID = base.Columns["PlugInID"];
                this.columnPlugInTypeID = base.Columns["PlugInTypeID"];
                this.columnName = base.Columns["Name"];
                this.columnClassName = base.Columns["ClassName"];
                this.columnAssemblyPath = base.Columns["AssemblyPath"];
                this.columnConfiguration = base.Columns["Configuration"];
                this.columnConfigurationPath = base.Columns["ConfigurationPath"];
                this.columnEditorClassName = base.Columns["EditorClassName"];
                this.columnMinimumEdition = base.Columns["MinimumEdition"];
                this.columnSystem = base.Columns["System"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnPlugInID = new global::System.Data.DataColumn("PlugInID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlugInID);
                this.columnPlugInTypeID = new global::System.Data.DataColumn("PlugInTypeID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlugInTypeID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnClassName = new global::System.Data.DataColumn("ClassName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnClassName);
                this.columnAssemblyPath = new global::System.Data.DataColumn("AssemblyPath", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAssemblyPath);
                this.columnConfiguration = new global::System.Data.DataColumn("Configuration", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConfiguration);
                this.columnConfigurationPath = new global::System.Data.DataColumn("ConfigurationPath", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConfigurationPath);
                this.columnEditorClassName = new global::System.Data.DataColumn("EditorClassName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEditorClassName);
                this.columnMinimumEdition = new global::System.Data.DataColumn("MinimumEdition", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMinimumEdition);
                this.columnSystem = new global::System.Data.DataColumn("System", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystem);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnPlugInID }, true));
                this.columnPlugInID.AllowDBNull = false;
                this.columnPlugInID.Unique = true;
                this.columnPlugInTypeID.AllowDBNull = false;
                this.columnPlugInTypeID.DefaultValue = 0;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnClassName.AllowDBNull = false;
                this.columnClassName.MaxLength = 1024;
                this.columnAssemblyPath.MaxLength = 1024;
                this.columnConfigurationPath.MaxLength = 1024;
                this.columnEditorClassName.MaxLength = 1024;
                this.columnSystem.AllowDBNull = false;
                this.columnSystem.DefaultValue = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public PlugInRow NewPlugInRow() {
                return (PlugInRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PlugInRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(PlugInRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.PlugInRowChanged != null)
                    this.PlugInRowChanged(this, new PlugInRowChangeEvent((PlugInRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.PlugInRowChanging != null)
                    this.PlugInRowChanging(this, new PlugInRowChangeEvent((PlugInRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.PlugInRowDeleted != null)
                    this.PlugInRowDeleted(this, new PlugInRowChangeEvent((PlugInRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.PlugInRowDeleting != null)
                    this.PlugInRowDeleting(this, new PlugInRowChangeEvent((PlugInRow)e.Row, e.Action));
            }

            public void RemovePlugInRow(PlugInRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the PlugIn table.</summary>
        public partial class PlugInRow : global::System.Data.DataRow {
            private PlugInDataTable tablePlugIn;

            internal PlugInRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tablePlugIn = (PlugInDataTable)this.Table;
            }

            public global::System.Guid PlugInID {
                get { return (global::System.Guid)this[this.tablePlugIn.PlugInIDColumn]; }
                set { this[this.tablePlugIn.PlugInIDColumn] = value; }
            }

            public int PlugInTypeID {
                get { return (int)this[this.tablePlugIn.PlugInTypeIDColumn]; }
                set { this[this.tablePlugIn.PlugInTypeIDColumn] = value; }
            }

            public string Name {
                get { return this.IsNull(this.tablePlugIn.NameColumn) ? null : (string)this[this.tablePlugIn.NameColumn]; }
                set { this[this.tablePlugIn.NameColumn] = value; }
            }

            public string ClassName {
                get { return this.IsNull(this.tablePlugIn.ClassNameColumn) ? null : (string)this[this.tablePlugIn.ClassNameColumn]; }
                set { this[this.tablePlugIn.ClassNameColumn] = value; }
            }

            public string AssemblyPath {
                get { return this.IsNull(this.tablePlugIn.AssemblyPathColumn) ? null : (string)this[this.tablePlugIn.AssemblyPathColumn]; }
                set { this[this.tablePlugIn.AssemblyPathColumn] = value; }
            }

            public bool IsAssemblyPathNull() { return this.IsNull(this.tablePlugIn.AssemblyPathColumn); }

            public void SetAssemblyPathNull() { this[this.tablePlugIn.AssemblyPathColumn] = global::System.Convert.DBNull; }

            public string Configuration {
                get { return this.IsNull(this.tablePlugIn.ConfigurationColumn) ? null : (string)this[this.tablePlugIn.ConfigurationColumn]; }
                set { this[this.tablePlugIn.ConfigurationColumn] = value; }
            }

            public bool IsConfigurationNull() { return this.IsNull(this.tablePlugIn.ConfigurationColumn); }

            public void SetConfigurationNull() { this[this.tablePlugIn.ConfigurationColumn] = global::System.Convert.DBNull; }

            public string ConfigurationPath {
                get { return this.IsNull(this.tablePlugIn.ConfigurationPathColumn) ? null : (string)this[this.tablePlugIn.ConfigurationPathColumn]; }
                set { this[this.tablePlugIn.ConfigurationPathColumn] = value; }
            }

            public bool IsConfigurationPathNull() { return this.IsNull(this.tablePlugIn.ConfigurationPathColumn); }

            public void SetConfigurationPathNull() { this[this.tablePlugIn.ConfigurationPathColumn] = global::System.Convert.DBNull; }

            public string EditorClassName {
                get { return this.IsNull(this.tablePlugIn.EditorClassNameColumn) ? null : (string)this[this.tablePlugIn.EditorClassNameColumn]; }
                set { this[this.tablePlugIn.EditorClassNameColumn] = value; }
            }

            public bool IsEditorClassNameNull() { return this.IsNull(this.tablePlugIn.EditorClassNameColumn); }

            public void SetEditorClassNameNull() { this[this.tablePlugIn.EditorClassNameColumn] = global::System.Convert.DBNull; }

            public int MinimumEdition {
                get {
                    if (this.IsNull(this.tablePlugIn.MinimumEditionColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'MinimumEdition' in table 'PlugIn' is DBNull.", null);
                    return (int)this[this.tablePlugIn.MinimumEditionColumn];
                }
                set { this[this.tablePlugIn.MinimumEditionColumn] = value; }
            }

            public bool IsMinimumEditionNull() { return this.IsNull(this.tablePlugIn.MinimumEditionColumn); }

            public void SetMinimumEditionNull() { this[this.tablePlugIn.MinimumEditionColumn] = global::System.Convert.DBNull; }

            public bool System {
                get { return (bool)this[this.tablePlugIn.SystemColumn]; }
                set { this[this.tablePlugIn.SystemColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tablePlugIn.CreatedTimeColumn]; }
                set { this[this.tablePlugIn.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tablePlugIn.ModifiedTimeColumn]; }
                set { this[this.tablePlugIn.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tablePlugIn.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'PlugIn' is DBNull.", null);
                    return (global::System.Guid)this[this.tablePlugIn.ChangeSetIDColumn];
                }
                set { this[this.tablePlugIn.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tablePlugIn.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tablePlugIn.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public PlugInTypeRow PlugInTypeRow {
                get { return (PlugInTypeRow)this.GetParentRow(this.Table.ParentRelations["FK_PlugIn_PlugInType_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_PlugIn_PlugInType_0"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_PlugIn_ChangeSet_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_PlugIn_ChangeSet_1"]); }
            }

            public AuthenticatorRow[] GetAuthenticatorRows() {
                if (this.Table.ChildRelations["FK_Authenticator_PlugIn_2"] == null)
                    return new AuthenticatorRow[0];
                return (AuthenticatorRow[])base.GetChildRows(this.Table.ChildRelations["FK_Authenticator_PlugIn_2"]);
            }

            public WebAppRow[] GetWebAppRows() {
                if (this.Table.ChildRelations["FK_WebApp_PlugIn_0"] == null)
                    return new WebAppRow[0];
                return (WebAppRow[])base.GetChildRows(this.Table.ChildRelations["FK_WebApp_PlugIn_0"]);
            }

            public GroupPlugInPermissionRow[] GetGroupPlugInPermissionRows() {
                if (this.Table.ChildRelations["FK_GroupPlugInPermission_PlugIn_0"] == null)
                    return new GroupPlugInPermissionRow[0];
                return (GroupPlugInPermissionRow[])base.GetChildRows(this.Table.ChildRelations["FK_GroupPlugInPermission_PlugIn_0"]);
            }

            public NodeTypeRow[] GetNodeTypeRows() {
                if (this.Table.ChildRelations["FK_PlugIn_NodeType"] == null)
                    return new NodeTypeRow[0];
                return (NodeTypeRow[])base.GetChildRows(this.Table.ChildRelations["FK_PlugIn_NodeType"]);
            }

            public UserPlugInPermissionRow[] GetUserPlugInPermissionRows() {
                if (this.Table.ChildRelations["FK_UserPlugInPermission_PlugIn_1"] == null)
                    return new UserPlugInPermissionRow[0];
                return (UserPlugInPermissionRow[])base.GetChildRows(this.Table.ChildRelations["FK_UserPlugInPermission_PlugIn_1"]);
            }
        }

        /// <summary>Arguments of the PlugIn row-change events.</summary>
        public class PlugInRowChangeEvent : global::System.EventArgs {
            private PlugInRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public PlugInRowChangeEvent(PlugInRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public PlugInRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void PlugInRowChangeEventHandler(object sender, PlugInRowChangeEvent e);

        /// <summary>The PlugInType table.</summary>
        [global::System.Serializable()]
        public partial class PlugInTypeDataTable : global::System.Data.TypedTableBase<PlugInTypeRow> {
            private global::System.Data.DataColumn columnPlugInTypeID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event PlugInTypeRowChangeEventHandler PlugInTypeRowChanging;
            public event PlugInTypeRowChangeEventHandler PlugInTypeRowChanged;
            public event PlugInTypeRowChangeEventHandler PlugInTypeRowDeleting;
            public event PlugInTypeRowChangeEventHandler PlugInTypeRowDeleted;

            public PlugInTypeDataTable() {
                this.TableName = "PlugInType";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn PlugInTypeIDColumn { get { return this.columnPlugInTypeID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public PlugInTypeRow this[int index] { get { return (PlugInTypeRow)this.Rows[index]; } }

            public void AddPlugInTypeRow(PlugInTypeRow row) {
                this.Rows.Add(row);
            }

            public PlugInTypeRow AddPlugInTypeRow(int PlugInTypeID, string Name, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_PlugInType_ChangeSet_0) {
                PlugInTypeRow row = (PlugInTypeRow)this.NewRow();
                object[] values = new object[] { PlugInTypeID, Name, CreatedTime, ModifiedTime, null };
                if (parentChangeSetRowByFK_PlugInType_ChangeSet_0 != null)
                    values[4] = parentChangeSetRowByFK_PlugInType_ChangeSet_0["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public PlugInTypeRow FindByPlugInTypeID(int PlugInTypeID) {
                return (PlugInTypeRow)this.Rows.Find(new object[] { PlugInTypeID });
            }

            public override global::System.Data.DataTable Clone() {
                PlugInTypeDataTable cln = (PlugInTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new PlugInTypeDataTable();
            }

            internal void InitVars() {
                this.columnPlugInTypeID = base.Columns["PlugInTypeID"];
                this.columnName = base.Columns["Name"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnPlugInTypeID = new global::System.Data.DataColumn("PlugInTypeID", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlugInTypeID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnPlugInTypeID }, true));
                this.columnPlugInTypeID.AllowDBNull = false;
                this.columnPlugInTypeID.Unique = true;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public PlugInTypeRow NewPlugInTypeRow() {
                return (PlugInTypeRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PlugInTypeRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(PlugInTypeRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.PlugInTypeRowChanged != null)
                    this.PlugInTypeRowChanged(this, new PlugInTypeRowChangeEvent((PlugInTypeRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.PlugInTypeRowChanging != null)
                    this.PlugInTypeRowChanging(this, new PlugInTypeRowChangeEvent((PlugInTypeRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.PlugInTypeRowDeleted != null)
                    this.PlugInTypeRowDeleted(this, new PlugInTypeRowChangeEvent((PlugInTypeRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.PlugInTypeRowDeleting != null)
                    this.PlugInTypeRowDeleting(this, new PlugInTypeRowChangeEvent((PlugInTypeRow)e.Row, e.Action));
            }

            public void RemovePlugInTypeRow(PlugInTypeRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the PlugInType table.</summary>
        public partial class PlugInTypeRow : global::System.Data.DataRow {
            private PlugInTypeDataTable tablePlugInType;

            internal PlugInTypeRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tablePlugInType = (PlugInTypeDataTable)this.Table;
            }

            public int PlugInTypeID {
                get { return (int)this[this.tablePlugInType.PlugInTypeIDColumn]; }
                set { this[this.tablePlugInType.PlugInTypeIDColumn] = value; }
            }

            public string Name {
                get { return this.IsNull(this.tablePlugInType.NameColumn) ? null : (string)this[this.tablePlugInType.NameColumn]; }
                set { this[this.tablePlugInType.NameColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tablePlugInType.CreatedTimeColumn]; }
                set { this[this.tablePlugInType.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tablePlugInType.ModifiedTimeColumn]; }
                set { this[this.tablePlugInType.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tablePlugInType.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'PlugInType' is DBNull.", null);
                    return (global::System.Guid)this[this.tablePlugInType.ChangeSetIDColumn];
                }
                set { this[this.tablePlugInType.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tablePlugInType.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tablePlugInType.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_PlugInType_ChangeSet_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_PlugInType_ChangeSet_0"]); }
            }

            public PlugInRow[] GetPlugInRows() {
                if (this.Table.ChildRelations["FK_PlugIn_PlugInType_0"] == null)
                    return new PlugInRow[0];
                return (PlugInRow[])base.GetChildRows(this.Table.ChildRelations["FK_PlugIn_PlugInType_0"]);
            }
        }

        /// <summary>Arguments of the PlugInType row-change events.</summary>
        public class PlugInTypeRowChangeEvent : global::System.EventArgs {
            private PlugInTypeRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public PlugInTypeRowChangeEvent(PlugInTypeRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public PlugInTypeRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void PlugInTypeRowChangeEventHandler(object sender, PlugInTypeRowChangeEvent e);

        /// <summary>The Server table.</summary>
        [global::System.Serializable()]
        public partial class ServerDataTable : global::System.Data.TypedTableBase<ServerRow> {
            private global::System.Data.DataColumn columnServerID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnMachineName;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnActivationKey;
            private global::System.Data.DataColumn columnLogLevel;
            private global::System.Data.DataColumn columnConnectionInfo;
            private global::System.Data.DataColumn columnChangeSetID;
            private global::System.Data.DataColumn columnLatestMachineID;
            private global::System.Data.DataColumn columnIPAddresses;
            private global::System.Data.DataColumn columnSyncEnabled;
            private global::System.Data.DataColumn columnSyncPeriod;
            private global::System.Data.DataColumn columnIsPrimary;
            private global::System.Data.DataColumn columnAKMachineIDType;
            private global::System.Data.DataColumn columnPreferredMachineIDType;
            public event ServerRowChangeEventHandler ServerRowChanging;
            public event ServerRowChangeEventHandler ServerRowChanged;
            public event ServerRowChangeEventHandler ServerRowDeleting;
            public event ServerRowChangeEventHandler ServerRowDeleted;

            public ServerDataTable() {
                this.TableName = "Server";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn ServerIDColumn { get { return this.columnServerID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn MachineNameColumn { get { return this.columnMachineName; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ActivationKeyColumn { get { return this.columnActivationKey; } }
            public global::System.Data.DataColumn LogLevelColumn { get { return this.columnLogLevel; } }
            public global::System.Data.DataColumn ConnectionInfoColumn { get { return this.columnConnectionInfo; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }
            public global::System.Data.DataColumn LatestMachineIDColumn { get { return this.columnLatestMachineID; } }
            public global::System.Data.DataColumn IPAddressesColumn { get { return this.columnIPAddresses; } }
            public global::System.Data.DataColumn SyncEnabledColumn { get { return this.columnSyncEnabled; } }
            public global::System.Data.DataColumn SyncPeriodColumn { get { return this.columnSyncPeriod; } }
            public global::System.Data.DataColumn IsPrimaryColumn { get { return this.columnIsPrimary; } }
            public global::System.Data.DataColumn AKMachineIDTypeColumn { get { return this.columnAKMachineIDType; } }
            public global::System.Data.DataColumn PreferredMachineIDTypeColumn { get { return this.columnPreferredMachineIDType; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public ServerRow this[int index] { get { return (ServerRow)this.Rows[index]; } }

            public void AddServerRow(ServerRow row) {
                this.Rows.Add(row);
            }

            public ServerRow AddServerRow(global::System.Guid ServerID, string Name, string MachineName, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, string ActivationKey, string LogLevel, string ConnectionInfo, ChangeSetRow parentChangeSetRowByFK_Server_ChangeSet_0, string LatestMachineID, string IPAddresses, bool SyncEnabled, int SyncPeriod, bool IsPrimary, int AKMachineIDType, int PreferredMachineIDType) {
                ServerRow row = (ServerRow)this.NewRow();
                object[] values = new object[] { ServerID, Name, MachineName, CreatedTime, ModifiedTime, ActivationKey, LogLevel, ConnectionInfo, null, LatestMachineID, IPAddresses, SyncEnabled, SyncPeriod, IsPrimary, AKMachineIDType, PreferredMachineIDType };
                if (parentChangeSetRowByFK_Server_ChangeSet_0 != null)
                    values[8] = parentChangeSetRowByFK_Server_ChangeSet_0["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public ServerRow FindByServerID(global::System.Guid ServerID) {
                return (ServerRow)this.Rows.Find(new object[] { ServerID });
            }

            public override global::System.Data.DataTable Clone() {
                ServerDataTable cln = (ServerDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ServerDataTable();
            }

            internal void InitVars() {
                this.columnServerID = base.Columns["ServerID"];
                this.columnName = base.Columns["Name"];
                this.columnMachineName = base.Columns["MachineName"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnActivationKey = base.Columns["ActivationKey"];
                this.columnLogLevel = base.Columns["LogLevel"];
                this.columnConnectionInfo = base.Columns["ConnectionInfo"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
                this.columnLatestMachineID = base.Columns["LatestMachineID"];
                this.columnIPAddresses = base.Columns["IPAddresses"];
                this.columnSyncEnabled = base.Columns["SyncEnabled"];
                this.columnSyncPeriod = base.Columns["SyncPeriod"];
                this.columnIsPrimary = base.Columns["IsPrimary"];
                this.columnAKMachineIDType = base.Columns["AKMachineIDType"];
                this.columnPreferredMachineIDType = base.Columns["PreferredMachineIDType"];
            }

            private void InitClass() {
                this.columnServerID = new global::System.Data.DataColumn("ServerID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnServerID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnMachineName = new global::System.Data.DataColumn("MachineName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMachineName);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnActivationKey = new global::System.Data.DataColumn("ActivationKey", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActivationKey);
                this.columnLogLevel = new global::System.Data.DataColumn("LogLevel", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLogLevel);
                this.columnConnectionInfo = new global::System.Data.DataColumn("ConnectionInfo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConnectionInfo);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.columnLatestMachineID = new global::System.Data.DataColumn("LatestMachineID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLatestMachineID);
                this.columnIPAddresses = new global::System.Data.DataColumn("IPAddresses", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIPAddresses);
                this.columnSyncEnabled = new global::System.Data.DataColumn("SyncEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSyncEnabled);
                this.columnSyncPeriod = new global::System.Data.DataColumn("SyncPeriod", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSyncPeriod);
                this.columnIsPrimary = new global::System.Data.DataColumn("IsPrimary", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsPrimary);
                this.columnAKMachineIDType = new global::System.Data.DataColumn("AKMachineIDType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAKMachineIDType);
                this.columnPreferredMachineIDType = new global::System.Data.DataColumn("PreferredMachineIDType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPreferredMachineIDType);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnServerID }, true));
                this.columnServerID.AllowDBNull = false;
                this.columnServerID.Unique = true;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnMachineName.MaxLength = 1024;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
                this.columnLogLevel.AllowDBNull = false;
                this.columnLogLevel.MaxLength = 1024;
                this.columnLatestMachineID.MaxLength = 1024;
                this.columnIPAddresses.MaxLength = 1024;
                this.columnSyncEnabled.AllowDBNull = false;
                this.columnSyncEnabled.DefaultValue = false;
                this.columnSyncPeriod.AllowDBNull = false;
                this.columnSyncPeriod.DefaultValue = 0;
                this.columnIsPrimary.AllowDBNull = false;
                this.columnIsPrimary.DefaultValue = false;
                this.columnPreferredMachineIDType.AllowDBNull = false;
                this.columnPreferredMachineIDType.DefaultValue = 0;
            }

            public ServerRow NewServerRow() {
                return (ServerRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ServerRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ServerRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.ServerRowChanged != null)
                    this.ServerRowChanged(this, new ServerRowChangeEvent((ServerRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.ServerRowChanging != null)
                    this.ServerRowChanging(this, new ServerRowChangeEvent((ServerRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.ServerRowDeleted != null)
                    this.ServerRowDeleted(this, new ServerRowChangeEvent((ServerRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.ServerRowDeleting != null)
                    this.ServerRowDeleting(this, new ServerRowChangeEvent((ServerRow)e.Row, e.Action));
            }

            public void RemoveServerRow(ServerRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the Server table.</summary>
        public partial class ServerRow : global::System.Data.DataRow {
            private ServerDataTable tableServer;

            internal ServerRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableServer = (ServerDataTable)this.Table;
            }

            public global::System.Guid ServerID {
                get { return (global::System.Guid)this[this.tableServer.ServerIDColumn]; }
                set { this[this.tableServer.ServerIDColumn] = value; }
            }

            public string Name {
                get { return this.IsNull(this.tableServer.NameColumn) ? null : (string)this[this.tableServer.NameColumn]; }
                set { this[this.tableServer.NameColumn] = value; }
            }

            public string MachineName {
                get { return this.IsNull(this.tableServer.MachineNameColumn) ? null : (string)this[this.tableServer.MachineNameColumn]; }
                set { this[this.tableServer.MachineNameColumn] = value; }
            }

            public bool IsMachineNameNull() { return this.IsNull(this.tableServer.MachineNameColumn); }

            public void SetMachineNameNull() { this[this.tableServer.MachineNameColumn] = global::System.Convert.DBNull; }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableServer.CreatedTimeColumn]; }
                set { this[this.tableServer.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableServer.ModifiedTimeColumn]; }
                set { this[this.tableServer.ModifiedTimeColumn] = value; }
            }

            public string ActivationKey {
                get { return this.IsNull(this.tableServer.ActivationKeyColumn) ? null : (string)this[this.tableServer.ActivationKeyColumn]; }
                set { this[this.tableServer.ActivationKeyColumn] = value; }
            }

            public bool IsActivationKeyNull() { return this.IsNull(this.tableServer.ActivationKeyColumn); }

            public void SetActivationKeyNull() { this[this.tableServer.ActivationKeyColumn] = global::System.Convert.DBNull; }

            public string LogLevel {
                get { return this.IsNull(this.tableServer.LogLevelColumn) ? null : (string)this[this.tableServer.LogLevelColumn]; }
                set { this[this.tableServer.LogLevelColumn] = value; }
            }

            public string ConnectionInfo {
                get { return this.IsNull(this.tableServer.ConnectionInfoColumn) ? null : (string)this[this.tableServer.ConnectionInfoColumn]; }
                set { this[this.tableServer.ConnectionInfoColumn] = value; }
            }

            public bool IsConnectionInfoNull() { return this.IsNull(this.tableServer.ConnectionInfoColumn); }

            public void SetConnectionInfoNull() { this[this.tableServer.ConnectionInfoColumn] = global::System.Convert.DBNull; }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableServer.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'Server' is DBNull.", null);
                    return (global::System.Guid)this[this.tableServer.ChangeSetIDColumn];
                }
                set { this[this.tableServer.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableServer.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableServer.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public string LatestMachineID {
                get { return this.IsNull(this.tableServer.LatestMachineIDColumn) ? null : (string)this[this.tableServer.LatestMachineIDColumn]; }
                set { this[this.tableServer.LatestMachineIDColumn] = value; }
            }

            public bool IsLatestMachineIDNull() { return this.IsNull(this.tableServer.LatestMachineIDColumn); }

            public void SetLatestMachineIDNull() { this[this.tableServer.LatestMachineIDColumn] = global::System.Convert.DBNull; }

            public string IPAddresses {
                get { return this.IsNull(this.tableServer.IPAddressesColumn) ? null : (string)this[this.tableServer.IPAddressesColumn]; }
                set { this[this.tableServer.IPAddressesColumn] = value; }
            }

            public bool IsIPAddressesNull() { return this.IsNull(this.tableServer.IPAddressesColumn); }

            public void SetIPAddressesNull() { this[this.tableServer.IPAddressesColumn] = global::System.Convert.DBNull; }

            public bool SyncEnabled {
                get { return (bool)this[this.tableServer.SyncEnabledColumn]; }
                set { this[this.tableServer.SyncEnabledColumn] = value; }
            }

            public int SyncPeriod {
                get { return (int)this[this.tableServer.SyncPeriodColumn]; }
                set { this[this.tableServer.SyncPeriodColumn] = value; }
            }

            public bool IsPrimary {
                get { return (bool)this[this.tableServer.IsPrimaryColumn]; }
                set { this[this.tableServer.IsPrimaryColumn] = value; }
            }

            public int AKMachineIDType {
                get {
                    if (this.IsNull(this.tableServer.AKMachineIDTypeColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'AKMachineIDType' in table 'Server' is DBNull.", null);
                    return (int)this[this.tableServer.AKMachineIDTypeColumn];
                }
                set { this[this.tableServer.AKMachineIDTypeColumn] = value; }
            }

            public bool IsAKMachineIDTypeNull() { return this.IsNull(this.tableServer.AKMachineIDTypeColumn); }

            public void SetAKMachineIDTypeNull() { this[this.tableServer.AKMachineIDTypeColumn] = global::System.Convert.DBNull; }

            public int PreferredMachineIDType {
                get { return (int)this[this.tableServer.PreferredMachineIDTypeColumn]; }
                set { this[this.tableServer.PreferredMachineIDTypeColumn] = value; }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_Server_ChangeSet_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Server_ChangeSet_0"]); }
            }

            public ServerSiteRow[] GetServerSiteRows() {
                if (this.Table.ChildRelations["FK_ServerSite_Server_1"] == null)
                    return new ServerSiteRow[0];
                return (ServerSiteRow[])base.GetChildRows(this.Table.ChildRelations["FK_ServerSite_Server_1"]);
            }

            public SyncInfoRow[] GetSyncInfoRows() {
                if (this.Table.ChildRelations["FK_SyncInfo_Server_0"] == null)
                    return new SyncInfoRow[0];
                return (SyncInfoRow[])base.GetChildRows(this.Table.ChildRelations["FK_SyncInfo_Server_0"]);
            }
        }

        /// <summary>Arguments of the Server row-change events.</summary>
        public class ServerRowChangeEvent : global::System.EventArgs {
            private ServerRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public ServerRowChangeEvent(ServerRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ServerRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void ServerRowChangeEventHandler(object sender, ServerRowChangeEvent e);

        /// <summary>The ServerSite table.</summary>
        [global::System.Serializable()]
        public partial class ServerSiteDataTable : global::System.Data.TypedTableBase<ServerSiteRow> {
            private global::System.Data.DataColumn columnServerID;
            private global::System.Data.DataColumn columnSiteID;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnFTPInterfaces;
            private global::System.Data.DataColumn columnSFTPInterfaces;
            private global::System.Data.DataColumn columnHTTPInterfaces;
            private global::System.Data.DataColumn columnChangeSetID;
            private global::System.Data.DataColumn columnEnabled;
            public event ServerSiteRowChangeEventHandler ServerSiteRowChanging;
            public event ServerSiteRowChangeEventHandler ServerSiteRowChanged;
            public event ServerSiteRowChangeEventHandler ServerSiteRowDeleting;
            public event ServerSiteRowChangeEventHandler ServerSiteRowDeleted;

            public ServerSiteDataTable() {
                this.TableName = "ServerSite";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn ServerIDColumn { get { return this.columnServerID; } }
            public global::System.Data.DataColumn SiteIDColumn { get { return this.columnSiteID; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn FTPInterfacesColumn { get { return this.columnFTPInterfaces; } }
            public global::System.Data.DataColumn SFTPInterfacesColumn { get { return this.columnSFTPInterfaces; } }
            public global::System.Data.DataColumn HTTPInterfacesColumn { get { return this.columnHTTPInterfaces; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }
            public global::System.Data.DataColumn EnabledColumn { get { return this.columnEnabled; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public ServerSiteRow this[int index] { get { return (ServerSiteRow)this.Rows[index]; } }

            public void AddServerSiteRow(ServerSiteRow row) {
                this.Rows.Add(row);
            }

            public ServerSiteRow AddServerSiteRow(ServerRow parentServerRowByFK_ServerSite_Server_1, SiteRow parentSiteRowByFK_ServerSite_Site_0, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, string FTPInterfaces, string SFTPInterfaces, string HTTPInterfaces, ChangeSetRow parentChangeSetRowByFK_ServerSite_ChangeSet_2, bool Enabled) {
                ServerSiteRow row = (ServerSiteRow)this.NewRow();
                object[] values = new object[] { null, null, CreatedTime, ModifiedTime, FTPInterfaces, SFTPInterfaces, HTTPInterfaces, null, Enabled };
                if (parentServerRowByFK_ServerSite_Server_1 != null)
                    values[0] = parentServerRowByFK_ServerSite_Server_1["ServerID"];
                if (parentSiteRowByFK_ServerSite_Site_0 != null)
                    values[1] = parentSiteRowByFK_ServerSite_Site_0["SiteID"];
                if (parentChangeSetRowByFK_ServerSite_ChangeSet_2 != null)
                    values[7] = parentChangeSetRowByFK_ServerSite_ChangeSet_2["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public ServerSiteRow FindByServerIDSiteID(global::System.Guid ServerID, global::System.Guid SiteID) {
                return (ServerSiteRow)this.Rows.Find(new object[] { ServerID, SiteID });
            }

            public override global::System.Data.DataTable Clone() {
                ServerSiteDataTable cln = (ServerSiteDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ServerSiteDataTable();
            }

            internal void InitVars() {
                this.columnServerID = base.Columns["ServerID"];
                this.columnSiteID = base.Columns["SiteID"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnFTPInterfaces = base.Columns["FTPInterfaces"];
                this.columnSFTPInterfaces = base.Columns["SFTPInterfaces"];
                this.columnHTTPInterfaces = base.Columns["HTTPInterfaces"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
                this.columnEnabled = base.Columns["Enabled"];
            }

            private void InitClass() {
                this.columnServerID = new global::System.Data.DataColumn("ServerID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnServerID);
                this.columnSiteID = new global::System.Data.DataColumn("SiteID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteID);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnFTPInterfaces = new global::System.Data.DataColumn("FTPInterfaces", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFTPInterfaces);
                this.columnSFTPInterfaces = new global::System.Data.DataColumn("SFTPInterfaces", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSFTPInterfaces);
                this.columnHTTPInterfaces = new global::System.Data.DataColumn("HTTPInterfaces", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHTTPInterfaces);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnServerID, this.columnSiteID }, true));
                this.columnServerID.AllowDBNull = false;
                this.columnSiteID.AllowDBNull = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
                this.columnFTPInterfaces.MaxLength = 1024;
                this.columnSFTPInterfaces.MaxLength = 1024;
                this.columnHTTPInterfaces.MaxLength = 1024;
                this.columnEnabled.AllowDBNull = false;
                this.columnEnabled.DefaultValue = false;
            }

            public ServerSiteRow NewServerSiteRow() {
                return (ServerSiteRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ServerSiteRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ServerSiteRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.ServerSiteRowChanged != null)
                    this.ServerSiteRowChanged(this, new ServerSiteRowChangeEvent((ServerSiteRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.ServerSiteRowChanging != null)
                    this.ServerSiteRowChanging(this, new ServerSiteRowChangeEvent((ServerSiteRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.ServerSiteRowDeleted != null)
                    this.ServerSiteRowDeleted(this, new ServerSiteRowChangeEvent((ServerSiteRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.ServerSiteRowDeleting != null)
                    this.ServerSiteRowDeleting(this, new ServerSiteRowChangeEvent((ServerSiteRow)e.Row, e.Action));
            }

            public void RemoveServerSiteRow(ServerSiteRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the ServerSite table.</summary>
        public partial class ServerSiteRow : global::System.Data.DataRow {
            private ServerSiteDataTable tableServerSite;

            internal ServerSiteRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableServerSite = (ServerSiteDataTable)this.Table;
            }

            public global::System.Guid ServerID {
                get { return (global::System.Guid)this[this.tableServerSite.ServerIDColumn]; }
                set { this[this.tableServerSite.ServerIDColumn] = value; }
            }

            public global::System.Guid SiteID {
                get { return (global::System.Guid)this[this.tableServerSite.SiteIDColumn]; }
                set { this[this.tableServerSite.SiteIDColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableServerSite.CreatedTimeColumn]; }
                set { this[this.tableServerSite.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableServerSite.ModifiedTimeColumn]; }
                set { this[this.tableServerSite.ModifiedTimeColumn] = value; }
            }

            public string FTPInterfaces {
                get { return this.IsNull(this.tableServerSite.FTPInterfacesColumn) ? null : (string)this[this.tableServerSite.FTPInterfacesColumn]; }
                set { this[this.tableServerSite.FTPInterfacesColumn] = value; }
            }

            public bool IsFTPInterfacesNull() { return this.IsNull(this.tableServerSite.FTPInterfacesColumn); }

            public void SetFTPInterfacesNull() { this[this.tableServerSite.FTPInterfacesColumn] = global::System.Convert.DBNull; }

            public string SFTPInterfaces {
                get { return this.IsNull(this.tableServerSite.SFTPInterfacesColumn) ? null : (string)this[this.tableServerSite.SFTPInterfacesColumn]; }
                set { this[this.tableServerSite.SFTPInterfacesColumn] = value; }
            }

            public bool IsSFTPInterfacesNull() { return this.IsNull(this.tableServerSite.SFTPInterfacesColumn); }

            public void SetSFTPInterfacesNull() { this[this.tableServerSite.SFTPInterfacesColumn] = global::System.Convert.DBNull; }

            public string HTTPInterfaces {
                get { return this.IsNull(this.tableServerSite.HTTPInterfacesColumn) ? null : (string)this[this.tableServerSite.HTTPInterfacesColumn]; }
                set { this[this.tableServerSite.HTTPInterfacesColumn] = value; }
            }

            public bool IsHTTPInterfacesNull() { return this.IsNull(this.tableServerSite.HTTPInterfacesColumn); }

            public void SetHTTPInterfacesNull() { this[this.tableServerSite.HTTPInterfacesColumn] = global::System.Convert.DBNull; }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableServerSite.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'ServerSite' is DBNull.", null);
                    return (global::System.Guid)this[this.tableServerSite.ChangeSetIDColumn];
                }
                set { this[this.tableServerSite.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableServerSite.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableServerSite.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public bool Enabled {
                get { return (bool)this[this.tableServerSite.EnabledColumn]; }
                set { this[this.tableServerSite.EnabledColumn] = value; }
            }

            public SiteRow SiteRow {
                get { return (SiteRow)this.GetParentRow(this.Table.ParentRelations["FK_ServerSite_Site_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_ServerSite_Site_0"]); }
            }

            public ServerRow ServerRow {
                get { return (ServerRow)this.GetParentRow(this.Table.ParentRelations["FK_ServerSite_Server_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_ServerSite_Server_1"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_ServerSite_ChangeSet_2"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_ServerSite_ChangeSet_2"]); }
            }
        }

        /// <summary>Arguments of the ServerSite row-change events.</summary>
        public class ServerSiteRowChangeEvent : global::System.EventArgs {
            private ServerSiteRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public ServerSiteRowChangeEvent(ServerSiteRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ServerSiteRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void ServerSiteRowChangeEventHandler(object sender, ServerSiteRowChangeEvent e);

        /// <summary>The Site table.</summary>
        public partial class SiteDataTable {
            public event SiteRowChangeEventHandler SiteRowChanging;
            public event SiteRowChangeEventHandler SiteRowChanged;

            public SiteDataTable() {
                this.TableName = "Site";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn SiteIDColumn { get { return this.columnSiteID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn EnabledColumn { get { return this.columnEnabled; } }
            public global::System.Data.DataColumn PortFTPColumn { get { return this.columnPortFTP; } }
            public global::System.Data.DataColumn PortFTPSImplicitColumn { get { return this.columnPortFTPSImplicit; } }
            public global::System.Data.DataColumn WelcomeMessageColumn { get { return this.columnWelcomeMessage; } }
            public global::System.Data.DataColumn MaxConnectionsColumn { get { return this.columnMaxConnections; } }
            public global::System.Data.DataColumn MaxLoginAttemptsColumn { get { return this.columnMaxLoginAttempts; } }
            public global::System.Data.DataColumn TimeoutStalledColumn { get { return this.columnTimeoutStalled; } }
            public global::System.Data.DataColumn TimeoutIdleColumn { get { return this.columnTimeoutIdle; } }
            public global::System.Data.DataColumn TimeoutLoginColumn { get { return this.columnTimeoutLogin; } }
            public global::System.Data.DataColumn TimeoutPassiveWaitColumn { get { return this.columnTimeoutPassiveWait; } }
            public global::System.Data.DataColumn FTPSVerifyClientColumn { get { return this.columnFTPSVerifyClient; } }
            public global::System.Data.DataColumn AnonymousMaxConnectionsColumn { get { return this.columnAnonymousMaxConnections; } }
            public global::System.Data.DataColumn DefaultCultureColumn { get { return this.columnDefaultCulture; } }
            public global::System.Data.DataColumn FTPEnabledColumn { get { return this.columnFTPEnabled; } }
            public global::System.Data.DataColumn FTPSEnabledColumn { get { return this.columnFTPSEnabled; } }
            public global::System.Data.DataColumn SFTPEnabledColumn { get { return this.columnSFTPEnabled; } }
            public global::System.Data.DataColumn PortSFTPColumn { get { return this.columnPortSFTP; } }
            public global::System.Data.DataColumn SSLCertificateColumn { get { return this.columnSSLCertificate; } }
            public global::System.Data.DataColumn SSLCertificatePasswordColumn { get { return this.columnSSLCertificatePassword; } }
            public global::System.Data.DataColumn AnonymousUserIDColumn { get { return this.columnAnonymousUserID; } }
            public global::System.Data.DataColumn FTPSImplicitEnabledColumn { get { return this.columnFTPSImplicitEnabled; } }
            public global::System.Data.DataColumn AnonymousEnabledColumn { get { return this.columnAnonymousEnabled; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn DefaultHomeDirIDColumn { get { return this.columnDefaultHomeDirID; } }
            public global::System.Data.DataColumn PASVPortMinColumn { get { return this.columnPASVPortMin; } }
            public global::System.Data.DataColumn PASVPortMaxColumn { get { return this.columnPASVPortMax; } }
            public global::System.Data.DataColumn PASVIPColumn { get { return this.columnPASVIP; } }
            public global::System.Data.DataColumn SystemColumn { get { return this.columnSystem; } }
            public global::System.Data.DataColumn ListingFormatIDColumn { get { return this.columnListingFormatID; } }
            public global::System.Data.DataColumn EncodingColumn { get { return this.columnEncoding; } }
            public global::System.Data.DataColumn SSHKeyPairRSAColumn { get { return this.columnSSHKeyPairRSA; } }
            public global::System.Data.DataColumn SSHKeyPairDSAColumn { get { return this.columnSSHKeyPairDSA; } }
            public global::System.Data.DataColumn SSHCipherColumn { get { return this.columnSSHCipher; } }
            public global::System.Data.DataColumn SSHCompressionColumn { get { return this.columnSSHCompression; } }
            public global::System.Data.DataColumn SSHMACColumn { get { return this.columnSSHMAC; } }
            public global::System.Data.DataColumn SSHKeyAlgorithmColumn { get { return this.columnSSHKeyAlgorithm; } }
            public global::System.Data.DataColumn SSLCipherSuitesColumn { get { return this.columnSSLCipherSuites; } }
            public global::System.Data.DataColumn SSHAuthTypesColumn { get { return this.columnSSHAuthTypes; } }
            public global::System.Data.DataColumn SSHKeyExchangeColumn { get { return this.columnSSHKeyExchange; } }
            public global::System.Data.DataColumn IPFilterIDColumn { get { return this.columnIPFilterID; } }
            public global::System.Data.DataColumn SCPEnabledColumn { get { return this.columnSCPEnabled; } }
            public global::System.Data.DataColumn HomeDirIsRootColumn { get { return this.columnHomeDirIsRoot; } }
            public global::System.Data.DataColumn AutoBanTriggerCountColumn { get { return this.columnAutoBanTriggerCount; } }
            public global::System.Data.DataColumn AutoBanTriggerPeriodColumn { get { return this.columnAutoBanTriggerPeriod; } }
            public global::System.Data.DataColumn AutoBanDurationColumn { get { return this.columnAutoBanDuration; } }
            public global::System.Data.DataColumn SSHTerminalEnabledColumn { get { return this.columnSSHTerminalEnabled; } }
            public global::System.Data.DataColumn HTTPEnabledColumn { get { return this.columnHTTPEnabled; } }
            public global::System.Data.DataColumn PortHTTPColumn { get { return this.columnPortHTTP; } }
            public global::System.Data.DataColumn HTTPSEnabledColumn { get { return this.columnHTTPSEnabled; } }
            public global::System.Data.DataColumn PortHTTPSColumn { get { return this.columnPortHTTPS; } }
            public global::System.Data.DataColumn TimeoutHTTPColumn { get { return this.columnTimeoutHTTP; } }
            public global::System.Data.DataColumn EnableAllMimeTypesColumn { get { return this.columnEnableAllMimeTypes; } }
            public global::System.Data.DataColumn MaxConnectionsHTTPColumn { get { return this.columnMaxConnectionsHTTP; } }
            public global::System.Data.DataColumn HideProductVersionColumn { get { return this.columnHideProductVersion; } }
            public global::System.Data.DataColumn AnonymousHTTPEnabledColumn { get { return this.columnAnonymousHTTPEnabled; } }
            public global::System.Data.DataColumn DefaultDomainColumn { get { return this.columnDefaultDomain; } }
            public global::System.Data.DataColumn BackslashPathSepColumn { get { return this.columnBackslashPathSep; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }
            public global::System.Data.DataColumn HTMLListingTemplateColumn { get { return this.columnHTMLListingTemplate; } }
            public global::System.Data.DataColumn ArchiveNavEnabledColumn { get { return this.columnArchiveNavEnabled; } }
            public global::System.Data.DataColumn HTMLErrorTemplateColumn { get { return this.columnHTMLErrorTemplate; } }
            public global::System.Data.DataColumn ArchiveNavSuffixColumn { get { return this.columnArchiveNavSuffix; } }
            public global::System.Data.DataColumn SSHForwardingEnabledColumn { get { return this.columnSSHForwardingEnabled; } }
            public global::System.Data.DataColumn JSSEnabledColumn { get { return this.columnJSSEnabled; } }
            public global::System.Data.DataColumn SharingEnabledColumn { get { return this.columnSharingEnabled; } }
            public global::System.Data.DataColumn RedirectPassiveIPSecureOnlyColumn { get { return this.columnRedirectPassiveIPSecureOnly; } }
            public global::System.Data.DataColumn ExternalHostnameColumn { get { return this.columnExternalHostname; } }
            public global::System.Data.DataColumn HTTPBasicAuthColumn { get { return this.columnHTTPBasicAuth; } }
            public global::System.Data.DataColumn FilenameFilterColumn { get { return this.columnFilenameFilter; } }
            public global::System.Data.DataColumn MinimumSSLVersionColumn { get { return this.columnMinimumSSLVersion; } }
            public global::System.Data.DataColumn MaxConnectionsPerUserColumn { get { return this.columnMaxConnectionsPerUser; } }
            public global::System.Data.DataColumn PermissionsColumn { get { return this.columnPermissions; } }
            public global::System.Data.DataColumn ShowHiddenFilesColumn { get { return this.columnShowHiddenFiles; } }
            public global::System.Data.DataColumn FileEncryptionModeColumn { get { return this.columnFileEncryptionMode; } }
            public global::System.Data.DataColumn DefaultWebAppIDColumn { get { return this.columnDefaultWebAppID; } }
            public global::System.Data.DataColumn AllowOverWriteOnRenameColumn { get { return this.columnAllowOverWriteOnRename; } }
            public global::System.Data.DataColumn SSHKeyPairsECDSAColumn { get { return this.columnSSHKeyPairsECDSA; } }
            public global::System.Data.DataColumn LabelColumn { get { return this.columnLabel; } }
            public global::System.Data.DataColumn TwoFactorAuthEnabledColumn { get { return this.columnTwoFactorAuthEnabled; } }
            public global::System.Data.DataColumn PASVWhiteListColumn { get { return this.columnPASVWhiteList; } }
            public global::System.Data.DataColumn SSHKeyPairEd25519Column { get { return this.columnSSHKeyPairEd25519; } }
            public global::System.Data.DataColumn HostNamesColumn { get { return this.columnHostNames; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public SiteRow this[int index] { get { return (SiteRow)this.Rows[index]; } }

            private void InitClass() {
                this.columnSiteID = new global::System.Data.DataColumn("SiteID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.columnPortFTP = new global::System.Data.DataColumn("PortFTP", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPortFTP);
                this.columnPortFTPSImplicit = new global::System.Data.DataColumn("PortFTPSImplicit", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPortFTPSImplicit);
                this.columnWelcomeMessage = new global::System.Data.DataColumn("WelcomeMessage", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWelcomeMessage);
                this.columnMaxConnections = new global::System.Data.DataColumn("MaxConnections", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxConnections);
                this.columnMaxLoginAttempts = new global::System.Data.DataColumn("MaxLoginAttempts", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxLoginAttempts);
                this.columnTimeoutStalled = new global::System.Data.DataColumn("TimeoutStalled", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTimeoutStalled);
                this.columnTimeoutIdle = new global::System.Data.DataColumn("TimeoutIdle", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTimeoutIdle);
                this.columnTimeoutLogin = new global::System.Data.DataColumn("TimeoutLogin", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTimeoutLogin);
                this.columnTimeoutPassiveWait = new global::System.Data.DataColumn("TimeoutPassiveWait", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTimeoutPassiveWait);
                this.columnFTPSVerifyClient = new global::System.Data.DataColumn("FTPSVerifyClient", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFTPSVerifyClient);
                this.columnAnonymousMaxConnections = new global::System.Data.DataColumn("AnonymousMaxConnections", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAnonymousMaxConnections);
                this.columnDefaultCulture = new global::System.Data.DataColumn("DefaultCulture", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultCulture);
                this.columnFTPEnabled = new global::System.Data.DataColumn("FTPEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFTPEnabled);
                this.columnFTPSEnabled = new global::System.Data.DataColumn("FTPSEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFTPSEnabled);
                this.columnSFTPEnabled = new global::System.Data.DataColumn("SFTPEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSFTPEnabled);
                this.columnPortSFTP = new global::System.Data.DataColumn("PortSFTP", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPortSFTP);
                this.columnSSLCertificate = new global::System.Data.DataColumn("SSLCertificate", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSLCertificate);
                this.columnSSLCertificatePassword = new global::System.Data.DataColumn("SSLCertificatePassword", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSLCertificatePassword);
                this.columnAnonymousUserID = new global::System.Data.DataColumn("AnonymousUserID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAnonymousUserID);
                this.columnFTPSImplicitEnabled = new global::System.Data.DataColumn("FTPSImplicitEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFTPSImplicitEnabled);
                this.columnAnonymousEnabled = new global::System.Data.DataColumn("AnonymousEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAnonymousEnabled);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnDefaultHomeDirID = new global::System.Data.DataColumn("DefaultHomeDirID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultHomeDirID);
                this.columnPASVPortMin = new global::System.Data.DataColumn("PASVPortMin", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPASVPortMin);
                this.columnPASVPortMax = new global::System.Data.DataColumn("PASVPortMax", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPASVPortMax);
                this.columnPASVIP = new global::System.Data.DataColumn("PASVIP", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPASVIP);
                this.columnSystem = new global::System.Data.DataColumn("System", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystem);
                this.columnListingFormatID = new global::System.Data.DataColumn("ListingFormatID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnListingFormatID);
                this.columnEncoding = new global::System.Data.DataColumn("Encoding", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncoding);
                this.columnSSHKeyPairRSA = new global::System.Data.DataColumn("SSHKeyPairRSA", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHKeyPairRSA);
                this.columnSSHKeyPairDSA = new global::System.Data.DataColumn("SSHKeyPairDSA", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHKeyPairDSA);
                this.columnSSHCipher = new global::System.Data.DataColumn("SSHCipher", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHCipher);
                this.columnSSHCompression = new global::System.Data.DataColumn("SSHCompression", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHCompression);
                this.columnSSHMAC = new global::System.Data.DataColumn("SSHMAC", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHMAC);
                this.columnSSHKeyAlgorithm = new global::System.Data.DataColumn("SSHKeyAlgorithm", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHKeyAlgorithm);
                this.columnSSLCipherSuites = new global::System.Data.DataColumn("SSLCipherSuites", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSLCipherSuites);
                this.columnSSHAuthTypes = new global::System.Data.DataColumn("SSHAuthTypes", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHAuthTypes);
                this.columnSSHKeyExchange = new global::System.Data.DataColumn("SSHKeyExchange", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHKeyExchange);
                this.columnIPFilterID = new global::System.Data.DataColumn("IPFilterID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIPFilterID);
                this.columnSCPEnabled = new global::System.Data.DataColumn("SCPEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSCPEnabled);
                this.columnHomeDirIsRoot = new global::System.Data.DataColumn("HomeDirIsRoot", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHomeDirIsRoot);
                this.columnAutoBanTriggerCount = new global::System.Data.DataColumn("AutoBanTriggerCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoBanTriggerCount);
                this.columnAutoBanTriggerPeriod = new global::System.Data.DataColumn("AutoBanTriggerPeriod", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoBanTriggerPeriod);
                this.columnAutoBanDuration = new global::System.Data.DataColumn("AutoBanDuration", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoBanDuration);
                this.columnSSHTerminalEnabled = new global::System.Data.DataColumn("SSHTerminalEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHTerminalEnabled);
                this.columnHTTPEnabled = new global::System.Data.DataColumn("HTTPEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHTTPEnabled);
                this.columnPortHTTP = new global::System.Data.DataColumn("PortHTTP", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPortHTTP);
                this.columnHTTPSEnabled = new global::System.Data.DataColumn("HTTPSEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHTTPSEnabled);
                this.columnPortHTTPS = new global::System.Data.DataColumn("PortHTTPS", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPortHTTPS);
                this.columnTimeoutHTTP = new global::System.Data.DataColumn("TimeoutHTTP", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTimeoutHTTP);
                this.columnEnableAllMimeTypes = new global::System.Data.DataColumn("EnableAllMimeTypes", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnableAllMimeTypes);
                this.columnMaxConnectionsHTTP = new global::System.Data.DataColumn("MaxConnectionsHTTP", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxConnectionsHTTP);
                this.columnHideProductVersion = new global::System.Data.DataColumn("HideProductVersion", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHideProductVersion);
                this.columnAnonymousHTTPEnabled = new global::System.Data.DataColumn("AnonymousHTTPEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAnonymousHTTPEnabled);
                this.columnDefaultDomain = new global::System.Data.DataColumn("DefaultDomain", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultDomain);
                this.columnBackslashPathSep = new global::System.Data.DataColumn("BackslashPathSep", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBackslashPathSep);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.columnHTMLListingTemplate = new global::System.Data.DataColumn("HTMLListingTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHTMLListingTemplate);
                this.columnArchiveNavEnabled = new global::System.Data.DataColumn("ArchiveNavEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnArchiveNavEnabled);
                this.columnHTMLErrorTemplate = new global::System.Data.DataColumn("HTMLErrorTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHTMLErrorTemplate);
                this.columnArchiveNavSuffix = new global::System.Data.DataColumn("ArchiveNavSuffix", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnArchiveNavSuffix);
                this.columnSSHForwardingEnabled = new global::System.Data.DataColumn("SSHForwardingEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHForwardingEnabled);
                this.columnJSSEnabled = new global::System.Data.DataColumn("JSSEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnJSSEnabled);
                this.columnSharingEnabled = new global::System.Data.DataColumn("SharingEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSharingEnabled);
                this.columnRedirectPassiveIPSecureOnly = new global::System.Data.DataColumn("RedirectPassiveIPSecureOnly", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRedirectPassiveIPSecureOnly);
                this.columnExternalHostname = new global::System.Data.DataColumn("ExternalHostname", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExternalHostname);
                this.columnHTTPBasicAuth = new global::System.Data.DataColumn("HTTPBasicAuth", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHTTPBasicAuth);
                this.columnFilenameFilter = new global::System.Data.DataColumn("FilenameFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilenameFilter);
                this.columnMinimumSSLVersion = new global::System.Data.DataColumn("MinimumSSLVersion", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMinimumSSLVersion);
                this.columnMaxConnectionsPerUser = new global::System.Data.DataColumn("MaxConnectionsPerUser", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxConnectionsPerUser);
                this.columnPermissions = new global::System.Data.DataColumn("Permissions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPermissions);
                this.columnShowHiddenFiles = new global::System.Data.DataColumn("ShowHiddenFiles", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnShowHiddenFiles);
                this.columnFileEncryptionMode = new global::System.Data.DataColumn("FileEncryptionMode", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileEncryptionMode);
                this.columnDefaultWebAppID = new global::System.Data.DataColumn("DefaultWebAppID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultWebAppID);
                this.columnAllowOverWriteOnRename = new global::System.Data.DataColumn("AllowOverWriteOnRename", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAllowOverWriteOnRename);
                this.columnSSHKeyPairsECDSA = new global::System.Data.DataColumn("SSHKeyPairsECDSA", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHKeyPairsECDSA);
                this.columnLabel = new global::System.Data.DataColumn("Label", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLabel);
                this.columnTwoFactorAuthEnabled = new global::System.Data.DataColumn("TwoFactorAuthEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTwoFactorAuthEnabled);
                this.columnPASVWhiteList = new global::System.Data.DataColumn("PASVWhiteList", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPASVWhiteList);
                this.columnSSHKeyPairEd25519 = new global::System.Data.DataColumn("SSHKeyPairEd25519", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHKeyPairEd25519);
                this.columnHostNames = new global::System.Data.DataColumn("HostNames", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHostNames);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnSiteID }, true));
                this.columnSiteID.AllowDBNull = false;
                this.columnSiteID.Unique = true;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnEnabled.AllowDBNull = false;
                this.columnEnabled.DefaultValue = false;
                this.columnPortFTP.AllowDBNull = false;
                this.columnPortFTP.DefaultValue = 0;
                this.columnPortFTPSImplicit.AllowDBNull = false;
                this.columnPortFTPSImplicit.DefaultValue = 0;
                this.columnFTPSVerifyClient.AllowDBNull = false;
                this.columnFTPSVerifyClient.DefaultValue = false;
                this.columnDefaultCulture.MaxLength = 1024;
                this.columnFTPEnabled.AllowDBNull = false;
                this.columnFTPEnabled.DefaultValue = false;
                this.columnFTPSEnabled.AllowDBNull = false;
                this.columnFTPSEnabled.DefaultValue = false;
                this.columnSFTPEnabled.AllowDBNull = false;
                this.columnSFTPEnabled.DefaultValue = false;
                this.columnPortSFTP.AllowDBNull = false;
                this.columnPortSFTP.DefaultValue = 0;
                this.columnSSLCertificatePassword.MaxLength = 1024;
                this.columnFTPSImplicitEnabled.AllowDBNull = false;
                this.columnFTPSImplicitEnabled.DefaultValue = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
                this.columnPASVIP.MaxLength = 1024;
                this.columnSystem.AllowDBNull = false;
                this.columnSystem.DefaultValue = false;
                this.columnListingFormatID.AllowDBNull = false;
                this.columnListingFormatID.MaxLength = 1024;
                this.columnEncoding.MaxLength = 1024;
                this.columnSCPEnabled.AllowDBNull = false;
                this.columnSCPEnabled.DefaultValue = false;
                this.columnHomeDirIsRoot.AllowDBNull = false;
                this.columnHomeDirIsRoot.DefaultValue = false;
                this.columnAutoBanTriggerCount.AllowDBNull = false;
                this.columnAutoBanTriggerCount.DefaultValue = 0;
                this.columnAutoBanTriggerPeriod.AllowDBNull = false;
                this.columnAutoBanTriggerPeriod.DefaultValue = 0;
                this.columnAutoBanDuration.AllowDBNull = false;
                this.columnAutoBanDuration.DefaultValue = 0;
                this.columnSSHTerminalEnabled.AllowDBNull = false;
                this.columnSSHTerminalEnabled.DefaultValue = false;
                this.columnHTTPEnabled.AllowDBNull = false;
                this.columnHTTPEnabled.DefaultValue = false;
                this.columnPortHTTP.AllowDBNull = false;
                this.columnPortHTTP.DefaultValue = 0;
                this.columnHTTPSEnabled.AllowDBNull = false;
                this.columnHTTPSEnabled.DefaultValue = false;
                this.columnPortHTTPS.AllowDBNull = false;
                this.columnPortHTTPS.DefaultValue = 0;
                this.columnTimeoutHTTP.AllowDBNull = false;
                this.columnTimeoutHTTP.DefaultValue = (long)0;
                this.columnEnableAllMimeTypes.AllowDBNull = false;
                this.columnEnableAllMimeTypes.DefaultValue = false;
                this.columnMaxConnectionsHTTP.AllowDBNull = false;
                this.columnMaxConnectionsHTTP.DefaultValue = 0;
                this.columnHideProductVersion.AllowDBNull = false;
                this.columnHideProductVersion.DefaultValue = false;
                this.columnAnonymousHTTPEnabled.AllowDBNull = false;
                this.columnAnonymousHTTPEnabled.DefaultValue = false;
                this.columnDefaultDomain.MaxLength = 1024;
                this.columnBackslashPathSep.AllowDBNull = false;
                this.columnBackslashPathSep.DefaultValue = false;
                this.columnArchiveNavEnabled.AllowDBNull = false;
                this.columnArchiveNavEnabled.DefaultValue = false;
                this.columnArchiveNavSuffix.AllowDBNull = false;
                this.columnArchiveNavSuffix.MaxLength = 1024;
                this.columnSSHForwardingEnabled.AllowDBNull = false;
                this.columnSSHForwardingEnabled.DefaultValue = false;
                this.columnJSSEnabled.AllowDBNull = false;
                this.columnJSSEnabled.DefaultValue = false;
                this.columnSharingEnabled.AllowDBNull = false;
                this.columnSharingEnabled.DefaultValue = false;
                this.columnRedirectPassiveIPSecureOnly.AllowDBNull = false;
                this.columnRedirectPassiveIPSecureOnly.DefaultValue = false;
                this.columnExternalHostname.MaxLength = 1024;
                this.columnHTTPBasicAuth.AllowDBNull = false;
                this.columnHTTPBasicAuth.DefaultValue = false;
                this.columnFilenameFilter.MaxLength = 1024;
                this.columnMinimumSSLVersion.AllowDBNull = false;
                this.columnMinimumSSLVersion.DefaultValue = 0;
                this.columnShowHiddenFiles.AllowDBNull = false;
                this.columnShowHiddenFiles.DefaultValue = false;
                this.columnFileEncryptionMode.AllowDBNull = false;
                this.columnFileEncryptionMode.DefaultValue = 0;
                this.columnAllowOverWriteOnRename.AllowDBNull = false;
                this.columnAllowOverWriteOnRename.DefaultValue = false;
                this.columnLabel.AllowDBNull = false;
                this.columnLabel.MaxLength = 1024;
                this.columnTwoFactorAuthEnabled.AllowDBNull = false;
                this.columnTwoFactorAuthEnabled.DefaultValue = false;
            }

            public SiteRow NewSiteRow() {
                return (SiteRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SiteRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(SiteRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.SiteRowChanged != null)
                    this.SiteRowChanged(this, new SiteRowChangeEvent((SiteRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.SiteRowChanging != null)
                    this.SiteRowChanging(this, new SiteRowChangeEvent((SiteRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.SiteRowDeleted != null)
                    this.SiteRowDeleted(this, new SiteRowChangeEvent((SiteRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.SiteRowDeleting != null)
                    this.SiteRowDeleting(this, new SiteRowChangeEvent((SiteRow)e.Row, e.Action));
            }

            public void RemoveSiteRow(SiteRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the Site table.</summary>
        public partial class SiteRow : global::System.Data.DataRow {
            private SiteDataTable tableSite;

            internal SiteRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableSite = (SiteDataTable)this.Table;
            }

            public global::System.Guid SiteID {
                get { return (global::System.Guid)this[this.tableSite.SiteIDColumn]; }
                set { this[this.tableSite.SiteIDColumn] = value; }
            }

            public string Name {
                get { return this.IsNull(this.tableSite.NameColumn) ? null : (string)this[this.tableSite.NameColumn]; }
                set { this[this.tableSite.NameColumn] = value; }
            }

            public bool Enabled {
                get { return (bool)this[this.tableSite.EnabledColumn]; }
                set { this[this.tableSite.EnabledColumn] = value; }
            }

            public int PortFTP {
                get { return (int)this[this.tableSite.PortFTPColumn]; }
                set { this[this.tableSite.PortFTPColumn] = value; }
            }

            public int PortFTPSImplicit {
                get { return (int)this[this.tableSite.PortFTPSImplicitColumn]; }
                set { this[this.tableSite.PortFTPSImplicitColumn] = value; }
            }

            public string WelcomeMessage {
                get { return this.IsNull(this.tableSite.WelcomeMessageColumn) ? null : (string)this[this.tableSite.WelcomeMessageColumn]; }
                set { this[this.tableSite.WelcomeMessageColumn] = value; }
            }

            public bool IsWelcomeMessageNull() { return this.IsNull(this.tableSite.WelcomeMessageColumn); }

            public void SetWelcomeMessageNull() { this[this.tableSite.WelcomeMessageColumn] = global::System.Convert.DBNull; }

            public int MaxConnections {
                get {
                    if (this.IsNull(this.tableSite.MaxConnectionsColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'MaxConnections' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.MaxConnectionsColumn];
                }
                set { this[this.tableSite.MaxConnectionsColumn] = value; }
            }

            public bool IsMaxConnectionsNull() { return this.IsNull(this.tableSite.MaxConnectionsColumn); }

            public void SetMaxConnectionsNull() { this[this.tableSite.MaxConnectionsColumn] = global::System.Convert.DBNull; }

            public int MaxLoginAttempts {
                get {
                    if (this.IsNull(this.tableSite.MaxLoginAttemptsColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'MaxLoginAttempts' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.MaxLoginAttemptsColumn];
                }
                set { this[this.tableSite.MaxLoginAttemptsColumn] = value; }
            }

            public bool IsMaxLoginAttemptsNull() { return this.IsNull(this.tableSite.MaxLoginAttemptsColumn); }

            public void SetMaxLoginAttemptsNull() { this[this.tableSite.MaxLoginAttemptsColumn] = global::System.Convert.DBNull; }

            public int TimeoutStalled {
                get {
                    if (this.IsNull(this.tableSite.TimeoutStalledColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'TimeoutStalled' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.TimeoutStalledColumn];
                }
                set { this[this.tableSite.TimeoutStalledColumn] = value; }
            }

            public bool IsTimeoutStalledNull() { return this.IsNull(this.tableSite.TimeoutStalledColumn); }

            public void SetTimeoutStalledNull() { this[this.tableSite.TimeoutStalledColumn] = global::System.Convert.DBNull; }

            public int TimeoutIdle {
                get {
                    if (this.IsNull(this.tableSite.TimeoutIdleColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'TimeoutIdle' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.TimeoutIdleColumn];
                }
                set { this[this.tableSite.TimeoutIdleColumn] = value; }
            }

            public bool IsTimeoutIdleNull() { return this.IsNull(this.tableSite.TimeoutIdleColumn); }

            public void SetTimeoutIdleNull() { this[this.tableSite.TimeoutIdleColumn] = global::System.Convert.DBNull; }

            public int TimeoutLogin {
                get {
                    if (this.IsNull(this.tableSite.TimeoutLoginColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'TimeoutLogin' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.TimeoutLoginColumn];
                }
                set { this[this.tableSite.TimeoutLoginColumn] = value; }
            }

            public bool IsTimeoutLoginNull() { return this.IsNull(this.tableSite.TimeoutLoginColumn); }

            public void SetTimeoutLoginNull() { this[this.tableSite.TimeoutLoginColumn] = global::System.Convert.DBNull; }

            public int TimeoutPassiveWait {
                get {
                    if (this.IsNull(this.tableSite.TimeoutPassiveWaitColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'TimeoutPassiveWait' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.TimeoutPassiveWaitColumn];
                }
                set { this[this.tableSite.TimeoutPassiveWaitColumn] = value; }
            }

            public bool IsTimeoutPassiveWaitNull() { return this.IsNull(this.tableSite.TimeoutPassiveWaitColumn); }

            public void SetTimeoutPassiveWaitNull() { this[this.tableSite.TimeoutPassiveWaitColumn] = global::System.Convert.DBNull; }

            public bool FTPSVerifyClient {
                get { return (bool)this[this.tableSite.FTPSVerifyClientColumn]; }
                set { this[this.tableSite.FTPSVerifyClientColumn] = value; }
            }

            public int AnonymousMaxConnections {
                get {
                    if (this.IsNull(this.tableSite.AnonymousMaxConnectionsColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'AnonymousMaxConnections' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.AnonymousMaxConnectionsColumn];
                }
                set { this[this.tableSite.AnonymousMaxConnectionsColumn] = value; }
            }

            public bool IsAnonymousMaxConnectionsNull() { return this.IsNull(this.tableSite.AnonymousMaxConnectionsColumn); }

            public void SetAnonymousMaxConnectionsNull() { this[this.tableSite.AnonymousMaxConnectionsColumn] = global::System.Convert.DBNull; }

            public string DefaultCulture {
                get { return this.IsNull(this.tableSite.DefaultCultureColumn) ? null : (string)this[this.tableSite.DefaultCultureColumn]; }
                set { this[this.tableSite.DefaultCultureColumn] = value; }
            }

            public bool IsDefaultCultureNull() { return this.IsNull(this.tableSite.DefaultCultureColumn); }

            public void SetDefaultCultureNull() { this[this.tableSite.DefaultCultureColumn] = global::System.Convert.DBNull; }

            public bool FTPEnabled {
                get { return (bool)this[this.tableSite.FTPEnabledColumn]; }
                set { this[this.tableSite.FTPEnabledColumn] = value; }
            }

            public bool FTPSEnabled {
                get { return (bool)this[this.tableSite.FTPSEnabledColumn]; }
                set { this[this.tableSite.FTPSEnabledColumn] = value; }
            }

            public bool SFTPEnabled {
                get { return (bool)this[this.tableSite.SFTPEnabledColumn]; }
                set { this[this.tableSite.SFTPEnabledColumn] = value; }
            }

            public int PortSFTP {
                get { return (int)this[this.tableSite.PortSFTPColumn]; }
                set { this[this.tableSite.PortSFTPColumn] = value; }
            }

            public byte[] SSLCertificate {
                get { return this.IsNull(this.tableSite.SSLCertificateColumn) ? null : (byte[])this[this.tableSite.SSLCertificateColumn]; }
                set { this[this.tableSite.SSLCertificateColumn] = value; }
            }

            public bool IsSSLCertificateNull() { return this.IsNull(this.tableSite.SSLCertificateColumn); }

            public void SetSSLCertificateNull() { this[this.tableSite.SSLCertificateColumn] = global::System.Convert.DBNull; }

            public string SSLCertificatePassword {
                get { return this.IsNull(this.tableSite.SSLCertificatePasswordColumn) ? null : (string)this[this.tableSite.SSLCertificatePasswordColumn]; }
                set { this[this.tableSite.SSLCertificatePasswordColumn] = value; }
            }

            public bool IsSSLCertificatePasswordNull() { return this.IsNull(this.tableSite.SSLCertificatePasswordColumn); }

            public void SetSSLCertificatePasswordNull() { this[this.tableSite.SSLCertificatePasswordColumn] = global::System.Convert.DBNull; }

            public global::System.Guid AnonymousUserID {
                get {
                    if (this.IsNull(this.tableSite.AnonymousUserIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'AnonymousUserID' in table 'Site' is DBNull.", null);
                    return (global::System.Guid)this[this.tableSite.AnonymousUserIDColumn];
                }
                set { this[this.tableSite.AnonymousUserIDColumn] = value; }
            }

            public bool IsAnonymousUserIDNull() { return this.IsNull(this.tableSite.AnonymousUserIDColumn); }

            public void SetAnonymousUserIDNull() { this[this.tableSite.AnonymousUserIDColumn] = global::System.Convert.DBNull; }

            public bool FTPSImplicitEnabled {
                get { return (bool)this[this.tableSite.FTPSImplicitEnabledColumn]; }
                set { this[this.tableSite.FTPSImplicitEnabledColumn] = value; }
            }

            public bool AnonymousEnabled {
                get {
                    if (this.IsNull(this.tableSite.AnonymousEnabledColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'AnonymousEnabled' in table 'Site' is DBNull.", null);
                    return (bool)this[this.tableSite.AnonymousEnabledColumn];
                }
                set { this[this.tableSite.AnonymousEnabledColumn] = value; }
            }

            public bool IsAnonymousEnabledNull() { return this.IsNull(this.tableSite.AnonymousEnabledColumn); }

            public void SetAnonymousEnabledNull() { this[this.tableSite.AnonymousEnabledColumn] = global::System.Convert.DBNull; }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableSite.CreatedTimeColumn]; }
                set { this[this.tableSite.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableSite.ModifiedTimeColumn]; }
                set { this[this.tableSite.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid DefaultHomeDirID {
                get {
                    if (this.IsNull(this.tableSite.DefaultHomeDirIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'DefaultHomeDirID' in table 'Site' is DBNull.", null);
                    return (global::System.Guid)this[this.tableSite.DefaultHomeDirIDColumn];
                }
                set { this[this.tableSite.DefaultHomeDirIDColumn] = value; }
            }

            public bool IsDefaultHomeDirIDNull() { return this.IsNull(this.tableSite.DefaultHomeDirIDColumn); }

            public void SetDefaultHomeDirIDNull() { this[this.tableSite.DefaultHomeDirIDColumn] = global::System.Convert.DBNull; }

            public int PASVPortMin {
                get {
                    if (this.IsNull(this.tableSite.PASVPortMinColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'PASVPortMin' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.PASVPortMinColumn];
                }
                set { this[this.tableSite.PASVPortMinColumn] = value; }
            }

            public bool IsPASVPortMinNull() { return this.IsNull(this.tableSite.PASVPortMinColumn); }

            public void SetPASVPortMinNull() { this[this.tableSite.PASVPortMinColumn] = global::System.Convert.DBNull; }

            public int PASVPortMax {
                get {
                    if (this.IsNull(this.tableSite.PASVPortMaxColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'PASVPortMax' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.PASVPortMaxColumn];
                }
                set { this[this.tableSite.PASVPortMaxColumn] = value; }
            }

            public bool IsPASVPortMaxNull() { return this.IsNull(this.tableSite.PASVPortMaxColumn); }

            public void SetPASVPortMaxNull() { this[this.tableSite.PASVPortMaxColumn] = global::System.Convert.DBNull; }

            public string PASVIP {
                get { return this.IsNull(this.tableSite.PASVIPColumn) ? null : (string)this[this.tableSite.PASVIPColumn]; }
                set { this[this.tableSite.PASVIPColumn] = value; }
            }

            public bool IsPASVIPNull() { return this.IsNull(this.tableSite.PASVIPColumn); }

            public void SetPASVIPNull() { this[this.tableSite.PASVIPColumn] = global::System.Convert.DBNull; }

            public bool System {
                get { return (bool)this[this.tableSite.SystemColumn]; }
                set { this[this.tableSite.SystemColumn] = value; }
            }

            public string ListingFormatID {
                get { return this.IsNull(this.tableSite.ListingFormatIDColumn) ? null : (string)this[this.tableSite.ListingFormatIDColumn]; }
                set { this[this.tableSite.ListingFormatIDColumn] = value; }
            }

            public string Encoding {
                get { return this.IsNull(this.tableSite.EncodingColumn) ? null : (string)this[this.tableSite.EncodingColumn]; }
                set { this[this.tableSite.EncodingColumn] = value; }
            }

            public bool IsEncodingNull() { return this.IsNull(this.tableSite.EncodingColumn); }

            public void SetEncodingNull() { this[this.tableSite.EncodingColumn] = global::System.Convert.DBNull; }

            public byte[] SSHKeyPairRSA {
                get { return this.IsNull(this.tableSite.SSHKeyPairRSAColumn) ? null : (byte[])this[this.tableSite.SSHKeyPairRSAColumn]; }
                set { this[this.tableSite.SSHKeyPairRSAColumn] = value; }
            }

            public bool IsSSHKeyPairRSANull() { return this.IsNull(this.tableSite.SSHKeyPairRSAColumn); }

            public void SetSSHKeyPairRSANull() { this[this.tableSite.SSHKeyPairRSAColumn] = global::System.Convert.DBNull; }

            public byte[] SSHKeyPairDSA {
                get { return this.IsNull(this.tableSite.SSHKeyPairDSAColumn) ? null : (byte[])this[this.tableSite.SSHKeyPairDSAColumn]; }
                set { this[this.tableSite.SSHKeyPairDSAColumn] = value; }
            }

            public bool IsSSHKeyPairDSANull() { return this.IsNull(this.tableSite.SSHKeyPairDSAColumn); }

            public void SetSSHKeyPairDSANull() { this[this.tableSite.SSHKeyPairDSAColumn] = global::System.Convert.DBNull; }

            public int SSHCipher {
                get {
                    if (this.IsNull(this.tableSite.SSHCipherColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'SSHCipher' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.SSHCipherColumn];
                }
                set { this[this.tableSite.SSHCipherColumn] = value; }
            }

            public bool IsSSHCipherNull() { return this.IsNull(this.tableSite.SSHCipherColumn); }

            public void SetSSHCipherNull() { this[this.tableSite.SSHCipherColumn] = global::System.Convert.DBNull; }

            public int SSHCompression {
                get {
                    if (this.IsNull(this.tableSite.SSHCompressionColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'SSHCompression' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.SSHCompressionColumn];
                }
                set { this[this.tableSite.SSHCompressionColumn] = value; }
            }

            public bool IsSSHCompressionNull() { return this.IsNull(this.tableSite.SSHCompressionColumn); }

            public void SetSSHCompressionNull() { this[this.tableSite.SSHCompressionColumn] = global::System.Convert.DBNull; }

            public int SSHMAC {
                get {
                    if (this.IsNull(this.tableSite.SSHMACColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'SSHMAC' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.SSHMACColumn];
                }
                set { this[this.tableSite.SSHMACColumn] = value; }
            }

            public bool IsSSHMACNull() { return this.IsNull(this.tableSite.SSHMACColumn); }

            public void SetSSHMACNull() { this[this.tableSite.SSHMACColumn] = global::System.Convert.DBNull; }

            public int SSHKeyAlgorithm {
                get {
                    if (this.IsNull(this.tableSite.SSHKeyAlgorithmColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'SSHKeyAlgorithm' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.SSHKeyAlgorithmColumn];
                }
                set { this[this.tableSite.SSHKeyAlgorithmColumn] = value; }
            }

            public bool IsSSHKeyAlgorithmNull() { return this.IsNull(this.tableSite.SSHKeyAlgorithmColumn); }

            public void SetSSHKeyAlgorithmNull() { this[this.tableSite.SSHKeyAlgorithmColumn] = global::System.Convert.DBNull; }

            public int SSLCipherSuites {
                get {
                    if (this.IsNull(this.tableSite.SSLCipherSuitesColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'SSLCipherSuites' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.SSLCipherSuitesColumn];
                }
                set { this[this.tableSite.SSLCipherSuitesColumn] = value; }
            }

            public bool IsSSLCipherSuitesNull() { return this.IsNull(this.tableSite.SSLCipherSuitesColumn); }

            public void SetSSLCipherSuitesNull() { this[this.tableSite.SSLCipherSuitesColumn] = global::System.Convert.DBNull; }

            public int SSHAuthTypes {
                get {
                    if (this.IsNull(this.tableSite.SSHAuthTypesColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'SSHAuthTypes' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.SSHAuthTypesColumn];
                }
                set { this[this.tableSite.SSHAuthTypesColumn] = value; }
            }

            public bool IsSSHAuthTypesNull() { return this.IsNull(this.tableSite.SSHAuthTypesColumn); }

            public void SetSSHAuthTypesNull() { this[this.tableSite.SSHAuthTypesColumn] = global::System.Convert.DBNull; }

            public int SSHKeyExchange {
                get {
                    if (this.IsNull(this.tableSite.SSHKeyExchangeColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'SSHKeyExchange' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.SSHKeyExchangeColumn];
                }
                set { this[this.tableSite.SSHKeyExchangeColumn] = value; }
            }

            public bool IsSSHKeyExchangeNull() { return this.IsNull(this.tableSite.SSHKeyExchangeColumn); }

            public void SetSSHKeyExchangeNull() { this[this.tableSite.SSHKeyExchangeColumn] = global::System.Convert.DBNull; }

            public global::System.Guid IPFilterID {
                get {
                    if (this.IsNull(this.tableSite.IPFilterIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'IPFilterID' in table 'Site' is DBNull.", null);
                    return (global::System.Guid)this[this.tableSite.IPFilterIDColumn];
                }
                set { this[this.tableSite.IPFilterIDColumn] = value; }
            }

            public bool IsIPFilterIDNull() { return this.IsNull(this.tableSite.IPFilterIDColumn); }

            public void SetIPFilterIDNull() { this[this.tableSite.IPFilterIDColumn] = global::System.Convert.DBNull; }

            public bool SCPEnabled {
                get { return (bool)this[this.tableSite.SCPEnabledColumn]; }
                set { this[this.tableSite.SCPEnabledColumn] = value; }
            }

            public bool HomeDirIsRoot {
                get { return (bool)this[this.tableSite.HomeDirIsRootColumn]; }
                set { this[this.tableSite.HomeDirIsRootColumn] = value; }
            }

            public int AutoBanTriggerCount {
                get { return (int)this[this.tableSite.AutoBanTriggerCountColumn]; }
                set { this[this.tableSite.AutoBanTriggerCountColumn] = value; }
            }

            public int AutoBanTriggerPeriod {
                get { return (int)this[this.tableSite.AutoBanTriggerPeriodColumn]; }
                set { this[this.tableSite.AutoBanTriggerPeriodColumn] = value; }
            }

            public int AutoBanDuration {
                get { return (int)this[this.tableSite.AutoBanDurationColumn]; }
                set { this[this.tableSite.AutoBanDurationColumn] = value; }
            }

            public bool SSHTerminalEnabled {
                get { return (bool)this[this.tableSite.SSHTerminalEnabledColumn]; }
                set { this[this.tableSite.SSHTerminalEnabledColumn] = value; }
            }

            public bool HTTPEnabled {
                get { return (bool)this[this.tableSite.HTTPEnabledColumn]; }
                set { this[this.tableSite.HTTPEnabledColumn] = value; }
            }

            public int PortHTTP {
                get { return (int)this[this.tableSite.PortHTTPColumn]; }
                set { this[this.tableSite.PortHTTPColumn] = value; }
            }

            public bool HTTPSEnabled {
                get { return (bool)this[this.tableSite.HTTPSEnabledColumn]; }
                set { this[this.tableSite.HTTPSEnabledColumn] = value; }
            }

            public int PortHTTPS {
                get { return (int)this[this.tableSite.PortHTTPSColumn]; }
                set { this[this.tableSite.PortHTTPSColumn] = value; }
            }

            public long TimeoutHTTP {
                get { return (long)this[this.tableSite.TimeoutHTTPColumn]; }
                set { this[this.tableSite.TimeoutHTTPColumn] = value; }
            }

            public bool EnableAllMimeTypes {
                get { return (bool)this[this.tableSite.EnableAllMimeTypesColumn]; }
                set { this[this.tableSite.EnableAllMimeTypesColumn] = value; }
            }

            public int MaxConnectionsHTTP {
                get { return (int)this[this.tableSite.MaxConnectionsHTTPColumn]; }
                set { this[this.tableSite.MaxConnectionsHTTPColumn] = value; }
            }

            public bool HideProductVersion {
                get { return (bool)this[this.tableSite.HideProductVersionColumn]; }
                set { this[this.tableSite.HideProductVersionColumn] = value; }
            }

            public bool AnonymousHTTPEnabled {
                get { return (bool)this[this.tableSite.AnonymousHTTPEnabledColumn]; }
                set { this[this.tableSite.AnonymousHTTPEnabledColumn] = value; }
            }

            public string DefaultDomain {
                get { return this.IsNull(this.tableSite.DefaultDomainColumn) ? null : (string)this[this.tableSite.DefaultDomainColumn]; }
                set { this[this.tableSite.DefaultDomainColumn] = value; }
            }

            public bool IsDefaultDomainNull() { return this.IsNull(this.tableSite.DefaultDomainColumn); }

            public void SetDefaultDomainNull() { this[this.tableSite.DefaultDomainColumn] = global::System.Convert.DBNull; }

            public bool BackslashPathSep {
                get { return (bool)this[this.tableSite.BackslashPathSepColumn]; }
                set { this[this.tableSite.BackslashPathSepColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableSite.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'Site' is DBNull.", null);
                    return (global::System.Guid)this[this.tableSite.ChangeSetIDColumn];
                }
                set { this[this.tableSite.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableSite.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableSite.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public string HTMLListingTemplate {
                get { return this.IsNull(this.tableSite.HTMLListingTemplateColumn) ? null : (string)this[this.tableSite.HTMLListingTemplateColumn]; }
                set { this[this.tableSite.HTMLListingTemplateColumn] = value; }
            }

            public bool IsHTMLListingTemplateNull() { return this.IsNull(this.tableSite.HTMLListingTemplateColumn); }

            public void SetHTMLListingTemplateNull() { this[this.tableSite.HTMLListingTemplateColumn] = global::System.Convert.DBNull; }

            public bool ArchiveNavEnabled {
                get { return (bool)this[this.tableSite.ArchiveNavEnabledColumn]; }
                set { this[this.tableSite.ArchiveNavEnabledColumn] = value; }
            }

            public string HTMLErrorTemplate {
                get { return this.IsNull(this.tableSite.HTMLErrorTemplateColumn) ? null : (string)this[this.tableSite.HTMLErrorTemplateColumn]; }
                set { this[this.tableSite.HTMLErrorTemplateColumn] = value; }
            }

            public bool IsHTMLErrorTemplateNull() { return this.IsNull(this.tableSite.HTMLErrorTemplateColumn); }

            public void SetHTMLErrorTemplateNull() { this[this.tableSite.HTMLErrorTemplateColumn] = global::System.Convert.DBNull; }

            public string ArchiveNavSuffix {
                get { return this.IsNull(this.tableSite.ArchiveNavSuffixColumn) ? null : (string)this[this.tableSite.ArchiveNavSuffixColumn]; }
                set { this[this.tableSite.ArchiveNavSuffixColumn] = value; }
            }

            public bool SSHForwardingEnabled {
                get { return (bool)this[this.tableSite.SSHForwardingEnabledColumn]; }
                set { this[this.tableSite.SSHForwardingEnabledColumn] = value; }
            }

            public bool JSSEnabled {
                get { return (bool)this[this.tableSite.JSSEnabledColumn]; }
                set { this[this.tableSite.JSSEnabledColumn] = value; }
            }

            public bool SharingEnabled {
                get { return (bool)this[this.tableSite.SharingEnabledColumn]; }
                set { this[this.tableSite.SharingEnabledColumn] = value; }
            }

            public bool RedirectPassiveIPSecureOnly {
                get { return (bool)this[this.tableSite.RedirectPassiveIPSecureOnlyColumn]; }
                set { this[this.tableSite.RedirectPassiveIPSecureOnlyColumn] = value; }
            }

            public string ExternalHostname {
                get { return this.IsNull(this.tableSite.ExternalHostnameColumn) ? null : (string)this[this.tableSite.ExternalHostnameColumn]; }
                set { this[this.tableSite.ExternalHostnameColumn] = value; }
            }

            public bool IsExternalHostnameNull() { return this.IsNull(this.tableSite.ExternalHostnameColumn); }

            public void SetExternalHostnameNull() { this[this.tableSite.ExternalHostnameColumn] = global::System.Convert.DBNull; }

            public bool HTTPBasicAuth {
                get { return (bool)this[this.tableSite.HTTPBasicAuthColumn]; }
                set { this[this.tableSite.HTTPBasicAuthColumn] = value; }
            }

            public string FilenameFilter {
                get { return this.IsNull(this.tableSite.FilenameFilterColumn) ? null : (string)this[this.tableSite.FilenameFilterColumn]; }
                set { this[this.tableSite.FilenameFilterColumn] = value; }
            }

            public bool IsFilenameFilterNull() { return this.IsNull(this.tableSite.FilenameFilterColumn); }

            public void SetFilenameFilterNull() { this[this.tableSite.FilenameFilterColumn] = global::System.Convert.DBNull; }

            public int MinimumSSLVersion {
                get { return (int)this[this.tableSite.MinimumSSLVersionColumn]; }
                set { this[this.tableSite.MinimumSSLVersionColumn] = value; }
            }

            public int MaxConnectionsPerUser {
                get {
                    if (this.IsNull(this.tableSite.MaxConnectionsPerUserColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'MaxConnectionsPerUser' in table 'Site' is DBNull.", null);
                    return (int)this[this.tableSite.MaxConnectionsPerUserColumn];
                }
                set { this[this.tableSite.MaxConnectionsPerUserColumn] = value; }
            }

            public bool IsMaxConnectionsPerUserNull() { return this.IsNull(this.tableSite.MaxConnectionsPerUserColumn); }

            public void SetMaxConnectionsPerUserNull() { this[this.tableSite.MaxConnectionsPerUserColumn] = global::System.Convert.DBNull; }

            public string Permissions {
                get { return this.IsNull(this.tableSite.PermissionsColumn) ? null : (string)this[this.tableSite.PermissionsColumn]; }
                set { this[this.tableSite.PermissionsColumn] = value; }
            }

            public bool IsPermissionsNull() { return this.IsNull(this.tableSite.PermissionsColumn); }

            public void SetPermissionsNull() { this[this.tableSite.PermissionsColumn] = global::System.Convert.DBNull; }

            public bool ShowHiddenFiles {
                get { return (bool)this[this.tableSite.ShowHiddenFilesColumn]; }
                set { this[this.tableSite.ShowHiddenFilesColumn] = value; }
            }

            public int FileEncryptionMode {
                get { return (int)this[this.tableSite.FileEncryptionModeColumn]; }
                set { this[this.tableSite.FileEncryptionModeColumn] = value; }
            }

            public global::System.Guid DefaultWebAppID {
                get {
                    if (this.IsNull(this.tableSite.DefaultWebAppIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'DefaultWebAppID' in table 'Site' is DBNull.", null);
                    return (global::System.Guid)this[this.tableSite.DefaultWebAppIDColumn];
                }
                set { this[this.tableSite.DefaultWebAppIDColumn] = value; }
            }

            public bool IsDefaultWebAppIDNull() { return this.IsNull(this.tableSite.DefaultWebAppIDColumn); }

            public void SetDefaultWebAppIDNull() { this[this.tableSite.DefaultWebAppIDColumn] = global::System.Convert.DBNull; }

            public bool AllowOverWriteOnRename {
                get { return (bool)this[this.tableSite.AllowOverWriteOnRenameColumn]; }
                set { this[this.tableSite.AllowOverWriteOnRenameColumn] = value; }
            }

            public byte[] SSHKeyPairsECDSA {
                get { return this.IsNull(this.tableSite.SSHKeyPairsECDSAColumn) ? null : (byte[])this[this.tableSite.SSHKeyPairsECDSAColumn]; }
                set { this[this.tableSite.SSHKeyPairsECDSAColumn] = value; }
            }

            public bool IsSSHKeyPairsECDSANull() { return this.IsNull(this.tableSite.SSHKeyPairsECDSAColumn); }

            public void SetSSHKeyPairsECDSANull() { this[this.tableSite.SSHKeyPairsECDSAColumn] = global::System.Convert.DBNull; }

            public string Label {
                get { return this.IsNull(this.tableSite.LabelColumn) ? null : (string)this[this.tableSite.LabelColumn]; }
                set { this[this.tableSite.LabelColumn] = value; }
            }

            public bool TwoFactorAuthEnabled {
                get { return (bool)this[this.tableSite.TwoFactorAuthEnabledColumn]; }
                set { this[this.tableSite.TwoFactorAuthEnabledColumn] = value; }
            }

            public string PASVWhiteList {
                get { return this.IsNull(this.tableSite.PASVWhiteListColumn) ? null : (string)this[this.tableSite.PASVWhiteListColumn]; }
                set { this[this.tableSite.PASVWhiteListColumn] = value; }
            }

            public bool IsPASVWhiteListNull() { return this.IsNull(this.tableSite.PASVWhiteListColumn); }

            public void SetPASVWhiteListNull() { this[this.tableSite.PASVWhiteListColumn] = global::System.Convert.DBNull; }

            public byte[] SSHKeyPairEd25519 {
                get { return this.IsNull(this.tableSite.SSHKeyPairEd25519Column) ? null : (byte[])this[this.tableSite.SSHKeyPairEd25519Column]; }
                set { this[this.tableSite.SSHKeyPairEd25519Column] = value; }
            }

            public bool IsSSHKeyPairEd25519Null() { return this.IsNull(this.tableSite.SSHKeyPairEd25519Column); }

            public void SetSSHKeyPairEd25519Null() { this[this.tableSite.SSHKeyPairEd25519Column] = global::System.Convert.DBNull; }

            public string HostNames {
                get { return this.IsNull(this.tableSite.HostNamesColumn) ? null : (string)this[this.tableSite.HostNamesColumn]; }
                set { this[this.tableSite.HostNamesColumn] = value; }
            }

            public bool IsHostNamesNull() { return this.IsNull(this.tableSite.HostNamesColumn); }

            public void SetHostNamesNull() { this[this.tableSite.HostNamesColumn] = global::System.Convert.DBNull; }

            public WebAppRow WebAppRow {
                get { return (WebAppRow)this.GetParentRow(this.Table.ParentRelations["FK_Site_WebApp_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Site_WebApp_0"]); }
            }

            public UserRow UserRow {
                get { return (UserRow)this.GetParentRow(this.Table.ParentRelations["FK_Site_Usr_2"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Site_Usr_2"]); }
            }

            public IPFilterRow IPFilterRow {
                get { return (IPFilterRow)this.GetParentRow(this.Table.ParentRelations["FK_Site_IPFilter_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Site_IPFilter_1"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_Site_ChangeSet_3"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Site_ChangeSet_3"]); }
            }

            public AuthenticatorRow[] GetAuthenticatorRows() {
                if (this.Table.ChildRelations["FK_Authenticator_Site_1"] == null)
                    return new AuthenticatorRow[0];
                return (AuthenticatorRow[])base.GetChildRows(this.Table.ChildRelations["FK_Authenticator_Site_1"]);
            }

            public HttpHeaderRow[] GetHttpHeaderRows() {
                if (this.Table.ChildRelations["FK_HttpHeader_Site_0"] == null)
                    return new HttpHeaderRow[0];
                return (HttpHeaderRow[])base.GetChildRows(this.Table.ChildRelations["FK_HttpHeader_Site_0"]);
            }

            public MimeTypeRow[] GetMimeTypeRows() {
                if (this.Table.ChildRelations["FK_MimeType_Site_0"] == null)
                    return new MimeTypeRow[0];
                return (MimeTypeRow[])base.GetChildRows(this.Table.ChildRelations["FK_MimeType_Site_0"]);
            }

            public ServerSiteRow[] GetServerSiteRows() {
                if (this.Table.ChildRelations["FK_ServerSite_Site_0"] == null)
                    return new ServerSiteRow[0];
                return (ServerSiteRow[])base.GetChildRows(this.Table.ChildRelations["FK_ServerSite_Site_0"]);
            }

            public SiteUserRow[] GetSiteUserRows() {
                if (this.Table.ChildRelations["FK_SiteUser_Site_3"] == null)
                    return new SiteUserRow[0];
                return (SiteUserRow[])base.GetChildRows(this.Table.ChildRelations["FK_SiteUser_Site_3"]);
            }

            public SiteWebAppRow[] GetSiteWebAppRows() {
                if (this.Table.ChildRelations["FK_SiteWebApp_Site_1"] == null)
                    return new SiteWebAppRow[0];
                return (SiteWebAppRow[])base.GetChildRows(this.Table.ChildRelations["FK_SiteWebApp_Site_1"]);
            }

            public EmailNotificationSiteRow[] GetEmailNotificationSiteRows() {
                if (this.Table.ChildRelations["FK_EmailNotificationSite_Site_1"] == null)
                    return new EmailNotificationSiteRow[0];
                return (EmailNotificationSiteRow[])base.GetChildRows(this.Table.ChildRelations["FK_EmailNotificationSite_Site_1"]);
            }

            public ProcessRuleSiteRow[] GetProcessRuleSiteRows() {
                if (this.Table.ChildRelations["FK_ProcessRuleSite_Site_1"] == null)
                    return new ProcessRuleSiteRow[0];
                return (ProcessRuleSiteRow[])base.GetChildRows(this.Table.ChildRelations["FK_ProcessRuleSite_Site_1"]);
            }
        }

        /// <summary>Arguments of the Site row-change events.</summary>
        public class SiteRowChangeEvent : global::System.EventArgs {
            private SiteRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public SiteRowChangeEvent(SiteRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public SiteRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void SiteRowChangeEventHandler(object sender, SiteRowChangeEvent e);

        /// <summary>The SiteUser table.</summary>
        [global::System.Serializable()]
        public partial class SiteUserDataTable : global::System.Data.TypedTableBase<SiteUserRow> {
            private global::System.Data.DataColumn columnSiteID;
            private global::System.Data.DataColumn columnUserID;
            private global::System.Data.DataColumn columnNodeID;
            private global::System.Data.DataColumn columnDefaultWebAppID;
            private global::System.Data.DataColumn columnEnabled;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event SiteUserRowChangeEventHandler SiteUserRowChanging;
            public event SiteUserRowChangeEventHandler SiteUserRowChanged;
            public event SiteUserRowChangeEventHandler SiteUserRowDeleting;
            public event SiteUserRowChangeEventHandler SiteUserRowDeleted;

            public SiteUserDataTable() {
                this.TableName = "SiteUser";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn SiteIDColumn { get { return this.columnSiteID; } }
            public global::System.Data.DataColumn UserIDColumn { get { return this.columnUserID; } }
            public global::System.Data.DataColumn NodeIDColumn { get { return this.columnNodeID; } }
            public global::System.Data.DataColumn DefaultWebAppIDColumn { get { return this.columnDefaultWebAppID; } }
            public global::System.Data.DataColumn EnabledColumn { get { return this.columnEnabled; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public SiteUserRow this[int index] { get { return (SiteUserRow)this.Rows[index]; } }

            public void AddSiteUserRow(SiteUserRow row) {
                this.Rows.Add(row);
            }

            public SiteUserRow AddSiteUserRow(SiteRow parentSiteRowByFK_SiteUser_Site_3, UserRow parentUserRowByFK_SiteUser_Usr_2, NodeRow parentNodeRowByFK_SiteUser_Node_1, WebAppRow parentWebAppRowByFK_SiteUser_WebApp_0, bool Enabled, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_SiteUser_ChangeSet_4) {
                SiteUserRow row = (SiteUserRow)this.NewRow();
                object[] values = new object[] { null, null, null, null, Enabled, CreatedTime, ModifiedTime, null };
                if (parentSiteRowByFK_SiteUser_Site_3 != null)
                    values[0] = parentSiteRowByFK_SiteUser_Site_3["SiteID"];
                if (parentUserRowByFK_SiteUser_Usr_2 != null)
                    values[1] = parentUserRowByFK_SiteUser_Usr_2["UserID"];
                if (parentNodeRowByFK_SiteUser_Node_1 != null)
                    values[2] = parentNodeRowByFK_SiteUser_Node_1["NodeID"];
                if (parentWebAppRowByFK_SiteUser_WebApp_0 != null)
                    values[3] = parentWebAppRowByFK_SiteUser_WebApp_0["WebAppID"];
                if (parentChangeSetRowByFK_SiteUser_ChangeSet_4 != null)
                    values[7] = parentChangeSetRowByFK_SiteUser_ChangeSet_4["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public SiteUserRow FindBySiteIDUserID(global::System.Guid SiteID, global::System.Guid UserID) {
                return (SiteUserRow)this.Rows.Find(new object[] { SiteID, UserID });
            }

            public override global::System.Data.DataTable Clone() {
                SiteUserDataTable cln = (SiteUserDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new SiteUserDataTable();
            }

            internal void InitVars() {
                this.columnSiteID = base.Columns["SiteID"];
                this.columnUserID = base.Columns["UserID"];
                this.columnNodeID = base.Columns["NodeID"];
                this.columnDefaultWebAppID = base.Columns["DefaultWebAppID"];
                this.columnEnabled = base.Columns["Enabled"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnSiteID = new global::System.Data.DataColumn("SiteID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteID);
                this.columnUserID = new global::System.Data.DataColumn("UserID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserID);
                this.columnNodeID = new global::System.Data.DataColumn("NodeID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNodeID);
                this.columnDefaultWebAppID = new global::System.Data.DataColumn("DefaultWebAppID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDefaultWebAppID);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnSiteID, this.columnUserID }, true));
                this.columnSiteID.AllowDBNull = false;
                this.columnUserID.AllowDBNull = false;
                this.columnEnabled.AllowDBNull = false;
                this.columnEnabled.DefaultValue = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public SiteUserRow NewSiteUserRow() {
                return (SiteUserRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SiteUserRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(SiteUserRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.SiteUserRowChanged != null)
                    this.SiteUserRowChanged(this, new SiteUserRowChangeEvent((SiteUserRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.SiteUserRowChanging != null)
                    this.SiteUserRowChanging(this, new SiteUserRowChangeEvent((SiteUserRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.SiteUserRowDeleted != null)
                    this.SiteUserRowDeleted(this, new SiteUserRowChangeEvent((SiteUserRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.SiteUserRowDeleting != null)
                    this.SiteUserRowDeleting(this, new SiteUserRowChangeEvent((SiteUserRow)e.Row, e.Action));
            }

            public void RemoveSiteUserRow(SiteUserRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the SiteUser table.</summary>
        public partial class SiteUserRow : global::System.Data.DataRow {
            private SiteUserDataTable tableSiteUser;

            internal SiteUserRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableSiteUser = (SiteUserDataTable)this.Table;
            }

            public global::System.Guid SiteID {
                get { return (global::System.Guid)this[this.tableSiteUser.SiteIDColumn]; }
                set { this[this.tableSiteUser.SiteIDColumn] = value; }
            }

            public global::System.Guid UserID {
                get { return (global::System.Guid)this[this.tableSiteUser.UserIDColumn]; }
                set { this[this.tableSiteUser.UserIDColumn] = value; }
            }

            public global::System.Guid NodeID {
                get {
                    if (this.IsNull(this.tableSiteUser.NodeIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'NodeID' in table 'SiteUser' is DBNull.", null);
                    return (global::System.Guid)this[this.tableSiteUser.NodeIDColumn];
                }
                set { this[this.tableSiteUser.NodeIDColumn] = value; }
            }

            public bool IsNodeIDNull() { return this.IsNull(this.tableSiteUser.NodeIDColumn); }

            public void SetNodeIDNull() { this[this.tableSiteUser.NodeIDColumn] = global::System.Convert.DBNull; }

            public global::System.Guid DefaultWebAppID {
                get {
                    if (this.IsNull(this.tableSiteUser.DefaultWebAppIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'DefaultWebAppID' in table 'SiteUser' is DBNull.", null);
                    return (global::System.Guid)this[this.tableSiteUser.DefaultWebAppIDColumn];
                }
                set { this[this.tableSiteUser.DefaultWebAppIDColumn] = value; }
            }

            public bool IsDefaultWebAppIDNull() { return this.IsNull(this.tableSiteUser.DefaultWebAppIDColumn); }

            public void SetDefaultWebAppIDNull() { this[this.tableSiteUser.DefaultWebAppIDColumn] = global::System.Convert.DBNull; }

            public bool Enabled {
                get { return (bool)this[this.tableSiteUser.EnabledColumn]; }
                set { this[this.tableSiteUser.EnabledColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableSiteUser.CreatedTimeColumn]; }
                set { this[this.tableSiteUser.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableSiteUser.ModifiedTimeColumn]; }
                set { this[this.tableSiteUser.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableSiteUser.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'SiteUser' is DBNull.", null);
                    return (global::System.Guid)this[this.tableSiteUser.ChangeSetIDColumn];
                }
                set { this[this.tableSiteUser.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableSiteUser.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableSiteUser.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public WebAppRow WebAppRow {
                get { return (WebAppRow)this.GetParentRow(this.Table.ParentRelations["FK_SiteUser_WebApp_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_SiteUser_WebApp_0"]); }
            }

            public UserRow UserRow {
                get { return (UserRow)this.GetParentRow(this.Table.ParentRelations["FK_SiteUser_Usr_2"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_SiteUser_Usr_2"]); }
            }

            public SiteRow SiteRow {
                get { return (SiteRow)this.GetParentRow(this.Table.ParentRelations["FK_SiteUser_Site_3"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_SiteUser_Site_3"]); }
            }

            public NodeRow NodeRow {
                get { return (NodeRow)this.GetParentRow(this.Table.ParentRelations["FK_SiteUser_Node_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_SiteUser_Node_1"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_SiteUser_ChangeSet_4"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_SiteUser_ChangeSet_4"]); }
            }
        }

        /// <summary>Arguments of the SiteUser row-change events.</summary>
        public class SiteUserRowChangeEvent : global::System.EventArgs {
            private SiteUserRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public SiteUserRowChangeEvent(SiteUserRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public SiteUserRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void SiteUserRowChangeEventHandler(object sender, SiteUserRowChangeEvent e);

        /// <summary>The SiteWebApp table.</summary>
        [global::System.Serializable()]
        public partial class SiteWebAppDataTable : global::System.Data.TypedTableBase<SiteWebAppRow> {
            private global::System.Data.DataColumn columnSiteID;
            private global::System.Data.DataColumn columnWebAppID;
            private global::System.Data.DataColumn columnPath;
            private global::System.Data.DataColumn columnEnabled;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event SiteWebAppRowChangeEventHandler SiteWebAppRowChanging;
            public event SiteWebAppRowChangeEventHandler SiteWebAppRowChanged;
            public event SiteWebAppRowChangeEventHandler SiteWebAppRowDeleting;
            public event SiteWebAppRowChangeEventHandler SiteWebAppRowDeleted;

            public SiteWebAppDataTable() {
                this.TableName = "SiteWebApp";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn SiteIDColumn { get { return this.columnSiteID; } }
            public global::System.Data.DataColumn WebAppIDColumn { get { return this.columnWebAppID; } }
            public global::System.Data.DataColumn PathColumn { get { return this.columnPath; } }
            public global::System.Data.DataColumn EnabledColumn { get { return this.columnEnabled; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public SiteWebAppRow this[int index] { get { return (SiteWebAppRow)this.Rows[index]; } }

            public void AddSiteWebAppRow(SiteWebAppRow row) {
                this.Rows.Add(row);
            }

            public SiteWebAppRow AddSiteWebAppRow(SiteRow parentSiteRowByFK_SiteWebApp_Site_1, WebAppRow parentWebAppRowByFK_SiteWebApp_WebApp_0, string Path, bool Enabled, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_SiteWebApp_ChangeSet_2) {
                SiteWebAppRow row = (SiteWebAppRow)this.NewRow();
                object[] values = new object[] { null, null, Path, Enabled, CreatedTime, ModifiedTime, null };
                if (parentSiteRowByFK_SiteWebApp_Site_1 != null)
                    values[0] = parentSiteRowByFK_SiteWebApp_Site_1["SiteID"];
                if (parentWebAppRowByFK_SiteWebApp_WebApp_0 != null)
                    values[1] = parentWebAppRowByFK_SiteWebApp_WebApp_0["WebAppID"];
                if (parentChangeSetRowByFK_SiteWebApp_ChangeSet_2 != null)
                    values[6] = parentChangeSetRowByFK_SiteWebApp_ChangeSet_2["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public SiteWebAppRow FindBySiteIDWebAppID(global::System.Guid SiteID, global::System.Guid WebAppID) {
                return (SiteWebAppRow)this.Rows.Find(new object[] { SiteID, WebAppID });
            }

            public override global::System.Data.DataTable Clone() {
                SiteWebAppDataTable cln = (SiteWebAppDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new SiteWebAppDataTable();
            }

            internal void InitVars() {
                this.columnSiteID = base.Columns["SiteID"];
                this.columnWebAppID = base.Columns["WebAppID"];
                this.columnPath = base.Columns["Path"];
                this.columnEnabled = base.Columns["Enabled"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnSiteID = new global::System.Data.DataColumn("SiteID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteID);
                this.columnWebAppID = new global::System.Data.DataColumn("WebAppID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWebAppID);
                this.columnPath = new global::System.Data.DataColumn("Path", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPath);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnSiteID, this.columnWebAppID }, true));
                this.columnSiteID.AllowDBNull = false;
                this.columnWebAppID.AllowDBNull = false;
                this.columnPath.AllowDBNull = false;
                this.columnPath.MaxLength = 1024;
                this.columnEnabled.AllowDBNull = false;
                this.columnEnabled.DefaultValue = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public SiteWebAppRow NewSiteWebAppRow() {
                return (SiteWebAppRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SiteWebAppRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(SiteWebAppRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.SiteWebAppRowChanged != null)
                    this.SiteWebAppRowChanged(this, new SiteWebAppRowChangeEvent((SiteWebAppRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.SiteWebAppRowChanging != null)
                    this.SiteWebAppRowChanging(this, new SiteWebAppRowChangeEvent((SiteWebAppRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.SiteWebAppRowDeleted != null)
                    this.SiteWebAppRowDeleted(this, new SiteWebAppRowChangeEvent((SiteWebAppRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.SiteWebAppRowDeleting != null)
                    this.SiteWebAppRowDeleting(this, new SiteWebAppRowChangeEvent((SiteWebAppRow)e.Row, e.Action));
            }

            public void RemoveSiteWebAppRow(SiteWebAppRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the SiteWebApp table.</summary>
        public partial class SiteWebAppRow : global::System.Data.DataRow {
            private SiteWebAppDataTable tableSiteWebApp;

            internal SiteWebAppRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableSiteWebApp = (SiteWebAppDataTable)this.Table;
            }

            public global::System.Guid SiteID {
                get { return (global::System.Guid)this[this.tableSiteWebApp.SiteIDColumn]; }
                set { this[this.tableSiteWebApp.SiteIDColumn] = value; }
            }

            public global::System.Guid WebAppID {
                get { return (global::System.Guid)this[this.tableSiteWebApp.WebAppIDColumn]; }
                set { this[this.tableSiteWebApp.WebAppIDColumn] = value; }
            }

            public string Path {
                get { return this.IsNull(this.tableSiteWebApp.PathColumn) ? null : (string)this[this.tableSiteWebApp.PathColumn]; }
                set { this[this.tableSiteWebApp.PathColumn] = value; }
            }

            public bool Enabled {
                get { return (bool)this[this.tableSiteWebApp.EnabledColumn]; }
                set { this[this.tableSiteWebApp.EnabledColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableSiteWebApp.CreatedTimeColumn]; }
                set { this[this.tableSiteWebApp.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableSiteWebApp.ModifiedTimeColumn]; }
                set { this[this.tableSiteWebApp.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableSiteWebApp.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'SiteWebApp' is DBNull.", null);
                    return (global::System.Guid)this[this.tableSiteWebApp.ChangeSetIDColumn];
                }
                set { this[this.tableSiteWebApp.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableSiteWebApp.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableSiteWebApp.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public WebAppRow WebAppRow {
                get { return (WebAppRow)this.GetParentRow(this.Table.ParentRelations["FK_SiteWebApp_WebApp_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_SiteWebApp_WebApp_0"]); }
            }

            public SiteRow SiteRow {
                get { return (SiteRow)this.GetParentRow(this.Table.ParentRelations["FK_SiteWebApp_Site_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_SiteWebApp_Site_1"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_SiteWebApp_ChangeSet_2"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_SiteWebApp_ChangeSet_2"]); }
            }
        }

        /// <summary>Arguments of the SiteWebApp row-change events.</summary>
        public class SiteWebAppRowChangeEvent : global::System.EventArgs {
            private SiteWebAppRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public SiteWebAppRowChangeEvent(SiteWebAppRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public SiteWebAppRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void SiteWebAppRowChangeEventHandler(object sender, SiteWebAppRowChangeEvent e);

        /// <summary>The SyncInfo table.</summary>
        [global::System.Serializable()]
        public partial class SyncInfoDataTable : global::System.Data.TypedTableBase<SyncInfoRow> {
            private global::System.Data.DataColumn columnServerID;
            private global::System.Data.DataColumn columnChangeSetID;
            public event SyncInfoRowChangeEventHandler SyncInfoRowChanging;
            public event SyncInfoRowChangeEventHandler SyncInfoRowChanged;
            public event SyncInfoRowChangeEventHandler SyncInfoRowDeleting;
            public event SyncInfoRowChangeEventHandler SyncInfoRowDeleted;

            public SyncInfoDataTable() {
                this.TableName = "SyncInfo";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn ServerIDColumn { get { return this.columnServerID; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public SyncInfoRow this[int index] { get { return (SyncInfoRow)this.Rows[index]; } }

            public void AddSyncInfoRow(SyncInfoRow row) {
                this.Rows.Add(row);
            }

            public SyncInfoRow AddSyncInfoRow(ServerRow parentServerRowByFK_SyncInfo_Server_0, global::System.Guid ChangeSetID) {
                SyncInfoRow row = (SyncInfoRow)this.NewRow();
                object[] values = new object[] { null, ChangeSetID };
                if (parentServerRowByFK_SyncInfo_Server_0 != null)
                    values[0] = parentServerRowByFK_SyncInfo_Server_0["ServerID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public SyncInfoRow FindByServerID(global::System.Guid ServerID) {
                return (SyncInfoRow)this.Rows.Find(new object[] { ServerID });
            }

            public override global::System.Data.DataTable Clone() {
                SyncInfoDataTable cln = (SyncInfoDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new SyncInfoDataTable();
            }

            internal void InitVars() {
                this.columnServerID = base.Columns["ServerID"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnServerID = new global::System.Data.DataColumn("ServerID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnServerID);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnServerID }, true));
                this.columnServerID.AllowDBNull = false;
                this.columnServerID.Unique = true;
                this.columnChangeSetID.AllowDBNull = false;
            }

            public SyncInfoRow NewSyncInfoRow() {
                return (SyncInfoRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SyncInfoRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(SyncInfoRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.SyncInfoRowChanged != null)
                    this.SyncInfoRowChanged(this, new SyncInfoRowChangeEvent((SyncInfoRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.SyncInfoRowChanging != null)
                    this.SyncInfoRowChanging(this, new SyncInfoRowChangeEvent((SyncInfoRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.SyncInfoRowDeleted != null)
                    this.SyncInfoRowDeleted(this, new SyncInfoRowChangeEvent((SyncInfoRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.SyncInfoRowDeleting != null)
                    this.SyncInfoRowDeleting(this, new SyncInfoRowChangeEvent((SyncInfoRow)e.Row, e.Action));
            }

            public void RemoveSyncInfoRow(SyncInfoRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the SyncInfo table.</summary>
        public partial class SyncInfoRow : global::System.Data.DataRow {
            private SyncInfoDataTable tableSyncInfo;

            internal SyncInfoRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableSyncInfo = (SyncInfoDataTable)this.Table;
            }

            public global::System.Guid ServerID {
                get { return (global::System.Guid)this[this.tableSyncInfo.ServerIDColumn]; }
                set { this[this.tableSyncInfo.ServerIDColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get { return (global::System.Guid)this[this.tableSyncInfo.ChangeSetIDColumn]; }
                set { this[this.tableSyncInfo.ChangeSetIDColumn] = value; }
            }

            public ServerRow ServerRow {
                get { return (ServerRow)this.GetParentRow(this.Table.ParentRelations["FK_SyncInfo_Server_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_SyncInfo_Server_0"]); }
            }
        }

        /// <summary>Arguments of the SyncInfo row-change events.</summary>
        public class SyncInfoRowChangeEvent : global::System.EventArgs {
            private SyncInfoRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public SyncInfoRowChangeEvent(SyncInfoRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public SyncInfoRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void SyncInfoRowChangeEventHandler(object sender, SyncInfoRowChangeEvent e);

        /// <summary>The TrashHeap1 table.</summary>
        [global::System.Serializable()]
        public partial class TrashHeap1DataTable : global::System.Data.TypedTableBase<TrashHeap1Row> {
            private global::System.Data.DataColumn columnTableID;
            private global::System.Data.DataColumn columnRowID;
            private global::System.Data.DataColumn columnDeletedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event TrashHeap1RowChangeEventHandler TrashHeap1RowChanging;
            public event TrashHeap1RowChangeEventHandler TrashHeap1RowChanged;
            public event TrashHeap1RowChangeEventHandler TrashHeap1RowDeleting;
            public event TrashHeap1RowChangeEventHandler TrashHeap1RowDeleted;

            public TrashHeap1DataTable() {
                this.TableName = "TrashHeap1";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn TableIDColumn { get { return this.columnTableID; } }
            public global::System.Data.DataColumn RowIDColumn { get { return this.columnRowID; } }
            public global::System.Data.DataColumn DeletedTimeColumn { get { return this.columnDeletedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public TrashHeap1Row this[int index] { get { return (TrashHeap1Row)this.Rows[index]; } }

            public void AddTrashHeap1Row(TrashHeap1Row row) {
                this.Rows.Add(row);
            }

            public TrashHeap1Row AddTrashHeap1Row(byte TableID, global::System.Guid RowID, global::System.DateTime DeletedTime, ChangeSetRow parentChangeSetRowByFK_TrashHeap1_ChangeSet_0) {
                TrashHeap1Row row = (TrashHeap1Row)this.NewRow();
                object[] values = new object[] { TableID, RowID, DeletedTime, null };
                if (parentChangeSetRowByFK_TrashHeap1_ChangeSet_0 != null)
                    values[3] = parentChangeSetRowByFK_TrashHeap1_ChangeSet_0["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public TrashHeap1Row FindByTableIDRowID(byte TableID, global::System.Guid RowID) {
                return (TrashHeap1Row)this.Rows.Find(new object[] { TableID, RowID });
            }

            public override global::System.Data.DataTable Clone() {
                TrashHeap1DataTable cln = (TrashHeap1DataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new TrashHeap1DataTable();
            }

            internal void InitVars() {
                this.columnTableID = base.Columns["TableID"];
                this.columnRowID = base.Columns["RowID"];
                this.columnDeletedTime = base.Columns["DeletedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnTableID = new global::System.Data.DataColumn("TableID", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTableID);
                this.columnRowID = new global::System.Data.DataColumn("RowID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRowID);
                this.columnDeletedTime = new global::System.Data.DataColumn("DeletedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeletedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnTableID, this.columnRowID }, true));
                this.columnTableID.AllowDBNull = false;
                this.columnRowID.AllowDBNull = false;
                this.columnDeletedTime.AllowDBNull = false;
            }

            public TrashHeap1Row NewTrashHeap1Row() {
                return (TrashHeap1Row)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TrashHeap1Row(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(TrashHeap1Row);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.TrashHeap1RowChanged != null)
                    this.TrashHeap1RowChanged(this, new TrashHeap1RowChangeEvent((TrashHeap1Row)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.TrashHeap1RowChanging != null)
                    this.TrashHeap1RowChanging(this, new TrashHeap1RowChangeEvent((TrashHeap1Row)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.TrashHeap1RowDeleted != null)
                    this.TrashHeap1RowDeleted(this, new TrashHeap1RowChangeEvent((TrashHeap1Row)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.TrashHeap1RowDeleting != null)
                    this.TrashHeap1RowDeleting(this, new TrashHeap1RowChangeEvent((TrashHeap1Row)e.Row, e.Action));
            }

            public void RemoveTrashHeap1Row(TrashHeap1Row row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the TrashHeap1 table.</summary>
        public partial class TrashHeap1Row : global::System.Data.DataRow {
            private TrashHeap1DataTable tableTrashHeap1;

            internal TrashHeap1Row(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableTrashHeap1 = (TrashHeap1DataTable)this.Table;
            }

            public byte TableID {
                get { return (byte)this[this.tableTrashHeap1.TableIDColumn]; }
                set { this[this.tableTrashHeap1.TableIDColumn] = value; }
            }

            public global::System.Guid RowID {
                get { return (global::System.Guid)this[this.tableTrashHeap1.RowIDColumn]; }
                set { this[this.tableTrashHeap1.RowIDColumn] = value; }
            }

            public global::System.DateTime DeletedTime {
                get { return (global::System.DateTime)this[this.tableTrashHeap1.DeletedTimeColumn]; }
                set { this[this.tableTrashHeap1.DeletedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableTrashHeap1.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'TrashHeap1' is DBNull.", null);
                    return (global::System.Guid)this[this.tableTrashHeap1.ChangeSetIDColumn];
                }
                set { this[this.tableTrashHeap1.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableTrashHeap1.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableTrashHeap1.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_TrashHeap1_ChangeSet_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_TrashHeap1_ChangeSet_0"]); }
            }
        }

        /// <summary>Arguments of the TrashHeap1 row-change events.</summary>
        public class TrashHeap1RowChangeEvent : global::System.EventArgs {
            private TrashHeap1Row eventRow;
            private global::System.Data.DataRowAction eventAction;

            public TrashHeap1RowChangeEvent(TrashHeap1Row row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public TrashHeap1Row Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void TrashHeap1RowChangeEventHandler(object sender, TrashHeap1RowChangeEvent e);

        /// <summary>The TrashHeap2 table.</summary>
        [global::System.Serializable()]
        public partial class TrashHeap2DataTable : global::System.Data.TypedTableBase<TrashHeap2Row> {
            private global::System.Data.DataColumn columnTableID;
            private global::System.Data.DataColumn columnRowID1;
            private global::System.Data.DataColumn columnRowID2;
            private global::System.Data.DataColumn columnDeletedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event TrashHeap2RowChangeEventHandler TrashHeap2RowChanging;
            public event TrashHeap2RowChangeEventHandler TrashHeap2RowChanged;
            public event TrashHeap2RowChangeEventHandler TrashHeap2RowDeleting;
            public event TrashHeap2RowChangeEventHandler TrashHeap2RowDeleted;

            public TrashHeap2DataTable() {
                this.TableName = "TrashHeap2";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn TableIDColumn { get { return this.columnTableID; } }
            public global::System.Data.DataColumn RowID1Column { get { return this.columnRowID1; } }
            public global::System.Data.DataColumn RowID2Column { get { return this.columnRowID2; } }
            public global::System.Data.DataColumn DeletedTimeColumn { get { return this.columnDeletedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public TrashHeap2Row this[int index] { get { return (TrashHeap2Row)this.Rows[index]; } }

            public void AddTrashHeap2Row(TrashHeap2Row row) {
                this.Rows.Add(row);
            }

            public TrashHeap2Row AddTrashHeap2Row(byte TableID, global::System.Guid RowID1, global::System.Guid RowID2, global::System.DateTime DeletedTime, ChangeSetRow parentChangeSetRowByFK_TrashHeap2_ChangeSet_0) {
                TrashHeap2Row row = (TrashHeap2Row)this.NewRow();
                object[] values = new object[] { TableID, RowID1, RowID2, DeletedTime, null };
                if (parentChangeSetRowByFK_TrashHeap2_ChangeSet_0 != null)
                    values[4] = parentChangeSetRowByFK_TrashHeap2_ChangeSet_0["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public TrashHeap2Row FindByTableIDRowID1RowID2(byte TableID, global::System.Guid RowID1, global::System.Guid RowID2) {
                return (TrashHeap2Row)this.Rows.Find(new object[] { TableID, RowID1, RowID2 });
            }

            public override global::System.Data.DataTable Clone() {
                TrashHeap2DataTable cln = (TrashHeap2DataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new TrashHeap2DataTable();
            }

            internal void InitVars() {
                this.columnTableID = base.Columns["TableID"];
                this.columnRowID1 = base.Columns["RowID1"];
                this.columnRowID2 = base.Columns["RowID2"];
                this.columnDeletedTime = base.Columns["DeletedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnTableID = new global::System.Data.DataColumn("TableID", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTableID);
                this.columnRowID1 = new global::System.Data.DataColumn("RowID1", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRowID1);
                this.columnRowID2 = new global::System.Data.DataColumn("RowID2", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRowID2);
                this.columnDeletedTime = new global::System.Data.DataColumn("DeletedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeletedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnTableID, this.columnRowID1, this.columnRowID2 }, true));
                this.columnTableID.AllowDBNull = false;
                this.columnRowID1.AllowDBNull = false;
                this.columnRowID2.AllowDBNull = false;
                this.columnDeletedTime.AllowDBNull = false;
            }

            public TrashHeap2Row NewTrashHeap2Row() {
                return (TrashHeap2Row)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TrashHeap2Row(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(TrashHeap2Row);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.TrashHeap2RowChanged != null)
                    this.TrashHeap2RowChanged(this, new TrashHeap2RowChangeEvent((TrashHeap2Row)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.TrashHeap2RowChanging != null)
                    this.TrashHeap2RowChanging(this, new TrashHeap2RowChangeEvent((TrashHeap2Row)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.TrashHeap2RowDeleted != null)
                    this.TrashHeap2RowDeleted(this, new TrashHeap2RowChangeEvent((TrashHeap2Row)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.TrashHeap2RowDeleting != null)
                    this.TrashHeap2RowDeleting(this, new TrashHeap2RowChangeEvent((TrashHeap2Row)e.Row, e.Action));
            }

            public void RemoveTrashHeap2Row(TrashHeap2Row row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the TrashHeap2 table.</summary>
        public partial class TrashHeap2Row : global::System.Data.DataRow {
            private TrashHeap2DataTable tableTrashHeap2;

            internal TrashHeap2Row(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableTrashHeap2 = (TrashHeap2DataTable)this.Table;
            }

            public byte TableID {
                get { return (byte)this[this.tableTrashHeap2.TableIDColumn]; }
                set { this[this.tableTrashHeap2.TableIDColumn] = value; }
            }

            public global::System.Guid RowID1 {
                get { return (global::System.Guid)this[this.tableTrashHeap2.RowID1Column]; }
                set { this[this.tableTrashHeap2.RowID1Column] = value; }
            }

            public global::System.Guid RowID2 {
                get { return (global::System.Guid)this[this.tableTrashHeap2.RowID2Column]; }
                set { this[this.tableTrashHeap2.RowID2Column] = value; }
            }

            public global::System.DateTime DeletedTime {
                get { return (global::System.DateTime)this[this.tableTrashHeap2.DeletedTimeColumn]; }
                set { this[this.tableTrashHeap2.DeletedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableTrashHeap2.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'TrashHeap2' is DBNull.", null);
                    return (global::System.Guid)this[this.tableTrashHeap2.ChangeSetIDColumn];
                }
                set { this[this.tableTrashHeap2.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableTrashHeap2.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableTrashHeap2.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_TrashHeap2_ChangeSet_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_TrashHeap2_ChangeSet_0"]); }
            }
        }

        /// <summary>Arguments of the TrashHeap2 row-change events.</summary>
        public class TrashHeap2RowChangeEvent : global::System.EventArgs {
            private TrashHeap2Row eventRow;
            private global::System.Data.DataRowAction eventAction;

            public TrashHeap2RowChangeEvent(TrashHeap2Row row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public TrashHeap2Row Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void TrashHeap2RowChangeEventHandler(object sender, TrashHeap2RowChangeEvent e);

        /// <summary>The UniqueUser table.</summary>
        [global::System.Serializable()]
        public partial class UniqueUserDataTable : global::System.Data.TypedTableBase<UniqueUserRow> {
            private global::System.Data.DataColumn columnUserID;
            private global::System.Data.DataColumn columnLoginUserName;
            private global::System.Data.DataColumn columnPasswordResetKey;
            private global::System.Data.DataColumn columnPasswordResetTime;
            private global::System.Data.DataColumn columnTwoFactorAuthBackupPINs;
            private global::System.Data.DataColumn columnTwoFactorAuthInitialized;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event UniqueUserRowChangeEventHandler UniqueUserRowChanging;
            public event UniqueUserRowChangeEventHandler UniqueUserRowChanged;
            public event UniqueUserRowChangeEventHandler UniqueUserRowDeleting;
            public event UniqueUserRowChangeEventHandler UniqueUserRowDeleted;

            public UniqueUserDataTable() {
                this.TableName = "UniqueUser";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn UserIDColumn { get { return this.columnUserID; } }
            public global::System.Data.DataColumn LoginUserNameColumn { get { return this.columnLoginUserName; } }
            public global::System.Data.DataColumn PasswordResetKeyColumn { get { return this.columnPasswordResetKey; } }
            public global::System.Data.DataColumn PasswordResetTimeColumn { get { return this.columnPasswordResetTime; } }
            public global::System.Data.DataColumn TwoFactorAuthBackupPINsColumn { get { return this.columnTwoFactorAuthBackupPINs; } }
            public global::System.Data.DataColumn TwoFactorAuthInitializedColumn { get { return this.columnTwoFactorAuthInitialized; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public UniqueUserRow this[int index] { get { return (UniqueUserRow)this.Rows[index]; } }

            public void AddUniqueUserRow(UniqueUserRow row) {
                this.Rows.Add(row);
            }

            public UniqueUserRow AddUniqueUserRow(UserRow parentUserRowByFK_UniqueUser_Usr_0, string LoginUserName, string PasswordResetKey, global::System.DateTime PasswordResetTime, string TwoFactorAuthBackupPINs, bool TwoFactorAuthInitialized, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_UniqueUser_ChangeSet_1) {
                UniqueUserRow row = (UniqueUserRow)this.NewRow();
                object[] values = new object[] { null, LoginUserName, PasswordResetKey, PasswordResetTime, TwoFactorAuthBackupPINs, TwoFactorAuthInitialized, CreatedTime, ModifiedTime, null };
                if (parentUserRowByFK_UniqueUser_Usr_0 != null)
                    values[0] = parentUserRowByFK_UniqueUser_Usr_0["UserID"];
                if (parentChangeSetRowByFK_UniqueUser_ChangeSet_1 != null)
                    values[8] = parentChangeSetRowByFK_UniqueUser_ChangeSet_1["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public UniqueUserRow FindByUserIDLoginUserName(global::System.Guid UserID, string LoginUserName) {
                return (UniqueUserRow)this.Rows.Find(new object[] { UserID, LoginUserName });
            }

            public override global::System.Data.DataTable Clone() {
                UniqueUserDataTable cln = (UniqueUserDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new UniqueUserDataTable();
            }

            internal void InitVars() {
                this.columnUserID = base.Columns["UserID"];
                this.columnLoginUserName = base.Columns["LoginUserName"];
                this.columnPasswordResetKey = base.Columns["PasswordResetKey"];
                this.columnPasswordResetTime = base.Columns["PasswordResetTime"];
                this.columnTwoFactorAuthBackupPINs = base.Columns["TwoFactorAuthBackupPINs"];
                this.columnTwoFactorAuthInitialized = base.Columns["TwoFactorAuthInitialized"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnUserID = new global::System.Data.DataColumn("UserID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserID);
                this.columnLoginUserName = new global::System.Data.DataColumn("LoginUserName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLoginUserName);
                this.columnPasswordResetKey = new global::System.Data.DataColumn("PasswordResetKey", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasswordResetKey);
                this.columnPasswordResetTime = new global::System.Data.DataColumn("PasswordResetTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasswordResetTime);
                this.columnTwoFactorAuthBackupPINs = new global::System.Data.DataColumn("TwoFactorAuthBackupPINs", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTwoFactorAuthBackupPINs);
                this.columnTwoFactorAuthInitialized = new global::System.Data.DataColumn("TwoFactorAuthInitialized", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTwoFactorAuthInitialized);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnUserID, this.columnLoginUserName }, true));
                this.columnUserID.AllowDBNull = false;
                this.columnLoginUserName.AllowDBNull = false;
                this.columnLoginUserName.MaxLength = 1024;
                this.columnPasswordResetKey.MaxLength = 1024;
                this.columnTwoFactorAuthInitialized.AllowDBNull = false;
                this.columnTwoFactorAuthInitialized.DefaultValue = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public UniqueUserRow NewUniqueUserRow() {
                return (UniqueUserRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UniqueUserRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(UniqueUserRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.UniqueUserRowChanged != null)
                    this.UniqueUserRowChanged(this, new UniqueUserRowChangeEvent((UniqueUserRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.UniqueUserRowChanging != null)
                    this.UniqueUserRowChanging(this, new UniqueUserRowChangeEvent((UniqueUserRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.UniqueUserRowDeleted != null)
                    this.UniqueUserRowDeleted(this, new UniqueUserRowChangeEvent((UniqueUserRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.UniqueUserRowDeleting != null)
                    this.UniqueUserRowDeleting(this, new UniqueUserRowChangeEvent((UniqueUserRow)e.Row, e.Action));
            }

            public void RemoveUniqueUserRow(UniqueUserRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the UniqueUser table.</summary>
        public partial class UniqueUserRow : global::System.Data.DataRow {
            private UniqueUserDataTable tableUniqueUser;

            internal UniqueUserRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableUniqueUser = (UniqueUserDataTable)this.Table;
            }

            public global::System.Guid UserID {
                get { return (global::System.Guid)this[this.tableUniqueUser.UserIDColumn]; }
                set { this[this.tableUniqueUser.UserIDColumn] = value; }
            }

            public string LoginUserName {
                get { return this.IsNull(this.tableUniqueUser.LoginUserNameColumn) ? null : (string)this[this.tableUniqueUser.LoginUserNameColumn]; }
                set { this[this.tableUniqueUser.LoginUserNameColumn] = value; }
            }

            public string PasswordResetKey {
                get { return this.IsNull(this.tableUniqueUser.PasswordResetKeyColumn) ? null : (string)this[this.tableUniqueUser.PasswordResetKeyColumn]; }
                set { this[this.tableUniqueUser.PasswordResetKeyColumn] = value; }
            }

            public bool IsPasswordResetKeyNull() { return this.IsNull(this.tableUniqueUser.PasswordResetKeyColumn); }

            public void SetPasswordResetKeyNull() { this[this.tableUniqueUser.PasswordResetKeyColumn] = global::System.Convert.DBNull; }

            public global::System.DateTime PasswordResetTime {
                get {
                    if (this.IsNull(this.tableUniqueUser.PasswordResetTimeColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'PasswordResetTime' in table 'UniqueUser' is DBNull.", null);
                    return (global::System.DateTime)this[this.tableUniqueUser.PasswordResetTimeColumn];
                }
                set { this[this.tableUniqueUser.PasswordResetTimeColumn] = value; }
            }

            public bool IsPasswordResetTimeNull() { return this.IsNull(this.tableUniqueUser.PasswordResetTimeColumn); }

            public void SetPasswordResetTimeNull() { this[this.tableUniqueUser.PasswordResetTimeColumn] = global::System.Convert.DBNull; }

            public string TwoFactorAuthBackupPINs {
                get { return this.IsNull(this.tableUniqueUser.TwoFactorAuthBackupPINsColumn) ? null : (string)this[this.tableUniqueUser.TwoFactorAuthBackupPINsColumn]; }
                set { this[this.tableUniqueUser.TwoFactorAuthBackupPINsColumn] = value; }
            }

            public bool IsTwoFactorAuthBackupPINsNull() { return this.IsNull(this.tableUniqueUser.TwoFactorAuthBackupPINsColumn); }

            public void SetTwoFactorAuthBackupPINsNull() { this[this.tableUniqueUser.TwoFactorAuthBackupPINsColumn] = global::System.Convert.DBNull; }

            public bool TwoFactorAuthInitialized {
                get { return (bool)this[this.tableUniqueUser.TwoFactorAuthInitializedColumn]; }
                set { this[this.tableUniqueUser.TwoFactorAuthInitializedColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableUniqueUser.CreatedTimeColumn]; }
                set { this[this.tableUniqueUser.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableUniqueUser.ModifiedTimeColumn]; }
                set { this[this.tableUniqueUser.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableUniqueUser.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'UniqueUser' is DBNull.", null);
                    return (global::System.Guid)this[this.tableUniqueUser.ChangeSetIDColumn];
                }
                set { this[this.tableUniqueUser.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableUniqueUser.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableUniqueUser.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public UserRow UserRow {
                get { return (UserRow)this.GetParentRow(this.Table.ParentRelations["FK_UniqueUser_Usr_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_UniqueUser_Usr_0"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_UniqueUser_ChangeSet_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_UniqueUser_ChangeSet_1"]); }
            }
        }

        /// <summary>Arguments of the UniqueUser row-change events.</summary>
        public class UniqueUserRowChangeEvent : global::System.EventArgs {
            private UniqueUserRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public UniqueUserRowChangeEvent(UniqueUserRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public UniqueUserRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void UniqueUserRowChangeEventHandler(object sender, UniqueUserRowChangeEvent e);

        /// <summary>The UserPlugInPermission table.</summary>
        [global::System.Serializable()]
        public partial class UserPlugInPermissionDataTable : global::System.Data.TypedTableBase<UserPlugInPermissionRow> {
            private global::System.Data.DataColumn columnUserID;
            private global::System.Data.DataColumn columnPlugInID;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnChangeSetID;
            public event UserPlugInPermissionRowChangeEventHandler UserPlugInPermissionRowChanging;
            public event UserPlugInPermissionRowChangeEventHandler UserPlugInPermissionRowChanged;
            public event UserPlugInPermissionRowChangeEventHandler UserPlugInPermissionRowDeleting;
            public event UserPlugInPermissionRowChangeEventHandler UserPlugInPermissionRowDeleted;

            public UserPlugInPermissionDataTable() {
                this.TableName = "UserPlugInPermission";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn UserIDColumn { get { return this.columnUserID; } }
            public global::System.Data.DataColumn PlugInIDColumn { get { return this.columnPlugInID; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public UserPlugInPermissionRow this[int index] { get { return (UserPlugInPermissionRow)this.Rows[index]; } }

            public void AddUserPlugInPermissionRow(UserPlugInPermissionRow row) {
                this.Rows.Add(row);
            }

            public UserPlugInPermissionRow AddUserPlugInPermissionRow(UserRow parentUserRowByFK_UserPlugInPermission_Usr_0, PlugInRow parentPlugInRowByFK_UserPlugInPermission_PlugIn_1, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, ChangeSetRow parentChangeSetRowByFK_UserPlugInPermission_ChangeSet_2) {
                UserPlugInPermissionRow row = (UserPlugInPermissionRow)this.NewRow();
                object[] values = new object[] { null, null, CreatedTime, ModifiedTime, null };
                if (parentUserRowByFK_UserPlugInPermission_Usr_0 != null)
                    values[0] = parentUserRowByFK_UserPlugInPermission_Usr_0["UserID"];
                if (parentPlugInRowByFK_UserPlugInPermission_PlugIn_1 != null)
                    values[1] = parentPlugInRowByFK_UserPlugInPermission_PlugIn_1["PlugInID"];
                if (parentChangeSetRowByFK_UserPlugInPermission_ChangeSet_2 != null)
                    values[4] = parentChangeSetRowByFK_UserPlugInPermission_ChangeSet_2["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public UserPlugInPermissionRow FindByUserIDPlugInID(global::System.Guid UserID, global::System.Guid PlugInID) {
                return (UserPlugInPermissionRow)this.Rows.Find(new object[] { UserID, PlugInID });
            }

            public override global::System.Data.DataTable Clone() {
                UserPlugInPermissionDataTable cln = (UserPlugInPermissionDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new UserPlugInPermissionDataTable();
            }

            internal void InitVars() {
                this.columnUserID = base.Columns["UserID"];
                this.columnPlugInID = base.Columns["PlugInID"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
            }

            private void InitClass() {
                this.columnUserID = new global::System.Data.DataColumn("UserID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserID);
                this.columnPlugInID = new global::System.Data.DataColumn("PlugInID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPlugInID);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnUserID, this.columnPlugInID }, true));
                this.columnUserID.AllowDBNull = false;
                this.columnPlugInID.AllowDBNull = false;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
            }

            public UserPlugInPermissionRow NewUserPlugInPermissionRow() {
                return (UserPlugInPermissionRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UserPlugInPermissionRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(UserPlugInPermissionRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.UserPlugInPermissionRowChanged != null)
                    this.UserPlugInPermissionRowChanged(this, new UserPlugInPermissionRowChangeEvent((UserPlugInPermissionRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.UserPlugInPermissionRowChanging != null)
                    this.UserPlugInPermissionRowChanging(this, new UserPlugInPermissionRowChangeEvent((UserPlugInPermissionRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.UserPlugInPermissionRowDeleted != null)
                    this.UserPlugInPermissionRowDeleted(this, new UserPlugInPermissionRowChangeEvent((UserPlugInPermissionRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.UserPlugInPermissionRowDeleting != null)
                    this.UserPlugInPermissionRowDeleting(this, new UserPlugInPermissionRowChangeEvent((UserPlugInPermissionRow)e.Row, e.Action));
            }

            public void RemoveUserPlugInPermissionRow(UserPlugInPermissionRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the UserPlugInPermission table.</summary>
        public partial class UserPlugInPermissionRow : global::System.Data.DataRow {
            private UserPlugInPermissionDataTable tableUserPlugInPermission;

            internal UserPlugInPermissionRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableUserPlugInPermission = (UserPlugInPermissionDataTable)this.Table;
            }

            public global::System.Guid UserID {
                get { return (global::System.Guid)this[this.tableUserPlugInPermission.UserIDColumn]; }
                set { this[this.tableUserPlugInPermission.UserIDColumn] = value; }
            }

            public global::System.Guid PlugInID {
                get { return (global::System.Guid)this[this.tableUserPlugInPermission.PlugInIDColumn]; }
                set { this[this.tableUserPlugInPermission.PlugInIDColumn] = value; }
            }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableUserPlugInPermission.CreatedTimeColumn]; }
                set { this[this.tableUserPlugInPermission.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableUserPlugInPermission.ModifiedTimeColumn]; }
                set { this[this.tableUserPlugInPermission.ModifiedTimeColumn] = value; }
            }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableUserPlugInPermission.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'UserPlugInPermission' is DBNull.", null);
                    return (global::System.Guid)this[this.tableUserPlugInPermission.ChangeSetIDColumn];
                }
                set { this[this.tableUserPlugInPermission.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableUserPlugInPermission.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableUserPlugInPermission.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public UserRow UserRow {
                get { return (UserRow)this.GetParentRow(this.Table.ParentRelations["FK_UserPlugInPermission_Usr_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_UserPlugInPermission_Usr_0"]); }
            }

            public PlugInRow PlugInRow {
                get { return (PlugInRow)this.GetParentRow(this.Table.ParentRelations["FK_UserPlugInPermission_PlugIn_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_UserPlugInPermission_PlugIn_1"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_UserPlugInPermission_ChangeSet_2"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_UserPlugInPermission_ChangeSet_2"]); }
            }
        }

        /// <summary>Arguments of the UserPlugInPermission row-change events.</summary>
        public class UserPlugInPermissionRowChangeEvent : global::System.EventArgs {
            private UserPlugInPermissionRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public UserPlugInPermissionRowChangeEvent(UserPlugInPermissionRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public UserPlugInPermissionRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void UserPlugInPermissionRowChangeEventHandler(object sender, UserPlugInPermissionRowChangeEvent e);

        /// <summary>The User table.</summary>
        [global::System.Serializable()]
        public partial class UserDataTable : global::System.Data.TypedTableBase<UserRow> {
            private global::System.Data.DataColumn columnUserID;
            private global::System.Data.DataColumn columnUserName;
            private global::System.Data.DataColumn columnPasswordHash;
            private global::System.Data.DataColumn columnAuthenticationTypeID;
            private global::System.Data.DataColumn columnAuthorizationTypeID;
            private global::System.Data.DataColumn columnFullName;
            private global::System.Data.DataColumn columnDescription;
            private global::System.Data.DataColumn columnEnabled;
            private global::System.Data.DataColumn columnLanguageID;
            private global::System.Data.DataColumn columnCreatedTime;
            private global::System.Data.DataColumn columnModifiedTime;
            private global::System.Data.DataColumn columnSystem;
            private global::System.Data.DataColumn columnSSHPublicKeyRSA;
            private global::System.Data.DataColumn columnSSHPublicKeyDSA;
            private global::System.Data.DataColumn columnSSLCertificate;
            private global::System.Data.DataColumn columnPasswordEncrypted;
            private global::System.Data.DataColumn columnEmail;
            private global::System.Data.DataColumn columnFTPEnabled;
            private global::System.Data.DataColumn columnFTPSEnabled;
            private global::System.Data.DataColumn columnSFTPEnabled;
            private global::System.Data.DataColumn columnSCPEnabled;
            private global::System.Data.DataColumn columnQuotaStorage;
            private global::System.Data.DataColumn columnQuotaSpeedDownload;
            private global::System.Data.DataColumn columnQuotaSpeedUpload;
            private global::System.Data.DataColumn columnSSHTerminalEnabled;
            private global::System.Data.DataColumn columnHTTPEnabled;
            private global::System.Data.DataColumn columnHTTPSEnabled;
            private global::System.Data.DataColumn columnPermissions;
            private global::System.Data.DataColumn columnExpiryDate;
            private global::System.Data.DataColumn columnChangeSetID;
            private global::System.Data.DataColumn columnSSHForwardingEnabled;
            private global::System.Data.DataColumn columnJSSEnabled;
            private global::System.Data.DataColumn columnSharingEnabled;
            private global::System.Data.DataColumn columnSSHAuthTypes;
            private global::System.Data.DataColumn columnSSHTerminalShell;
            private global::System.Data.DataColumn columnFileEncryptionMode;
            private global::System.Data.DataColumn columnHomeDirIsRoot;
            private global::System.Data.DataColumn columnSSHPublicKeyECDSA;
            private global::System.Data.DataColumn columnReportDecryptedSize;
            private global::System.Data.DataColumn columnTwoFactorAuthEnabled;
            private global::System.Data.DataColumn columnPasswordChangeTime;
            private global::System.Data.DataColumn columnSSHPublicKeyEd25519;
            public event UserRowChangeEventHandler UserRowChanging;
            public event UserRowChangeEventHandler UserRowChanged;
            public event UserRowChangeEventHandler UserRowDeleting;
            public event UserRowChangeEventHandler UserRowDeleted;

            public UserDataTable() {
                this.TableName = "User";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn UserIDColumn { get { return this.columnUserID; } }
            public global::System.Data.DataColumn UserNameColumn { get { return this.columnUserName; } }
            public global::System.Data.DataColumn PasswordHashColumn { get { return this.columnPasswordHash; } }
            public global::System.Data.DataColumn AuthenticationTypeIDColumn { get { return this.columnAuthenticationTypeID; } }
            public global::System.Data.DataColumn AuthorizationTypeIDColumn { get { return this.columnAuthorizationTypeID; } }
            public global::System.Data.DataColumn FullNameColumn { get { return this.columnFullName; } }
            public global::System.Data.DataColumn DescriptionColumn { get { return this.columnDescription; } }
            public global::System.Data.DataColumn EnabledColumn { get { return this.columnEnabled; } }
            public global::System.Data.DataColumn LanguageIDColumn { get { return this.columnLanguageID; } }
            public global::System.Data.DataColumn CreatedTimeColumn { get { return this.columnCreatedTime; } }
            public global::System.Data.DataColumn ModifiedTimeColumn { get { return this.columnModifiedTime; } }
            public global::System.Data.DataColumn SystemColumn { get { return this.columnSystem; } }
            public global::System.Data.DataColumn SSHPublicKeyRSAColumn { get { return this.columnSSHPublicKeyRSA; } }
            public global::System.Data.DataColumn SSHPublicKeyDSAColumn { get { return this.columnSSHPublicKeyDSA; } }
            public global::System.Data.DataColumn SSLCertificateColumn { get { return this.columnSSLCertificate; } }
            public global::System.Data.DataColumn PasswordEncryptedColumn { get { return this.columnPasswordEncrypted; } }
            public global::System.Data.DataColumn EmailColumn { get { return this.columnEmail; } }
            public global::System.Data.DataColumn FTPEnabledColumn { get { return this.columnFTPEnabled; } }
            public global::System.Data.DataColumn FTPSEnabledColumn { get { return this.columnFTPSEnabled; } }
            public global::System.Data.DataColumn SFTPEnabledColumn { get { return this.columnSFTPEnabled; } }
            public global::System.Data.DataColumn SCPEnabledColumn { get { return this.columnSCPEnabled; } }
            public global::System.Data.DataColumn QuotaStorageColumn { get { return this.columnQuotaStorage; } }
            public global::System.Data.DataColumn QuotaSpeedDownloadColumn { get { return this.columnQuotaSpeedDownload; } }
            public global::System.Data.DataColumn QuotaSpeedUploadColumn { get { return this.columnQuotaSpeedUpload; } }
            public global::System.Data.DataColumn SSHTerminalEnabledColumn { get { return this.columnSSHTerminalEnabled; } }
            public global::System.Data.DataColumn HTTPEnabledColumn { get { return this.columnHTTPEnabled; } }
            public global::System.Data.DataColumn HTTPSEnabledColumn { get { return this.columnHTTPSEnabled; } }
            public global::System.Data.DataColumn PermissionsColumn { get { return this.columnPermissions; } }
            public global::System.Data.DataColumn ExpiryDateColumn { get { return this.columnExpiryDate; } }
            public global::System.Data.DataColumn ChangeSetIDColumn { get { return this.columnChangeSetID; } }
            public global::System.Data.DataColumn SSHForwardingEnabledColumn { get { return this.columnSSHForwardingEnabled; } }
            public global::System.Data.DataColumn JSSEnabledColumn { get { return this.columnJSSEnabled; } }
            public global::System.Data.DataColumn SharingEnabledColumn { get { return this.columnSharingEnabled; } }
            public global::System.Data.DataColumn SSHAuthTypesColumn { get { return this.columnSSHAuthTypes; } }
            public global::System.Data.DataColumn SSHTerminalShellColumn { get { return this.columnSSHTerminalShell; } }
            public global::System.Data.DataColumn FileEncryptionModeColumn { get { return this.columnFileEncryptionMode; } }
            public global::System.Data.DataColumn HomeDirIsRootColumn { get { return this.columnHomeDirIsRoot; } }
            public global::System.Data.DataColumn SSHPublicKeyECDSAColumn { get { return this.columnSSHPublicKeyECDSA; } }
            public global::System.Data.DataColumn ReportDecryptedSizeColumn { get { return this.columnReportDecryptedSize; } }
            public global::System.Data.DataColumn TwoFactorAuthEnabledColumn { get { return this.columnTwoFactorAuthEnabled; } }
            public global::System.Data.DataColumn PasswordChangeTimeColumn { get { return this.columnPasswordChangeTime; } }
            public global::System.Data.DataColumn SSHPublicKeyEd25519Column { get { return this.columnSSHPublicKeyEd25519; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public UserRow this[int index] { get { return (UserRow)this.Rows[index]; } }

            public void AddUserRow(UserRow row) {
                this.Rows.Add(row);
            }

            public UserRow AddUserRow(global::System.Guid UserID, string UserName, string PasswordHash, string AuthenticationTypeID, string AuthorizationTypeID, string FullName, string Description, bool Enabled, LanguageRow parentLanguageRowByFK_Usr_Language_0, global::System.DateTime CreatedTime, global::System.DateTime ModifiedTime, bool System, byte[] SSHPublicKeyRSA, byte[] SSHPublicKeyDSA, byte[] SSLCertificate, byte[] PasswordEncrypted, string Email, bool FTPEnabled, bool FTPSEnabled, bool SFTPEnabled, bool SCPEnabled, long QuotaStorage, long QuotaSpeedDownload, long QuotaSpeedUpload, bool SSHTerminalEnabled, bool HTTPEnabled, bool HTTPSEnabled, string Permissions, global::System.DateTime ExpiryDate, ChangeSetRow parentChangeSetRowByFK_Usr_ChangeSet_1, bool SSHForwardingEnabled, bool JSSEnabled, bool SharingEnabled, int SSHAuthTypes, string SSHTerminalShell, int FileEncryptionMode, bool HomeDirIsRoot, byte[] SSHPublicKeyECDSA, bool ReportDecryptedSize, bool TwoFactorAuthEnabled, global::System.DateTime PasswordChangeTime, byte[] SSHPublicKeyEd25519) {
                UserRow row = (UserRow)this.NewRow();
                object[] values = new object[] { UserID, UserName, PasswordHash, AuthenticationTypeID, AuthorizationTypeID, FullName, Description, Enabled, null, CreatedTime, ModifiedTime, System, SSHPublicKeyRSA, SSHPublicKeyDSA, SSLCertificate, PasswordEncrypted, Email, FTPEnabled, FTPSEnabled, SFTPEnabled, SCPEnabled, QuotaStorage, QuotaSpeedDownload, QuotaSpeedUpload, SSHTerminalEnabled, HTTPEnabled, HTTPSEnabled, Permissions, ExpiryDate, null, SSHForwardingEnabled, JSSEnabled, SharingEnabled, SSHAuthTypes, SSHTerminalShell, FileEncryptionMode, HomeDirIsRoot, SSHPublicKeyECDSA, ReportDecryptedSize, TwoFactorAuthEnabled, PasswordChangeTime, SSHPublicKeyEd25519 };
                if (parentLanguageRowByFK_Usr_Language_0 != null)
                    values[8] = parentLanguageRowByFK_Usr_Language_0["LanguageID"];
                if (parentChangeSetRowByFK_Usr_ChangeSet_1 != null)
                    values[29] = parentChangeSetRowByFK_Usr_ChangeSet_1["ChangeSetID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public UserRow FindByUserID(global::System.Guid UserID) {
                return (UserRow)this.Rows.Find(new object[] { UserID });
            }

            public override global::System.Data.DataTable Clone() {
                UserDataTable cln = (UserDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new UserDataTable();
            }

            internal void InitVars() {
                this.columnUserID = base.Columns["UserID"];
                this.columnUserName = base.Columns["UserName"];
                this.columnPasswordHash = base.Columns["PasswordHash"];
                this.columnAuthenticationTypeID = base.Columns["AuthenticationTypeID"];
                this.columnAuthorizationTypeID = base.Columns["AuthorizationTypeID"];
                this.columnFullName = base.Columns["FullName"];
                this.columnDescription = base.Columns["Description"];
                this.columnEnabled = base.Columns["Enabled"];
                this.columnLanguageID = base.Columns["LanguageID"];
                this.columnCreatedTime = base.Columns["CreatedTime"];
                this.columnModifiedTime = base.Columns["ModifiedTime"];
                this.columnSystem = base.Columns["System"];
                this.columnSSHPublicKeyRSA = base.Columns["SSHPublicKeyRSA"];
                this.columnSSHPublicKeyDSA = base.Columns["SSHPublicKeyDSA"];
                this.columnSSLCertificate = base.Columns["SSLCertificate"];
                this.columnPasswordEncrypted = base.Columns["PasswordEncrypted"];
                this.columnEmail = base.Columns["Email"];
                this.columnFTPEnabled = base.Columns["FTPEnabled"];
                this.columnFTPSEnabled = base.Columns["FTPSEnabled"];
                this.columnSFTPEnabled = base.Columns["SFTPEnabled"];
                this.columnSCPEnabled = base.Columns["SCPEnabled"];
                this.columnQuotaStorage = base.Columns["QuotaStorage"];
                this.columnQuotaSpeedDownload = base.Columns["QuotaSpeedDownload"];
                this.columnQuotaSpeedUpload = base.Columns["QuotaSpeedUpload"];
                this.columnSSHTerminalEnabled = base.Columns["SSHTerminalEnabled"];
                this.columnHTTPEnabled = base.Columns["HTTPEnabled"];
                this.columnHTTPSEnabled = base.Columns["HTTPSEnabled"];
                this.columnPermissions = base.Columns["Permissions"];
                this.columnExpiryDate = base.Columns["ExpiryDate"];
                this.columnChangeSetID = base.Columns["ChangeSetID"];
                this.columnSSHForwardingEnabled = base.Columns["SSHForwardingEnabled"];
                this.columnJSSEnabled = base.Columns["JSSEnabled"];
                this.columnSharingEnabled = base.Columns["SharingEnabled"];
                this.columnSSHAuthTypes = base.Columns["SSHAuthTypes"];
                this.columnSSHTerminalShell = base.Columns["SSHTerminalShell"];
                this.columnFileEncryptionMode = base.Columns["FileEncryptionMode"];
                this.columnHomeDirIsRoot = base.Columns["HomeDirIsRoot"];
                this.columnSSHPublicKeyECDSA = base.Columns["SSHPublicKeyECDSA"];
                this.columnReportDecryptedSize = base.Columns["ReportDecryptedSize"];
                this.columnTwoFactorAuthEnabled = base.Columns["TwoFactorAuthEnabled"];
                this.columnPasswordChangeTime = base.Columns["PasswordChangeTime"];
                this.columnSSHPublicKeyEd25519 = base.Columns["SSHPublicKeyEd25519"];
            }

            private void InitClass() {
                this.columnUserID = new global::System.Data.DataColumn("UserID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserID);
                this.columnUserName = new global::System.Data.DataColumn("UserName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserName);
                this.columnPasswordHash = new global::System.Data.DataColumn("PasswordHash", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasswordHash);
                this.columnAuthenticationTypeID = new global::System.Data.DataColumn("AuthenticationTypeID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAuthenticationTypeID);
                this.columnAuthorizationTypeID = new global::System.Data.DataColumn("AuthorizationTypeID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAuthorizationTypeID);
                this.columnFullName = new global::System.Data.DataColumn("FullName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFullName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.columnLanguageID = new global::System.Data.DataColumn("LanguageID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLanguageID);
                this.columnCreatedTime = new global::System.Data.DataColumn("CreatedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedTime);
                this.columnModifiedTime = new global::System.Data.DataColumn("ModifiedTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedTime);
                this.columnSystem = new global::System.Data.DataColumn("System", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystem);
                this.columnSSHPublicKeyRSA = new global::System.Data.DataColumn("SSHPublicKeyRSA", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHPublicKeyRSA);
                this.columnSSHPublicKeyDSA = new global::System.Data.DataColumn("SSHPublicKeyDSA", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHPublicKeyDSA);
                this.columnSSLCertificate = new global::System.Data.DataColumn("SSLCertificate", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSLCertificate);
                this.columnPasswordEncrypted = new global::System.Data.DataColumn("PasswordEncrypted", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasswordEncrypted);
                this.columnEmail = new global::System.Data.DataColumn("Email", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmail);
                this.columnFTPEnabled = new global::System.Data.DataColumn("FTPEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFTPEnabled);
                this.columnFTPSEnabled = new global::System.Data.DataColumn("FTPSEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFTPSEnabled);
                this.columnSFTPEnabled = new global::System.Data.DataColumn("SFTPEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSFTPEnabled);
                this.columnSCPEnabled = new global::System.Data.DataColumn("SCPEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSCPEnabled);
                this.columnQuotaStorage = new global::System.Data.DataColumn("QuotaStorage", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnQuotaStorage);
                this.columnQuotaSpeedDownload = new global::System.Data.DataColumn("QuotaSpeedDownload", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnQuotaSpeedDownload);
                this.columnQuotaSpeedUpload = new global::System.Data.DataColumn("QuotaSpeedUpload", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnQuotaSpeedUpload);
                this.columnSSHTerminalEnabled = new global::System.Data.DataColumn("SSHTerminalEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHTerminalEnabled);
                this.columnHTTPEnabled = new global::System.Data.DataColumn("HTTPEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHTTPEnabled);
                this.columnHTTPSEnabled = new global::System.Data.DataColumn("HTTPSEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHTTPSEnabled);
                this.columnPermissions = new global::System.Data.DataColumn("Permissions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPermissions);
                this.columnExpiryDate = new global::System.Data.DataColumn("ExpiryDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpiryDate);
                this.columnChangeSetID = new global::System.Data.DataColumn("ChangeSetID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeSetID);
                this.columnSSHForwardingEnabled = new global::System.Data.DataColumn("SSHForwardingEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHForwardingEnabled);
                this.columnJSSEnabled = new global::System.Data.DataColumn("JSSEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnJSSEnabled);
                this.columnSharingEnabled = new global::System.Data.DataColumn("SharingEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSharingEnabled);
                this.columnSSHAuthTypes = new global::System.Data.DataColumn("SSHAuthTypes", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHAuthTypes);
                this.columnSSHTerminalShell = new global::System.Data.DataColumn("SSHTerminalShell", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHTerminalShell);
                this.columnFileEncryptionMode = new global::System.Data.DataColumn("FileEncryptionMode", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFileEncryptionMode);
                this.columnHomeDirIsRoot = new global::System.Data.DataColumn("HomeDirIsRoot", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHomeDirIsRoot);
                this.columnSSHPublicKeyECDSA = new global::System.Data.DataColumn("SSHPublicKeyECDSA", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHPublicKeyECDSA);
                this.columnReportDecryptedSize = new global::System.Data.DataColumn("ReportDecryptedSize", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReportDecryptedSize);
                this.columnTwoFactorAuthEnabled = new global::System.Data.DataColumn("TwoFactorAuthEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTwoFactorAuthEnabled);
                this.columnPasswordChangeTime = new global::System.Data.DataColumn("PasswordChangeTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPasswordChangeTime);
                this.columnSSHPublicKeyEd25519 = new global::System.Data.DataColumn("SSHPublicKeyEd25519", typeof(byte[]), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSSHPublicKeyEd25519);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnUserID }, true));
                this.columnUserID.AllowDBNull = false;
                this.columnUserID.Unique = true;
                this.columnUserName.AllowDBNull = false;
                this.columnUserName.MaxLength = 1024;
                this.columnPasswordHash.MaxLength = 1024;
                this.columnAuthenticationTypeID.AllowDBNull = false;
                this.columnAuthenticationTypeID.MaxLength = 1024;
                this.columnAuthorizationTypeID.MaxLength = 1024;
                this.columnFullName.MaxLength = 1024;
                this.columnEnabled.AllowDBNull = false;
                this.columnEnabled.DefaultValue = false;
                this.columnLanguageID.MaxLength = 1024;
                this.columnCreatedTime.AllowDBNull = false;
                this.columnModifiedTime.AllowDBNull = false;
                this.columnSystem.AllowDBNull = false;
                this.columnSystem.DefaultValue = false;
                this.columnEmail.MaxLength = 1024;
                this.columnFTPEnabled.AllowDBNull = false;
                this.columnFTPEnabled.DefaultValue = false;
                this.columnFTPSEnabled.AllowDBNull = false;
                this.columnFTPSEnabled.DefaultValue = false;
                this.columnSFTPEnabled.AllowDBNull = false;
                this.columnSFTPEnabled.DefaultValue = false;
                this.columnSCPEnabled.AllowDBNull = false;
                this.columnSCPEnabled.DefaultValue = false;
                this.columnSSHTerminalEnabled.AllowDBNull = false;
                this.columnSSHTerminalEnabled.DefaultValue = false;
                this.columnHTTPEnabled.AllowDBNull = false;
                this.columnHTTPEnabled.DefaultValue = false;
                this.columnHTTPSEnabled.AllowDBNull = false;
                this.columnHTTPSEnabled.DefaultValue = false;
                this.columnSSHForwardingEnabled.AllowDBNull = false;
                this.columnSSHForwardingEnabled.DefaultValue = false;
                this.columnJSSEnabled.AllowDBNull = false;
                this.columnJSSEnabled.DefaultValue = false;
                this.columnSharingEnabled.AllowDBNull = false;
                this.columnSharingEnabled.DefaultValue = false;
                this.columnSSHTerminalShell.MaxLength = 1024;
                this.columnFileEncryptionMode.AllowDBNull = false;
                this.columnFileEncryptionMode.DefaultValue = 0;
                this.columnHomeDirIsRoot.AllowDBNull = false;
                this.columnHomeDirIsRoot.DefaultValue = false;
                this.columnReportDecryptedSize.AllowDBNull = false;
                this.columnReportDecryptedSize.DefaultValue = false;
                this.columnTwoFactorAuthEnabled.AllowDBNull = false;
                this.columnTwoFactorAuthEnabled.DefaultValue = false;
            }

            public UserRow NewUserRow() {
                return (UserRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UserRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(UserRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.UserRowChanged != null)
                    this.UserRowChanged(this, new UserRowChangeEvent((UserRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.UserRowChanging != null)
                    this.UserRowChanging(this, new UserRowChangeEvent((UserRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.UserRowDeleted != null)
                    this.UserRowDeleted(this, new UserRowChangeEvent((UserRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.UserRowDeleting != null)
                    this.UserRowDeleting(this, new UserRowChangeEvent((UserRow)e.Row, e.Action));
            }

            public void RemoveUserRow(UserRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the User table.</summary>
        public partial class UserRow : global::System.Data.DataRow {
            private UserDataTable tableUser;

            internal UserRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableUser = (UserDataTable)this.Table;
            }

            public global::System.Guid UserID {
                get { return (global::System.Guid)this[this.tableUser.UserIDColumn]; }
                set { this[this.tableUser.UserIDColumn] = value; }
            }

            public string UserName {
                get { return this.IsNull(this.tableUser.UserNameColumn) ? null : (string)this[this.tableUser.UserNameColumn]; }
                set { this[this.tableUser.UserNameColumn] = value; }
            }

            public string PasswordHash {
                get { return this.IsNull(this.tableUser.PasswordHashColumn) ? null : (string)this[this.tableUser.PasswordHashColumn]; }
                set { this[this.tableUser.PasswordHashColumn] = value; }
            }

            public bool IsPasswordHashNull() { return this.IsNull(this.tableUser.PasswordHashColumn); }

            public void SetPasswordHashNull() { this[this.tableUser.PasswordHashColumn] = global::System.Convert.DBNull; }

            public string AuthenticationTypeID {
                get { return this.IsNull(this.tableUser.AuthenticationTypeIDColumn) ? null : (string)this[this.tableUser.AuthenticationTypeIDColumn]; }
                set { this[this.tableUser.AuthenticationTypeIDColumn] = value; }
            }

            public string AuthorizationTypeID {
                get { return this.IsNull(this.tableUser.AuthorizationTypeIDColumn) ? null : (string)this[this.tableUser.AuthorizationTypeIDColumn]; }
                set { this[this.tableUser.AuthorizationTypeIDColumn] = value; }
            }

            public bool IsAuthorizationTypeIDNull() { return this.IsNull(this.tableUser.AuthorizationTypeIDColumn); }

            public void SetAuthorizationTypeIDNull() { this[this.tableUser.AuthorizationTypeIDColumn] = global::System.Convert.DBNull; }

            public string FullName {
                get { return this.IsNull(this.tableUser.FullNameColumn) ? null : (string)this[this.tableUser.FullNameColumn]; }
                set { this[this.tableUser.FullNameColumn] = value; }
            }

            public bool IsFullNameNull() { return this.IsNull(this.tableUser.FullNameColumn); }

            public void SetFullNameNull() { this[this.tableUser.FullNameColumn] = global::System.Convert.DBNull; }

            public string Description {
                get { return this.IsNull(this.tableUser.DescriptionColumn) ? null : (string)this[this.tableUser.DescriptionColumn]; }
                set { this[this.tableUser.DescriptionColumn] = value; }
            }

            public bool IsDescriptionNull() { return this.IsNull(this.tableUser.DescriptionColumn); }

            public void SetDescriptionNull() { this[this.tableUser.DescriptionColumn] = global::System.Convert.DBNull; }

            public bool Enabled {
                get { return (bool)this[this.tableUser.EnabledColumn]; }
                set { this[this.tableUser.EnabledColumn] = value; }
            }

            public string LanguageID {
                get { return this.IsNull(this.tableUser.LanguageIDColumn) ? null : (string)this[this.tableUser.LanguageIDColumn]; }
                set { this[this.tableUser.LanguageIDColumn] = value; }
            }

            public bool IsLanguageIDNull() { return this.IsNull(this.tableUser.LanguageIDColumn); }

            public void SetLanguageIDNull() { this[this.tableUser.LanguageIDColumn] = global::System.Convert.DBNull; }

            public global::System.DateTime CreatedTime {
                get { return (global::System.DateTime)this[this.tableUser.CreatedTimeColumn]; }
                set { this[this.tableUser.CreatedTimeColumn] = value; }
            }

            public global::System.DateTime ModifiedTime {
                get { return (global::System.DateTime)this[this.tableUser.ModifiedTimeColumn]; }
                set { this[this.tableUser.ModifiedTimeColumn] = value; }
            }

            public bool System {
                get { return (bool)this[this.tableUser.SystemColumn]; }
                set { this[this.tableUser.SystemColumn] = value; }
            }

            public byte[] SSHPublicKeyRSA {
                get { return this.IsNull(this.tableUser.SSHPublicKeyRSAColumn) ? null : (byte[])this[this.tableUser.SSHPublicKeyRSAColumn]; }
                set { this[this.tableUser.SSHPublicKeyRSAColumn] = value; }
            }

            public bool IsSSHPublicKeyRSANull() { return this.IsNull(this.tableUser.SSHPublicKeyRSAColumn); }

            public void SetSSHPublicKeyRSANull() { this[this.tableUser.SSHPublicKeyRSAColumn] = global::System.Convert.DBNull; }

            public byte[] SSHPublicKeyDSA {
                get { return this.IsNull(this.tableUser.SSHPublicKeyDSAColumn) ? null : (byte[])this[this.tableUser.SSHPublicKeyDSAColumn]; }
                set { this[this.tableUser.SSHPublicKeyDSAColumn] = value; }
            }

            public bool IsSSHPublicKeyDSANull() { return this.IsNull(this.tableUser.SSHPublicKeyDSAColumn); }

            public void SetSSHPublicKeyDSANull() { this[this.tableUser.SSHPublicKeyDSAColumn] = global::System.Convert.DBNull; }

            public byte[] SSLCertificate {
                get { return this.IsNull(this.tableUser.SSLCertificateColumn) ? null : (byte[])this[this.tableUser.SSLCertificateColumn]; }
                set { this[this.tableUser.SSLCertificateColumn] = value; }
            }

            public bool IsSSLCertificateNull() { return this.IsNull(this.tableUser.SSLCertificateColumn); }

            public void SetSSLCertificateNull() { this[this.tableUser.SSLCertificateColumn] = global::System.Convert.DBNull; }

            public byte[] PasswordEncrypted {
                get { return this.IsNull(this.tableUser.PasswordEncryptedColumn) ? null : (byte[])this[this.tableUser.PasswordEncryptedColumn]; }
                set { this[this.tableUser.PasswordEncryptedColumn] = value; }
            }

            public bool IsPasswordEncryptedNull() { return this.IsNull(this.tableUser.PasswordEncryptedColumn); }

            public void SetPasswordEncryptedNull() { this[this.tableUser.PasswordEncryptedColumn] = global::System.Convert.DBNull; }

            public string Email {
                get { return this.IsNull(this.tableUser.EmailColumn) ? null : (string)this[this.tableUser.EmailColumn]; }
                set { this[this.tableUser.EmailColumn] = value; }
            }

            public bool IsEmailNull() { return this.IsNull(this.tableUser.EmailColumn); }

            public void SetEmailNull() { this[this.tableUser.EmailColumn] = global::System.Convert.DBNull; }

            public bool FTPEnabled {
                get { return (bool)this[this.tableUser.FTPEnabledColumn]; }
                set { this[this.tableUser.FTPEnabledColumn] = value; }
            }

            public bool FTPSEnabled {
                get { return (bool)this[this.tableUser.FTPSEnabledColumn]; }
                set { this[this.tableUser.FTPSEnabledColumn] = value; }
            }

            public bool SFTPEnabled {
                get { return (bool)this[this.tableUser.SFTPEnabledColumn]; }
                set { this[this.tableUser.SFTPEnabledColumn] = value; }
            }

            public bool SCPEnabled {
                get { return (bool)this[this.tableUser.SCPEnabledColumn]; }
                set { this[this.tableUser.SCPEnabledColumn] = value; }
            }

            public long QuotaStorage {
                get {
                    if (this.IsNull(this.tableUser.QuotaStorageColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'QuotaStorage' in table 'User' is DBNull.", null);
                    return (long)this[this.tableUser.QuotaStorageColumn];
                }
                set { this[this.tableUser.QuotaStorageColumn] = value; }
            }

            public bool IsQuotaStorageNull() { return this.IsNull(this.tableUser.QuotaStorageColumn); }

            public void SetQuotaStorageNull() { this[this.tableUser.QuotaStorageColumn] = global::System.Convert.DBNull; }

            public long QuotaSpeedDownload {
                get {
                    if (this.IsNull(this.tableUser.QuotaSpeedDownloadColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'QuotaSpeedDownload' in table 'User' is DBNull.", null);
                    return (long)this[this.tableUser.QuotaSpeedDownloadColumn];
                }
                set { this[this.tableUser.QuotaSpeedDownloadColumn] = value; }
            }

            public bool IsQuotaSpeedDownloadNull() { return this.IsNull(this.tableUser.QuotaSpeedDownloadColumn); }

            public void SetQuotaSpeedDownloadNull() { this[this.tableUser.QuotaSpeedDownloadColumn] = global::System.Convert.DBNull; }

            public long QuotaSpeedUpload {
                get {
                    if (this.IsNull(this.tableUser.QuotaSpeedUploadColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'QuotaSpeedUpload' in table 'User' is DBNull.", null);
                    return (long)this[this.tableUser.QuotaSpeedUploadColumn];
                }
                set { this[this.tableUser.QuotaSpeedUploadColumn] = value; }
            }

            public bool IsQuotaSpeedUploadNull() { return this.IsNull(this.tableUser.QuotaSpeedUploadColumn); }

            public void SetQuotaSpeedUploadNull() { this[this.tableUser.QuotaSpeedUploadColumn] = global::System.Convert.DBNull; }

            public bool SSHTerminalEnabled {
                get { return (bool)this[this.tableUser.SSHTerminalEnabledColumn]; }
                set { this[this.tableUser.SSHTerminalEnabledColumn] = value; }
            }

            public bool HTTPEnabled {
                get { return (bool)this[this.tableUser.HTTPEnabledColumn]; }
                set { this[this.tableUser.HTTPEnabledColumn] = value; }
            }

            public bool HTTPSEnabled {
                get { return (bool)this[this.tableUser.HTTPSEnabledColumn]; }
                set { this[this.tableUser.HTTPSEnabledColumn] = value; }
            }

            public string Permissions {
                get { return this.IsNull(this.tableUser.PermissionsColumn) ? null : (string)this[this.tableUser.PermissionsColumn]; }
                set { this[this.tableUser.PermissionsColumn] = value; }
            }

            public bool IsPermissionsNull() { return this.IsNull(this.tableUser.PermissionsColumn); }

            public void SetPermissionsNull() { this[this.tableUser.PermissionsColumn] = global::System.Convert.DBNull; }

            public global::System.DateTime ExpiryDate {
                get {
                    if (this.IsNull(this.tableUser.ExpiryDateColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ExpiryDate' in table 'User' is DBNull.", null);
                    return (global::System.DateTime)this[this.tableUser.ExpiryDateColumn];
                }
                set { this[this.tableUser.ExpiryDateColumn] = value; }
            }

            public bool IsExpiryDateNull() { return this.IsNull(this.tableUser.ExpiryDateColumn); }

            public void SetExpiryDateNull() { this[this.tableUser.ExpiryDateColumn] = global::System.Convert.DBNull; }

            public global::System.Guid ChangeSetID {
                get {
                    if (this.IsNull(this.tableUser.ChangeSetIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'ChangeSetID' in table 'User' is DBNull.", null);
                    return (global::System.Guid)this[this.tableUser.ChangeSetIDColumn];
                }
                set { this[this.tableUser.ChangeSetIDColumn] = value; }
            }

            public bool IsChangeSetIDNull() { return this.IsNull(this.tableUser.ChangeSetIDColumn); }

            public void SetChangeSetIDNull() { this[this.tableUser.ChangeSetIDColumn] = global::System.Convert.DBNull; }

            public bool SSHForwardingEnabled {
                get { return (bool)this[this.tableUser.SSHForwardingEnabledColumn]; }
                set { this[this.tableUser.SSHForwardingEnabledColumn] = value; }
            }

            public bool JSSEnabled {
                get { return (bool)this[this.tableUser.JSSEnabledColumn]; }
                set { this[this.tableUser.JSSEnabledColumn] = value; }
            }

            public bool SharingEnabled {
                get { return (bool)this[this.tableUser.SharingEnabledColumn]; }
                set { this[this.tableUser.SharingEnabledColumn] = value; }
            }

            public int SSHAuthTypes {
                get {
                    if (this.IsNull(this.tableUser.SSHAuthTypesColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'SSHAuthTypes' in table 'User' is DBNull.", null);
                    return (int)this[this.tableUser.SSHAuthTypesColumn];
                }
                set { this[this.tableUser.SSHAuthTypesColumn] = value; }
            }

            public bool IsSSHAuthTypesNull() { return this.IsNull(this.tableUser.SSHAuthTypesColumn); }

            public void SetSSHAuthTypesNull() { this[this.tableUser.SSHAuthTypesColumn] = global::System.Convert.DBNull; }

            public string SSHTerminalShell {
                get { return this.IsNull(this.tableUser.SSHTerminalShellColumn) ? null : (string)this[this.tableUser.SSHTerminalShellColumn]; }
                set { this[this.tableUser.SSHTerminalShellColumn] = value; }
            }

            public bool IsSSHTerminalShellNull() { return this.IsNull(this.tableUser.SSHTerminalShellColumn); }

            public void SetSSHTerminalShellNull() { this[this.tableUser.SSHTerminalShellColumn] = global::System.Convert.DBNull; }

            public int FileEncryptionMode {
                get { return (int)this[this.tableUser.FileEncryptionModeColumn]; }
                set { this[this.tableUser.FileEncryptionModeColumn] = value; }
            }

            public bool HomeDirIsRoot {
                get { return (bool)this[this.tableUser.HomeDirIsRootColumn]; }
                set { this[this.tableUser.HomeDirIsRootColumn] = value; }
            }

            public byte[] SSHPublicKeyECDSA {
                get { return this.IsNull(this.tableUser.SSHPublicKeyECDSAColumn) ? null : (byte[])this[this.tableUser.SSHPublicKeyECDSAColumn]; }
                set { this[this.tableUser.SSHPublicKeyECDSAColumn] = value; }
            }

            public bool IsSSHPublicKeyECDSANull() { return this.IsNull(this.tableUser.SSHPublicKeyECDSAColumn); }

            public void SetSSHPublicKeyECDSANull() { this[this.tableUser.SSHPublicKeyECDSAColumn] = global::System.Convert.DBNull; }

            public bool ReportDecryptedSize {
                get { return (bool)this[this.tableUser.ReportDecryptedSizeColumn]; }
                set { this[this.tableUser.ReportDecryptedSizeColumn] = value; }
            }

            public bool TwoFactorAuthEnabled {
                get { return (bool)this[this.tableUser.TwoFactorAuthEnabledColumn]; }
                set { this[this.tableUser.TwoFactorAuthEnabledColumn] = value; }
            }

            public global::System.DateTime PasswordChangeTime {
                get {
                    if (this.IsNull(this.tableUser.PasswordChangeTimeColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'PasswordChangeTime' in table 'User' is DBNull.", null);
                    return (global::System.DateTime)this[this.tableUser.PasswordChangeTimeColumn];
                }
                set { this[this.tableUser.PasswordChangeTimeColumn] = value; }
            }

            public bool IsPasswordChangeTimeNull() { return this.IsNull(this.tableUser.PasswordChangeTimeColumn); }

            public void SetPasswordChangeTimeNull() { this[this.tableUser.PasswordChangeTimeColumn] = global::System.Convert.DBNull; }

            public byte[] SSHPublicKeyEd25519 {
                get { return this.IsNull(this.tableUser.SSHPublicKeyEd25519Column) ? null : (byte[])this[this.tableUser.SSHPublicKeyEd25519Column]; }
                set { this[this.tableUser.SSHPublicKeyEd25519Column] = value; }
            }

            public bool IsSSHPublicKeyEd25519Null() { return this.IsNull(this.tableUser.SSHPublicKeyEd25519Column); }

            public void SetSSHPublicKeyEd25519Null() { this[this.tableUser.SSHPublicKeyEd25519Column] = global::System.Convert.DBNull; }

            public LanguageRow LanguageRow {
                get { return (LanguageRow)this.GetParentRow(this.Table.ParentRelations["FK_Usr_Language_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Usr_Language_0"]); }
            }

            public ChangeSetRow ChangeSetRow {
                get { return (ChangeSetRow)this.GetParentRow(this.Table.ParentRelations["FK_Usr_ChangeSet_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_Usr_ChangeSet_1"]); }
            }

            public AuthenticatorRow[] GetAuthenticatorRows() {
                if (this.Table.ChildRelations["FK_Authenticator_Usr_0"] == null)
                    return new AuthenticatorRow[0];
                return (AuthenticatorRow[])base.GetChildRows(this.Table.ChildRelations["FK_Authenticator_Usr_0"]);
            }

            public IPFilterRuleRow[] GetIPFilterRuleRows() {
                if (this.Table.ChildRelations["FK_User_IPFilterRule"] == null)
                    return new IPFilterRuleRow[0];
                return (IPFilterRuleRow[])base.GetChildRows(this.Table.ChildRelations["FK_User_IPFilterRule"]);
            }

            public MembershipRow[] GetMembershipRows() {
                if (this.Table.ChildRelations["FK_Membership_Usr_0"] == null)
                    return new MembershipRow[0];
                return (MembershipRow[])base.GetChildRows(this.Table.ChildRelations["FK_Membership_Usr_0"]);
            }

            public NodeRow[] GetNodeRows() {
                if (this.Table.ChildRelations["FK_Node_Usr_1"] == null)
                    return new NodeRow[0];
                return (NodeRow[])base.GetChildRows(this.Table.ChildRelations["FK_Node_Usr_1"]);
            }

            public SiteRow[] GetSiteRows() {
                if (this.Table.ChildRelations["FK_Site_Usr_2"] == null)
                    return new SiteRow[0];
                return (SiteRow[])base.GetChildRows(this.Table.ChildRelations["FK_Site_Usr_2"]);
            }

            public SiteUserRow[] GetSiteUserRows() {
                if (this.Table.ChildRelations["FK_SiteUser_Usr_2"] == null)
                    return new SiteUserRow[0];
                return (SiteUserRow[])base.GetChildRows(this.Table.ChildRelations["FK_SiteUser_Usr_2"]);
            }

            public UniqueUserRow[] GetUniqueUserRows() {
                if (this.Table.ChildRelations["FK_UniqueUser_Usr_0"] == null)
                    return new UniqueUserRow[0];
                return (UniqueUserRow[])base.GetChildRows(this.Table.ChildRelations["FK_UniqueUser_Usr_0"]);
            }

            public UserPlugInPermissionRow[] GetUserPlugInPermissionRows() {
                if (this.Table.ChildRelations["FK_UserPlugInPermission_Usr_0"] == null)
                    return new UserPlugInPermissionRow[0];
                return (UserPlugInPermissionRow[])base.GetChildRows(this.Table.ChildRelations["FK_UserPlugInPermission_Usr_0"]);
            }

            public EmailNotificationUserRow[] GetEmailNotificationUserRows() {
                if (this.Table.ChildRelations["FK_EmailNotificationUser_Usr_1"] == null)
                    return new EmailNotificationUserRow[0];
                return (EmailNotificationUserRow[])base.GetChildRows(this.Table.ChildRelations["FK_EmailNotificationUser_Usr_1"]);
            }

            public ProcessRuleUserRow[] GetProcessRuleUserRows() {
                if (this.Table.ChildRelations["FK_ProcessRuleUser_Usr_1"] == null)
                    return new ProcessRuleUserRow[0];
                return (ProcessRuleUserRow[])base.GetChildRows(this.Table.ChildRelations["FK_ProcessRuleUser_Usr_1"]);
            }
        }

        /// <summary>Arguments of the User row-change events.</summary>
        public class UserRowChangeEvent : global::System.EventArgs {
            private UserRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public UserRowChangeEvent(UserRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public UserRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void UserRowChangeEventHandler(object sender, UserRowChangeEvent e);

        /// <summary>The Version table.</summary>
        [global::System.Serializable()]
        public partial class VersionDataTable : global::System.Data.TypedTableBase<VersionRow> {
            private global::System.Data.DataColumn columnMajor;
            private global::System.Data.DataColumn columnMiddle;
            private global::System.Data.DataColumn columnMinor;
            private global::System.Data.DataColumn columnEdition;
            public event VersionRowChangeEventHandler VersionRowChanging;
            public event VersionRowChangeEventHandler VersionRowChanged;
            public event VersionRowChangeEventHandler VersionRowDeleting;
            public event VersionRowChangeEventHandler VersionRowDeleted;

            public VersionDataTable() {
                this.TableName = "Version";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn MajorColumn { get { return this.columnMajor; } }
            public global::System.Data.DataColumn MiddleColumn { get { return this.columnMiddle; } }
            public global::System.Data.DataColumn MinorColumn { get { return this.columnMinor; } }
            public global::System.Data.DataColumn EditionColumn { get { return this.columnEdition; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public VersionRow this[int index] { get { return (VersionRow)this.Rows[index]; } }

            public void AddVersionRow(VersionRow row) {
                this.Rows.Add(row);
            }

            public VersionRow AddVersionRow(int Major, int Middle, int Minor, int Edition) {
                VersionRow row = (VersionRow)this.NewRow();
                object[] values = new object[] { Major, Middle, Minor, Edition };
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public override global::System.Data.DataTable Clone() {
                VersionDataTable cln = (VersionDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new VersionDataTable();
            }

            internal void InitVars() {
                this.columnMajor = base.Columns["Major"];
                this.columnMiddle = base.Columns["Middle"];
                this.columnMinor = base.Columns["Minor"];
                this.columnEdition = base.Columns["Edition"];
            }

            private void InitClass() {
                this.columnMajor = new global::System.Data.DataColumn("Major", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMajor);
                this.columnMiddle = new global::System.Data.DataColumn("Middle", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMiddle);
                this.columnMinor = new global::System.Data.DataColumn("Minor", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMinor);
                this.columnEdition = new global::System.Data.DataColumn("Edition", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEdition);
                this.columnMajor.AllowDBNull = false;
                this.columnMajor.DefaultValue = 0;
                this.columnMiddle.AllowDBNull = false;
                this.columnMiddle.DefaultValue = 0;
                this.columnMinor.AllowDBNull = false;
                this.columnMinor.DefaultValue = 0;
                this.columnEdition.AllowDBNull = false;
                this.columnEdition.DefaultValue = 0;
            }

            public VersionRow NewVersionRow() {
                return (VersionRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VersionRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(VersionRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.VersionRowChanged != null)
                    this.VersionRowChanged(this, new VersionRowChangeEvent((VersionRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.VersionRowChanging != null)
                    this.VersionRowChanging(this, new VersionRowChangeEvent((VersionRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.VersionRowDeleted != null)
                    this.VersionRowDeleted(this, new VersionRowChangeEvent((VersionRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.VersionRowDeleting != null)
                    this.VersionRowDeleting(this, new VersionRowChangeEvent((VersionRow)e.Row, e.Action));
            }

            public void RemoveVersionRow(VersionRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the Version table.</summary>
        public partial class VersionRow : global::System.Data.DataRow {
            private VersionDataTable tableVersion;

            internal VersionRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableVersion = (VersionDataTable)this.Table;
            }

            public int Major {
                get { return (int)this[this.tableVersion.MajorColumn]; }
                set { this[this.tableVersion.MajorColumn] = value; }
            }

            public int Middle {
                get { return (int)this[this.tableVersion.MiddleColumn]; }
                set { this[this.tableVersion.MiddleColumn] = value; }
            }

            public int Minor {
                get { return (int)this[this.tableVersion.MinorColumn]; }
                set { this[this.tableVersion.MinorColumn] = value; }
            }

            public int Edition {
                get { return (int)this[this.tableVersion.EditionColumn]; }
                set { this[this.tableVersion.EditionColumn] = value; }
            }
        }

        /// <summary>Arguments of the Version row-change events.</summary>
        public class VersionRowChangeEvent : global::System.EventArgs {
            private VersionRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public VersionRowChangeEvent(VersionRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public VersionRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void VersionRowChangeEventHandler(object sender, VersionRowChangeEvent e);

        /// <summary>The EmailNotificationUser table.</summary>
        [global::System.Serializable()]
        public partial class EmailNotificationUserDataTable : global::System.Data.TypedTableBase<EmailNotificationUserRow> {
            private global::System.Data.DataColumn columnEmailNotificationID;
            private global::System.Data.DataColumn columnUserID;
            public event EmailNotificationUserRowChangeEventHandler EmailNotificationUserRowChanging;
            public event EmailNotificationUserRowChangeEventHandler EmailNotificationUserRowChanged;
            public event EmailNotificationUserRowChangeEventHandler EmailNotificationUserRowDeleting;
            public event EmailNotificationUserRowChangeEventHandler EmailNotificationUserRowDeleted;

            public EmailNotificationUserDataTable() {
                this.TableName = "EmailNotificationUser";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn EmailNotificationIDColumn { get { return this.columnEmailNotificationID; } }
            public global::System.Data.DataColumn UserIDColumn { get { return this.columnUserID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public EmailNotificationUserRow this[int index] { get { return (EmailNotificationUserRow)this.Rows[index]; } }

            public void AddEmailNotificationUserRow(EmailNotificationUserRow row) {
                this.Rows.Add(row);
            }

            public EmailNotificationUserRow AddEmailNotificationUserRow(EmailNotificationRow parentEmailNotificationRowByFK_EmailNotificationUser_EmailNotification_0, UserRow parentUserRowByFK_EmailNotificationUser_Usr_1) {
                EmailNotificationUserRow row = (EmailNotificationUserRow)this.NewRow();
                object[] values = new object[] { null, null };
                if (parentEmailNotificationRowByFK_EmailNotificationUser_EmailNotification_0 != null)
                    values[0] = parentEmailNotificationRowByFK_EmailNotificationUser_EmailNotification_0["EmailNotificationID"];
                if (parentUserRowByFK_EmailNotificationUser_Usr_1 != null)
                    values[1] = parentUserRowByFK_EmailNotificationUser_Usr_1["UserID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public EmailNotificationUserRow FindByEmailNotificationIDUserID(global::System.Guid EmailNotificationID, global::System.Guid UserID) {
                return (EmailNotificationUserRow)this.Rows.Find(new object[] { EmailNotificationID, UserID });
            }

            public override global::System.Data.DataTable Clone() {
                EmailNotificationUserDataTable cln = (EmailNotificationUserDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new EmailNotificationUserDataTable();
            }

            internal void InitVars() {
                this.columnEmailNotificationID = base.Columns["EmailNotificationID"];
                this.columnUserID = base.Columns["UserID"];
            }

            private void InitClass() {
                this.columnEmailNotificationID = new global::System.Data.DataColumn("EmailNotificationID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmailNotificationID);
                this.columnUserID = new global::System.Data.DataColumn("UserID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnEmailNotificationID, this.columnUserID }, true));
                this.columnEmailNotificationID.AllowDBNull = false;
                this.columnUserID.AllowDBNull = false;
            }

            public EmailNotificationUserRow NewEmailNotificationUserRow() {
                return (EmailNotificationUserRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EmailNotificationUserRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(EmailNotificationUserRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.EmailNotificationUserRowChanged != null)
                    this.EmailNotificationUserRowChanged(this, new EmailNotificationUserRowChangeEvent((EmailNotificationUserRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.EmailNotificationUserRowChanging != null)
                    this.EmailNotificationUserRowChanging(this, new EmailNotificationUserRowChangeEvent((EmailNotificationUserRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.EmailNotificationUserRowDeleted != null)
                    this.EmailNotificationUserRowDeleted(this, new EmailNotificationUserRowChangeEvent((EmailNotificationUserRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.EmailNotificationUserRowDeleting != null)
                    this.EmailNotificationUserRowDeleting(this, new EmailNotificationUserRowChangeEvent((EmailNotificationUserRow)e.Row, e.Action));
            }

            public void RemoveEmailNotificationUserRow(EmailNotificationUserRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the EmailNotificationUser table.</summary>
        public partial class EmailNotificationUserRow : global::System.Data.DataRow {
            private EmailNotificationUserDataTable tableEmailNotificationUser;

            internal EmailNotificationUserRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableEmailNotificationUser = (EmailNotificationUserDataTable)this.Table;
            }

            public global::System.Guid EmailNotificationID {
                get { return (global::System.Guid)this[this.tableEmailNotificationUser.EmailNotificationIDColumn]; }
                set { this[this.tableEmailNotificationUser.EmailNotificationIDColumn] = value; }
            }

            public global::System.Guid UserID {
                get { return (global::System.Guid)this[this.tableEmailNotificationUser.UserIDColumn]; }
                set { this[this.tableEmailNotificationUser.UserIDColumn] = value; }
            }

            public UserRow UserRow {
                get { return (UserRow)this.GetParentRow(this.Table.ParentRelations["FK_EmailNotificationUser_Usr_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_EmailNotificationUser_Usr_1"]); }
            }

            public EmailNotificationRow EmailNotificationRow {
                get { return (EmailNotificationRow)this.GetParentRow(this.Table.ParentRelations["FK_EmailNotificationUser_EmailNotification_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_EmailNotificationUser_EmailNotification_0"]); }
            }
        }

        /// <summary>Arguments of the EmailNotificationUser row-change events.</summary>
        public class EmailNotificationUserRowChangeEvent : global::System.EventArgs {
            private EmailNotificationUserRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public EmailNotificationUserRowChangeEvent(EmailNotificationUserRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public EmailNotificationUserRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void EmailNotificationUserRowChangeEventHandler(object sender, EmailNotificationUserRowChangeEvent e);

        /// <summary>The EmailNotification table.</summary>
        [global::System.Serializable()]
        public partial class EmailNotificationDataTable : global::System.Data.TypedTableBase<EmailNotificationRow> {
            private global::System.Data.DataColumn columnEmailNotificationID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnEnabled;
            private global::System.Data.DataColumn columnFrom;
            private global::System.Data.DataColumn columnTo;
            private global::System.Data.DataColumn columnSubject;
            private global::System.Data.DataColumn columnMessage;
            private global::System.Data.DataColumn columnPathFilter;
            private global::System.Data.DataColumn columnPathFilterInverse;
            private global::System.Data.DataColumn columnSiteFilterInverse;
            private global::System.Data.DataColumn columnUserFilterInverse;
            private global::System.Data.DataColumn columnOnSuccess;
            private global::System.Data.DataColumn columnOnError;
            private global::System.Data.DataColumn columnRowOrder;
            public event EmailNotificationRowChangeEventHandler EmailNotificationRowChanging;
            public event EmailNotificationRowChangeEventHandler EmailNotificationRowChanged;
            public event EmailNotificationRowChangeEventHandler EmailNotificationRowDeleting;
            public event EmailNotificationRowChangeEventHandler EmailNotificationRowDeleted;

            public EmailNotificationDataTable() {
                this.TableName = "EmailNotification";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn EmailNotificationIDColumn { get { return this.columnEmailNotificationID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn EnabledColumn { get { return this.columnEnabled; } }
            public global::System.Data.DataColumn FromColumn { get { return this.columnFrom; } }
            public global::System.Data.DataColumn ToColumn { get { return this.columnTo; } }
            public global::System.Data.DataColumn SubjectColumn { get { return this.columnSubject; } }
            public global::System.Data.DataColumn MessageColumn { get { return this.columnMessage; } }
            public global::System.Data.DataColumn PathFilterColumn { get { return this.columnPathFilter; } }
            public global::System.Data.DataColumn PathFilterInverseColumn { get { return this.columnPathFilterInverse; } }
            public global::System.Data.DataColumn SiteFilterInverseColumn { get { return this.columnSiteFilterInverse; } }
            public global::System.Data.DataColumn UserFilterInverseColumn { get { return this.columnUserFilterInverse; } }
            public global::System.Data.DataColumn OnSuccessColumn { get { return this.columnOnSuccess; } }
            public global::System.Data.DataColumn OnErrorColumn { get { return this.columnOnError; } }
            public global::System.Data.DataColumn RowOrderColumn { get { return this.columnRowOrder; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public EmailNotificationRow this[int index] { get { return (EmailNotificationRow)this.Rows[index]; } }

            public void AddEmailNotificationRow(EmailNotificationRow row) {
                this.Rows.Add(row);
            }

            public EmailNotificationRow AddEmailNotificationRow(global::System.Guid EmailNotificationID, string Name, bool Enabled, string From, string To, string Subject, string Message, string PathFilter, bool PathFilterInverse, bool SiteFilterInverse, bool UserFilterInverse, bool OnSuccess, bool OnError, int RowOrder) {
                EmailNotificationRow row = (EmailNotificationRow)this.NewRow();
                object[] values = new object[] { EmailNotificationID, Name, Enabled, From, To, Subject, Message, PathFilter, PathFilterInverse, SiteFilterInverse, UserFilterInverse, OnSuccess, OnError, RowOrder };
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public EmailNotificationRow FindByEmailNotificationID(global::System.Guid EmailNotificationID) {
                return (EmailNotificationRow)this.Rows.Find(new object[] { EmailNotificationID });
            }

            public override global::System.Data.DataTable Clone() {
                EmailNotificationDataTable cln = (EmailNotificationDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new EmailNotificationDataTable();
            }

            internal void InitVars() {
                this.columnEmailNotificationID = base.Columns["EmailNotificationID"];
                this.columnName = base.Columns["Name"];
                this.columnEnabled = base.Columns["Enabled"];
                this.columnFrom = base.Columns["From"];
                this.columnTo = base.Columns["To"];
                this.columnSubject = base.Columns["Subject"];
                this.columnMessage = base.Columns["Message"];
                this.columnPathFilter = base.Columns["PathFilter"];
                this.columnPathFilterInverse = base.Columns["PathFilterInverse"];
                this.columnSiteFilterInverse = base.Columns["SiteFilterInverse"];
                this.columnUserFilterInverse = base.Columns["UserFilterInverse"];
                this.columnOnSuccess = base.Columns["OnSuccess"];
                this.columnOnError = base.Columns["OnError"];
                this.columnRowOrder = base.Columns["RowOrder"];
            }

            private void InitClass() {
                this.columnEmailNotificationID = new global::System.Data.DataColumn("EmailNotificationID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmailNotificationID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.columnFrom = new global::System.Data.DataColumn("From", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFrom);
                this.columnTo = new global::System.Data.DataColumn("To", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTo);
                this.columnSubject = new global::System.Data.DataColumn("Subject", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubject);
                this.columnMessage = new global::System.Data.DataColumn("Message", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMessage);
                this.columnPathFilter = new global::System.Data.DataColumn("PathFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPathFilter);
                this.columnPathFilterInverse = new global::System.Data.DataColumn("PathFilterInverse", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPathFilterInverse);
                this.columnSiteFilterInverse = new global::System.Data.DataColumn("SiteFilterInverse", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteFilterInverse);
                this.columnUserFilterInverse = new global::System.Data.DataColumn("UserFilterInverse", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserFilterInverse);
                this.columnOnSuccess = new global::System.Data.DataColumn("OnSuccess", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOnSuccess);
                this.columnOnError = new global::System.Data.DataColumn("OnError", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOnError);
                this.columnRowOrder = new global::System.Data.DataColumn("RowOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRowOrder);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnEmailNotificationID }, true));
                this.columnEmailNotificationID.AllowDBNull = false;
                this.columnEmailNotificationID.Unique = true;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnEnabled.AllowDBNull = false;
                this.columnEnabled.DefaultValue = false;
                this.columnFrom.MaxLength = 1024;
                this.columnSubject.MaxLength = 1024;
                this.columnPathFilter.MaxLength = 1024;
                this.columnPathFilterInverse.AllowDBNull = false;
                this.columnPathFilterInverse.DefaultValue = false;
                this.columnSiteFilterInverse.AllowDBNull = false;
                this.columnSiteFilterInverse.DefaultValue = false;
                this.columnUserFilterInverse.AllowDBNull = false;
                this.columnUserFilterInverse.DefaultValue = false;
                this.columnOnSuccess.AllowDBNull = false;
                this.columnOnSuccess.DefaultValue = false;
                this.columnOnError.AllowDBNull = false;
                this.columnOnError.DefaultValue = false;
                this.columnRowOrder.AllowDBNull = false;
                this.columnRowOrder.DefaultValue = 0;
            }

            public EmailNotificationRow NewEmailNotificationRow() {
                return (EmailNotificationRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EmailNotificationRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(EmailNotificationRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.EmailNotificationRowChanged != null)
                    this.EmailNotificationRowChanged(this, new EmailNotificationRowChangeEvent((EmailNotificationRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.EmailNotificationRowChanging != null)
                    this.EmailNotificationRowChanging(this, new EmailNotificationRowChangeEvent((EmailNotificationRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.EmailNotificationRowDeleted != null)
                    this.EmailNotificationRowDeleted(this, new EmailNotificationRowChangeEvent((EmailNotificationRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.EmailNotificationRowDeleting != null)
                    this.EmailNotificationRowDeleting(this, new EmailNotificationRowChangeEvent((EmailNotificationRow)e.Row, e.Action));
            }

            public void RemoveEmailNotificationRow(EmailNotificationRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the EmailNotification table.</summary>
        public partial class EmailNotificationRow : global::System.Data.DataRow {
            private EmailNotificationDataTable tableEmailNotification;

            internal EmailNotificationRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableEmailNotification = (EmailNotificationDataTable)this.Table;
            }

            public global::System.Guid EmailNotificationID {
                get { return (global::System.Guid)this[this.tableEmailNotification.EmailNotificationIDColumn]; }
                set { this[this.tableEmailNotification.EmailNotificationIDColumn] = value; }
            }

            public string Name {
                get { return this.IsNull(this.tableEmailNotification.NameColumn) ? null : (string)this[this.tableEmailNotification.NameColumn]; }
                set { this[this.tableEmailNotification.NameColumn] = value; }
            }

            public bool Enabled {
                get { return (bool)this[this.tableEmailNotification.EnabledColumn]; }
                set { this[this.tableEmailNotification.EnabledColumn] = value; }
            }

            public string From {
                get { return this.IsNull(this.tableEmailNotification.FromColumn) ? null : (string)this[this.tableEmailNotification.FromColumn]; }
                set { this[this.tableEmailNotification.FromColumn] = value; }
            }

            public bool IsFromNull() { return this.IsNull(this.tableEmailNotification.FromColumn); }

            public void SetFromNull() { this[this.tableEmailNotification.FromColumn] = global::System.Convert.DBNull; }

            public string To {
                get { return this.IsNull(this.tableEmailNotification.ToColumn) ? null : (string)this[this.tableEmailNotification.ToColumn]; }
                set { this[this.tableEmailNotification.ToColumn] = value; }
            }

            public bool IsToNull() { return this.IsNull(this.tableEmailNotification.ToColumn); }

            public void SetToNull() { this[this.tableEmailNotification.ToColumn] = global::System.Convert.DBNull; }

            public string Subject {
                get { return this.IsNull(this.tableEmailNotification.SubjectColumn) ? null : (string)this[this.tableEmailNotification.SubjectColumn]; }
                set { this[this.tableEmailNotification.SubjectColumn] = value; }
            }

            public bool IsSubjectNull() { return this.IsNull(this.tableEmailNotification.SubjectColumn); }

            public void SetSubjectNull() { this[this.tableEmailNotification.SubjectColumn] = global::System.Convert.DBNull; }

            public string Message {
                get { return this.IsNull(this.tableEmailNotification.MessageColumn) ? null : (string)this[this.tableEmailNotification.MessageColumn]; }
                set { this[this.tableEmailNotification.MessageColumn] = value; }
            }

            public bool IsMessageNull() { return this.IsNull(this.tableEmailNotification.MessageColumn); }

            public void SetMessageNull() { this[this.tableEmailNotification.MessageColumn] = global::System.Convert.DBNull; }

            public string PathFilter {
                get { return this.IsNull(this.tableEmailNotification.PathFilterColumn) ? null : (string)this[this.tableEmailNotification.PathFilterColumn]; }
                set { this[this.tableEmailNotification.PathFilterColumn] = value; }
            }

            public bool IsPathFilterNull() { return this.IsNull(this.tableEmailNotification.PathFilterColumn); }

            public void SetPathFilterNull() { this[this.tableEmailNotification.PathFilterColumn] = global::System.Convert.DBNull; }

            public bool PathFilterInverse {
                get { return (bool)this[this.tableEmailNotification.PathFilterInverseColumn]; }
                set { this[this.tableEmailNotification.PathFilterInverseColumn] = value; }
            }

            public bool SiteFilterInverse {
                get { return (bool)this[this.tableEmailNotification.SiteFilterInverseColumn]; }
                set { this[this.tableEmailNotification.SiteFilterInverseColumn] = value; }
            }

            public bool UserFilterInverse {
                get { return (bool)this[this.tableEmailNotification.UserFilterInverseColumn]; }
                set { this[this.tableEmailNotification.UserFilterInverseColumn] = value; }
            }

            public bool OnSuccess {
                get { return (bool)this[this.tableEmailNotification.OnSuccessColumn]; }
                set { this[this.tableEmailNotification.OnSuccessColumn] = value; }
            }

            public bool OnError {
                get { return (bool)this[this.tableEmailNotification.OnErrorColumn]; }
                set { this[this.tableEmailNotification.OnErrorColumn] = value; }
            }

            public int RowOrder {
                get { return (int)this[this.tableEmailNotification.RowOrderColumn]; }
                set { this[this.tableEmailNotification.RowOrderColumn] = value; }
            }

            public EmailNotificationUserRow[] GetEmailNotificationUserRows() {
                if (this.Table.ChildRelations["FK_EmailNotificationUser_EmailNotification_0"] == null)
                    return new EmailNotificationUserRow[0];
                return (EmailNotificationUserRow[])base.GetChildRows(this.Table.ChildRelations["FK_EmailNotificationUser_EmailNotification_0"]);
            }

            public EmailNotificationEventRow[] GetEmailNotificationEventRows() {
                if (this.Table.ChildRelations["FK_EmailNotificationEvent_EmailNotification_0"] == null)
                    return new EmailNotificationEventRow[0];
                return (EmailNotificationEventRow[])base.GetChildRows(this.Table.ChildRelations["FK_EmailNotificationEvent_EmailNotification_0"]);
            }

            public EmailNotificationSiteRow[] GetEmailNotificationSiteRows() {
                if (this.Table.ChildRelations["FK_EmailNotificationSite_EmailNotification_0"] == null)
                    return new EmailNotificationSiteRow[0];
                return (EmailNotificationSiteRow[])base.GetChildRows(this.Table.ChildRelations["FK_EmailNotificationSite_EmailNotification_0"]);
            }
        }

        /// <summary>Arguments of the EmailNotification row-change events.</summary>
        public class EmailNotificationRowChangeEvent : global::System.EventArgs {
            private EmailNotificationRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public EmailNotificationRowChangeEvent(EmailNotificationRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public EmailNotificationRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void EmailNotificationRowChangeEventHandler(object sender, EmailNotificationRowChangeEvent e);

        /// <summary>The EmailNotificationEvent table.</summary>
        [global::System.Serializable()]
        public partial class EmailNotificationEventDataTable : global::System.Data.TypedTableBase<EmailNotificationEventRow> {
            private global::System.Data.DataColumn columnEmailNotificationID;
            private global::System.Data.DataColumn columnEventType;
            public event EmailNotificationEventRowChangeEventHandler EmailNotificationEventRowChanging;
            public event EmailNotificationEventRowChangeEventHandler EmailNotificationEventRowChanged;
            public event EmailNotificationEventRowChangeEventHandler EmailNotificationEventRowDeleting;
            public event EmailNotificationEventRowChangeEventHandler EmailNotificationEventRowDeleted;

            public EmailNotificationEventDataTable() {
                this.TableName = "EmailNotificationEvent";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn EmailNotificationIDColumn { get { return this.columnEmailNotificationID; } }
            public global::System.Data.DataColumn EventTypeColumn { get { return this.columnEventType; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public EmailNotificationEventRow this[int index] { get { return (EmailNotificationEventRow)this.Rows[index]; } }

            public void AddEmailNotificationEventRow(EmailNotificationEventRow row) {
                this.Rows.Add(row);
            }

            public EmailNotificationEventRow AddEmailNotificationEventRow(EmailNotificationRow parentEmailNotificationRowByFK_EmailNotificationEvent_EmailNotification_0, string EventType) {
                EmailNotificationEventRow row = (EmailNotificationEventRow)this.NewRow();
                object[] values = new object[] { null, EventType };
                if (parentEmailNotificationRowByFK_EmailNotificationEvent_EmailNotification_0 != null)
                    values[0] = parentEmailNotificationRowByFK_EmailNotificationEvent_EmailNotification_0["EmailNotificationID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public EmailNotificationEventRow FindByEmailNotificationIDEventType(global::System.Guid EmailNotificationID, string EventType) {
                return (EmailNotificationEventRow)this.Rows.Find(new object[] { EmailNotificationID, EventType });
            }

            public override global::System.Data.DataTable Clone() {
                EmailNotificationEventDataTable cln = (EmailNotificationEventDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new EmailNotificationEventDataTable();
            }

            internal void InitVars() {
                this.columnEmailNotificationID = base.Columns["EmailNotificationID"];
                this.columnEventType = base.Columns["EventType"];
            }

            private void InitClass() {
                this.columnEmailNotificationID = new global::System.Data.DataColumn("EmailNotificationID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmailNotificationID);
                this.columnEventType = new global::System.Data.DataColumn("EventType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEventType);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnEmailNotificationID, this.columnEventType }, true));
                this.columnEmailNotificationID.AllowDBNull = false;
                this.columnEventType.AllowDBNull = false;
                this.columnEventType.MaxLength = 1024;
            }

            public EmailNotificationEventRow NewEmailNotificationEventRow() {
                return (EmailNotificationEventRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EmailNotificationEventRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(EmailNotificationEventRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.EmailNotificationEventRowChanged != null)
                    this.EmailNotificationEventRowChanged(this, new EmailNotificationEventRowChangeEvent((EmailNotificationEventRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.EmailNotificationEventRowChanging != null)
                    this.EmailNotificationEventRowChanging(this, new EmailNotificationEventRowChangeEvent((EmailNotificationEventRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.EmailNotificationEventRowDeleted != null)
                    this.EmailNotificationEventRowDeleted(this, new EmailNotificationEventRowChangeEvent((EmailNotificationEventRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.EmailNotificationEventRowDeleting != null)
                    this.EmailNotificationEventRowDeleting(this, new EmailNotificationEventRowChangeEvent((EmailNotificationEventRow)e.Row, e.Action));
            }

            public void RemoveEmailNotificationEventRow(EmailNotificationEventRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the EmailNotificationEvent table.</summary>
        public partial class EmailNotificationEventRow : global::System.Data.DataRow {
            private EmailNotificationEventDataTable tableEmailNotificationEvent;

            internal EmailNotificationEventRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableEmailNotificationEvent = (EmailNotificationEventDataTable)this.Table;
            }

            public global::System.Guid EmailNotificationID {
                get { return (global::System.Guid)this[this.tableEmailNotificationEvent.EmailNotificationIDColumn]; }
                set { this[this.tableEmailNotificationEvent.EmailNotificationIDColumn] = value; }
            }

            public string EventType {
                get { return this.IsNull(this.tableEmailNotificationEvent.EventTypeColumn) ? null : (string)this[this.tableEmailNotificationEvent.EventTypeColumn]; }
                set { this[this.tableEmailNotificationEvent.EventTypeColumn] = value; }
            }

            public EmailNotificationRow EmailNotificationRow {
                get { return (EmailNotificationRow)this.GetParentRow(this.Table.ParentRelations["FK_EmailNotificationEvent_EmailNotification_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_EmailNotificationEvent_EmailNotification_0"]); }
            }
        }

        /// <summary>Arguments of the EmailNotificationEvent row-change events.</summary>
        public class EmailNotificationEventRowChangeEvent : global::System.EventArgs {
            private EmailNotificationEventRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public EmailNotificationEventRowChangeEvent(EmailNotificationEventRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public EmailNotificationEventRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void EmailNotificationEventRowChangeEventHandler(object sender, EmailNotificationEventRowChangeEvent e);

        /// <summary>The EmailNotificationSite table.</summary>
        [global::System.Serializable()]
        public partial class EmailNotificationSiteDataTable : global::System.Data.TypedTableBase<EmailNotificationSiteRow> {
            private global::System.Data.DataColumn columnEmailNotificationID;
            private global::System.Data.DataColumn columnSiteID;
            public event EmailNotificationSiteRowChangeEventHandler EmailNotificationSiteRowChanging;
            public event EmailNotificationSiteRowChangeEventHandler EmailNotificationSiteRowChanged;
            public event EmailNotificationSiteRowChangeEventHandler EmailNotificationSiteRowDeleting;
            public event EmailNotificationSiteRowChangeEventHandler EmailNotificationSiteRowDeleted;

            public EmailNotificationSiteDataTable() {
                this.TableName = "EmailNotificationSite";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn EmailNotificationIDColumn { get { return this.columnEmailNotificationID; } }
            public global::System.Data.DataColumn SiteIDColumn { get { return this.columnSiteID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public EmailNotificationSiteRow this[int index] { get { return (EmailNotificationSiteRow)this.Rows[index]; } }

            public void AddEmailNotificationSiteRow(EmailNotificationSiteRow row) {
                this.Rows.Add(row);
            }

            public EmailNotificationSiteRow AddEmailNotificationSiteRow(EmailNotificationRow parentEmailNotificationRowByFK_EmailNotificationSite_EmailNotification_0, SiteRow parentSiteRowByFK_EmailNotificationSite_Site_1) {
                EmailNotificationSiteRow row = (EmailNotificationSiteRow)this.NewRow();
                object[] values = new object[] { null, null };
                if (parentEmailNotificationRowByFK_EmailNotificationSite_EmailNotification_0 != null)
                    values[0] = parentEmailNotificationRowByFK_EmailNotificationSite_EmailNotification_0["EmailNotificationID"];
                if (parentSiteRowByFK_EmailNotificationSite_Site_1 != null)
                    values[1] = parentSiteRowByFK_EmailNotificationSite_Site_1["SiteID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public EmailNotificationSiteRow FindByEmailNotificationIDSiteID(global::System.Guid EmailNotificationID, global::System.Guid SiteID) {
                return (EmailNotificationSiteRow)this.Rows.Find(new object[] { EmailNotificationID, SiteID });
            }

            public override global::System.Data.DataTable Clone() {
                EmailNotificationSiteDataTable cln = (EmailNotificationSiteDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new EmailNotificationSiteDataTable();
            }

            internal void InitVars() {
                this.columnEmailNotificationID = base.Columns["EmailNotificationID"];
                this.columnSiteID = base.Columns["SiteID"];
            }

            private void InitClass() {
                this.columnEmailNotificationID = new global::System.Data.DataColumn("EmailNotificationID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmailNotificationID);
                this.columnSiteID = new global::System.Data.DataColumn("SiteID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnEmailNotificationID, this.columnSiteID }, true));
                this.columnEmailNotificationID.AllowDBNull = false;
                this.columnSiteID.AllowDBNull = false;
            }

            public EmailNotificationSiteRow NewEmailNotificationSiteRow() {
                return (EmailNotificationSiteRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EmailNotificationSiteRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(EmailNotificationSiteRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.EmailNotificationSiteRowChanged != null)
                    this.EmailNotificationSiteRowChanged(this, new EmailNotificationSiteRowChangeEvent((EmailNotificationSiteRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.EmailNotificationSiteRowChanging != null)
                    this.EmailNotificationSiteRowChanging(this, new EmailNotificationSiteRowChangeEvent((EmailNotificationSiteRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.EmailNotificationSiteRowDeleted != null)
                    this.EmailNotificationSiteRowDeleted(this, new EmailNotificationSiteRowChangeEvent((EmailNotificationSiteRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.EmailNotificationSiteRowDeleting != null)
                    this.EmailNotificationSiteRowDeleting(this, new EmailNotificationSiteRowChangeEvent((EmailNotificationSiteRow)e.Row, e.Action));
            }

            public void RemoveEmailNotificationSiteRow(EmailNotificationSiteRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the EmailNotificationSite table.</summary>
        public partial class EmailNotificationSiteRow : global::System.Data.DataRow {
            private EmailNotificationSiteDataTable tableEmailNotificationSite;

            internal EmailNotificationSiteRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableEmailNotificationSite = (EmailNotificationSiteDataTable)this.Table;
            }

            public global::System.Guid EmailNotificationID {
                get { return (global::System.Guid)this[this.tableEmailNotificationSite.EmailNotificationIDColumn]; }
                set { this[this.tableEmailNotificationSite.EmailNotificationIDColumn] = value; }
            }

            public global::System.Guid SiteID {
                get { return (global::System.Guid)this[this.tableEmailNotificationSite.SiteIDColumn]; }
                set { this[this.tableEmailNotificationSite.SiteIDColumn] = value; }
            }

            public SiteRow SiteRow {
                get { return (SiteRow)this.GetParentRow(this.Table.ParentRelations["FK_EmailNotificationSite_Site_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_EmailNotificationSite_Site_1"]); }
            }

            public EmailNotificationRow EmailNotificationRow {
                get { return (EmailNotificationRow)this.GetParentRow(this.Table.ParentRelations["FK_EmailNotificationSite_EmailNotification_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_EmailNotificationSite_EmailNotification_0"]); }
            }
        }

        /// <summary>Arguments of the EmailNotificationSite row-change events.</summary>
        public class EmailNotificationSiteRowChangeEvent : global::System.EventArgs {
            private EmailNotificationSiteRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public EmailNotificationSiteRowChangeEvent(EmailNotificationSiteRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public EmailNotificationSiteRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void EmailNotificationSiteRowChangeEventHandler(object sender, EmailNotificationSiteRowChangeEvent e);

        /// <summary>The ProcessRule table.</summary>
        [global::System.Serializable()]
        public partial class ProcessRuleDataTable : global::System.Data.TypedTableBase<ProcessRuleRow> {
            private global::System.Data.DataColumn columnProcessRuleID;
            private global::System.Data.DataColumn columnName;
            private global::System.Data.DataColumn columnEnabled;
            private global::System.Data.DataColumn columnProcessType;
            private global::System.Data.DataColumn columnProcessPath;
            private global::System.Data.DataColumn columnArguments;
            private global::System.Data.DataColumn columnWorkingDirectory;
            private global::System.Data.DataColumn columnPathFilter;
            private global::System.Data.DataColumn columnPathFilterInverse;
            private global::System.Data.DataColumn columnSiteFilterInverse;
            private global::System.Data.DataColumn columnUserFilterInverse;
            private global::System.Data.DataColumn columnOnSuccess;
            private global::System.Data.DataColumn columnOnError;
            private global::System.Data.DataColumn columnRowOrder;
            private global::System.Data.DataColumn columnRunAsUserID;
            private global::System.Data.DataColumn columnRunOnSiteID;
            private global::System.Data.DataColumn columnSchedule;
            public event ProcessRuleRowChangeEventHandler ProcessRuleRowChanging;
            public event ProcessRuleRowChangeEventHandler ProcessRuleRowChanged;
            public event ProcessRuleRowChangeEventHandler ProcessRuleRowDeleting;
            public event ProcessRuleRowChangeEventHandler ProcessRuleRowDeleted;

            public ProcessRuleDataTable() {
                this.TableName = "ProcessRule";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn ProcessRuleIDColumn { get { return this.columnProcessRuleID; } }
            public global::System.Data.DataColumn NameColumn { get { return this.columnName; } }
            public global::System.Data.DataColumn EnabledColumn { get { return this.columnEnabled; } }
            public global::System.Data.DataColumn ProcessTypeColumn { get { return this.columnProcessType; } }
            public global::System.Data.DataColumn ProcessPathColumn { get { return this.columnProcessPath; } }
            public global::System.Data.DataColumn ArgumentsColumn { get { return this.columnArguments; } }
            public global::System.Data.DataColumn WorkingDirectoryColumn { get { return this.columnWorkingDirectory; } }
            public global::System.Data.DataColumn PathFilterColumn { get { return this.columnPathFilter; } }
            public global::System.Data.DataColumn PathFilterInverseColumn { get { return this.columnPathFilterInverse; } }
            public global::System.Data.DataColumn SiteFilterInverseColumn { get { return this.columnSiteFilterInverse; } }
            public global::System.Data.DataColumn UserFilterInverseColumn { get { return this.columnUserFilterInverse; } }
            public global::System.Data.DataColumn OnSuccessColumn { get { return this.columnOnSuccess; } }
            public global::System.Data.DataColumn OnErrorColumn { get { return this.columnOnError; } }
            public global::System.Data.DataColumn RowOrderColumn { get { return this.columnRowOrder; } }
            public global::System.Data.DataColumn RunAsUserIDColumn { get { return this.columnRunAsUserID; } }
            public global::System.Data.DataColumn RunOnSiteIDColumn { get { return this.columnRunOnSiteID; } }
            public global::System.Data.DataColumn ScheduleColumn { get { return this.columnSchedule; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public ProcessRuleRow this[int index] { get { return (ProcessRuleRow)this.Rows[index]; } }

            public void AddProcessRuleRow(ProcessRuleRow row) {
                this.Rows.Add(row);
            }

            public ProcessRuleRow AddProcessRuleRow(global::System.Guid ProcessRuleID, string Name, bool Enabled, global::EnterpriseDT.Net.FtpServer.ConfigSchema.ProcessType ProcessType, string ProcessPath, string Arguments, string WorkingDirectory, string PathFilter, bool PathFilterInverse, bool SiteFilterInverse, bool UserFilterInverse, bool OnSuccess, bool OnError, int RowOrder, global::System.Guid RunAsUserID, global::System.Guid RunOnSiteID, string Schedule) {
                ProcessRuleRow row = (ProcessRuleRow)this.NewRow();
                object[] values = new object[] { ProcessRuleID, Name, Enabled, (int)ProcessType, ProcessPath, Arguments, WorkingDirectory, PathFilter, PathFilterInverse, SiteFilterInverse, UserFilterInverse, OnSuccess, OnError, RowOrder, RunAsUserID, RunOnSiteID, Schedule };
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public ProcessRuleRow FindByProcessRuleID(global::System.Guid ProcessRuleID) {
                return (ProcessRuleRow)this.Rows.Find(new object[] { ProcessRuleID });
            }

            public override global::System.Data.DataTable Clone() {
                ProcessRuleDataTable cln = (ProcessRuleDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ProcessRuleDataTable();
            }

            internal void InitVars() {
                this.columnProcessRuleID = base.Columns["ProcessRuleID"];
                this.columnName = base.Columns["Name"];
                this.columnEnabled = base.Columns["Enabled"];
                this.columnProcessType = base.Columns["ProcessType"];
                this.columnProcessPath = base.Columns["ProcessPath"];
                this.columnArguments = base.Columns["Arguments"];
                this.columnWorkingDirectory = base.Columns["WorkingDirectory"];
                this.columnPathFilter = base.Columns["PathFilter"];
                this.columnPathFilterInverse = base.Columns["PathFilterInverse"];
                this.columnSiteFilterInverse = base.Columns["SiteFilterInverse"];
                this.columnUserFilterInverse = base.Columns["UserFilterInverse"];
                this.columnOnSuccess = base.Columns["OnSuccess"];
                this.columnOnError = base.Columns["OnError"];
                this.columnRowOrder = base.Columns["RowOrder"];
                this.columnRunAsUserID = base.Columns["RunAsUserID"];
                this.columnRunOnSiteID = base.Columns["RunOnSiteID"];
                this.columnSchedule = base.Columns["Schedule"];
            }

            private void InitClass() {
                this.columnProcessRuleID = new global::System.Data.DataColumn("ProcessRuleID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcessRuleID);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnEnabled = new global::System.Data.DataColumn("Enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnabled);
                this.columnProcessType = new global::System.Data.DataColumn("ProcessType", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcessType);
                this.columnProcessPath = new global::System.Data.DataColumn("ProcessPath", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcessPath);
                this.columnArguments = new global::System.Data.DataColumn("Arguments", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnArguments);
                this.columnWorkingDirectory = new global::System.Data.DataColumn("WorkingDirectory", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWorkingDirectory);
                this.columnPathFilter = new global::System.Data.DataColumn("PathFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPathFilter);
                this.columnPathFilterInverse = new global::System.Data.DataColumn("PathFilterInverse", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPathFilterInverse);
                this.columnSiteFilterInverse = new global::System.Data.DataColumn("SiteFilterInverse", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteFilterInverse);
                this.columnUserFilterInverse = new global::System.Data.DataColumn("UserFilterInverse", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserFilterInverse);
                this.columnOnSuccess = new global::System.Data.DataColumn("OnSuccess", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOnSuccess);
                this.columnOnError = new global::System.Data.DataColumn("OnError", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOnError);
                this.columnRowOrder = new global::System.Data.DataColumn("RowOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRowOrder);
                this.columnRunAsUserID = new global::System.Data.DataColumn("RunAsUserID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRunAsUserID);
                this.columnRunOnSiteID = new global::System.Data.DataColumn("RunOnSiteID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRunOnSiteID);
                this.columnSchedule = new global::System.Data.DataColumn("Schedule", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSchedule);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnProcessRuleID }, true));
                this.columnProcessRuleID.AllowDBNull = false;
                this.columnProcessRuleID.Unique = true;
                this.columnName.AllowDBNull = false;
                this.columnName.MaxLength = 1024;
                this.columnEnabled.AllowDBNull = false;
                this.columnEnabled.DefaultValue = false;
                this.columnProcessType.AllowDBNull = false;
                this.columnProcessPath.MaxLength = 1024;
                this.columnWorkingDirectory.MaxLength = 1024;
                this.columnPathFilter.MaxLength = 1024;
                this.columnPathFilterInverse.AllowDBNull = false;
                this.columnPathFilterInverse.DefaultValue = false;
                this.columnSiteFilterInverse.AllowDBNull = false;
                this.columnSiteFilterInverse.DefaultValue = false;
                this.columnUserFilterInverse.AllowDBNull = false;
                this.columnUserFilterInverse.DefaultValue = false;
                this.columnOnSuccess.AllowDBNull = false;
                this.columnOnSuccess.DefaultValue = false;
                this.columnOnError.AllowDBNull = false;
                this.columnOnError.DefaultValue = false;
                this.columnRowOrder.AllowDBNull = false;
                this.columnRowOrder.DefaultValue = 0;
                this.columnSchedule.MaxLength = 1024;
            }

            public ProcessRuleRow NewProcessRuleRow() {
                return (ProcessRuleRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProcessRuleRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ProcessRuleRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.ProcessRuleRowChanged != null)
                    this.ProcessRuleRowChanged(this, new ProcessRuleRowChangeEvent((ProcessRuleRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.ProcessRuleRowChanging != null)
                    this.ProcessRuleRowChanging(this, new ProcessRuleRowChangeEvent((ProcessRuleRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.ProcessRuleRowDeleted != null)
                    this.ProcessRuleRowDeleted(this, new ProcessRuleRowChangeEvent((ProcessRuleRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.ProcessRuleRowDeleting != null)
                    this.ProcessRuleRowDeleting(this, new ProcessRuleRowChangeEvent((ProcessRuleRow)e.Row, e.Action));
            }

            public void RemoveProcessRuleRow(ProcessRuleRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the ProcessRule table.</summary>
        public partial class ProcessRuleRow : global::System.Data.DataRow {
            private ProcessRuleDataTable tableProcessRule;

            internal ProcessRuleRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableProcessRule = (ProcessRuleDataTable)this.Table;
            }

            public global::System.Guid ProcessRuleID {
                get { return (global::System.Guid)this[this.tableProcessRule.ProcessRuleIDColumn]; }
                set { this[this.tableProcessRule.ProcessRuleIDColumn] = value; }
            }

            public string Name {
                get { return this.IsNull(this.tableProcessRule.NameColumn) ? null : (string)this[this.tableProcessRule.NameColumn]; }
                set { this[this.tableProcessRule.NameColumn] = value; }
            }

            public bool Enabled {
                get { return (bool)this[this.tableProcessRule.EnabledColumn]; }
                set { this[this.tableProcessRule.EnabledColumn] = value; }
            }

            public global::EnterpriseDT.Net.FtpServer.ConfigSchema.ProcessType ProcessType {
                get { return (global::EnterpriseDT.Net.FtpServer.ConfigSchema.ProcessType)(int)this[this.tableProcessRule.ProcessTypeColumn]; }
                set { this[this.tableProcessRule.ProcessTypeColumn] = (int)value; }
            }

            public string ProcessPath {
                get { return this.IsNull(this.tableProcessRule.ProcessPathColumn) ? null : (string)this[this.tableProcessRule.ProcessPathColumn]; }
                set { this[this.tableProcessRule.ProcessPathColumn] = value; }
            }

            public bool IsProcessPathNull() { return this.IsNull(this.tableProcessRule.ProcessPathColumn); }

            public void SetProcessPathNull() { this[this.tableProcessRule.ProcessPathColumn] = global::System.Convert.DBNull; }

            public string Arguments {
                get { return this.IsNull(this.tableProcessRule.ArgumentsColumn) ? null : (string)this[this.tableProcessRule.ArgumentsColumn]; }
                set { this[this.tableProcessRule.ArgumentsColumn] = value; }
            }

            public bool IsArgumentsNull() { return this.IsNull(this.tableProcessRule.ArgumentsColumn); }

            public void SetArgumentsNull() { this[this.tableProcessRule.ArgumentsColumn] = global::System.Convert.DBNull; }

            public string WorkingDirectory {
                get { return this.IsNull(this.tableProcessRule.WorkingDirectoryColumn) ? null : (string)this[this.tableProcessRule.WorkingDirectoryColumn]; }
                set { this[this.tableProcessRule.WorkingDirectoryColumn] = value; }
            }

            public bool IsWorkingDirectoryNull() { return this.IsNull(this.tableProcessRule.WorkingDirectoryColumn); }

            public void SetWorkingDirectoryNull() { this[this.tableProcessRule.WorkingDirectoryColumn] = global::System.Convert.DBNull; }

            public string PathFilter {
                get { return this.IsNull(this.tableProcessRule.PathFilterColumn) ? null : (string)this[this.tableProcessRule.PathFilterColumn]; }
                set { this[this.tableProcessRule.PathFilterColumn] = value; }
            }

            public bool IsPathFilterNull() { return this.IsNull(this.tableProcessRule.PathFilterColumn); }

            public void SetPathFilterNull() { this[this.tableProcessRule.PathFilterColumn] = global::System.Convert.DBNull; }

            public bool PathFilterInverse {
                get { return (bool)this[this.tableProcessRule.PathFilterInverseColumn]; }
                set { this[this.tableProcessRule.PathFilterInverseColumn] = value; }
            }

            public bool SiteFilterInverse {
                get { return (bool)this[this.tableProcessRule.SiteFilterInverseColumn]; }
                set { this[this.tableProcessRule.SiteFilterInverseColumn] = value; }
            }

            public bool UserFilterInverse {
                get { return (bool)this[this.tableProcessRule.UserFilterInverseColumn]; }
                set { this[this.tableProcessRule.UserFilterInverseColumn] = value; }
            }

            public bool OnSuccess {
                get { return (bool)this[this.tableProcessRule.OnSuccessColumn]; }
                set { this[this.tableProcessRule.OnSuccessColumn] = value; }
            }

            public bool OnError {
                get { return (bool)this[this.tableProcessRule.OnErrorColumn]; }
                set { this[this.tableProcessRule.OnErrorColumn] = value; }
            }

            public int RowOrder {
                get { return (int)this[this.tableProcessRule.RowOrderColumn]; }
                set { this[this.tableProcessRule.RowOrderColumn] = value; }
            }

            public global::System.Guid RunAsUserID {
                get {
                    if (this.IsNull(this.tableProcessRule.RunAsUserIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'RunAsUserID' in table 'ProcessRule' is DBNull.", null);
                    return (global::System.Guid)this[this.tableProcessRule.RunAsUserIDColumn];
                }
                set { this[this.tableProcessRule.RunAsUserIDColumn] = value; }
            }

            public bool IsRunAsUserIDNull() { return this.IsNull(this.tableProcessRule.RunAsUserIDColumn); }

            public void SetRunAsUserIDNull() { this[this.tableProcessRule.RunAsUserIDColumn] = global::System.Convert.DBNull; }

            public global::System.Guid RunOnSiteID {
                get {
                    if (this.IsNull(this.tableProcessRule.RunOnSiteIDColumn))
                        throw new global::System.Data.StrongTypingException("The value for column 'RunOnSiteID' in table 'ProcessRule' is DBNull.", null);
                    return (global::System.Guid)this[this.tableProcessRule.RunOnSiteIDColumn];
                }
                set { this[this.tableProcessRule.RunOnSiteIDColumn] = value; }
            }

            public bool IsRunOnSiteIDNull() { return this.IsNull(this.tableProcessRule.RunOnSiteIDColumn); }

            public void SetRunOnSiteIDNull() { this[this.tableProcessRule.RunOnSiteIDColumn] = global::System.Convert.DBNull; }

            public string Schedule {
                get { return this.IsNull(this.tableProcessRule.ScheduleColumn) ? null : (string)this[this.tableProcessRule.ScheduleColumn]; }
                set { this[this.tableProcessRule.ScheduleColumn] = value; }
            }

            public bool IsScheduleNull() { return this.IsNull(this.tableProcessRule.ScheduleColumn); }

            public void SetScheduleNull() { this[this.tableProcessRule.ScheduleColumn] = global::System.Convert.DBNull; }

            public ProcessRuleUserRow[] GetProcessRuleUserRows() {
                if (this.Table.ChildRelations["FK_ProcessRuleUser_ProcessRule_0"] == null)
                    return new ProcessRuleUserRow[0];
                return (ProcessRuleUserRow[])base.GetChildRows(this.Table.ChildRelations["FK_ProcessRuleUser_ProcessRule_0"]);
            }

            public ProcessRuleEventRow[] GetProcessRuleEventRows() {
                if (this.Table.ChildRelations["FK_ProcessRuleEvent_ProcessRule_0"] == null)
                    return new ProcessRuleEventRow[0];
                return (ProcessRuleEventRow[])base.GetChildRows(this.Table.ChildRelations["FK_ProcessRuleEvent_ProcessRule_0"]);
            }

            public ProcessRuleSiteRow[] GetProcessRuleSiteRows() {
                if (this.Table.ChildRelations["FK_ProcessRuleSite_ProcessRule_0"] == null)
                    return new ProcessRuleSiteRow[0];
                return (ProcessRuleSiteRow[])base.GetChildRows(this.Table.ChildRelations["FK_ProcessRuleSite_ProcessRule_0"]);
            }
        }

        /// <summary>Arguments of the ProcessRule row-change events.</summary>
        public class ProcessRuleRowChangeEvent : global::System.EventArgs {
            private ProcessRuleRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public ProcessRuleRowChangeEvent(ProcessRuleRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ProcessRuleRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void ProcessRuleRowChangeEventHandler(object sender, ProcessRuleRowChangeEvent e);

        /// <summary>The ProcessRuleUser table.</summary>
        [global::System.Serializable()]
        public partial class ProcessRuleUserDataTable : global::System.Data.TypedTableBase<ProcessRuleUserRow> {
            private global::System.Data.DataColumn columnProcessRuleID;
            private global::System.Data.DataColumn columnUserID;
            public event ProcessRuleUserRowChangeEventHandler ProcessRuleUserRowChanging;
            public event ProcessRuleUserRowChangeEventHandler ProcessRuleUserRowChanged;
            public event ProcessRuleUserRowChangeEventHandler ProcessRuleUserRowDeleting;
            public event ProcessRuleUserRowChangeEventHandler ProcessRuleUserRowDeleted;

            public ProcessRuleUserDataTable() {
                this.TableName = "ProcessRuleUser";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn ProcessRuleIDColumn { get { return this.columnProcessRuleID; } }
            public global::System.Data.DataColumn UserIDColumn { get { return this.columnUserID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public ProcessRuleUserRow this[int index] { get { return (ProcessRuleUserRow)this.Rows[index]; } }

            public void AddProcessRuleUserRow(ProcessRuleUserRow row) {
                this.Rows.Add(row);
            }

            public ProcessRuleUserRow AddProcessRuleUserRow(ProcessRuleRow parentProcessRuleRowByFK_ProcessRuleUser_ProcessRule_0, UserRow parentUserRowByFK_ProcessRuleUser_Usr_1) {
                ProcessRuleUserRow row = (ProcessRuleUserRow)this.NewRow();
                object[] values = new object[] { null, null };
                if (parentProcessRuleRowByFK_ProcessRuleUser_ProcessRule_0 != null)
                    values[0] = parentProcessRuleRowByFK_ProcessRuleUser_ProcessRule_0["ProcessRuleID"];
                if (parentUserRowByFK_ProcessRuleUser_Usr_1 != null)
                    values[1] = parentUserRowByFK_ProcessRuleUser_Usr_1["UserID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public ProcessRuleUserRow FindByProcessRuleIDUserID(global::System.Guid ProcessRuleID, global::System.Guid UserID) {
                return (ProcessRuleUserRow)this.Rows.Find(new object[] { ProcessRuleID, UserID });
            }

            public override global::System.Data.DataTable Clone() {
                ProcessRuleUserDataTable cln = (ProcessRuleUserDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ProcessRuleUserDataTable();
            }

            internal void InitVars() {
                this.columnProcessRuleID = base.Columns["ProcessRuleID"];
                this.columnUserID = base.Columns["UserID"];
            }

            private void InitClass() {
                this.columnProcessRuleID = new global::System.Data.DataColumn("ProcessRuleID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcessRuleID);
                this.columnUserID = new global::System.Data.DataColumn("UserID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnProcessRuleID, this.columnUserID }, true));
                this.columnProcessRuleID.AllowDBNull = false;
                this.columnUserID.AllowDBNull = false;
            }

            public ProcessRuleUserRow NewProcessRuleUserRow() {
                return (ProcessRuleUserRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProcessRuleUserRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ProcessRuleUserRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.ProcessRuleUserRowChanged != null)
                    this.ProcessRuleUserRowChanged(this, new ProcessRuleUserRowChangeEvent((ProcessRuleUserRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.ProcessRuleUserRowChanging != null)
                    this.ProcessRuleUserRowChanging(this, new ProcessRuleUserRowChangeEvent((ProcessRuleUserRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.ProcessRuleUserRowDeleted != null)
                    this.ProcessRuleUserRowDeleted(this, new ProcessRuleUserRowChangeEvent((ProcessRuleUserRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.ProcessRuleUserRowDeleting != null)
                    this.ProcessRuleUserRowDeleting(this, new ProcessRuleUserRowChangeEvent((ProcessRuleUserRow)e.Row, e.Action));
            }

            public void RemoveProcessRuleUserRow(ProcessRuleUserRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the ProcessRuleUser table.</summary>
        public partial class ProcessRuleUserRow : global::System.Data.DataRow {
            private ProcessRuleUserDataTable tableProcessRuleUser;

            internal ProcessRuleUserRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableProcessRuleUser = (ProcessRuleUserDataTable)this.Table;
            }

            public global::System.Guid ProcessRuleID {
                get { return (global::System.Guid)this[this.tableProcessRuleUser.ProcessRuleIDColumn]; }
                set { this[this.tableProcessRuleUser.ProcessRuleIDColumn] = value; }
            }

            public global::System.Guid UserID {
                get { return (global::System.Guid)this[this.tableProcessRuleUser.UserIDColumn]; }
                set { this[this.tableProcessRuleUser.UserIDColumn] = value; }
            }

            public UserRow UserRow {
                get { return (UserRow)this.GetParentRow(this.Table.ParentRelations["FK_ProcessRuleUser_Usr_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_ProcessRuleUser_Usr_1"]); }
            }

            public ProcessRuleRow ProcessRuleRow {
                get { return (ProcessRuleRow)this.GetParentRow(this.Table.ParentRelations["FK_ProcessRuleUser_ProcessRule_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_ProcessRuleUser_ProcessRule_0"]); }
            }
        }

        /// <summary>Arguments of the ProcessRuleUser row-change events.</summary>
        public class ProcessRuleUserRowChangeEvent : global::System.EventArgs {
            private ProcessRuleUserRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public ProcessRuleUserRowChangeEvent(ProcessRuleUserRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ProcessRuleUserRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void ProcessRuleUserRowChangeEventHandler(object sender, ProcessRuleUserRowChangeEvent e);

        /// <summary>The ProcessRuleEvent table.</summary>
        [global::System.Serializable()]
        public partial class ProcessRuleEventDataTable : global::System.Data.TypedTableBase<ProcessRuleEventRow> {
            private global::System.Data.DataColumn columnProcessRuleID;
            private global::System.Data.DataColumn columnEventType;
            public event ProcessRuleEventRowChangeEventHandler ProcessRuleEventRowChanging;
            public event ProcessRuleEventRowChangeEventHandler ProcessRuleEventRowChanged;
            public event ProcessRuleEventRowChangeEventHandler ProcessRuleEventRowDeleting;
            public event ProcessRuleEventRowChangeEventHandler ProcessRuleEventRowDeleted;

            public ProcessRuleEventDataTable() {
                this.TableName = "ProcessRuleEvent";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn ProcessRuleIDColumn { get { return this.columnProcessRuleID; } }
            public global::System.Data.DataColumn EventTypeColumn { get { return this.columnEventType; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public ProcessRuleEventRow this[int index] { get { return (ProcessRuleEventRow)this.Rows[index]; } }

            public void AddProcessRuleEventRow(ProcessRuleEventRow row) {
                this.Rows.Add(row);
            }

            public ProcessRuleEventRow AddProcessRuleEventRow(ProcessRuleRow parentProcessRuleRowByFK_ProcessRuleEvent_ProcessRule_0, string EventType) {
                ProcessRuleEventRow row = (ProcessRuleEventRow)this.NewRow();
                object[] values = new object[] { null, EventType };
                if (parentProcessRuleRowByFK_ProcessRuleEvent_ProcessRule_0 != null)
                    values[0] = parentProcessRuleRowByFK_ProcessRuleEvent_ProcessRule_0["ProcessRuleID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public ProcessRuleEventRow FindByProcessRuleIDEventType(global::System.Guid ProcessRuleID, string EventType) {
                return (ProcessRuleEventRow)this.Rows.Find(new object[] { ProcessRuleID, EventType });
            }

            public override global::System.Data.DataTable Clone() {
                ProcessRuleEventDataTable cln = (ProcessRuleEventDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ProcessRuleEventDataTable();
            }

            internal void InitVars() {
                this.columnProcessRuleID = base.Columns["ProcessRuleID"];
                this.columnEventType = base.Columns["EventType"];
            }

            private void InitClass() {
                this.columnProcessRuleID = new global::System.Data.DataColumn("ProcessRuleID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcessRuleID);
                this.columnEventType = new global::System.Data.DataColumn("EventType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEventType);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnProcessRuleID, this.columnEventType }, true));
                this.columnProcessRuleID.AllowDBNull = false;
                this.columnEventType.AllowDBNull = false;
                this.columnEventType.MaxLength = 1024;
            }

            public ProcessRuleEventRow NewProcessRuleEventRow() {
                return (ProcessRuleEventRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProcessRuleEventRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ProcessRuleEventRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.ProcessRuleEventRowChanged != null)
                    this.ProcessRuleEventRowChanged(this, new ProcessRuleEventRowChangeEvent((ProcessRuleEventRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.ProcessRuleEventRowChanging != null)
                    this.ProcessRuleEventRowChanging(this, new ProcessRuleEventRowChangeEvent((ProcessRuleEventRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.ProcessRuleEventRowDeleted != null)
                    this.ProcessRuleEventRowDeleted(this, new ProcessRuleEventRowChangeEvent((ProcessRuleEventRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.ProcessRuleEventRowDeleting != null)
                    this.ProcessRuleEventRowDeleting(this, new ProcessRuleEventRowChangeEvent((ProcessRuleEventRow)e.Row, e.Action));
            }

            public void RemoveProcessRuleEventRow(ProcessRuleEventRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the ProcessRuleEvent table.</summary>
        public partial class ProcessRuleEventRow : global::System.Data.DataRow {
            private ProcessRuleEventDataTable tableProcessRuleEvent;

            internal ProcessRuleEventRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableProcessRuleEvent = (ProcessRuleEventDataTable)this.Table;
            }

            public global::System.Guid ProcessRuleID {
                get { return (global::System.Guid)this[this.tableProcessRuleEvent.ProcessRuleIDColumn]; }
                set { this[this.tableProcessRuleEvent.ProcessRuleIDColumn] = value; }
            }

            public string EventType {
                get { return this.IsNull(this.tableProcessRuleEvent.EventTypeColumn) ? null : (string)this[this.tableProcessRuleEvent.EventTypeColumn]; }
                set { this[this.tableProcessRuleEvent.EventTypeColumn] = value; }
            }

            public ProcessRuleRow ProcessRuleRow {
                get { return (ProcessRuleRow)this.GetParentRow(this.Table.ParentRelations["FK_ProcessRuleEvent_ProcessRule_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_ProcessRuleEvent_ProcessRule_0"]); }
            }
        }

        /// <summary>Arguments of the ProcessRuleEvent row-change events.</summary>
        public class ProcessRuleEventRowChangeEvent : global::System.EventArgs {
            private ProcessRuleEventRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public ProcessRuleEventRowChangeEvent(ProcessRuleEventRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ProcessRuleEventRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void ProcessRuleEventRowChangeEventHandler(object sender, ProcessRuleEventRowChangeEvent e);

        /// <summary>The ProcessRuleSite table.</summary>
        [global::System.Serializable()]
        public partial class ProcessRuleSiteDataTable : global::System.Data.TypedTableBase<ProcessRuleSiteRow> {
            private global::System.Data.DataColumn columnProcessRuleID;
            private global::System.Data.DataColumn columnSiteID;
            public event ProcessRuleSiteRowChangeEventHandler ProcessRuleSiteRowChanging;
            public event ProcessRuleSiteRowChangeEventHandler ProcessRuleSiteRowChanged;
            public event ProcessRuleSiteRowChangeEventHandler ProcessRuleSiteRowDeleting;
            public event ProcessRuleSiteRowChangeEventHandler ProcessRuleSiteRowDeleted;

            public ProcessRuleSiteDataTable() {
                this.TableName = "ProcessRuleSite";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn ProcessRuleIDColumn { get { return this.columnProcessRuleID; } }
            public global::System.Data.DataColumn SiteIDColumn { get { return this.columnSiteID; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public ProcessRuleSiteRow this[int index] { get { return (ProcessRuleSiteRow)this.Rows[index]; } }

            public void AddProcessRuleSiteRow(ProcessRuleSiteRow row) {
                this.Rows.Add(row);
            }

            public ProcessRuleSiteRow AddProcessRuleSiteRow(ProcessRuleRow parentProcessRuleRowByFK_ProcessRuleSite_ProcessRule_0, SiteRow parentSiteRowByFK_ProcessRuleSite_Site_1) {
                ProcessRuleSiteRow row = (ProcessRuleSiteRow)this.NewRow();
                object[] values = new object[] { null, null };
                if (parentProcessRuleRowByFK_ProcessRuleSite_ProcessRule_0 != null)
                    values[0] = parentProcessRuleRowByFK_ProcessRuleSite_ProcessRule_0["ProcessRuleID"];
                if (parentSiteRowByFK_ProcessRuleSite_Site_1 != null)
                    values[1] = parentSiteRowByFK_ProcessRuleSite_Site_1["SiteID"];
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public ProcessRuleSiteRow FindByProcessRuleIDSiteID(global::System.Guid ProcessRuleID, global::System.Guid SiteID) {
                return (ProcessRuleSiteRow)this.Rows.Find(new object[] { ProcessRuleID, SiteID });
            }

            public override global::System.Data.DataTable Clone() {
                ProcessRuleSiteDataTable cln = (ProcessRuleSiteDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new ProcessRuleSiteDataTable();
            }

            internal void InitVars() {
                this.columnProcessRuleID = base.Columns["ProcessRuleID"];
                this.columnSiteID = base.Columns["SiteID"];
            }

            private void InitClass() {
                this.columnProcessRuleID = new global::System.Data.DataColumn("ProcessRuleID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProcessRuleID);
                this.columnSiteID = new global::System.Data.DataColumn("SiteID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteID);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnProcessRuleID, this.columnSiteID }, true));
                this.columnProcessRuleID.AllowDBNull = false;
                this.columnSiteID.AllowDBNull = false;
            }

            public ProcessRuleSiteRow NewProcessRuleSiteRow() {
                return (ProcessRuleSiteRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProcessRuleSiteRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ProcessRuleSiteRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.ProcessRuleSiteRowChanged != null)
                    this.ProcessRuleSiteRowChanged(this, new ProcessRuleSiteRowChangeEvent((ProcessRuleSiteRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.ProcessRuleSiteRowChanging != null)
                    this.ProcessRuleSiteRowChanging(this, new ProcessRuleSiteRowChangeEvent((ProcessRuleSiteRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.ProcessRuleSiteRowDeleted != null)
                    this.ProcessRuleSiteRowDeleted(this, new ProcessRuleSiteRowChangeEvent((ProcessRuleSiteRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.ProcessRuleSiteRowDeleting != null)
                    this.ProcessRuleSiteRowDeleting(this, new ProcessRuleSiteRowChangeEvent((ProcessRuleSiteRow)e.Row, e.Action));
            }

            public void RemoveProcessRuleSiteRow(ProcessRuleSiteRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the ProcessRuleSite table.</summary>
        public partial class ProcessRuleSiteRow : global::System.Data.DataRow {
            private ProcessRuleSiteDataTable tableProcessRuleSite;

            internal ProcessRuleSiteRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableProcessRuleSite = (ProcessRuleSiteDataTable)this.Table;
            }

            public global::System.Guid ProcessRuleID {
                get { return (global::System.Guid)this[this.tableProcessRuleSite.ProcessRuleIDColumn]; }
                set { this[this.tableProcessRuleSite.ProcessRuleIDColumn] = value; }
            }

            public global::System.Guid SiteID {
                get { return (global::System.Guid)this[this.tableProcessRuleSite.SiteIDColumn]; }
                set { this[this.tableProcessRuleSite.SiteIDColumn] = value; }
            }

            public SiteRow SiteRow {
                get { return (SiteRow)this.GetParentRow(this.Table.ParentRelations["FK_ProcessRuleSite_Site_1"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_ProcessRuleSite_Site_1"]); }
            }

            public ProcessRuleRow ProcessRuleRow {
                get { return (ProcessRuleRow)this.GetParentRow(this.Table.ParentRelations["FK_ProcessRuleSite_ProcessRule_0"]); }
                set { this.SetParentRow(value, this.Table.ParentRelations["FK_ProcessRuleSite_ProcessRule_0"]); }
            }
        }

        /// <summary>Arguments of the ProcessRuleSite row-change events.</summary>
        public class ProcessRuleSiteRowChangeEvent : global::System.EventArgs {
            private ProcessRuleSiteRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public ProcessRuleSiteRowChangeEvent(ProcessRuleSiteRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public ProcessRuleSiteRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void ProcessRuleSiteRowChangeEventHandler(object sender, ProcessRuleSiteRowChangeEvent e);

        /// <summary>The RuntimeVariable table.</summary>
        [global::System.Serializable()]
        public partial class RuntimeVariableDataTable : global::System.Data.TypedTableBase<RuntimeVariableRow> {
            private global::System.Data.DataColumn columnServerID;
            private global::System.Data.DataColumn columnDeactivated;
            private global::System.Data.DataColumn columnMessage;
            public event RuntimeVariableRowChangeEventHandler RuntimeVariableRowChanging;
            public event RuntimeVariableRowChangeEventHandler RuntimeVariableRowChanged;
            public event RuntimeVariableRowChangeEventHandler RuntimeVariableRowDeleting;
            public event RuntimeVariableRowChangeEventHandler RuntimeVariableRowDeleted;

            public RuntimeVariableDataTable() {
                this.TableName = "RuntimeVariable";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn ServerIDColumn { get { return this.columnServerID; } }
            public global::System.Data.DataColumn DeactivatedColumn { get { return this.columnDeactivated; } }
            public global::System.Data.DataColumn MessageColumn { get { return this.columnMessage; } }

            [global::System.ComponentModel.Browsable(false)]
            public int Count { get { return this.Rows.Count; } }

            public RuntimeVariableRow this[int index] { get { return (RuntimeVariableRow)this.Rows[index]; } }

            public void AddRuntimeVariableRow(RuntimeVariableRow row) {
                this.Rows.Add(row);
            }

            public RuntimeVariableRow AddRuntimeVariableRow(global::System.Guid ServerID, bool Deactivated, string Message) {
                RuntimeVariableRow row = (RuntimeVariableRow)this.NewRow();
                object[] values = new object[] { ServerID, Deactivated, Message };
                row.ItemArray = values;
                this.Rows.Add(row);
                return row;
            }

            public RuntimeVariableRow FindByServerID(global::System.Guid ServerID) {
                return (RuntimeVariableRow)this.Rows.Find(new object[] { ServerID });
            }

            public override global::System.Data.DataTable Clone() {
                RuntimeVariableDataTable cln = (RuntimeVariableDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override global::System.Data.DataTable CreateInstance() {
                return new RuntimeVariableDataTable();
            }

            internal void InitVars() {
                this.columnServerID = base.Columns["ServerID"];
                this.columnDeactivated = base.Columns["Deactivated"];
                this.columnMessage = base.Columns["Message"];
            }

            private void InitClass() {
                this.columnServerID = new global::System.Data.DataColumn("ServerID", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnServerID);
                this.columnDeactivated = new global::System.Data.DataColumn("Deactivated", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeactivated);
                this.columnMessage = new global::System.Data.DataColumn("Message", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMessage);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] { this.columnServerID }, true));
                this.columnServerID.AllowDBNull = false;
                this.columnServerID.Unique = true;
                this.columnDeactivated.AllowDBNull = false;
                this.columnDeactivated.DefaultValue = false;
            }

            public RuntimeVariableRow NewRuntimeVariableRow() {
                return (RuntimeVariableRow)this.NewRow();
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RuntimeVariableRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RuntimeVariableRow);
            }

            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if (this.RuntimeVariableRowChanged != null)
                    this.RuntimeVariableRowChanged(this, new RuntimeVariableRowChangeEvent((RuntimeVariableRow)e.Row, e.Action));
            }

            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if (this.RuntimeVariableRowChanging != null)
                    this.RuntimeVariableRowChanging(this, new RuntimeVariableRowChangeEvent((RuntimeVariableRow)e.Row, e.Action));
            }

            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if (this.RuntimeVariableRowDeleted != null)
                    this.RuntimeVariableRowDeleted(this, new RuntimeVariableRowChangeEvent((RuntimeVariableRow)e.Row, e.Action));
            }

            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if (this.RuntimeVariableRowDeleting != null)
                    this.RuntimeVariableRowDeleting(this, new RuntimeVariableRowChangeEvent((RuntimeVariableRow)e.Row, e.Action));
            }

            public void RemoveRuntimeVariableRow(RuntimeVariableRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>A row of the RuntimeVariable table.</summary>
        public partial class RuntimeVariableRow : global::System.Data.DataRow {
            private RuntimeVariableDataTable tableRuntimeVariable;

            internal RuntimeVariableRow(global::System.Data.DataRowBuilder rb) : base(rb) {
                this.tableRuntimeVariable = (RuntimeVariableDataTable)this.Table;
            }

            public global::System.Guid ServerID {
                get { return (global::System.Guid)this[this.tableRuntimeVariable.ServerIDColumn]; }
                set { this[this.tableRuntimeVariable.ServerIDColumn] = value; }
            }

            public bool Deactivated {
                get { return (bool)this[this.tableRuntimeVariable.DeactivatedColumn]; }
                set { this[this.tableRuntimeVariable.DeactivatedColumn] = value; }
            }

            public string Message {
                get { return this.IsNull(this.tableRuntimeVariable.MessageColumn) ? null : (string)this[this.tableRuntimeVariable.MessageColumn]; }
                set { this[this.tableRuntimeVariable.MessageColumn] = value; }
            }

            public bool IsMessageNull() { return this.IsNull(this.tableRuntimeVariable.MessageColumn); }

            public void SetMessageNull() { this[this.tableRuntimeVariable.MessageColumn] = global::System.Convert.DBNull; }
        }

        /// <summary>Arguments of the RuntimeVariable row-change events.</summary>
        public class RuntimeVariableRowChangeEvent : global::System.EventArgs {
            private RuntimeVariableRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            public RuntimeVariableRowChangeEvent(RuntimeVariableRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            public RuntimeVariableRow Row { get { return this.eventRow; } }

            public global::System.Data.DataRowAction Action { get { return this.eventAction; } }
        }

        public delegate void RuntimeVariableRowChangeEventHandler(object sender, RuntimeVariableRowChangeEvent e);
    }
}
#pragma warning restore 1591
