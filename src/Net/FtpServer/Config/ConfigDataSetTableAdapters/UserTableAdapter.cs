/*
 * Reads and writes rows of the Usr table in a SQLite configuration database through a typed
 * UserDataTable, using a Devart SQLite connection whose connection string comes from the
 * application settings. Reading goes through one SELECT command, which Fill and GetData both
 * install as the adapter's select command before filling a table. Changes go back in one of two
 * ways. The Update overloads hand changed rows to the adapter in bulk, while Delete and Insert
 * load their arguments into the adapter's prepared command parameters by position and run that
 * command once. Delete and Insert open the connection only when it is not already open, and close
 * it afterwards only if they found it closed, so a caller can keep one connection open across
 * several calls.
 */
namespace EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters {
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    public partial class UserTableAdapter : global::System.ComponentModel.Component {
        
        /// <summary>
        /// Builds a new, unopened Devart SQLiteConnection and stores it in _connection. The
        /// connection string is copied from the configConnectionString application setting at this
        /// moment, so a later change to that setting does not reach a connection that already
        /// exists.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitConnection() {
            // The connection starts closed; Delete and Insert open it on demand, and the adapter's
            // Fill and Update manage it themselves.
            this._connection = new global::Devart.Data.SQLite.SQLiteConnection();
            // A string is immutable, so this assignment fixes the connection string for this
            // connection object until something assigns a new one.
            this._connection.ConnectionString = global::EnterpriseDT.Net.FtpServer.Properties.Settings.Default.configConnectionString;
        }
        
