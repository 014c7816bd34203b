/*
 * Partial ConfigDataSet code that keeps configuration rows consistent and can write the whole data
 * set out as a SQL script. Row-event handlers enforce the rules: system users keep their enabled
 * state, folder names are unique under each parent, the system site keeps at least one file
 * protocol, and new rows get numbered default names. CopyProperties clones a site under fresh
 * ports and a new ID. GenerateCreateScript writes DROP, CREATE TABLE and INSERT statements,
 * relying on OrderTables to put parent tables before children and on GetSQLType and
 * GetDefaultValue for column types. The remaining helpers cover password encryption, change
 * logging, unique names, quoting, licence creation and the Authenticator table's typed columns;
 * handlers that check isInitialized do nothing until the data set has finished initializing.
 */
namespace EnterpriseDT.Net.FtpServer.Config {
    using System;
    using System.Data;
    using System.Collections;
    using System.Security.Cryptography;
    using System.Runtime.Serialization;
    using EnterpriseDT.Util.Debug;
    using EnterpriseDT.Util.License;
    using System.IO;
    using System.Collections.Generic;
    using EnterpriseDT.Net.Ftp;
    using EnterpriseDT.Net.FtpServer.Core;
    
    
    public partial class ConfigDataSet : DataSet {

        /// <summary>
        /// Runs when a user row is about to change and is skipped until initialization, so loading
        /// stored rows isn't checked. Only edits (Action Change) are examined; additions and
        /// deletions pass through.
        /// </summary>
        private void OnUserRowChanging(object sender, System.Data.DataRowChangeEventArgs e) {
            if (!isInitialized)
            {
                return;
            }

            if (e.Action == DataRowAction.Change) {
                UserRow user = (UserRow)e.Row;

                // The row's own change logic runs before the system-user checks, so it sees the
                // change even when one of the checks below then throws.
                user.OnRowChanging(sender, e);

                // For system users, every one except the web user must stay enabled, and the web
                // user must stay disabled; the ConfigException thrown here propagates to the code
                // that set the value.
                if (user.System)
                {
                    if (user.UserID != SystemGuids.WebUser)
                    {
                        if (!user.Enabled)
                        {
                            throw new ConfigException ("System users cannot be disabled.");
                        }
                    }
                    else
                    {
                        if (user.Enabled)
                        {
                            throw new ConfigException ("The web user cannot be enabled.");
                        }
                    } 
                }
            }
        }

        /// <summary>
        /// Counterpart of OnUserRowChanging after the change is applied: once initialized, it
        /// forwards edits to the row's OnRowChanged.
        /// </summary>
        private void OnUserRowChanged(object sender, System.Data.DataRowChangeEventArgs e) {
            if (!isInitialized)
            {
                return;
            }

            if (e.Action == DataRowAction.Change) {
                ((UserRow)e.Row).OnRowChanged(sender, e);
            }
        }

        /// <summary>
        /// Edits to a site-user row are forwarded to the UserRow it relates to, so a change to a
        /// user's per-site data is handled as a change to that user.
        /// </summary>
        private void OnSiteUserRowChanging(object sender, System.Data.DataRowChangeEventArgs e) {
            if (!isInitialized)
            {
                return;
            }
            
            if (e.Action == DataRowAction.Change) {
                ((SiteUserRow)e.Row).UserRow.OnRowChanging(sender, e);
            }
        }

        /// <summary>
        /// Same forwarding as the Changing handler, after the edit has been applied.
        /// </summary>
        private void OnSiteUserRowChanged(object sender, System.Data.DataRowChangeEventArgs e) {
            if (!isInitialized)
            {
                return;
            }

            if (e.Action == DataRowAction.Change) {
                ((SiteUserRow)e.Row).UserRow.OnRowChanged(sender, e);
            }
        }

        private void OnNewSiteRow(object sender, System.Data.DataTableNewRowEventArgs e) {
        }

        /// <summary>
        /// Makes targetSite a disabled copy of sourceSite. Every column is copied first, then the
        /// fields that must differ are replaced: the name gets the next free "New Site n" number,
        /// each protocol port gets a port no site row uses, and the copy receives a new SiteID. The
        /// SSL certificate and both SSH key pairs are cleared, and file encryption is reset.
        /// </summary>
        public static void CopyProperties(SiteRow sourceSite, SiteRow targetSite)
        {
            // The target row's table supplies both the column list and the rows searched for ports
            // and names, so targetSite must belong to a SiteDataTable.
            SiteDataTable sites = (SiteDataTable)targetSite.Table;

            foreach (System.Data.DataColumn column in sites.Columns) {
                if (sourceSite.IsNull(column)) {
                    targetSite[column] = System.DBNull.Value;
                }
                else {
                    targetSite[column] = sourceSite[column];
                }
            }

            // Both timestamps get the same local time.
            targetSite.CreatedTime = targetSite.ModifiedTime = DateTime.Now;

            targetSite.Enabled = false;
            // The source's name is not reused; numbering continues from existing "New Site n"
            // names, e.g. with "New Site 2" present the copy becomes "New Site 3".
            targetSite.Name = ConfigDataSet.GetNewName(targetSite.Table, "Name", "New Site ");

            // Ports are chosen one after another starting from the conventional ports; each search
            // checks every port column of every row in the table.
            targetSite.PortFTP = FindVacantPort(sites, 21);
            targetSite.PortFTPSImplicit = FindVacantPort(sites, 990);
            targetSite.PortHTTP = FindVacantPort(sites, 80);
            targetSite.PortHTTPS = FindVacantPort(sites, 443);
            targetSite.PortSFTP = FindVacantPort(sites, 22);

            // A fresh SiteID keeps the copy distinct from the source, whose ID was copied above.
            targetSite.SiteID = Guid.NewGuid();

            // Certificates and key pairs are not carried over, and file encryption is set to None.
            targetSite.SetSSLCertificateNull();
            targetSite.SetSSHKeyPairDSANull();
            targetSite.SetSSHKeyPairRSANull();
            
            targetSite.FileEncryptionMode = (int)FileEncryptionMode.None;
        }

