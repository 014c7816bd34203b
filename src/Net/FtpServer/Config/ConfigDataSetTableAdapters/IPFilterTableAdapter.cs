/*
 * Reads and writes rows of the IPFilter table in a SQLite database, moving them to and from the
 * typed IPFilter table of ConfigDataSet. One connection is shared by the select command in the
 * command collection and by the adapter's insert, update and delete commands. That connection is
 * built on first use from the configConnectionString setting, and the Connection and Transaction
 * setters copy a new value onto the commands. Fill and GetData run the select through the adapter.
 * The table, data set and row Update overloads let the adapter choose insert, update or delete for
 * each row. Delete, Insert and the column-valued Update overloads bind parameters by position and
 * run one command directly.
 */
#pragma warning disable 1591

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
    public class IPFilterTableAdapter : global::System.ComponentModel.Component {
        
        /// <summary>
        /// Built on the first read of Adapter, by InitAdapter. It holds the table mapping and the
        /// insert, update and delete commands. Its SelectCommand is set only inside Fill and
        /// GetData, just before each read.
        /// </summary>
        private global::Devart.Data.SQLite.SQLiteDataAdapter _adapter;
        
        /// <summary>
        /// Stays null until Connection is first read or assigned. The same instance is handed to
        /// every command this class creates, so all of them open, close and transact together.
        /// </summary>
        private global::Devart.Data.SQLite.SQLiteConnection _connection;
        
        /// <summary>
        /// Only stored and handed out here. No method in this class begins, commits or rolls back a
        /// transaction; the setter just attaches the given one to the commands.
        /// </summary>
        private global::System.Data.Common.DbTransaction _transaction;
        
        /// <summary>
        /// Filled by InitCommandCollection with a single select command at index 0. Fill and
        /// GetData both depend on that index.
        /// </summary>
        private global::Devart.Data.SQLite.SQLiteCommand[] _commandCollection;

        /// <summary>
        /// Read only by Fill. GetData ignores it because it always fills a new, empty table.
        /// </summary>
        private bool _clearBeforeFill;
        
        /// <summary>
        /// Starts with ClearBeforeFill on, so a Fill call replaces the table's rows rather than
        /// adding to them unless the caller turns it off.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public IPFilterTableAdapter() {
            this.ClearBeforeFill = true;
        }
        
        /// <summary>
        /// Builds the adapter and its three commands on first access. InitAdapter reads Connection,
        /// so this may also create the default connection from settings.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected internal global::Devart.Data.SQLite.SQLiteDataAdapter Adapter {
            get {
                if ((this._adapter == null)) {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }
        
        /// <summary>
        /// The getter creates a connection from settings on first read. The setter stores the new
        /// connection and then moves every existing command over to it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal global::Devart.Data.SQLite.SQLiteConnection Connection {
            get {
                if ((this._connection == null)) {
                    this.InitConnection();
                }
                return this._connection;
            }
            set {
                // This must be stored before Adapter or CommandCollection is touched below. If
                // those are still unbuilt, their init methods read Connection, and they then pick
                // up this value instead of creating a default connection from settings.
                this._connection = value;
                // Reading Adapter here builds the adapter if needed. The null checks cover
                // commands that a caller may have removed from it.
                if ((this.Adapter.InsertCommand != null)) {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if ((this.Adapter.DeleteCommand != null)) {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if ((this.Adapter.UpdateCommand != null)) {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                // Reading CommandCollection may build it here. It then already uses the new
                // connection, so the reassignment in the loop simply repeats that.
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    if ((this.CommandCollection[i] != null)) {
                        ((global::Devart.Data.SQLite.SQLiteCommand)(this.CommandCollection[i])).Connection = value;
                    }
                }
            }
        }
        
        /// <summary>
        /// Only the setter does any work. It pushes the transaction onto the select command and
        /// onto the adapter's delete, insert and update commands, so a later Fill, direct
        /// Delete/Insert/Update, or batch Update all run inside it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        internal global::System.Data.Common.DbTransaction Transaction {
            get {
                return this._transaction;
            }
            set {
                this._transaction = value;
                // Index 0 is always filled by InitCommandCollection, so each element reached here
                // has a command to receive the transaction.
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    ((global::System.Data.Common.DbCommand)(this.CommandCollection[i])).Transaction = this._transaction;
                }

                // The adapter's own commands get the same transaction. Batch Update calls then run
                // inside it too, not just the direct command methods.
                if (((this.Adapter != null)
                            && (this.Adapter.DeleteCommand != null))) {
                    ((global::System.Data.Common.DbCommand)(this.Adapter.DeleteCommand)).Transaction = this._transaction;
                }
                if (((this.Adapter != null)
                            && (this.Adapter.InsertCommand != null))) {
                    ((global::System.Data.Common.DbCommand)(this.Adapter.InsertCommand)).Transaction = this._transaction;
                }
                if (((this.Adapter != null)
                            && (this.Adapter.UpdateCommand != null))) {
                    ((global::System.Data.Common.DbCommand)(this.Adapter.UpdateCommand)).Transaction = this._transaction;
                }
            }
        }
        
        /// <summary>
        /// Built on first read. Index 0 is the only entry, and it is the select of all IPFilter
        /// columns used by Fill and GetData.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        protected global::Devart.Data.SQLite.SQLiteCommand[] CommandCollection {
            get {
                if ((this._commandCollection == null)) {
                    this.InitCommandCollection();
                }
                return this._commandCollection;
            }
        }
        
        /// <summary>
        /// When true (the default from the constructor), Fill empties the target table before
        /// loading. When false, the loaded rows are added to whatever the table already holds.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public bool ClearBeforeFill {
            get {
                return this._clearBeforeFill;
            }
            set {
                this._clearBeforeFill = value;
            }
        }
        
        /// <summary>
        /// Sets up the adapter's table mapping and its delete, insert and update commands. The
        /// order in which parameters are added fixes their positions, and Delete, Insert and both
        /// column-valued Update methods assign values by those numeric positions. Inserting,
        /// removing or reordering a parameter here therefore means changing the indexes used there
        /// as well.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitAdapter() {
            this._adapter = new global::Devart.Data.SQLite.SQLiteDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            // A data adapter names an unnamed result set "Table" by default. This mapping sends
            // that result set into the IPFilter table of the data set.
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "IPFilter";
            // Each database column maps to a data set column of the same name. A renamed column
            // must change here, in every SQL string and in each SourceColumn below.
            tableMapping.ColumnMappings.Add("IPFilterID", "IPFilterID");
            tableMapping.ColumnMappings.Add("Name", "Name");
            tableMapping.ColumnMappings.Add("IsDenyBeforeAllow", "IsDenyBeforeAllow");
            tableMapping.ColumnMappings.Add("CreatedTime", "CreatedTime");
            tableMapping.ColumnMappings.Add("ModifiedTime", "ModifiedTime");
            tableMapping.ColumnMappings.Add("ChangeSetID", "ChangeSetID");
            this._adapter.TableMappings.Add(tableMapping);
            // For adapter-driven deletes, the SQL matches a row only if every column still holds
            // the value originally read. A row changed or removed elsewhere since it was read then
            // matches nothing.
            this._adapter.DeleteCommand = new global::Devart.Data.SQLite.SQLiteCommand();
            this._adapter.DeleteCommand.Connection = this.Connection;
            // ModifiedTime and ChangeSetID may be null, and a plain equals test against NULL is
            // never true in SQL, so each gets an IsNull flag. Flag 1 with a stored NULL matches
            // through the IS NULL branch. Flag 0 falls through to the equality test with the
            // original value.
            this._adapter.DeleteCommand.CommandText = "DELETE FROM \"main\".\"IPFilter\" WHERE ((\"IPFilterID\" = :Original_IPFilterID) AND (" +
                    "\"Name\" = :Original_Name) AND (\"IsDenyBeforeAllow\" = :Original_IsDenyBeforeA" +
                    "llow) AND (\"CreatedTime\" = :Original_CreatedTime) AND ((:IsNull_ModifiedTime =" +
                    " 1 AND \"ModifiedTime\" IS NULL) OR (\"ModifiedTime\" = :Original_ModifiedTime" +
                    ")) AND ((:IsNull_ChangeSetID = 1 AND \"ChangeSetID\" IS NULL) OR (\"ChangeSetID" +
                    "\" = :Original_ChangeSetID)))";
            this._adapter.DeleteCommand.CommandType = global::System.Data.CommandType.Text;
            // One variable is reused for every parameter. Each new SQLiteParameter is created
            // first and then added, so no settings carry over from the previous one.
            global::Devart.Data.SQLite.SQLiteParameter parameter;
            // Delete parameter positions: 0 Original_IPFilterID, 1 Original_Name, 2
            // Original_IsDenyBeforeAllow, 3 Original_CreatedTime, 4 IsNull_ModifiedTime, 5
            // Original_ModifiedTime, 6 IsNull_ChangeSetID, 7 Original_ChangeSetID.
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Original_IPFilterID";
            parameter.DbType = global::System.Data.DbType.Guid;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(40));
            parameter.IsNullable = true;
            parameter.SourceColumn = "IPFilterID";
            // With Original as the source version, a row-driven delete uses the values the row
            // held when it was loaded or last accepted, not any later edits.
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            // Only the provider-specific type is set for the name parameters. Unlike the other
            // columns, no DbType is given.
            parameter.ParameterName = "Original_Name";
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(3));
            parameter.IsNullable = true;
            parameter.SourceColumn = "Name";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Original_IsDenyBeforeAllow";
            parameter.DbType = global::System.Data.DbType.Int16;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(30));
            parameter.IsNullable = true;
            parameter.SourceColumn = "IsDenyBeforeAllow";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Original_CreatedTime";
            parameter.DbType = global::System.Data.DbType.DateTime;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(10));
            parameter.IsNullable = true;
            parameter.SourceColumn = "CreatedTime";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            // With SourceColumnNullMapping on, the adapter gives this parameter 1 when the row's
            // original ModifiedTime is null and 0 otherwise. This drives the IS NULL branch of the
            // WHERE clause without any code on the caller's side.
            parameter.ParameterName = "IsNull_ModifiedTime";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(20));
            parameter.IsNullable = true;
            parameter.SourceColumn = "ModifiedTime";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            parameter.SourceColumnNullMapping = true;
            this._adapter.DeleteCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Original_ModifiedTime";
            parameter.DbType = global::System.Data.DbType.DateTime;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(10));
            parameter.IsNullable = true;
            parameter.SourceColumn = "ModifiedTime";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            // This is the same null flag as the one for ModifiedTime, applied to ChangeSetID at
            // positions 6 and 7.
            parameter.ParameterName = "IsNull_ChangeSetID";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(20));
            parameter.IsNullable = true;
            parameter.SourceColumn = "ChangeSetID";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            parameter.SourceColumnNullMapping = true;
            this._adapter.DeleteCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Original_ChangeSetID";
            parameter.DbType = global::System.Data.DbType.Guid;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(40));
            parameter.IsNullable = true;
            parameter.SourceColumn = "ChangeSetID";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.DeleteCommand.Parameters.Add(parameter);
            // Insert parameters set no SourceVersion, so they take the default Current version:
            // the row's present values. Positions run 0 to 5 in column order.
            this._adapter.InsertCommand = new global::Devart.Data.SQLite.SQLiteCommand();
            this._adapter.InsertCommand.Connection = this.Connection;
            // Every column is supplied explicitly, including the IPFilterID key. No value is
            // generated by the database here.
            this._adapter.InsertCommand.CommandText = "INSERT INTO \"main\".\"IPFilter\" (\"IPFilterID\", \"Name\", \"IsDenyBeforeAllow\", \"Create" +
                    "dTime\", \"ModifiedTime\", \"ChangeSetID\") VALUES (:IPFilterID, :Name, :IsDenyBe" +
                    "foreAllow, :CreatedTime, :ModifiedTime, :ChangeSetID)";
            this._adapter.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "IPFilterID";
            parameter.DbType = global::System.Data.DbType.Guid;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(40));
            parameter.IsNullable = true;
            parameter.SourceColumn = "IPFilterID";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Name";
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(3));
            parameter.IsNullable = true;
            parameter.SourceColumn = "Name";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "IsDenyBeforeAllow";
            parameter.DbType = global::System.Data.DbType.Int16;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(30));
            parameter.IsNullable = true;
            parameter.SourceColumn = "IsDenyBeforeAllow";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "CreatedTime";
            parameter.DbType = global::System.Data.DbType.DateTime;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(10));
            parameter.IsNullable = true;
            parameter.SourceColumn = "CreatedTime";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "ModifiedTime";
            parameter.DbType = global::System.Data.DbType.DateTime;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(10));
            parameter.IsNullable = true;
            parameter.SourceColumn = "ModifiedTime";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "ChangeSetID";
            parameter.DbType = global::System.Data.DbType.Guid;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(40));
            parameter.IsNullable = true;
            parameter.SourceColumn = "ChangeSetID";
            this._adapter.InsertCommand.Parameters.Add(parameter);
            // The update command sets all six columns, including the key IPFilterID, so a row's
            // key may change. The WHERE clause is the same all-originals match used by the delete.
            this._adapter.UpdateCommand = new global::Devart.Data.SQLite.SQLiteCommand();
            this._adapter.UpdateCommand.Connection = this.Connection;
            this._adapter.UpdateCommand.CommandText = "UPDATE \"main\".\"IPFilter\" SET \"IPFilterID\" = :IPFilterID, \"Name\" = :Name, \"IsDen" +
                    "yBeforeAllow\" = :IsDenyBeforeAllow, \"CreatedTime\" = :CreatedTime, \"ModifiedTi" +
                    "me\" = :ModifiedTime, \"ChangeSetID\" = :ChangeSetID WHERE ((\"IPFilterID\" = :Orig" +
                    "inal_IPFilterID) AND (\"Name\" = :Original_Name) AND (\"IsDenyBeforeAllow\" = :Ori" +
                    "ginal_IsDenyBeforeAllow) AND (\"CreatedTime\" = :Original_CreatedTime) AND ((:Is" +
                    "Null_ModifiedTime = 1 AND \"ModifiedTime\" IS NULL) OR (\"ModifiedTime\" = :Origina" +
                    "l_ModifiedTime)) AND ((:IsNull_ChangeSetID = 1 AND \"ChangeSetID\" IS NULL) OR (\"C" +
                    "hangeSetID\" = :Original_ChangeSetID)))";
            this._adapter.UpdateCommand.CommandType = global::System.Data.CommandType.Text;
            // Update parameter positions 0 to 5 hold the new (Current) values in column order.
            // Positions 6 to 13, added further down, repeat the delete's original-value and
            // null-flag parameters in the same order, shifted by six.
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "IPFilterID";
            parameter.DbType = global::System.Data.DbType.Guid;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(40));
            parameter.IsNullable = true;
            parameter.SourceColumn = "IPFilterID";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Name";
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(3));
            parameter.IsNullable = true;
            parameter.SourceColumn = "Name";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "IsDenyBeforeAllow";
            parameter.DbType = global::System.Data.DbType.Int16;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(30));
            parameter.IsNullable = true;
            parameter.SourceColumn = "IsDenyBeforeAllow";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "CreatedTime";
            parameter.DbType = global::System.Data.DbType.DateTime;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(10));
            parameter.IsNullable = true;
            parameter.SourceColumn = "CreatedTime";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "ModifiedTime";
            parameter.DbType = global::System.Data.DbType.DateTime;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(10));
            parameter.IsNullable = true;
            parameter.SourceColumn = "ModifiedTime";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "ChangeSetID";
            parameter.DbType = global::System.Data.DbType.Guid;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(40));
            parameter.IsNullable = true;
            parameter.SourceColumn = "ChangeSetID";
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            // From here on the original values are added. Original_IPFilterID is position 6,
            // Original_Name 7, Original_IsDenyBeforeAllow 8, Original_CreatedTime 9, the
            // ModifiedTime flag and value 10 and 11, and the ChangeSetID flag and value 12 and 13.
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Original_IPFilterID";
            parameter.DbType = global::System.Data.DbType.Guid;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(40));
            parameter.IsNullable = true;
            parameter.SourceColumn = "IPFilterID";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Original_Name";
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(3));
            parameter.IsNullable = true;
            parameter.SourceColumn = "Name";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Original_IsDenyBeforeAllow";
            parameter.DbType = global::System.Data.DbType.Int16;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(30));
            parameter.IsNullable = true;
            parameter.SourceColumn = "IsDenyBeforeAllow";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Original_CreatedTime";
            parameter.DbType = global::System.Data.DbType.DateTime;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(10));
            parameter.IsNullable = true;
            parameter.SourceColumn = "CreatedTime";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "IsNull_ModifiedTime";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(20));
            parameter.IsNullable = true;
            parameter.SourceColumn = "ModifiedTime";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            parameter.SourceColumnNullMapping = true;
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Original_ModifiedTime";
            parameter.DbType = global::System.Data.DbType.DateTime;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(10));
            parameter.IsNullable = true;
            parameter.SourceColumn = "ModifiedTime";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "IsNull_ChangeSetID";
            parameter.DbType = global::System.Data.DbType.Int32;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(20));
            parameter.IsNullable = true;
            parameter.SourceColumn = "ChangeSetID";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            parameter.SourceColumnNullMapping = true;
            this._adapter.UpdateCommand.Parameters.Add(parameter);
            parameter = new global::Devart.Data.SQLite.SQLiteParameter();
            parameter.ParameterName = "Original_ChangeSetID";
            parameter.DbType = global::System.Data.DbType.Guid;
            parameter.SQLiteType = ((global::Devart.Data.SQLite.SQLiteType)(40));
            parameter.IsNullable = true;
            parameter.SourceColumn = "ChangeSetID";
            parameter.SourceVersion = global::System.Data.DataRowVersion.Original;
            this._adapter.UpdateCommand.Parameters.Add(parameter);
        }
        
        /// <summary>
        /// Only creates the connection and sets its string from the application settings. Opening
        /// is left to the adapter or to the command methods below.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitConnection() {
            this._connection = new global::Devart.Data.SQLite.SQLiteConnection();
            this._connection.ConnectionString = global::EnterpriseDT.Net.FtpServer.Properties.Settings.Default.configConnectionString;
        }
        
        /// <summary>
        /// Holds one select that reads all six columns of every IPFilter row, with no filter. Its
        /// column list must stay in line with the table mapping in InitAdapter.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitCommandCollection() {
            this._commandCollection = new global::Devart.Data.SQLite.SQLiteCommand[1];
            this._commandCollection[0] = new global::Devart.Data.SQLite.SQLiteCommand();
            this._commandCollection[0].Connection = this.Connection;
            this._commandCollection[0].CommandText = "SELECT IPFilterID, Name, IsDenyBeforeAllow, CreatedTime, ModifiedTime, ChangeSetID" +
                    " FROM \"main\".IPFilter";
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }
        
        /// <summary>
        /// Points the adapter at the select, clears the table if ClearBeforeFill is set, and loads
        /// every IPFilter row. The adapter opens a closed connection for the read and closes it
        /// again. The return value is the adapter's count of rows added or refreshed.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(ConfigDataSet.IPFilterDataTable dataTable) {
            // The select is assigned on each call, not in InitAdapter. So the adapter holds no
            // select command until the first Fill or GetData.
            this.Adapter.SelectCommand = this.CommandCollection[0];
            if ((this.ClearBeforeFill == true)) {
                // Skipped when ClearBeforeFill is false. The table's existing rows then stay, and
                // the read rows are loaded alongside them.
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        /// <summary>
        /// Same read as Fill, but into a new table that is returned. The adapter's row count is
        /// discarded, and ClearBeforeFill has no effect because the table starts empty.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, true)]
        public virtual ConfigDataSet.IPFilterDataTable GetData() {
            this.Adapter.SelectCommand = this.CommandCollection[0];
            ConfigDataSet.IPFilterDataTable dataTable = new ConfigDataSet.IPFilterDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }
        
        /// <summary>
        /// Sends each changed row of the table through the adapter. Added rows use the insert
        /// command, modified rows the update command and deleted rows the delete command. Each
        /// returned value is the adapter's total of affected rows. If a row-driven update or delete
        /// matches no row because originals no longer agree, the adapter raises a concurrency
        /// exception.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(ConfigDataSet.IPFilterDataTable dataTable) {
            return this.Adapter.Update(dataTable);
        }
        
        /// <summary>
        /// The table name passed here must match DataSetTable in the mapping set up by InitAdapter,
        /// so that the adapter finds the IPFilter table inside the data set.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(ConfigDataSet dataSet) {
            return this.Adapter.Update(dataSet, "IPFilter");
        }
        
        /// <summary>
        /// Wraps the single row in a one-element array so the same adapter path as the array
        /// overload is used.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow dataRow) {
            return this.Adapter.Update(new global::System.Data.DataRow[] {
                        dataRow});
        }

        /// <summary>
        /// Rows are handled by their RowState, as in the table overload. Rows in the Unchanged
        /// state cause no command.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow[] dataRows) {
            return this.Adapter.Update(dataRows);
        }
        
        /// <summary>
        /// Deletes the row whose stored values all equal the given originals, and returns the
        /// number of rows removed. That count is 0 when nothing matched, for example when the row
        /// was changed since it was read. Values are bound by position onto the delete command
        /// built in InitAdapter. The caller's connection state is kept: a connection opened here is
        /// closed again afterwards.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, true)]
        public virtual int Delete(System.Guid Original_IPFilterID, string Original_Name, short Original_IsDenyBeforeAllow, System.DateTime Original_CreatedTime, System.Nullable<System.DateTime> Original_ModifiedTime, System.Nullable<System.Guid> Original_ChangeSetID) {
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[0])).Value = ((System.Guid)(Original_IPFilterID));
            // A null name is refused before any database work. Parameter 0 has already been
            // assigned by then, and that value simply stays on the command until the next call
            // overwrites it.
            if ((Original_Name == null)) {
                throw new global::System.ArgumentNullException("Original_Name");
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[1])).Value = ((string)(Original_Name));
            }
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[2])).Value = ((short)(Original_IsDenyBeforeAllow));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[3])).Value = ((System.DateTime)(Original_CreatedTime));
            // Fills the null flag and value pair for ModifiedTime. With a value, position 4 gets 0
            // and position 5 the time, so the equality branch must match. With null, position 4
            // gets 1 and position 5 gets DBNull, so only a stored NULL matches.
            if ((Original_ModifiedTime.HasValue == true)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[4])).Value = ((object)(0));
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[5])).Value = ((System.DateTime)(Original_ModifiedTime.Value));
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[4])).Value = ((object)(1));
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[5])).Value = global::System.DBNull.Value;
            }
            // This is the same flag and value pairing for ChangeSetID at positions 6 and 7.
            if ((Original_ChangeSetID.HasValue == true)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[6])).Value = ((object)(0));
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[7])).Value = ((System.Guid)(Original_ChangeSetID.Value));
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[6])).Value = ((object)(1));
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.DeleteCommand.Parameters[7])).Value = global::System.DBNull.Value;
            }
            // The state is captured before opening, so the finally block below can tell whether
            // this method or the caller opened the connection.
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.DeleteCommand.Connection.State;
            // Open is tested as a flag, so the connection is opened here only when that flag is
            // absent from its state.
            if (((this.Adapter.DeleteCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.DeleteCommand.Connection.Open();
            }
            int returnValue;
            try {
                // The result is the number of rows the DELETE removed, as reported by the
                // provider.
                returnValue = this.Adapter.DeleteCommand.ExecuteNonQuery();
            }
            finally {
                // The connection is closed only if it was Closed on entry. A connection the caller
                // opened, for example for a transaction, stays open even when the delete throws.
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.DeleteCommand.Connection.Close();
                }
            }
            return returnValue;
        }
        
        /// <summary>
        /// Adds one row from the given column values and returns the provider's count of inserted
        /// rows. Name must not be null. Null ModifiedTime or ChangeSetID are written as database
        /// NULL. The connection is opened and restored in the same way as in Delete.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, true)]
        public virtual int Insert(System.Guid IPFilterID, string Name, short IsDenyBeforeAllow, System.DateTime CreatedTime, System.Nullable<System.DateTime> ModifiedTime, System.Nullable<System.Guid> ChangeSetID) {
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[0])).Value = ((System.Guid)(IPFilterID));
            // Parameter 0 is already assigned when this throws. No command is run.
            if ((Name == null)) {
                throw new global::System.ArgumentNullException("Name");
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[1])).Value = ((string)(Name));
            }
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[2])).Value = ((short)(IsDenyBeforeAllow));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[3])).Value = ((System.DateTime)(CreatedTime));
            // An absent value is written as DBNull, so the column is stored as NULL. The insert
            // has no null flags, because its parameters only supply values and never compare them.
            if ((ModifiedTime.HasValue == true)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[4])).Value = ((System.DateTime)(ModifiedTime.Value));
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[4])).Value = global::System.DBNull.Value;
            }
            if ((ChangeSetID.HasValue == true)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[5])).Value = ((System.Guid)(ChangeSetID.Value));
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.InsertCommand.Parameters[5])).Value = global::System.DBNull.Value;
            }
            // The connection state is saved so that only a connection opened by this method gets
            // closed in the finally block.
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
            if (((this.Adapter.InsertCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.InsertCommand.Connection.Open();
            }
            int returnValue;
            try {
                // The provider's affected-row count, normally 1 for a single-row insert.
                returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally {
                // As in Delete, a connection that was open on entry is left open.
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.InsertCommand.Connection.Close();
                }
            }
            return returnValue;
        }
        
        /// <summary>
        /// Overwrites all six columns of the row whose stored values match the originals, and
        /// returns the count of rows changed. That count is 0 if the row changed since it was read.
        /// New values fill positions 0 to 5, and originals with their null flags fill 6 to 13.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        public virtual int Update(System.Guid IPFilterID, string Name, short IsDenyBeforeAllow, System.DateTime CreatedTime, System.Nullable<System.DateTime> ModifiedTime, System.Nullable<System.Guid> ChangeSetID, System.Guid Original_IPFilterID, string Original_Name, short Original_IsDenyBeforeAllow, System.DateTime Original_CreatedTime, System.Nullable<System.DateTime> Original_ModifiedTime, System.Nullable<System.Guid> Original_ChangeSetID) {
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[0])).Value = ((System.Guid)(IPFilterID));
            // Both Name and Original_Name are checked. Either being null throws after some earlier
            // parameters have already been set, and no command is run.
            if ((Name == null)) {
                throw new global::System.ArgumentNullException("Name");
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[1])).Value = ((string)(Name));
            }
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[2])).Value = ((short)(IsDenyBeforeAllow));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[3])).Value = ((System.DateTime)(CreatedTime));
            // New nullable values become DBNull when absent. Only the original values further down
            // need the extra IS NULL flags, because only they appear in the WHERE clause.
            if ((ModifiedTime.HasValue == true)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[4])).Value = ((System.DateTime)(ModifiedTime.Value));
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[4])).Value = global::System.DBNull.Value;
            }
            if ((ChangeSetID.HasValue == true)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[5])).Value = ((System.Guid)(ChangeSetID.Value));
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[5])).Value = global::System.DBNull.Value;
            }
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[6])).Value = ((System.Guid)(Original_IPFilterID));
            if ((Original_Name == null)) {
                throw new global::System.ArgumentNullException("Original_Name");
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[7])).Value = ((string)(Original_Name));
            }
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[8])).Value = ((short)(Original_IsDenyBeforeAllow));
            ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[9])).Value = ((System.DateTime)(Original_CreatedTime));
            // The null flag and value for the original ModifiedTime sit at positions 10 and 11.
            // For example, if Original_ModifiedTime is null, 10 gets 1 and 11 gets DBNull, so the
            // row must still have NULL there to match.
            if ((Original_ModifiedTime.HasValue == true)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[10])).Value = ((object)(0));
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[11])).Value = ((System.DateTime)(Original_ModifiedTime.Value));
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[10])).Value = ((object)(1));
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[11])).Value = global::System.DBNull.Value;
            }
            // The original ChangeSetID uses the same pairing at positions 12 and 13.
            if ((Original_ChangeSetID.HasValue == true)) {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[12])).Value = ((object)(0));
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[13])).Value = ((System.Guid)(Original_ChangeSetID.Value));
            }
            else {
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[12])).Value = ((object)(1));
                ((global::Devart.Data.SQLite.SQLiteParameter)(this.Adapter.UpdateCommand.Parameters[13])).Value = global::System.DBNull.Value;
            }
            // Open and close handling follows Delete and Insert: the connection is opened only if
            // needed, and closed only if it was Closed on entry.
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.UpdateCommand.Connection.State;
            if (((this.Adapter.UpdateCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.UpdateCommand.Connection.Open();
            }
            int returnValue;
            try {
                // The provider's affected-row count. Callers can treat 0 as a lost
                // optimistic-concurrency check.
                returnValue = this.Adapter.UpdateCommand.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.UpdateCommand.Connection.Close();
                }
            }
            return returnValue;
        }
        
        /// <summary>
        /// Convenience overload without a new IPFilterID. It forwards Original_IPFilterID as the
        /// new key, so the key column is written back unchanged while the other columns take the
        /// new values.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Update, true)]
        public virtual int Update(string Name, short IsDenyBeforeAllow, System.DateTime CreatedTime, System.Nullable<System.DateTime> ModifiedTime, System.Nullable<System.Guid> ChangeSetID, System.Guid Original_IPFilterID, string Original_Name, short Original_IsDenyBeforeAllow, System.DateTime Original_CreatedTime, System.Nullable<System.DateTime> Original_ModifiedTime, System.Nullable<System.Guid> Original_ChangeSetID) {
            // The original key appears twice here on purpose. Once it is the value written to
            // IPFilterID, and once it is the value matched in the WHERE clause.
            return this.Update(Original_IPFilterID, Name, IsDenyBeforeAllow, CreatedTime, ModifiedTime, ChangeSetID, Original_IPFilterID, Original_Name, Original_IsDenyBeforeAllow, Original_CreatedTime, Original_ModifiedTime, Original_ChangeSetID);
        }
    }
}

#pragma warning restore 1591
