using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using System.Data;
using System.Linq;
using System.Threading;
using System.Text;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.SecurityServices;
using EnterpriseDT.Util;
using EnterpriseDT.Util.License;

namespace EnterpriseDT.Net.FtpServer.Config
{
    /// <summary>
    /// Contains the collective configuration information of a specific
    /// FTP Server including but not limited to general options, protocols,
    /// access lists, users etc.
    /// </summary>
    public partial class ConfigDataSet
    {
        private void ThrowMergeConflictException(string error, DataRow newRow, DataRow oldRow)
        {
            if( log.ErrorEnabled )
            {
                log.Error("Merge conflict: {0}", null, error);
                log.Error("  Old: {0} - {1}", null, oldRow.RowState, GetRowAsText(oldRow));
                log.Error("  New: {0} - {1}", null, newRow.RowState, GetRowAsText(newRow));
            }
            throw new MergeConflictException(oldRow, newRow);
        }

        #region Static misc methods

        /// <summary>
        /// Returns the values of row's primary key, or null if the row's
        /// table doesn't define primary-key columns.
        /// </summary>
        public static object[] GetPrimaryKey(DataRow row)
        {
            DataColumn[] cols = row.Table.PrimaryKey;
            // Original is preferred so that deleted rows, and rows whose key was edited, still
            // yield the key they are stored under.
            DataRowVersion version = (row.HasVersion(DataRowVersion.Original) ? DataRowVersion.Original : DataRowVersion.Current);
            if (cols.Length == 0)
                return null;

            object[] primaryKey = new object[cols.Length];
            for (int i = 0; i < cols.Length; i++)
                primaryKey[i] = row[cols[i], version];

            return primaryKey;
        }

        /// <summary>
        /// Returns a string representation of a DataRow, listing the column names and their
        /// values. E.g.
        /// <code>[Unchanged], Column1="value1", Column2="value2", etc...</code>
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static string GetRowAsText(DataRow row)
        {
            return GetRowAsText(row, ", ");
        }

        /// <summary>
        /// Returns a string representation of a DataRow, listing the column names and their
        /// values. E.g.
        /// <code>[Unchanged], Column1="value1", Column2="value2", etc...</code>
        /// </summary>
        /// <param name="row"></param>
        /// <param name="delimiter"></param>
        public static string GetRowAsText(DataRow row, string delimiter)
        {
            return GetRowAsText(row, delimiter, DataRowVersion.Default);
        }

        /// <summary>
        /// Returns a string representation of a DataRow, listing the column names and their
        /// values. E.g.
        /// <code>[Unchanged], Column1="value1", Column2="value2", etc...</code>
        /// </summary>
        /// <param name="row"></param>
        /// <param name="delimiter"></param>
        /// <param name="version"></param>
        public static string GetRowAsText(DataRow row, string delimiter, DataRowVersion version)
        {
            return GetRowAsText(row, delimiter, version, false);
        }