        /// <summary>
        /// Finds a port number that no site row uses for any of its five protocol ports. It tries
        /// standardPort, then that value plus 1000, 2000 and so on below 65536, and only then moves
        /// on to standardPort + 1, up to standardPort + 9. Example for 21: if 21 is taken it tries
        /// 1021, 2021, ... 65021, then 22, 1022, and so on; ConfigException if every candidate is
        /// taken.
        /// </summary>
        private static int FindVacantPort(SiteDataTable sites, int standardPort)
        {
            for (int attempt = standardPort; attempt < standardPort + 10; attempt++) {
                for (int port = attempt; port < 65536; port += 1000) {
                    bool inUse = false;
                    foreach (SiteRow site in sites.Rows) {
                        // A port counts as in use if it equals any protocol port of any row,
                        // whatever protocol that row uses it for.
                        if (port == site.PortFTP || port == site.PortFTPSImplicit || port == site.PortHTTP || port == site.PortHTTPS || port == site.PortSFTP) {
                            inUse = true;
                            break;
                        }
                    }
                    if (!inUse) {
                        return port;
                    }
                }                
            }

            throw new ConfigException("No ports available");
        }

        /// <summary>
        /// Guard on the system site: if an edit leaves FTP, FTPS, implicit FTPS and SFTP all
        /// disabled, the attempt is logged and undone. RejectChanges reverts every pending change
        /// on that row, not just the protocol flags, and the HTTP settings are not part of the
        /// check.
        /// </summary>
        private void OnSiteRowChanged(object sender, System.Data.DataRowChangeEventArgs e) {
            SiteRow site = (SiteRow)e.Row;
            if (site.RowState == DataRowState.Modified && site.System && !site.FTPEnabled && !site.FTPSEnabled && !site.FTPSImplicitEnabled && !site.SFTPEnabled) {
                log.Warn("Rejected attempt to disable all protocols on admin site");
                site.RejectChanges();
            }
        }

        /// <summary>
        /// Gives each new server row the next "New Server n" name. Rows.Count is read before the
        /// new row is added, so 0 means this is the first server; it gets this machine's name and
        /// later servers get "(not set)".
        /// </summary>
        private void OnNewServerRow(object sender, System.Data.DataTableNewRowEventArgs e) {
            ServerRow server = (ServerRow)e.Row;
            server.Name = ConfigDataSet.GetNewName(server.Table, "Name", "New Server ");
            if (server.Table.Rows.Count == 0) {
                server.MachineName = Environment.MachineName;
            } else {
                server.MachineName = "(not set)";
            }
        }

        /// <summary>
        /// Names a new web app "New WebApp n", but only once the data set is initialized.
        /// </summary>
        private void OnNewWebAppRow(object sender, System.Data.DataTableNewRowEventArgs e) {
            if (!isInitialized) {
                return;
            }

            WebAppRow webApp = (WebAppRow)e.Row;
            webApp.Name = ConfigDataSet.GetNewName(webApp.Table, "Name", "New WebApp ");
        }

        private void OnWebAppRowChanged(object sender, System.Data.DataRowChangeEventArgs e) {
        }

        /// <summary>
        /// Forwards edits of a server row to its TriggerChanged after initialization.
        /// </summary>
        private void OnServerRowChanged(object sender, System.Data.DataRowChangeEventArgs e) {
            if (!isInitialized)
            {
                return;
            }

            if (e.Action == DataRowAction.Change) {
                ((ServerRow)e.Row).TriggerChanged(sender, e);
            }
        }

        /// <summary>
        /// New plug-in rows get a numbered default name and are marked non-system.
        /// </summary>
        private void OnNewPlugInRow(object sender, System.Data.DataTableNewRowEventArgs e) {
            PlugInRow plugIn = (PlugInRow) e.Row;
            plugIn.Name = ConfigDataSet.GetNewName(plugIn.Table, "Name", "New Plug-In ");
            plugIn.System = false;
        }

        /// <summary>
        /// New node types get a numbered name and default to allowing children, non-system and
        /// visible.
        /// </summary>
        private void OnNewNodeTypeRow(object sender, System.Data.DataTableNewRowEventArgs e) {
            NodeTypeRow nodeType = (NodeTypeRow)e.Row;
            nodeType.Name = ConfigDataSet.GetNewName(nodeType.Table, "Name", "New Node-Type ");
            nodeType.CanHaveChildren = true;
            nodeType.System = false;
            nodeType.Visible = true;
        }