        /// <summary>
        /// Builds the single read command that Fill and GetData rely on. The command is bound to
        /// the Connection property, so it shares the same connection object the adapter's other
        /// commands use through this class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        private void InitCommandCollection() {
            // The collection holds exactly one command, and both read methods use index 0. Adding
            // a query means growing this array and choosing its index in the method that uses it.
            this._commandCollection = new global::Devart.Data.SQLite.SQLiteCommand[1];
            this._commandCollection[0] = new global::Devart.Data.SQLite.SQLiteCommand();
            this._commandCollection[0].Connection = this.Connection;
            // The column order here matters to Insert, whose parameter indices follow the same
            // sequence: UserID at 0 through SSHPublicKeyEd25519 at 41. A column added or moved in
            // this list has to stay consistent with those positions. The table is named Usr here,
            // while Update(ConfigDataSet) addresses the table mapping by the name "User".
            this._commandCollection[0].CommandText = "SELECT        UserID, UserName, PasswordHash, AuthenticationTypeID, AuthorizationTypeID, FullName, Description, Enabled, LanguageID, CreatedTime, ModifiedTime, System, SSHPublicKeyRSA, SSHPublicKeyDSA, SSLCertificate, \r\n" +
                "                         PasswordEncrypted, Email, FTPEnabled, FTPSEnabled, SFTPEnabled, SCPEnabled, QuotaStorage, QuotaSpeedDownload, QuotaSpeedUpload, SSHTerminalEnabled, HTTPEnabled, HTTPSEnabled, Permissions, ExpiryDate, \r\n" +
                "                         ChangeSetID, SSHForwardingEnabled, JSSEnabled, SharingEnabled, SSHAuthTypes, SSHTerminalShell, FileEncryptionMode, HomeDirIsRoot, SSHPublicKeyECDSA, ReportDecryptedSize, TwoFactorAuthEnabled, \r\n" +
                "                         PasswordChangeTime, SSHPublicKeyEd25519\r\n" +
                "FROM            Usr";
            // Marks the text as a plain SQL statement rather than a stored procedure name.
            this._commandCollection[0].CommandType = global::System.Data.CommandType.Text;
        }

        /// <summary>
        /// Fills a caller-supplied table with every row of the Usr table and returns the count the
        /// adapter reports as added or refreshed. An empty table in the database gives 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(ConfigDataSet.UserDataTable dataTable) {
            // The select command is assigned on each call because the adapter object is shared,
            // and other code may have left a different SelectCommand on it.
            this.Adapter.SelectCommand = this.CommandCollection[0];
            // With ClearBeforeFill off, the fetched rows are merged into whatever the table
            // already holds instead of replacing it. That can leave stale rows behind when users
            // have been removed from the database.
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            // DataAdapter.Fill opens and closes the connection itself when it finds it closed, so
            // no explicit Open is needed here.
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        /// <summary>
        /// Returns a new UserDataTable holding every row of the Usr table. Unlike Fill, it discards
        /// the adapter's row count and ignores ClearBeforeFill, since the table starts empty.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, true)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        public virtual ConfigDataSet.UserDataTable GetData() {
            // The select command is set again for the same reason as in Fill: the adapter's
            // SelectCommand may have been changed since the last read.
            this.Adapter.SelectCommand = this.CommandCollection[0];
            // A fresh table means no clearing step is required before filling.
            ConfigDataSet.UserDataTable dataTable = new ConfigDataSet.UserDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }

        /// <summary>
        /// Writes all pending changes in the table back to the database. DbDataAdapter.Update runs
        /// the insert, update or delete command for each added, modified or deleted row, skips
        /// unchanged rows, and returns the total rows affected.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(ConfigDataSet.UserDataTable dataTable) {
            // If a row's command affects no rows, the adapter raises a DBConcurrencyException by
            // default. The rows processed before that point have already been written and
            // accepted.
            return this.Adapter.Update(dataTable);
        }
        
        /// <summary>
        /// Same as the table overload, but it locates the table inside the data set through the
        /// source table name "User". That name has to match the adapter's table mapping for the
        /// rows to be found.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(ConfigDataSet dataSet) {
            // Returns the rows affected. An unchanged data set issues no commands and returns 0.
            return this.Adapter.Update(dataSet, "User");
        }
        
        /// <summary>
        /// Sends one row by wrapping it in a one-element array, so it follows the same
        /// per-row-state rules as the array overload.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow dataRow) {
            // A row whose state is Unchanged produces no command, and the method then returns 0.
            return this.Adapter.Update(new global::System.Data.DataRow[] {
                        dataRow});
        }
        
        /// <summary>
        /// Sends only the given rows, each according to its RowState, and returns the total rows
        /// affected. Other changed rows in the same table stay pending.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        public virtual int Update(global::System.Data.DataRow[] dataRows) {
            // The rows may come from any part of the table; only these are written, and each is
            // accepted as it succeeds.
            return this.Adapter.Update(dataRows);
        }
        
        /// <summary>
        /// Deletes the row whose stored values match the original values passed, and returns the
        /// count from ExecuteNonQuery. That count is 0 when no row matched. Arguments go into
        /// DeleteCommand strictly by parameter index. Each nullable column takes two slots, a flag
        /// followed by the value, so the indices run further than the argument count. The binary
        /// columns (the SSH public keys, SSLCertificate and PasswordEncrypted) have no parameter
        /// here. UserName and AuthenticationTypeID must not be null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, true)]
        public virtual int Delete(global::System.Guid Original_UserID, string Original_UserName, string Original_PasswordHash, string Original_AuthenticationTypeID, string Original_AuthorizationTypeID, string Original_FullName, string Original_Description, short Original_Enabled, string Original_LanguageID, System.DateTime Original_CreatedTime, System.DateTime Original_ModifiedTime, short Original_System, string Original_Email, short Original_FTPEnabled, short Original_FTPSEnabled, short Original_SFTPEnabled, short Original_SCPEnabled, System.Nullable<long> Original_QuotaStorage, System.Nullable<long> Original_QuotaSpeedDownload, System.Nullable<long> Original_QuotaSpeedUpload, short Original_SSHTerminalEnabled, short Original_HTTPEnabled, short Original_HTTPSEnabled, string Original_Permissions, System.Nullable<System.DateTime> Original_ExpiryDate, System.Nullable<global::System.Guid> Original_ChangeSetID, short Original_SSHForwardingEnabled, short Original_JSSEnabled, short Original_SharingEnabled, System.Nullable<int> Original_SSHAuthTypes, string Original_SSHTerminalShell, int Original_FileEncryptionMode, short Original_HomeDirIsRoot, short Original_ReportDecryptedSize, short Original_TwoFactorAuthEnabled, System.Nullable<global::System.DateTime> Original_PasswordChangeTime) {
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[0])).Value = ((global::System.Guid)(Original_UserID));
            // A null UserName throws before the connection is touched. Parameter 0 has already
            // been written, but it only sits on the shared command until a later call overwrites
            // it.
            if ((Original_UserName == null)) {
                throw new global::System.ArgumentNullException("Original_UserName");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[1])).Value = ((string)(Original_UserName));
            }
            // Example: a null PasswordHash sets parameter 2 to 1 and parameter 3 to DBNull, while
            // a hash string sets parameter 2 to 0 and parameter 3 to that string. Every nullable
            // column that follows uses this flag-then-value pair, which is why later indices
            // advance by two for such columns.
            if ((Original_PasswordHash == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[2])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[3])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[2])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[3])).Value = ((string)(Original_PasswordHash));
            }
            // AuthenticationTypeID is required just like UserName, so it gets a single parameter,
            // index 4, and no null flag.
            if ((Original_AuthenticationTypeID == null)) {
                throw new global::System.ArgumentNullException("Original_AuthenticationTypeID");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[4])).Value = ((string)(Original_AuthenticationTypeID));
            }
            // AuthorizationTypeID may be null, so it takes the pair at 5 and 6, and Enabled lands
            // at 11 only after FullName and Description add two pairs more.
            if ((Original_AuthorizationTypeID == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[5])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[6])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[5])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[6])).Value = ((string)(Original_AuthorizationTypeID));
            }
            // FullName uses the pair at 7 and 8; the flag is 1 exactly when the original was null.
            if ((Original_FullName == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[7])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[8])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[7])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[8])).Value = ((string)(Original_FullName));
            }
            // Description uses the pair at 9 and 10. The short Enabled value that follows needs no
            // flag because a value type cannot be null.
            if ((Original_Description == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[9])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[10])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[9])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[10])).Value = ((string)(Original_Description));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[11])).Value = ((short)(Original_Enabled));
            // LanguageID uses the pair at 12 and 13. The two timestamps and System then take the
            // single slots 14 to 16.
            if ((Original_LanguageID == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[12])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[13])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[12])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[13])).Value = ((string)(Original_LanguageID));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[14])).Value = ((System.DateTime)(Original_CreatedTime));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[15])).Value = ((System.DateTime)(Original_ModifiedTime));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[16])).Value = ((short)(Original_System));
            // Email uses the pair at 17 and 18, which places FTPEnabled at 19 and the other
            // protocol switches at 20 to 22.
            if ((Original_Email == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[17])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[18])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[17])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[18])).Value = ((string)(Original_Email));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[19])).Value = ((short)(Original_FTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[20])).Value = ((short)(Original_FTPSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[21])).Value = ((short)(Original_SFTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[22])).Value = ((short)(Original_SCPEnabled));
            // Nullable value types are tested with HasValue rather than against null, and their
            // branches come in the opposite order. The flag still ends as 0 with a value and 1
            // without: a QuotaStorage of 500 gives parameter 23 = 0 and parameter 24 = 500, and no
            // quota gives 23 = 1 and 24 = DBNull.
            if ((Original_QuotaStorage.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[23])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[24])).Value = ((long)(Original_QuotaStorage.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[23])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[24])).Value = global::System.DBNull.Value;
            }
            // QuotaSpeedDownload uses the pair at 25 and 26, with the same HasValue rule as the
            // storage quota.
            if ((Original_QuotaSpeedDownload.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[25])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[26])).Value = ((long)(Original_QuotaSpeedDownload.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[25])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[26])).Value = global::System.DBNull.Value;
            }
            // QuotaSpeedUpload uses the pair at 27 and 28. The SSH terminal, HTTP and HTTPS
            // switches then take the single slots 29 to 31.
            if ((Original_QuotaSpeedUpload.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[27])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[28])).Value = ((long)(Original_QuotaSpeedUpload.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[27])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[28])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[29])).Value = ((short)(Original_SSHTerminalEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[30])).Value = ((short)(Original_HTTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[31])).Value = ((short)(Original_HTTPSEnabled));
            // Permissions is a reference type again, so the null test returns and the pair sits at
            // 32 and 33.
            if ((Original_Permissions == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[32])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[33])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[32])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[33])).Value = ((string)(Original_Permissions));
            }
            // ExpiryDate uses the pair at 34 and 35. A user with no expiry passes null, which
            // sends flag 1 and DBNull.
            if ((Original_ExpiryDate.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[34])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[35])).Value = ((System.DateTime)(Original_ExpiryDate.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[34])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[35])).Value = global::System.DBNull.Value;
            }
            // ChangeSetID uses the pair at 36 and 37. The three switches after it take the single
            // slots 38 to 40.
            if ((Original_ChangeSetID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[36])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[37])).Value = ((global::System.Guid)(Original_ChangeSetID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[36])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[37])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[38])).Value = ((short)(Original_SSHForwardingEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[39])).Value = ((short)(Original_JSSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[40])).Value = ((short)(Original_SharingEnabled));
            // SSHAuthTypes is a nullable int and uses the pair at 41 and 42.
            if ((Original_SSHAuthTypes.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[41])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[42])).Value = ((int)(Original_SSHAuthTypes.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[41])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[42])).Value = global::System.DBNull.Value;
            }
            // SSHTerminalShell uses the pair at 43 and 44. FileEncryptionMode, HomeDirIsRoot,
            // ReportDecryptedSize and TwoFactorAuthEnabled then fill the single slots 45 to 48.
            if ((Original_SSHTerminalShell == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[43])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[44])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[43])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[44])).Value = ((string)(Original_SSHTerminalShell));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[45])).Value = ((int)(Original_FileEncryptionMode));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[46])).Value = ((short)(Original_HomeDirIsRoot));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[47])).Value = ((short)(Original_ReportDecryptedSize));
            ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[48])).Value = ((short)(Original_TwoFactorAuthEnabled));
            // PasswordChangeTime is the last pair, at 49 and 50, so DeleteCommand must expose at
            // least 51 parameters in this order.
            if ((Original_PasswordChangeTime.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[49])).Value = ((object)(0));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[50])).Value = ((global::System.DateTime)(Original_PasswordChangeTime.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[49])).Value = ((object)(1));
                ((global::System.Data.Common.DbParameter)(this.Adapter.DeleteCommand.Parameters[50])).Value = global::System.DBNull.Value;
            }
            // The state is captured before any change so that the finally block can restore it.
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.DeleteCommand.Connection.State;
            // ConnectionState is a flags enum, so the Open bit is isolated with a bitwise AND. Any
            // state without that bit leads to an Open call.
            if (((this.Adapter.DeleteCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                // Opening here lets Delete run with no connection setup by the caller. A failure
                // to open propagates before any command runs.
                this.Adapter.DeleteCommand.Connection.Open();
            }
            // Assigned only inside the try block; if execution throws, the exception propagates
            // and no value is returned.
            int returnValue;
            try {
                // ExecuteNonQuery returns the number of rows removed, which the caller can check
                // to tell a match from a miss.
                returnValue = this.Adapter.DeleteCommand.ExecuteNonQuery();
            }
            finally {
                // The close happens even when ExecuteNonQuery throws. Only a connection that was
                // Closed on entry is closed again, and one the caller had opened stays open for
                // further work.
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.DeleteCommand.Connection.Close();
                }
            }
            // A result of 0 means no row matched every original value, for example when another
            // writer had already changed or removed the user.
            return returnValue;
        }
        
        /// <summary>
        /// Adds one Usr row built from the arguments through InsertCommand, and returns the rows
        /// affected reported by ExecuteNonQuery. Unlike Delete, each column has exactly one
        /// parameter, in the same order as the SELECT column list, so index n here is the nth
        /// selected column. Null references and empty nullables become DBNull. UserName and
        /// AuthenticationTypeID are the only arguments rejected when null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, true)]
        public virtual int Insert(global::System.Guid UserID, string UserName, string PasswordHash, string AuthenticationTypeID, string AuthorizationTypeID, string FullName, string Description, short Enabled, string LanguageID, System.DateTime CreatedTime, System.DateTime ModifiedTime, short System, byte[] SSHPublicKeyRSA, byte[] SSHPublicKeyDSA, byte[] SSLCertificate, byte[] PasswordEncrypted, string Email, short FTPEnabled, short FTPSEnabled, short SFTPEnabled, short SCPEnabled, System.Nullable<long> QuotaStorage, System.Nullable<long> QuotaSpeedDownload, System.Nullable<long> QuotaSpeedUpload, short SSHTerminalEnabled, short HTTPEnabled, short HTTPSEnabled, string Permissions, System.Nullable<System.DateTime> ExpiryDate, System.Nullable<global::System.Guid> ChangeSetID, short SSHForwardingEnabled, short JSSEnabled, short SharingEnabled, System.Nullable<int> SSHAuthTypes, string SSHTerminalShell, int FileEncryptionMode, short HomeDirIsRoot, byte[] SSHPublicKeyECDSA, short ReportDecryptedSize, short TwoFactorAuthEnabled, System.Nullable<System.DateTime> PasswordChangeTime, byte[] SSHPublicKeyEd25519) {
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[0])).Value = ((global::System.Guid)(UserID));
            // A null UserName throws ArgumentNullException after parameter 0 is set but before the
            // connection is touched. Types in this body are written with global::System because
            // the short parameter named System hides the System namespace inside this method.
            // Delete's parameter is called Original_System, so it has no such clash.
            if ((UserName == null)) {
                throw new global::System.ArgumentNullException("UserName");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[1])).Value = ((string)(UserName));
            }
            // Nullable string columns need no flag on insert: null maps straight to DBNull, so a
            // user created without a password hash gets a NULL PasswordHash.
            if ((PasswordHash == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[2])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[2])).Value = ((string)(PasswordHash));
            }
            // AuthenticationTypeID is required here as in Delete, and it sits at index 3 because
            // no flag slots precede it.
            if ((AuthenticationTypeID == null)) {
                throw new global::System.ArgumentNullException("AuthenticationTypeID");
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[3])).Value = ((string)(AuthenticationTypeID));
            }
            // AuthorizationTypeID, FullName and Description map null to DBNull at indices 4, 5 and
            // 6.
            if ((AuthorizationTypeID == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[4])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[4])).Value = ((string)(AuthorizationTypeID));
            }
            // FullName goes to index 5; an empty string is stored as given, and only null becomes
            // NULL.
            if ((FullName == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[5])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[5])).Value = ((string)(FullName));
            }
            // Description goes to index 6, followed by the Enabled value at 7.
            if ((Description == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[6])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[6])).Value = ((string)(Description));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[7])).Value = ((short)(Enabled));
            // LanguageID goes to index 8. The two timestamps and System take 9 to 11 as plain
            // values.
            if ((LanguageID == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[8])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[8])).Value = ((string)(LanguageID));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[9])).Value = ((global::System.DateTime)(CreatedTime));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[10])).Value = ((global::System.DateTime)(ModifiedTime));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[11])).Value = ((short)(System));
            // Binary key and certificate arrays are passed as the array itself, or as DBNull when
            // absent. These columns appear only on insert and in the SELECT, not among Delete's
            // parameters.
            if ((SSHPublicKeyRSA == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[12])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[12])).Value = ((byte[])(SSHPublicKeyRSA));
            }
            // SSHPublicKeyDSA goes to index 13 under the same null rule.
            if ((SSHPublicKeyDSA == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[13])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[13])).Value = ((byte[])(SSHPublicKeyDSA));
            }
            // SSLCertificate goes to index 14 under the same null rule.
            if ((SSLCertificate == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[14])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[14])).Value = ((byte[])(SSLCertificate));
            }
            // PasswordEncrypted goes to index 15. A null array stores NULL, while a zero-length
            // array is passed as an array rather than as NULL.
            if ((PasswordEncrypted == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[15])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[15])).Value = ((byte[])(PasswordEncrypted));
            }
            // Email goes to index 16, followed by the four protocol switches at 17 to 20.
            if ((Email == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[16])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[16])).Value = ((string)(Email));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[17])).Value = ((short)(FTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[18])).Value = ((short)(FTPSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[19])).Value = ((short)(SFTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[20])).Value = ((short)(SCPEnabled));
            // A QuotaStorage of 500 is stored as the long 500 at index 21; no value stores NULL.
            if ((QuotaStorage.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[21])).Value = ((long)(QuotaStorage.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[21])).Value = global::System.DBNull.Value;
            }
            // QuotaSpeedDownload goes to index 22 under the same HasValue rule.
            if ((QuotaSpeedDownload.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[22])).Value = ((long)(QuotaSpeedDownload.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[22])).Value = global::System.DBNull.Value;
            }
            // QuotaSpeedUpload goes to index 23. The SSH terminal, HTTP and HTTPS switches then
            // take 24 to 26.
            if ((QuotaSpeedUpload.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[23])).Value = ((long)(QuotaSpeedUpload.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[23])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[24])).Value = ((short)(SSHTerminalEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[25])).Value = ((short)(HTTPEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[26])).Value = ((short)(HTTPSEnabled));
            // Permissions goes to index 27, stored as NULL when null.
            if ((Permissions == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[27])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[27])).Value = ((string)(Permissions));
            }
            // ExpiryDate goes to index 28; a user without an expiry gets NULL.
            if ((ExpiryDate.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[28])).Value = ((global::System.DateTime)(ExpiryDate.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[28])).Value = global::System.DBNull.Value;
            }
            // ChangeSetID goes to index 29. The three switches after it take 30 to 32.
            if ((ChangeSetID.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[29])).Value = ((global::System.Guid)(ChangeSetID.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[29])).Value = global::System.DBNull.Value;
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[30])).Value = ((short)(SSHForwardingEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[31])).Value = ((short)(JSSEnabled));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[32])).Value = ((short)(SharingEnabled));
            // SSHAuthTypes goes to index 33 as an int, or NULL.
            if ((SSHAuthTypes.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[33])).Value = ((int)(SSHAuthTypes.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[33])).Value = global::System.DBNull.Value;
            }
            // SSHTerminalShell goes to index 34. FileEncryptionMode and HomeDirIsRoot follow at 35
            // and 36.
            if ((SSHTerminalShell == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[34])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[34])).Value = ((string)(SSHTerminalShell));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[35])).Value = ((int)(FileEncryptionMode));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[36])).Value = ((short)(HomeDirIsRoot));
            // SSHPublicKeyECDSA goes to index 37, matching its place in the SELECT list between
            // HomeDirIsRoot and ReportDecryptedSize.
            if ((SSHPublicKeyECDSA == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[37])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[37])).Value = ((byte[])(SSHPublicKeyECDSA));
            }
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[38])).Value = ((short)(ReportDecryptedSize));
            ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[39])).Value = ((short)(TwoFactorAuthEnabled));
            // PasswordChangeTime goes to index 40, after the two short switches at 38 and 39.
            if ((PasswordChangeTime.HasValue == true)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[40])).Value = ((global::System.DateTime)(PasswordChangeTime.Value));
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[40])).Value = global::System.DBNull.Value;
            }
            // SSHPublicKeyEd25519 is the last parameter, at index 41, matching the last selected
            // column.
            if ((SSHPublicKeyEd25519 == null)) {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[41])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.Common.DbParameter)(this.Adapter.InsertCommand.Parameters[41])).Value = ((byte[])(SSHPublicKeyEd25519));
            }
            // Same connection handling as Delete: remember the state, open only when the Open bit
            // is missing, and close afterwards only if the connection was Closed on entry.
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
            if (((this.Adapter.InsertCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                // Opening on demand means a caller inserting many users can open the connection
                // once beforehand to avoid reopening it on every call.
                this.Adapter.InsertCommand.Connection.Open();
            }
            int returnValue;
            try {
                // ExecuteNonQuery returns the number of rows inserted. A failing insert, for
                // example one that breaks a database constraint, surfaces as an exception from
                // this call.
                returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally {
                // Runs even when the insert throws, so a connection opened just for this call is
                // not left open.
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.InsertCommand.Connection.Close();
                }
            }
            // The affected-row count is returned unchanged for the caller to check.
            return returnValue;
        }
    }
}
#pragma warning restore 1591