        /// <summary>
        /// Dumps out the contents of a row into a string representation.
        /// E.g.
        /// <code>[Unchanged], Column1="value1", Column2="value2", etc...</code>
        /// </summary>
        /// <param name="row"></param>
        /// <param name="delimiter"></param>
        /// <param name="version"></param>
        /// <param name="primaryKeyOnly">Whether to output only the primary key</param>
        public static string GetRowAsText(DataRow row, string delimiter, DataRowVersion version, bool primaryKeyOnly)
        {
            StringBuilder sb = new StringBuilder();
            // The output starts with the row state, e.g. "Modified: UserID=..., UserName=...".
            sb.Append(row.RowState).Append(": ");

            List<DataColumn> columns = new List<DataColumn>();
            // Key columns are written first, in key order, and the remaining columns follow. The
            // Contains check keeps a key column from appearing twice.
            columns.AddRange(row.Table.PrimaryKey);

            bool first = true;
            foreach( DataColumn column in columns )
            {
                if (!first)
                {
                    sb.Append(delimiter);
                }
                first = false;
                sb.Append(column.ColumnName).Append("=").Append(row[column, version]);
            }

            if( !primaryKeyOnly )
            {
                foreach( DataColumn column in row.Table.Columns )
                {
                    if( !columns.Contains(column) )
                    {
                        sb.Append(delimiter);
                        sb.Append(column.ColumnName).Append("=").Append(row[column, version]);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Searches the given table exhaustively for a row with exactly the same values as
        /// in the <code>other</code> <code>DataRow</code>.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="other"></param>
        /// <param name="version"></param>
        public static DataRow FindRowInTable(DataTable table, DataRow other, DataRowVersion version)
        {
            // The scan is linear, and rows are compared value by value rather than by key. Deleted
            // rows are skipped because their Default version cannot be read.
            foreach (DataRow row in table.Rows)
            {
                // Don't select against deleted
                if (row.RowState != DataRowState.Deleted)
                {
                    // Are they same row?
                    if (AreRowsSame(row, DataRowVersion.Default, other, version))
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the row in the specified table by its primary key. Returns null
        /// if no such row exists.
        /// </summary>
        public static DataRow FindRowInTable(DataTable table, object[] primaryKey)
        {
            // Find would throw on a null or empty key, so null is returned instead.
            if (primaryKey == null || primaryKey.Length == 0)
            {
                return null;
            }

            return table.Rows.Find(primaryKey);
        }

        /// <summary>
        /// Returns true if and only if a row exists in the specified table with the specified
        /// primary key.
        /// </summary>
        public static bool RowExistsInTable(DataTable table, object[] primaryKey)
        {
            return FindRowInTable(table, primaryKey) != null;
        }

        #endregion Static misc methods

		#region Misc methods

		/// <summary>
		/// Checks that the name is unique to the specified DataRow or if
		/// not specified for all such types.  If a collision is found, an
		/// ArgumentException is thrown with an accompanying description of
		/// the error.  If no problem is found, the unique name is returned.
		/// </summary>
		public string VerifyNameUnique<T>(string nameOrID, T existingRow = null) where T: DataRow
		{
			if (string.IsNullOrWhiteSpace(nameOrID))
			{
				throw new ArgumentNullException("name");
			}

			// Check for duplicates
			T existing = FindRow<T>(nameOrID, throwIfNotExist: false, checkPartialMatch: false);
			// A match on the row being renamed itself is allowed, so a row can keep its own name.
			if (existing != null && ReferenceEquals(existing, existingRow) == false)
			{
				throw new ArgumentException("The name, " + nameOrID + ", is already being used.");
			}

			return nameOrID;
		}

        /// <summary>
        /// Finds a pluginfolder, nodetype, plugin, or user row by its name.
        ///
        /// If throwIfNotExist is true and the row does not exist, an exception is thrown.
        /// If throwIfNotExist is false and the row does not exist, then null is returned.
        /// 
        /// checkPartialMatch can be set to false to not allow the function to match on partial row match
        /// </summary>
        public T FindRow<T>(string nameOrID, bool throwIfNotExist = true, bool checkPartialMatch = true) where T:DataRow
		{
			if (string.IsNullOrWhiteSpace(nameOrID))
			{
				if( throwIfNotExist )
				{
					throw new ArgumentNullException("nameOrID");
				}
				return null;
			}

			// Derive the table name from the row class name
			string tableName = typeof(T).Name.Replace("Row", "");

			// Find the table to search
			DataTable table = Tables[tableName];
			if (table == null)
			{
				throw new ArgumentException("Table '" + tableName + "' not found in the dataset.");
			}

			// Derive the primary key column
			DataColumn idColumn = (table.PrimaryKey.Length == 1 ? table.PrimaryKey[0] : null);

			// Work out which column stores the name
			string name = typeof(T) == typeof(UserRow)?"UserName":"Name";
			DataColumn nameColumn = table.Columns[name];
			if (nameColumn == null)
				throw new ConfigException("Table '{0}' doesn't have a '${1}' column.", tableName, name);

			// Hold onto the uppercased version of the search value
			string standardizedSearchValue = (typeof(T) == typeof(ConfigDataSet.GroupRow) ?
                GroupRow.Normalize(nameOrID) : nameOrID).ToUpper();

            // Reverse search
			DataRow result = Enumerable.Cast<DataRow>(table.Rows).FirstOrDefault(row =>
			{
				if (row.RowState == DataRowState.Deleted)
				{
					return false;
				}
				// First find match for id
				if (idColumn != null && AreEqual(nameOrID, row[idColumn]))
				{
					return true;
				}
				else
				{
					// Match name
					return AreEqual(standardizedSearchValue, row[nameColumn]);
				}
			});

			// Check result
			if (throwIfNotExist && result == null)
			{
				throw new ArgumentException("No such " + tableName.ToLower() + ": " + nameOrID);
			}

			return (T)result;
		}

        #endregion Misc methods

        #region Properties

        public bool IsFilled
        {
            get { return this.isFilled; }
            set { this.isFilled = value; }
        }

		/// <summary>
		/// Returns this server's unique id.
		/// </summary>
		/// <remarks>
		/// When a new machine instance of the configuration is loaded
		/// this runtime id is dynamically assigned.  This identifier
		/// helps to determine which changes were made by this instance
		/// as well as helping to detect remote changes.
		/// </remarks>
		public Guid ServerID
		{
			get
            {
                return GetRuntimeRow().ServerID;
            }
		}

		/// <summary>
		/// Returns the configured machine id for this server instance which
		/// may match the hardware fingerprint or the configured id for the
		/// machine.
		/// </summary>
		public string MachineID
		{
			get
            {
                return MachineServerRow.LatestMachineID;
            }
		}

		/// <summary>
		/// Returns the configured machine id type.
		/// </summary>
		public MachineIDType MachineIDType
		{
			get
            {
				return MachineServerRow.CurrentMachineIDType;
            }
		}

		/// <summary>
		/// Returns the server message if any which is a feature of hosting.
		/// </summary>
		public string ServerMessage
		{
			get
			{
				if( GetRuntimeRow().IsMessageNull() )
				{
					return null;
				}
				return GetRuntimeRow().Message;
			}
		}

		internal bool IsDeactivated
		{
			get
			{
				return GetRuntimeRow() != null && GetRuntimeRow().Deactivated;
			}
			set
			{
                GetRuntimeRow().Deactivated = value;
			}
		}

		public SiteRow SystemSite
		{
			get
			{
				// This assumes exactly one row marked System exists; with none, it throws
				// IndexOutOfRange.
				return (SiteRow) Site.Select("System")[0];
			}
		}

        public SiteRow[] NonSystemSites
        {
            get
            {
				// Sites are ordered by Order, and ties are broken by creation time.
				return Site.Where(s => !s.System).OrderBy(x => x.Order).ThenBy(s => s.CreatedTime).ToArray();
            }
        }

        public GroupRow[] NonSystemGroups
        {
            get
            {
                // Select returns DataRow[], so this cast only works if the typed table hands back
                // GroupRow[].
                return (GroupRow[])Group.Select("NOT System");
            }

        }

        public string[] MachineIPAddresses
        {
            get
            {
                // Return just the IP address part
                return MachineServerRow.IPAddressArray;
            }
        }

		public ServerRow MachineServerRow
		{
			get
			{
				return Server.FindByServerID(this.ServerID);
			}
		}

		public SyncInfoRow LatestSyncInfoRow
		{
			get
			{
				return SyncInfo.FindByServerID(MachineServerRow.ServerID);
			}
		}

		/// <summary>
		/// Returns the change-set ID that the local server
		/// is up-to-date with.
        /// 
        /// If there is no sync-info entry, an exception is thrown
        /// rather than returning null.
		/// </summary>
		public Guid LatestSyncChangeSetID
		{
			get
			{
                SyncInfoRow syncInfoRow = this.LatestSyncInfoRow;

                // This throws rather than returning an empty Guid, so callers cannot mistake
                // "never synced" for a real change set.
                if (syncInfoRow == null)
                {
                    throw new ServerErrorException("No synchronization info available.");
                }

				return syncInfoRow.ChangeSetRow.ChangeSetID;
			}
		}

		public Guid LatestChangeSetID
		{
			get
			{
				return LatestChangeSetRow.ChangeSetID;
			}
		}

		public ChangeSetRow LatestChangeSetRow
		{
			get
			{
				// The view is sorted by Sequence only until initialisation, after which the sort
				// is assumed to be in place. The last row of the view is the newest change set.
				// With no change sets, the index -1 throws.
				if (!isInitialized)
				{
					ChangeSet.DefaultView.Sort = "Sequence";
				}

				// Get the change-set with the most recent sequence
				return (ChangeSetRow)ChangeSet.DefaultView[ChangeSet.DefaultView.Count - 1].Row;
			}
		}

		/// <summary>
		/// Returns this configuration's primary server or null if no
		/// server is marked as primary.
		/// </summary>
		public ServerRow PrimaryServerRow
		{
			get
			{
				DataRow[] rows = Server.Select("IsPrimary=True");
				if (rows.Length == 0)
				{
					return null;
				}
				else if (rows.Length > 1)
				{
                    // At most one server may be primary. Two or more is treated as a corrupt
                    // configuration, not resolved.
                    throw new ConfigException("Multiple servers claim to be master");
				}
				else
				{
                    return (ServerRow)(rows[0]);
				}
			}
		}

        public bool IsTrial
        {
            get
            {
                return MachineServerRow != null && MachineServerRow.License != null && MachineServerRow.License.IsTemporary();
            }
        }

        /// <summary>
        /// Eg "27.0.1"
        /// </summary>
        internal string VersionString
        {
            get
            {
                return $"{VersionMajor}.{VersionMiddle}.{VersionMinor}";
            }
        }

        internal int VersionMajor
        {
            get
            {
                return Globals.GetVersionMajor();
            }
        }

        internal int VersionMiddle
        {
            get
            {
                return Globals.GetVersionMiddle();
            }
        }

        internal int VersionMinor
        {
            get
            {
                return Globals.GetVersionMinor();
            }
        }

        internal Edition ConfigEdition
        {
            get
            {
                return Globals.GetConfigEdition();
            }
            set
            {
                Globals.SetConfigEdition(value);
            }
        }

        internal string EncryptionPassword
        {
            get
            {
                // The stored password is encrypted and is decrypted on every read; the first
                // Global row is used.
                return DecryptEncryptionPassword(Global[0].EncryptionPassword).ToString();
            }
        }

        internal Globals Globals
        {
            get { 
                if (this.globalConfig == null)
                {
                    this.globalConfig = new Globals(this);
                }
                return this.globalConfig; 
            }
        }

        internal SecureFTPConnection AdminConnection
        {
            get { return this.adminConnection; }
            set
            {
                this.adminConnection = value;
                // Assigning a connection also stores its password. A null connection throws here.
                this.SetAdminPassword(this.adminConnection.Password);
            }
        }

        internal bool IsAdminUserPrimary
        {
            get
            {
                if( this.adminConnection == null )
                {
                    return false;
                }

                // This throws if the built-in admin user row is missing.
                return User.FindByUserID(SystemGuids.AdminUser).UserName == this.adminConnection.UserName;
            }
        }

        /// <summary>
        /// Maps each tracked table to its numeric table id.
        /// </summary>
        internal Dictionary<DataTable, byte> TableIDs
        {
            get {
                // Table ids are persisted in the trash heap, so an existing number must never be
                // reassigned or reused. New tables need new numbers.
                if (this.tableIDs == null)
                {
                    this.tableIDs = new Dictionary<DataTable, byte>();
                    tableIDs[(DataTable)this.Authenticator] = 1;
                    tableIDs[(DataTable)this.Global] = 2;
                    tableIDs[(DataTable)this.Group] = 3;
                    tableIDs[(DataTable)this.GroupPlugInPermission] = 4;
                    tableIDs[(DataTable)this.IPFilter] = 5;
                    tableIDs[(DataTable)this.IPFilterRule] = 6;
                    tableIDs[(DataTable)this.Language] = 7;
                    tableIDs[(DataTable)this.LanguageMessage] = 8;
                    tableIDs[(DataTable)this.Membership] = 9;
                    tableIDs[(DataTable)this.Message] = 10;
                    tableIDs[(DataTable)this.MimeType] = 11;
                    tableIDs[(DataTable)this.Node] = 12;
                    tableIDs[(DataTable)this.NodeType] = 13;
                    tableIDs[(DataTable)this.PlugIn] = 14;
                    tableIDs[(DataTable)this.Server] = 15;
                    tableIDs[(DataTable)this.ServerSite] = 16;
                    tableIDs[(DataTable)this.Site] = 17;
                    tableIDs[(DataTable)this.SiteUser] = 18;
                    tableIDs[(DataTable)this.User] = 19;
                    tableIDs[(DataTable)this.UserPlugInPermission] = 20;
                }
                return this.tableIDs; 
            }
        }

        /// <summary>
        /// Maps each numeric table id to its table.
        /// </summary>
        internal Dictionary<byte, DataTable> TableMap
        {
            get {
                // This is the inverse of TableIDs. It relies on the ids being unique, or a later
                // table would overwrite an earlier one.
                if (this.tableMap == null)
                {
                    tableMap = new Dictionary<byte, DataTable>();
                    foreach (DataTable table in this.TableIDs.Keys)
                    {
                        this.tableMap[tableIDs[table]] = table;
                    }
                }

                return this.tableMap; 
            }
        }

        public bool TimestampingEnabled
        {
            get { return timestampingEnabled; }
            set { this.timestampingEnabled = value; }
        }

        internal bool OverrideSystemProtection
        {
            get { return overrideSystemProtection; }
            set { this.overrideSystemProtection = value; }
        }

        public SiteRow MostRecentlyModifiedSite
        {
            get
            {
                SiteRow latestSite = null;
                foreach (SiteRow site in Site.Rows)
                {
                    if (site.RowState != DataRowState.Deleted && !site.System)
                    {
                        // System sites are ignored. With no other sites this returns null, and on
                        // equal times the earlier row in the table wins.
                        if (latestSite == null)
                        {
                            latestSite = site;
                        }
                        else if (latestSite.ModifiedTime < site.ModifiedTime)
                        {
                            latestSite = site;
                        }
                    }
                }
                return latestSite;
            }
        }

        #endregion Properties

        #region Events

        public event EventHandler ChangesUndone;
        public event DataRowChangeEventHandler RowChanging;
        public event EventHandler LogLevelChanged;
        #endregion Events

        public string GetErrors()
        {
            StringBuilder sb = new StringBuilder();
            if (this.HasErrors)
            {
                sb.AppendLine();
                foreach( DataTable table in this.Tables )
                {
                    DataRow[] badrows = table.GetErrors();
                    foreach( DataRow badrow in badrows )
                    {
                        List<string> pk = new List<string>();
                        foreach( DataColumn column in badrow.Table.PrimaryKey )
                        {
                            // Deleted rows have no Default version, so their key is read from
                            // Original.
                            object value = (badrow.HasVersion(DataRowVersion.Default) ? badrow[column, DataRowVersion.Default] : badrow[column, DataRowVersion.Original]);
                            pk.Add(column.ColumnName + "=" + (value != null ? value.ToString(): null));
                        }
                        sb.AppendFormat("{0} ({1}): {2}, [{3}]\n", badrow.Table.TableName, badrow.RowState, badrow.RowError, CommaSeparatedList.ToString(pk, ", "));
                    }
                }
            }
            return sb.ToString();
        }

        public void ClearServerMessages()
        {
            // AcceptChanges keeps the runtime message out of pending changes, so it never reaches
            // a change set.
            this.GetRuntimeRow().Message = "";
            this.GetRuntimeRow().AcceptChanges();
        }

        public void AddServerMessage(string msg)
        {
            string message = this.ServerMessage ?? "";

            StringBuilder sb = new StringBuilder(message);
            // Messages are separated by line breaks, with no leading break before the first.
            if (sb.Length > 0)
            {
                sb.AppendLine();
            }
            sb.Append(msg);

            this.GetRuntimeRow().Message = sb.ToString();
            this.GetRuntimeRow().AcceptChanges();
        }

        public string GetMessage(string languageID, string messageID)
        {
            if( messageID == null )
            {
                throw new ArgumentNullException();
            }
            LanguageMessageRow msg = this.LanguageMessage.FindByMessageIDLanguageID(messageID, languageID);
            if( msg == null )
            {
                return null;
            }
            return msg.Text;
        }

        /// <summary>
        /// Creates a new change-set to be associated with changes.
        /// </summary>
		public ChangeSetRow NewChangeSet()
		{
			// The new sequence is one past the highest seen so far, counting deleted rows. For
			// example, with sequences 3 and 7 (7 deleted), the new one is 8. This throws if this
			// server's row is missing.
			ChangeSetRow changeSetRow = ChangeSet.AddChangeSetRow(Guid.NewGuid(), GetMaxSequence() + 1, DateTime.UtcNow, DateTime.UtcNow, this.MachineServerRow.IsPrimary);
			log.Debug("Created new change-set (seq={0},t={1:yyyy/MM/dd hh:mm:ss},id={2}", changeSetRow.Sequence, changeSetRow.ModifiedTime, changeSetRow.ChangeSetID);
			return changeSetRow;
		}

        /// <summary>
        /// Notes the latest change-set that this configuration
        /// has been synchronized with.
        /// </summary>
		public void UpdateSyncChangeSetID()
		{
			UpdateSyncChangeSetID(MachineServerRow);
		}

        /// <summary>
        /// Notes the latest change-set that the specified configuration
        /// has been synchronized with.
        /// </summary>
        /// <remarks>
        /// By updating the sync-info with the very latest change-set that
        /// the configuration was synchronized with we avoid repeat
        /// processing.  Once the remote configuration gets another change-set
        /// generated then we can detect its presence because our sync-info
        /// will be out-of-date.
        /// </remarks>
		public void UpdateSyncChangeSetID( ServerRow serverRow )
		{
			ChangeSetRow changeSetRow = LatestChangeSetRow;
			log.Debug("Updating sync-info for {0} with change-set {1}", serverRow.Name, changeSetRow);

			// Exactly one sync-info row is kept per server: it is added the first time and updated
			// after that.
			if( SyncInfo.FindByServerID(serverRow.ServerID) == null )
			{
                log.Debug("Adding SyncInfo");
				SyncInfo.AddSyncInfoRow(serverRow, changeSetRow.ChangeSetID);
			}
			else
			{
                log.Debug("Updating SyncInfo");
				SyncInfo.FindByServerID(serverRow.ServerID).ChangeSetID = changeSetRow.ChangeSetID;
			}
		}

		/// <summary>
		/// Makes sure that all change-set id columns in all tables have valid values.
		/// </summary>
		public void CheckChangeSetIDs()
		{
			log.Debug("Ensuring all ChangeSetIDs are set");
			foreach (DataTable table in Tables)
			{
				int index = table.Columns.IndexOf(ChangeSet.ChangeSetIDColumn.ColumnName);
				if (index >= 0)
				{
					// Only added and modified rows are checked. GetChanges returns null when a
					// table has none.
					DataTable changes = table.GetChanges(DataRowState.Added | DataRowState.Modified);
					if (changes != null)
					{
						foreach (DataRow row in changes.Rows)
						{
							if (row.IsNull(index))
							{
								throw new ServerErrorException("No ChangeSetID set for {0}: {1}", row.GetType().Name, ConfigDataSet.GetRowAsText(row));
							}
						}
					}
				}
			}
			log.Debug("All ChangeSetID set OK");
		}

		/// <summary>
		/// Associates all rows changed in the configuration with the latest change-set.
		/// </summary>
		public void UpdateChangeSet()
		{
			// Nothing is stamped until at least one server row exists, and nothing is stamped when
			// the data-set has no changes.
			if (Server.Count == 0 || !HasChanges())
			{
				return;
			}

			// Update all table change-set ids where necessary
			Guid changeSetID = LatestChangeSetID;
			log.Debug("Updating change-set {0}", changeSetID);
			foreach (DataTable table in Tables)
			{
				// Exclude ChangeSet rows and SyncInfo rows because these are entered straight to the database
                // without being appended to the ChangeSet data-set.
                if (table != ChangeSet && table != SyncInfo)
                {
                    // Update any tables with change-set id
                    int index = table.Columns.IndexOf(ChangeSet.ChangeSetIDColumn.ColumnName);
                    if (index >= 0)
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            // Deleted rows are skipped. Their values can no longer be written;
                            // deletes are tracked through the trash heap instead.
                            if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                            {
                                row[index] = changeSetID;
                            }
                        }
                    }
                }
			}
		}

        /// <summary>
        /// Returns the highest change-set sequence.
        /// </summary>
        public int GetMaxSequence()
        {
            int maxseq = 0;
            foreach( ChangeSetRow row in ChangeSet )
            {
            	// For deleted rows the sequence is read from the original version.
				int seq;
                // A deleted row throws on its Current values, so its sequence is read from
                // Original. That keeps a deleted change set's sequence from being handed out
                // again.
                if (row.RowState != DataRowState.Deleted)
                {
                    seq = row.Sequence;
                }
                else
                {
                    seq = (int)row[ChangeSet.SequenceColumn, DataRowVersion.Original];
                }

                if (seq > maxseq)
                {
                    maxseq = seq;
                }
            }
            return maxseq;
        }

        private void OnAnyRowChanging(object sender, DataRowChangeEventArgs e)
        {
            if( RowChanging != null )
            {
                // Only add, change and delete are forwarded. Commits and rollbacks are not passed
                // to listeners.
                if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change || e.Action == DataRowAction.Delete)
                {
                    RowChanging(sender, e);
                }
            }
        }

        private void OnAnyRowChanged(object sender, DataRowChangeEventArgs e)
        {
        	// AcceptChanges and no-op actions are not edits, so they are neither timestamped nor
        	// reported.
        	if (e.Action == DataRowAction.Commit || e.Action == DataRowAction.Nothing)
			{
				return;
			}

            // If the row is unchanged then updating it doesn't constitute anything
            // interesting, so we'll exit early.
        	if (e.Row.RowState == DataRowState.Unchanged || e.Row.RowState == DataRowState.Detached)
        	{
				return;
			}

            // Runtime-variable rows are per-instance state, so they are never timestamped and
            // never raise listener events.
            if( e.Row.Table == RuntimeVariable )
            {
                return;
            }

            // Rows changed while the data-set is still being filled are neither timestamped nor
            // reported.
            if( this.IsFilled == false )
            {
                return;
            }

            // Writing ModifiedTime below raises RowChanged again on the same thread. The
            // per-thread set makes that nested call return at once instead of recursing without
            // end. Entries are removed in the finally block even when a listener throws.
            lock( changeEventThreads )
            {
                if( changeEventThreads.Contains(Thread.CurrentThread) )
                {
                    return;
                }
                changeEventThreads.Add(Thread.CurrentThread);
            }
            try
			{
                // First: timestamping
				if( timestampingEnabled && e.Action == DataRowAction.Change && e.Row.Table.Columns.Contains("ModifiedTime") )
				{
					e.Row["ModifiedTime"] = DateTime.Now;
				}

                // Second: notify any listeners
                if( this.LogLevelChanged != null && e.Row is ServerRow && e.Row.HasVersion(DataRowVersion.Original) && e.Row.HasVersion(DataRowVersion.Current))
                {
                    try
                    {
                        string originalValue = e.Row[Server.LogLevelColumn, DataRowVersion.Original].ToString();
                        string currentValue = e.Row[Server.LogLevelColumn, DataRowVersion.Current].ToString();
                        if (originalValue != currentValue)
                        {
                            LogLevelChanged(e.Row, new EventArgs());
                        }
                    }
                    catch
                    {
                        // A failing log-level read or listener is swallowed. The finally block
                        // still removes the thread from the set.
                        return;
                    }
                }
            }
            finally
            {
                lock( changeEventThreads )
                {
                    changeEventThreads.Remove(Thread.CurrentThread);
                }
            }
        }

        private void OnAnyRowDeleting(object sender, DataRowChangeEventArgs e)
        {
            // Built-in rows (System true) cannot be deleted unless protection is overridden.
            if( !overrideSystemProtection && e.Row.Table.Columns.Contains("System") && (bool)e.Row["System"] )
            {
                throw new ConfigException("Cannot delete system " + e.Row.Table.TableName.ToLower());
            }
        }

        private void OnAnyRowDeleted(object sender, DataRowChangeEventArgs e)
		{
            // If the change came from another configuration (AcceptChanges=False) then
            // we don't want to record the trash!
			if( !TimestampingEnabled || e.Row.RowState == DataRowState.Detached )
			{
				return;
			}

            DataTable table = e.Row.Table;
            if( !TableIDs.ContainsKey(table) )
            {
                return;
            }
            byte tableId = TableIDs[table];

            // The trash heap only fits keys of one or two columns. A one-column key must be a
            // Guid; anything else throws. The first key column is read before the count is
            // checked, so a table in TableIDs with no primary key would fail on the index itself.
            int numKeys = table.PrimaryKey.Length;
            // The row is already deleted, so its Current version is gone and the key has to be
            // read from Original.
            object primaryValue0 = e.Row[table.PrimaryKey[0], DataRowVersion.Original];

            if( numKeys == 1 )
            {
                if( primaryValue0 is Guid )
                {
                    // Check first, so deleting a row whose key is already in the trash heap leaves
                    // the existing entry as it is.
                    if( TrashHeap1.FindByTableIDRowID(tableId, (Guid)primaryValue0) == null )
                    {
                        TrashHeap1.AddTrashHeap1Row(tableId, (Guid)primaryValue0, DateTime.Now, null);
                    }
                }
                else
                {
                    throw new ConfigException("No trash-heap defined for " + table.TableName);
                }
            }
            else if(numKeys == 2)
            {
                // With two key columns, both are cast to Guid. A table with a non-Guid composite
                // key throws InvalidCastException here.
                Guid rowId1 = (Guid)primaryValue0;
                Guid rowId2 = (Guid)e.Row[table.PrimaryKey[1], DataRowVersion.Original];
                if(TrashHeap2.FindByTableIDRowID1RowID2(tableId, rowId1, rowId2) == null)
                {
                    TrashHeap2.AddTrashHeap2Row(tableId, rowId1, rowId2, DateTime.Now, null);
                }
            }
            else
            {
                throw new ConfigException("Indexed table must have primary key length of 1 or 2.");
            }
        }

        private void OnGroupPlugInPermissionRowChanging(object sender, DataRowChangeEventArgs e)
        {
            if( e.Row.RowState == DataRowState.Added )
            {
                return;
            }
            // An added row has no Original version, so it was let through above. For a delete or
            // an edit, the Original values are read. This catches the case where an edit moves the
            // row away from the protected pair as well as a plain delete.
            if( e.Action == DataRowAction.Delete || e.Action == DataRowAction.Change )
            {
                Guid groupID = (Guid)e.Row[GroupPlugInPermission.GroupIDColumn, DataRowVersion.Original];
                Guid plugInID = (Guid)e.Row[GroupPlugInPermission.PlugInIDColumn, DataRowVersion.Original];
                // The admins group's permission on the admin API is protected, so administrator
                // access cannot be removed.
                if( !overrideSystemProtection && plugInID == SystemGuids.AdminAPI && groupID == SystemGuids.AdminsGroup )
                {
                    string groupName = this.Group.FindByGroupID(SystemGuids.AdminsGroup).Name;
                    string plugInName = this.PlugIn.FindByPlugInID(SystemGuids.AdminAPI).Name;
                    throw new ConfigException("Cannot {0} {1} group's permission to {2}.", e.Action.ToString().ToLower(), groupName, plugInName);
                }
            }
        }

		private void Global_RowChanged(object sender, DataRowChangeEventArgs e)
        {
			if( e.Action == DataRowAction.Change )
			{
				Globals.HandleGlobalsRowChanged(e);
			}
        }

        /// <summary>
        /// This method is triggered for all new rows inserted into any table.
        /// </summary>
        internal void OnAnyNewRow(object sender, DataTableNewRowEventArgs e)
        {
            // Assign all autoincrement columns with a new GUID
            // This allows the syncing of new rows to work properly
            // even for new changesets and table with GUID autoincrement,
            // such as the UserPlugInPermssion
            foreach (DataColumn col in e.Row.Table.PrimaryKey)
            {
                if (col.DataType == typeof(Guid))
                {
                    e.Row[col] = Guid.NewGuid();
                }
                else if (col.DataType == typeof(string))
                {
                    e.Row[col] = Guid.NewGuid().ToString();
                }
            }

            // CreatedTime and ModifiedTime share one value, so a new row starts with the two
            // equal. The value is local time, despite the variable name.
            DateTime utcTime = DateTime.Now;
            foreach (DataColumn column in e.Row.Table.Columns)
            {
                if (column.ColumnName == "CreatedTime")
                {
                    e.Row[column] = utcTime;
                }
                else if (column.ColumnName == "ModifiedTime")
                {
                    e.Row[column] = utcTime;
                }
                else if (column.ColumnName == "System")
                {
                    // New rows are never built-in, so OnAnyRowDeleting will not block deleting
                    // them unless System is set afterwards.
                    e.Row[column] = false;
                }
            }
        }        

        /// <summary>
        /// Indicates whether the there are any changes that would require a
        /// restart
        /// </summary>
        public bool HasEventChanges
        {
            get
            {
                // GetChanges returns null when nothing has changed. Any pending row in a rules or
                // notification table counts as an event change.
                ConfigDataSet changeset = (ConfigDataSet)this.GetChanges();
                if (changeset == null)
                {
                    return false;
                }

                if (changeset.ProcessRule.Count > 0 ||
                    changeset.ProcessRuleEvent.Count > 0 ||
                    changeset.ProcessRuleSite.Count > 0 ||
                    changeset.ProcessRuleUser.Count > 0 ||
                    (
                    changeset.Global.Count > 0 &&
                    changeset.Globals.HasProcessRuleSettingChanges()
                    ))
                {
                    return true;
                }


                if (changeset.EmailNotification.Count > 0 ||
                    changeset.EmailNotificationEvent.Count > 0 ||
                    changeset.EmailNotificationSite.Count > 0 ||
                    changeset.EmailNotificationUser.Count > 0 ||
                    (
                    changeset.Global.Count > 0 &&
                    changeset.Globals.HasEmailNotificationSettingChanges()
                    ))
                {
                    return true;
                }


                if (changeset.Global.Count > 0 &&
                    changeset.Globals.HasOtherEventSettingChanges()
                    )
                {
                    return true;
                }

                if (changeset.Global.Count > 0 &&
                    changeset.Globals.HasAdditionalEventSettingChanges()
                    )
                {
                    return true;
                }
   
                return false;
            }
        }

        private void OnNewUserRow(object sender, DataTableNewRowEventArgs e)
        {
            UserRow user = (UserRow)e.Row;

            // The name is unique within the User table. Users start with most protocols and
            // two-factor enabled, but with terminal, forwarding and JSS disabled.
            user.UserName = GetNewName(user.Table, "UserName", "NewUser");
            user.Enabled = true;
            user.TwoFactorAuthEnabled = true;
            user.FTPEnabled = true;
            user.FTPSEnabled = true;
            user.SFTPEnabled = true;
            user.SCPEnabled = true;
            user.SSHTerminalEnabled = false;
            user.SSHForwardingEnabled = false;
            user.HTTPEnabled = true;
            user.HTTPSEnabled = true;
            user.JSSEnabled = false;
            user.SharingEnabled = true;
            user.FileEncryptionMode = 1;
			user.AuthenticationTypeID = AuthenticationTypeID.DEFAULT.ID;
            user.AuthorizationTypeID = AuthorizationTypeID.DEFAULT.ID;
        }
    }
}