        /// <summary>
        /// Validates a folder row before it changes, only while EnforceConstraints is on and only
        /// for rows that aren't deleted or detached. A name containing a slash or back-slash is
        /// refused, and so is a name already used by another row with the same parent.
        /// </summary>
        private void OnNodeRowChanging(object sender, System.Data.DataRowChangeEventArgs e) {
            NodeRow node = (NodeRow)e.Row;

            if (EnforceConstraints && node.RowState != DataRowState.Deleted && node.RowState != DataRowState.Detached) {
                // check forward-slash or back-slash
                if (node.Name.Contains("/") || node.Name.Contains("\\")) {
                    throw new ConstraintException("Folder names may not contain forward-slash or back-slash characters.");
                }

                // check if the name of the node already exists at this parent
                string selector = string.Format("Name='{0}' AND NodeID<>'{1}' AND ParentNodeID{2}",
                                                 Escape(node.Name), node.NodeID,
                                                 (!node.IsParentNodeIDNull() ? "='" + node.ParentNodeID + "'" : " IS NULL"));
                // The selector matches rows with the same Name, a different NodeID and the same
                // parent, or a null parent for top-level folders. Escape doubles apostrophes so
                // that Bob's is written 'Bob''s' in the expression. Case sensitivity follows the
                // data set's CaseSensitive setting, and any match means a duplicate.
                if (Node.Select(selector).Length > 0) {
                    throw new DuplicateNameException("A folder with the name, " + node.Name + ", already exists at this location.");
                }
            }
        }

        /// <summary>
        /// Every node row change, including additions and deletions, is passed to the row's
        /// OnRowChanged; this handler doesn't check isInitialized.
        /// </summary>
        private void OnNodeRowChanged(object sender, System.Data.DataRowChangeEventArgs e) {
            ((NodeRow)e.Row).OnRowChanged(sender, e);
        }

        /// <summary>
        /// Autogenerate a SQL script to create the configuration database.
        /// </summary>
        internal void GenerateCreateScript(string fileName, bool generateDrop)
        {
            // Writes the script with the foreign keys' ON DELETE and ON UPDATE rules included.
            GenerateCreateScript(fileName, generateDrop, true);
        }

        /// <summary>
        /// Autogenerate a SQL script to create the configuration database.
        /// </summary>
        internal void GenerateCreateScript(string fileName, bool generateDrop, bool generateRules)
        {
            // Creates or overwrites the file. The finally block closes it even when a table can't
            // be written, in which case the file holds the statements written so far.
            StreamWriter stringWriter = File.CreateText(fileName);
            try
            {
                // find tables that aren't runtime variables
                List<DataTable> tables = new List<DataTable>();
                // The RuntimeVariable table is left out of the DROP, CREATE and INSERT statements.
                foreach (DataTable t in this.Tables) {
                    if (t != this.RuntimeVariable) {
                        tables.Add(t);
                    }
                }

                // order the tables so that the relationships won't fail
                // (OrderTables lists children first, so parents are put first here)
                tables = OrderTables(tables);
                // OrderTables returns childless tables first and cyclical tables last. Reversing
                // puts the cyclical tables first and then the others parents before children, so
                // each non-cyclical table comes after the tables it references.
                tables.Reverse();

                // if generateDrop, write statement to drop any tables
                if (generateDrop)
                {
                    // drop child tables first
                    tables.Reverse();
                    // Tables are dropped children first, the reverse of creation order; the order
                    // is then restored for the CREATE statements.
                    foreach (DataTable table in tables)
                    {
                        stringWriter.WriteLine("DROP TABLE [" + table.TableName + "];");
                    }
                    // restore tables ordering
                    tables.Reverse();
                }

                // write create table statements
                foreach (DataTable table in tables) {

                    // Each column becomes one line: its bracketed name and SQL type, then DEFAULT,
                    // NOT NULL and UNIQUE where the column has them. The comma is written before
                    // every column but the first.
                    stringWriter.Write("CREATE TABLE [" + table.TableName + "] (");

                    // columns
                    bool firstColumn = true;
                    foreach (DataColumn column in table.Columns)
                    {
                        if (!firstColumn)
                        {
                            stringWriter.Write(",");
                        }
                        else
                        {
                            firstColumn = false;
                        }
                        stringWriter.WriteLine();
                        stringWriter.Write("  [" + column.ColumnName + "] " + GetSQLType(column));
                        // A default of null or DBNull writes no DEFAULT clause; any other default
                        // goes through GetDefaultValue, which throws for DateTime and Guid
                        // columns.
                        if (column.DefaultValue != null && !(column.DefaultValue is System.DBNull))
                        {
                            stringWriter.Write(" DEFAULT " + GetDefaultValue(column));
                        }
                        if (!column.AllowDBNull)
                        {
                            stringWriter.Write(" NOT NULL");
                        }
                        if (column.Unique)
                        {
                            stringWriter.Write(" UNIQUE");
                        }
                    }

                    // relationships
                    foreach (DataColumn column in table.Columns)
                    {
                        // GetParentRelation returns the first data-set relation whose child column
                        // is this column, so a column gets at most one FOREIGN KEY clause. Every
                        // relation it passes before the match is checked for single columns and
                        // equal MaxLength, so an invalid relation elsewhere in the data set can
                        // throw here too.
                        DataRelation relation = GetParentRelation(column);
                        if (relation != null)
                        {
                            //validate
                            ForeignKeyConstraint fkc = relation.ChildKeyConstraint;
                            if (fkc.Columns.Length > 1)
                                throw new NotSupportedException("Don't support relationships with more than one child column: " + fkc.ConstraintName);
                            if (fkc.RelatedColumns.Length > 1)
                                throw new NotSupportedException("Don't support relationships with more than one parent column: " + fkc.ConstraintName);
                            // Child and parent column lengths must match so that both columns get
                            // the same nvarchar size.
                            if (fkc.Columns[0].MaxLength != fkc.RelatedColumns[0].MaxLength)
                                throw new ArgumentException("The MaxLength of the child and the parent are not the same: " + fkc.ConstraintName);

                            stringWriter.WriteLine(",");
                            // field-level constraint
                            stringWriter.Write("  CONSTRAINT [" + fkc.ConstraintName + "]");
                            stringWriter.Write(" FOREIGN KEY ([" + fkc.Columns[0] + "])");
                            stringWriter.Write(" REFERENCES [" + fkc.RelatedTable.TableName + "]([" + fkc.RelatedColumns[0] + "])");

                            if (generateRules)
                            {
                                // Only the Cascade and SetNull delete rules and the Cascade update
                                // rule are written; any other rule adds no clause, leaving the
                                // database's default behavior.
                                switch (fkc.DeleteRule)
                                {
                                    case Rule.Cascade:
                                        stringWriter.Write(" ON DELETE CASCADE");
                                        break;
                                    case Rule.SetNull:
                                        stringWriter.Write(" ON DELETE SET NULL");
                                        break;
                                }
                                switch (fkc.UpdateRule)
                                {
                                    case Rule.Cascade:
                                        stringWriter.Write(" ON UPDATE CASCADE");
                                        break;
                                }
                            }
                        }
                    }

                    //primary key
                    if (table.PrimaryKey.Length > 0)
                    {
                        // A primary key, if the table has one, becomes a constraint named PK_ plus
                        // the table name, over its columns in key order.
                        stringWriter.WriteLine(",");

                        stringWriter.Write("  CONSTRAINT [PK_" + table.TableName + "] PRIMARY KEY (");

                        firstColumn = true;
                        foreach (DataColumn column in table.PrimaryKey)
                        {
                            if (!firstColumn)
                            {
                                stringWriter.Write(",");
                            }
                            else
                            {
                                firstColumn = false;
                            }
                            stringWriter.Write("[" + column.ColumnName + "]");
                        }
                        stringWriter.Write(")");
                    }

                    // Closes the column list; each table's statement ends with ");" on its own
                    // line.
                    stringWriter.WriteLine();
                    stringWriter.WriteLine(");");
                }

                // write insert statements
                foreach (DataTable table in tables) {
                    // Each row becomes an INSERT without a column list, so values follow the
                    // table's column order, exactly as in its CREATE statement. Tables are visited
                    // in the same order as the CREATE statements, and rows in table order.
                    foreach (DataRow row in table.Rows) {
                        stringWriter.Write(String.Format("INSERT INTO [{0}] VALUES (", table.TableName));

                        bool firstCol = true;
                        foreach (DataColumn column in table.Columns) {
                            if (!firstCol) {
                                stringWriter.Write(",");
                            } else {
                                firstCol = false;
                            }

                            if (row.IsNull(column)) {
                                stringWriter.Write("NULL");
                            } else {
                                object val = row[column];
                                // Strings and Guids are quoted with apostrophes doubled. DateTime
                                // is written to the second as 'yyyy-MM-dd HH:mm:ss', so fractions
                                // of a second are dropped, and bool becomes 1 or 0.
                                if (val is String || val is Guid) {
                                    stringWriter.Write("'" + Escape(val.ToString()) + "'");
                                } else if (val is DateTime) {
                                    stringWriter.Write("'" + ((DateTime)val).ToString("yyyy-MM-dd HH:mm:ss") + "'");
                                } else if (val is int) {
                                    stringWriter.Write(val.ToString());
                                } else if (val is bool) {
                                    stringWriter.Write(((bool)val) ? 1 : 0);
                                } else if (val is byte[]) {
                                    // Byte arrays become one hexadecimal literal with two
                                    // upper-case digits per byte; e.g. the bytes 10 and 255 give
                                    // 0x0AFF.
                                    stringWriter.Write("0x");
                                    foreach (byte b in (byte[])val) {
                                        stringWriter.Write(b.ToString("X2"));
                                    }
                                } else {
                                    // Any other value type, such as a long or a short, stops the
                                    // script with an ApplicationException.
                                    throw new ApplicationException("Unsupported type: " + val.GetType().FullName);
                                }
                            }
                        }

                        stringWriter.WriteLine(");");
                    }
                }
            }
            finally
            {
                stringWriter.Close();
            }
        }
       
        /// <summary>
        /// Returns the tables in an order that can be safely deleted from a SQL database,
        /// starting with children and ending with parents.
        /// </summary>
        public static List<DataTable> OrderTables(List<DataTable> tables)
        {
            // Combines the two lists from the overload below: the non-cyclical tables with
            // children first, followed by the cyclical ones in the order they were removed.
            List<DataTable> cyclical;
            List<DataTable> nonCyclical;
            OrderTables(tables, out nonCyclical, out cyclical);

            List<DataTable> reordered = new List<DataTable>();
            reordered.AddRange(nonCyclical);
            reordered.AddRange(cyclical);

            return reordered;
        }

        /// <summary>
        /// Splits tables in to non-cyclical and cyclical tables.  The non-cyclical
        /// tables are ordered such that any child tables come before parent tables.
        /// </summary>
        /// <param name="tables">The tables to be reordered and split.</param>
        /// <param name="nonCyclical">The non-cyclical tables ordered such that 
        /// children preceed parents.</param>
        /// <param name="cyclical">The cyclical tables that have to be handled
        /// differently.</param>
        public static void OrderTables(List<DataTable> tables, out List<DataTable> nonCyclical, out List<DataTable> cyclical)
        {
            // Builds a graph with one node per table and repeatedly removes a table that has no
            // remaining children. When every remaining node still has children, it instead removes
            // the first node for which IsParentRelationNullable is false for each of its parents,
            // and puts that node's table in the cyclical list. If no such node exists, it throws.
            // Relations to tables outside the list are ignored.
            nonCyclical = new List<DataTable>();
            cyclical = new List<DataTable>();

            // build tree of tables
            List<GraphNode> nodes = new List<GraphNode>();
            foreach (DataTable table in tables)
            {
                nodes.Add(new GraphNode(table));
            }

            // link parents and children
            foreach (GraphNode child in nodes)
            {
                // look at each of child's relations
                foreach (DataRelation parentRelation in child.Table.ParentRelations)
                {
                    // find parent(s)
                    foreach (GraphNode parent in nodes)
                    {
                        // Parents are matched by reference to the relation's parent table. A table
                        // with two relations to the same parent lists that parent twice, and the
                        // parent lists the child twice.
                        if (object.ReferenceEquals(parent.Table, parentRelation.ParentTable))
                        {
                            child.Parents.Add(parent);
                            parent.Children.Add(child);
                        }
                    }
                }
            }

            // move tables to new list, ordered from parents to children
            while (nodes.Count > 0)
            {
                // find a node that has no children
                GraphNode node = null;
                foreach (GraphNode childlessNode in nodes)
                {
                    // The first childless node in list order is taken, so tables with no relations
                    // keep their input order.
                    if (childlessNode.Children.Count == 0)
                    {
                        node = childlessNode;
                        break;
                    }
                }
                if (node != null)
                {
                    nonCyclical.Add(node.Table);
                }
                else
                {
                    // find a node that will become childless when we get around to it
                    foreach (GraphNode nodeUpForExtinction in nodes)
                    {
                        // Example: with tables A and B each the parent of the other, neither is
                        // childless. If IsParentRelationNullable is false for A's parent B, A goes
                        // to the cyclical list; B is then childless and goes to the non-cyclical
                        // list, so OrderTables returns B, A.
                        int pendingParentExecutions = 0;
                        foreach (GraphNode parentOfDoom in nodeUpForExtinction.Parents)
                        {
                            if (!nodeUpForExtinction.IsParentRelationNullable(parentOfDoom))
                            {
                                pendingParentExecutions++;
                            }
                        }
                        if (pendingParentExecutions == nodeUpForExtinction.Parents.Count)
                        {
                            node = nodeUpForExtinction;
                            break;
                        }
                    }

                    if (node == null)
                    {
                        // nodes must be cyclical
                        throw new ApplicationException("Non-nullable cyclic dependency detected in relationships");
                    }
                    else
                    {
                        cyclical.Add(node.Table);
                    }
                }

                // remove node from graph
                foreach (GraphNode parent in node.Parents)
                {
                    parent.Children.Remove(node);
                }
                nodes.Remove(node);
            } 
        }

        /// <summary>
        /// True when c is, by reference, one of t's primary-key columns.
        /// </summary>
        private static bool IsPrimaryKey(DataTable t, DataColumn c)
        {
            foreach (DataColumn pk in t.PrimaryKey) {
                if (ReferenceEquals(pk,c)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a column's .NET type to a SQL type name: string to nvarchar(MaxLength) (MaxLength
        /// 64 gives nvarchar(64)), bool to bit, int to int, DateTime to datetime, Guid to
        /// uniqueidentifier and byte[] to image. Any other type throws NotImplementedException.
        /// </summary>
        private static string GetSQLType(DataColumn c)
        {
            if (c.DataType == typeof(string))
            {
                // A string column without a MaxLength (-1, the DataColumn default) has no size to
                // give nvarchar, so it throws.
                if (c.MaxLength < 0)
                {
                    throw new ArgumentException("String columns must have a length defined: " + c.ColumnName);
                }
                return string.Format("nvarchar({0})", c.MaxLength);
            }
            if (c.DataType == typeof(bool))
            {
                return "bit";
            }
            if (c.DataType == typeof(int))
            {
                return "int";
            }
            if (c.DataType == typeof(DateTime))
            {
                return "datetime";
            }
            if (c.DataType == typeof(Guid))
            {
                return "uniqueidentifier";
            }
            if (c.DataType == typeof(byte[]))
            {
                return "image";
            }

            throw new NotImplementedException("Unsupported type: " + c.DataType.Name);
        }


        /// <summary>
        /// Scans every relation in the data set, not only those of the column's table, and matches
        /// the child column by reference.
        /// </summary>
        private DataRelation GetParentRelation(DataColumn childColumn)
        {
            foreach (DataRelation relation in Relations)
            {
                if (relation.ChildColumns.Length > 1)
                    throw new NotSupportedException("Don't support relationships with more than one child column: " + relation.RelationName);
                if (relation.ParentColumns.Length > 1)
                    throw new NotSupportedException("Don't support relationships with more than one parent column: " + relation.RelationName);
                if (relation.ChildColumns[0].MaxLength != relation.ParentColumns[0].MaxLength)
                    throw new ArgumentException("The MaxLength of the child and the parent are not the same: " + relation.RelationName);

                foreach (DataColumn child in relation.ChildColumns)
                {
                    if (ReferenceEquals(child, childColumn))
                    {
                        return relation;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Variant that looks only at the parent relations of the column's own table, and matches
        /// the child column by table and column name instead of by reference.
        /// </summary>
        private static DataRelation GetParentRelation(DataSet ds, DataColumn c)
        {
            foreach (DataRelation rel in c.Table.ParentRelations)
            {
                if (rel.ChildColumns.Length > 1)
                    throw new NotSupportedException("Don't support relationships with more than one child column: " + rel.RelationName);
                if (rel.ParentColumns.Length > 1)
                    throw new NotSupportedException("Don't support relationships with more than one parent column: " + rel.RelationName);
                if (rel.ChildColumns[0].MaxLength != rel.ParentColumns[0].MaxLength)
                    throw new ArgumentException("The MaxLength of the child and the parent are not the same: " + rel.RelationName);

                if (c.Table.TableName == rel.ChildTable.TableName && rel.ChildColumns[0].ColumnName == c.ColumnName)
                {
                    return rel;
                }
            }
            return null;
        }

        /// <summary>
        /// Renders a column default for a DEFAULT clause: strings are quoted with apostrophes
        /// doubled, bool becomes 0 or 1 and int its digits. DateTime, Guid and all other types
        /// throw.
        /// </summary>
        private static string GetDefaultValue(DataColumn c)
        {
            if (c.DefaultValue == null)
            {
                return null;
            }
            if (c.DataType == typeof(string))
            {
                return ("'" + Escape(c.DefaultValue.ToString()) + "'");
            }
            if (c.DataType == typeof(bool))
            {
                if (!(bool)c.DefaultValue) 
                {
                    return "0";
                }
                else
                {
                    return "1";
                }
            }
            if (c.DataType == typeof(int))
            {
                return c.DefaultValue.ToString();
            }
            if (c.DataType == typeof(DateTime))
            {
                throw new NotImplementedException("Default values for datetime not implemented: " + c.ColumnName);
            }
            if (c.DataType == typeof(Guid))
            {
                throw new NotImplementedException("Default values for uniqueidentifier not implemented: " + c.ColumnName);
            }

            throw new NotImplementedException("Unsupported type: " + c.DataType.Name);
        }

        /// <summary>
        /// Stores the admin password and, if adminConnection exists, sets the same password on it;
        /// setting the current value again does nothing.
        /// </summary>
        private void SetAdminPassword(string newPassword)
        {
            if (this.adminPassword == newPassword) {
                return;
            }

            this.adminPassword = newPassword;

            if (adminConnection != null) {
                adminConnection.Password = newPassword;
            }
        }

        /// <summary>
        /// A Guid encryption password is stored as its 16 bytes passed through Runtime.ProtectBytes
        /// and then Base64-encoded; DecryptEncryptionPassword undoes both steps in reverse order.
        /// </summary>
        internal static string EncryptEncryptionPassword(Guid pwd)
        {
            return Convert.ToBase64String(Runtime.ProtectBytes(pwd.ToByteArray()));
        }

        internal static Guid DecryptEncryptionPassword(string encryptedPasswordStr)
        {
            byte[] encryptedBytes = Convert.FromBase64String(encryptedPasswordStr);
            byte[] bytes = Runtime.UnprotectBytes(encryptedBytes);
            // The Guid constructor needs exactly 16 bytes, so unprotected data of any other length
            // throws ArgumentException.
            Guid result = new Guid(bytes);
            return result;
        }

        /// <summary>
        /// Encrypts text with EncryptionPassword; Decrypt is the inverse.
        /// </summary>
        internal byte[] Encrypt(string plainText)
        {
            return Runtime.EncryptString(plainText, EncryptionPassword);
        }

        /// <summary>
        /// Decrypts with EncryptionPassword first. On a CryptographicException it retries with the
        /// admin password, and throws ServerException if none is set; a failure of the retry
        /// propagates.
        /// </summary>
        internal string Decrypt(byte[] encryptedBytes)
        {
            try {
                return Runtime.DecryptString(encryptedBytes, EncryptionPassword);
            } catch (CryptographicException) {
                if (this.adminPassword == null) {
                    throw new EnterpriseDT.Net.FtpServer.Core.ServerException("Cannot decrypt password if admin password is not set.");
                }
                return Runtime.DecryptString(encryptedBytes, adminPassword);
            }
        }

        /// <summary>
        /// The LogChanges overloads fill in defaults (DEBUG level, the general log, summary only,
        /// no comment), and all of them end in the four-argument form.
        /// </summary>
        internal void LogChanges()
        {
            LogChanges(Level.DEBUG);
        }

        internal void LogChanges(EnterpriseDT.Util.Debug.Level level)
        {
            LogChanges(level, false);
        }

        internal void LogChanges(Level level, bool detailed)
        {
            LogChanges(level, false, detailed, null);
        }

        internal void LogChanges(Level level, bool useConfigLog, bool detailed, string comment)
        {
            // When the general log isn't enabled for the level, the method returns before counting
            // any rows; the config log is always written.
            Logger currentLog = (useConfigLog) ? configLog : log;
            if (!useConfigLog && !currentLog.IsEnabledFor(level))
                return;

            // An optional comment heads the entry, together with the current time and the machine
            // server's name.
            if (comment != null)
                currentLog.Log(level, false, true, "\n{0}: {1}, {2}", DateTime.Now, MachineServerRow.Name, comment);

            // Rows of each table are counted by state. Unchanged and detached rows aren't counted,
            // and a table with no changes logs nothing.
            foreach (DataTable t in this.Tables) {
                int added = 0;
                int modified = 0;
                int deleted = 0;

                foreach (DataRow row in t.Rows) {
                    switch (row.RowState) {
                        case DataRowState.Added:
                            added++;
                            break;
                        case DataRowState.Modified:
                            modified++;
                            break;
                        case DataRowState.Deleted:
                            deleted++;
                            break;
                        default:
                            break;
                    }
                }

                if (added > 0 || modified > 0 || deleted > 0) {
                    currentLog.Log(level, !useConfigLog, useConfigLog, "{0}:  {1} added, {2} modified, {3} deleted", t.TableName, added, modified, deleted);
                    // In detailed mode each changed row is also logged. Added rows show their
                    // current values and modified rows their values plus GetRowChanges. Deleted
                    // rows use their Original values, since a deleted row's current values can't
                    // be read.
                    if (detailed) {
                        foreach (DataRow row in t.Rows) {
                            switch (row.RowState) {
                                case DataRowState.Added:
                                    currentLog.Log(level, false, true, "  {0}", GetRowAsText(row, ", ", DataRowVersion.Default, false));
                                    break;
                                case DataRowState.Deleted:
                                    currentLog.Log(level, false, true, "  {0}", GetRowAsText(row, ", ", DataRowVersion.Original, false));
                                    break;
                                case DataRowState.Modified:
                                    currentLog.Log(level, false, true, "  {0}, {1}", GetRowAsText(row, ", ", DataRowVersion.Default, true), GetRowChanges(row, ", "));
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to find circular references between related tables.
        /// </summary>
        public void CheckDependencies()
        {
            // Writes each table name and its direct child tables with their delete rule, then
            // walks all descendants. Finding a table among its own descendants throws.
            foreach (DataTable t in this.Tables) {
                Console.WriteLine(t.TableName);
                FindThisTableInDescendants(t, t, "  ");
            }
        }

        /// <summary>
        /// Recursive method to find circular references between related tables.
        /// </summary>
        private void FindThisTableInDescendants(DataTable ancestor, DataTable parent, string indent)
        {
            // Depth-first walk. Only the children of the starting table are printed, indented two
            // spaces deeper at each level, and reaching the ancestor again throws
            // ApplicationException.
            foreach (DataRelation relation in parent.ChildRelations) {
                if (ReferenceEquals(ancestor, parent)) {
                    //Write out children who are top-level parents
                    Console.WriteLine(indent + relation.ChildTable.TableName + " " + relation.ChildKeyConstraint.DeleteRule.ToString());
                }
                if (ReferenceEquals(relation.ChildTable, ancestor)) {
                    throw new ApplicationException("NOOOOOO");
                }
                FindThisTableInDescendants(ancestor, relation.ChildTable, indent + "  ");
            }
        }

        /// <summary>
        /// Undo any configuration changes made on the admin site and reset to latest
        /// committed state.
        /// </summary>
        public void UndoChanges()
        {
            // Undo any changes to the configuration
            base.RejectChanges();

            // ChangesUndone is raised after every table has been rolled back, so listeners see the
            // reverted data.
            if (ChangesUndone != null)
                ChangesUndone(this, new EventArgs());
        }

        /// <summary>
        /// Overload without a filter, which searches every row.
        /// </summary>
        public static string GetNewName(DataTable table, string nameField, string prefix)
        {
            return GetNewName(table, nameField, prefix, null);
        }

        /// <summary>
        /// Returns prefix followed by one more than the largest integer suffix found after that
        /// prefix, compared case-insensitively. Example: with "New Site 1" and "new site 7" present
        /// and prefix "New Site ", the result is "New Site 8"; with no match it is "New Site 1". A
        /// filter limits the rows searched through DataTable.Select.
        /// </summary>
        public static string GetNewName(DataTable table, string nameField, string prefix, string filter)
        {
            int largest = 0;

            IEnumerable rows;
            if (filter != null) {
                rows = table.Select(filter);
            } else {
                rows = table.Rows;
            }

            foreach (DataRow row in rows) {
                // Deleted rows are skipped; reading a deleted row's current value would throw.
                if (row.RowState != DataRowState.Deleted) {
                    string name = (string)row[nameField];

                    // check for prefix matching new name plus extra chracters that parse to an integer
                    if (name.ToLower().StartsWith(prefix.ToLower())) {
                        int value;
                        // A suffix that isn't an integer, as in "New Site A", is ignored. TryParse
                        // accepts a sign, so "New Site -2" parses but never exceeds the starting
                        // value of zero.
                        if (Int32.TryParse(name.Substring(prefix.Length), out value)) {
                            if (value > largest)
                                largest = value;
                        }
                    }
                }
            }
            return prefix + (largest + 1);
        }

        /// <summary>
        /// Doubles every apostrophe so a value can sit inside '...' in the SQL script or in a
        /// DataTable expression; O'Neil becomes O''Neil.
        /// </summary>
        internal static string Escape(string s) {
            // Escape apostrophes with double apostrophes
            return s.Replace("'", "''");
        }

        /// <summary>
        /// Returns the first row of RuntimeVariable that isn't deleted. ConfigException when the
        /// table is missing or empty, or when all its rows are deleted.
        /// </summary>
        private RuntimeVariableRow GetRuntimeRow() {
            if (this.RuntimeVariable == null || this.RuntimeVariable.Count == 0) {
                throw new ConfigException("Runtime variable not set: ServerID");
            } else {
                foreach (RuntimeVariableRow row in this.RuntimeVariable) {
                    if (row.RowState != DataRowState.Deleted) {
                        return row;
                    }
                }
                throw new ConfigException("No undeleted rows in RuntimeVariable table.");
            }
        }

        internal static License GetLicense(string machineID, MachineIDType machineIDType, string activationKey)
        {
            // The activation key is first checked against a License built from the first embedded
            // string. If the key's format isn't correct for it, a License built from the second
            // string is returned, without checking the key against that one.
            License license = new License("0011010001040E1713352E83350AA71090B239278D924E091FCE8AF9789BF6EFF1CBBD6F05D34EB20A800570154615419DF5CB0C8C1A0D0551E48030C27CB380FFCA1977CC01198CD365417F93676082F9664366659EB692F40A7C776CF0D21DA55981AEA6AA340B7C8AC756C7E6BE7E692A2793031E123E8F043137FAF3C56E6C807EE1382604", activationKey, machineID, machineIDType);
            if (!license.ActivationKeyFormatCorrect())
            {
                license = new License("0011010001040AFF9F80713B2635D2BFF1BEAE2CCBEA5D68A7FFC93D733D919BE51DAEBBB0A593CB910722503EE8BE5BC6ABA8189285E12F5F1FAABB93CD0A8442E0B83B9408B3D09B7B076B50F4F1CBFFA943106E1201FEDF9FB771857A2E0E29DA1AF8A09A34453CC7DD5AF6D1649A631EF20706A025E53781A89375CFC497445EA311CA1CF5", activationKey, machineID, machineIDType);
            }
            return license;
        }

        /// <summary>
        /// Removes carriage returns, then splits on commas, spaces, semicolons, tabs and newlines.
        /// Empty entries are kept, so "a, b" gives "a", "" and "b"; a null argument throws.
        /// </summary>
        internal static string[] ParseStringList(string stringList) {
            return stringList.Replace("\r", "").Split(new char[] {',',' ',';','\t','\n'});
        }

        /// <summary>
        /// The value of column c in the row's chosen version, as text, or "&lt;deleted&gt;" for a
        /// deleted row, whose values aren't read.
        /// </summary>
        private static string GetValue(DataColumn c, ref VersionedRow rvd) {
            if (rvd.row.RowState == DataRowState.Deleted) {
                return "<deleted>";
            } else {
                return rvd.row[c, rvd.version].ToString();
            }
        }

        /// <summary>
        /// Lower-cases the text and removes spaces, so "My Site" becomes "mysite"; null gives null.
        /// </summary>
        internal static string FilterString<T>( string unfiltered ) where T : DataRow
        {
            if( unfiltered == null )
                return null;

            return unfiltered.ToLower().Replace( " ", "" );
        }


        [Serializable()]
        [System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class AuthenticatorDataTable : global::System.Data.TypedTableBase<AuthenticatorRow> {
        
            /// <summary>
            /// Each column field is returned by its matching Column property.
            /// </summary>
            private global::System.Data.DataColumn columnPlugInID;
            
            private global::System.Data.DataColumn columnSiteID;
            
            private global::System.Data.DataColumn columnUserID;
            
            private global::System.Data.DataColumn columnEnabled;
            
            private global::System.Data.DataColumn columnConfiguration;
            
            private global::System.Data.DataColumn columnCreatedTime;
            
            private global::System.Data.DataColumn columnModifiedTime;
            
            private global::System.Data.DataColumn columnChangeSetID;
            private AuthenticatorRowChangeEventHandler authenticatorRowChanging;
            private AuthenticatorRowChangeEventHandler authenticatorRowChanged;
            private AuthenticatorRowChangeEventHandler authenticatorRowDeleting;
            private AuthenticatorRowChangeEventHandler authenticatorRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public AuthenticatorDataTable() {
                this.TableName = "Authenticator";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal AuthenticatorDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected AuthenticatorDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                // InitVars runs after the base constructor has restored the table from the
                // serialized data.
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn PlugInIDColumn {
                get {
                    return this.columnPlugInID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn SiteIDColumn {
                get {
                    return this.columnSiteID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public global::System.Data.DataColumn UserIDColumn {
                get {
                    return this.columnUserID;
                }
            }
        }
    }
}
#pragma warning restore 1591
