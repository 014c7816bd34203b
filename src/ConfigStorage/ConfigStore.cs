/*
 * Loads the server configuration from a SQLite database into a typed dataset, keeps it in memory
 * and writes changes back. The private constructor binds a table adapter manager to a connection
 * and fills every table. It then picks this machine's server row, stores runtime variables, and
 * records machine ID, name and addresses through UpdateMachineInfo, which saves only if something
 * changed. Save wraps the adapter update with change-set bookkeeping, change logging, periodic
 * backup and rollback of in-memory changes on failure. Overwrite backs up the file, wipes the
 * database, inserts a new dataset and restores the backup on error. Locks on configDataSet guard
 * in-memory edits, while locks on tableAdapterManager serialize database writes and file copies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DatabaseAccess;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.License;
using Devart.Data.SQLite;

namespace EnterpriseDT.Net.FtpServer.Core
{
    internal partial class ConfigStore : IConfigStore, IAkServerConfigStore
    {
        /// <summary>
        /// The logger for this class
        /// </summary>
        private static Logger log = Logger.GetLogger("ConfigStore");

        ////////////////////////////////////////////////////////////////////////
        // 
        // Variables
        //
        ////////////////////////////////////////////////////////////////////////

        private EnterpriseDT.Net.FtpServer.Config.ConfigDataSet configDataSet;
        /// <summary>
        /// Identifier of this machine, taken from the constructor's override or from the machine-ID
        /// provider. It is used to match server rows by LatestMachineID and to decrypt the
        /// activation key.
        /// </summary>
        private string machineID;
        private object saveLock;
        /// <summary>
        /// Path of the SQLite config file. It is used for backup and restore, for the file
        /// timestamps, and as the base directory for relative CopyTo destinations and for the
        /// temporary file in GetSafeCopy.
        /// </summary>
        private string filePath;
        /// <summary>
        /// Holds one table adapter per config table over a shared connection. It also serves as the
        /// lock object in Save and CopyTo, so a file copy never overlaps a database update.
        /// </summary>
        private EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters.TableAdapterManager tableAdapterManager;
        /// <summary>
        /// Makes backups of the file at filePath: unconditionally at the start of Overwrite, and in
        /// Save only when BackupIfDue decides one is due.
        /// </summary>
        private ConfigBackup.BackupManager backupManager;

        ////////////////////////////////////////////////////////////////////////
        // 
        // Constructors
        //
        ////////////////////////////////////////////////////////////////////////

        public ConfigStore(string path) : this(path, (IDbConnection) null, (string) null, true, true)
        {
        }

        /// <summary>
        /// Uses the given connection instead of one created from path; path is still used for
        /// backups, restores and copies.
        /// </summary>
        public ConfigStore(string path, IDbConnection connection) : this(path, connection, (string) null, true, true)
        {
        }

        /// <summary>
        /// A non-null machineIDOverride replaces the provider-derived machine ID, and deactivated
        /// is passed into the runtime variables.
        /// </summary>
        public ConfigStore(string path, string machineIDOverride, bool deactivated) : this(path, (IDbConnection) null, machineIDOverride, deactivated, true)
        {
        }

        /// <summary>
        /// Each public constructor passes true for updateMachineInfo, so each of them may end with
        /// a save. A ConstraintException during loading becomes a ConfigException that carries the
        /// dataset's row errors. Any other exception becomes one naming the connection string.
        /// </summary>
        private ConfigStore(string path, IDbConnection connection, string machineIDOverride, bool deactivated, bool updateMachineInfo)
        {
            saveLock = new object();
            tableAdapterManager = new EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters.TableAdapterManager();
            filePath = path;
            configDataSet = new EnterpriseDT.Net.FtpServer.Config.ConfigDataSet();
            configDataSet.Initialize();
            // With no connection supplied, ConnectionFactory opens one on the given path.
            if (connection == null)
            {
                connection = ConnectionFactory.CreateConnection(path);
            }

            // Binds the adapters to this dataset and connection; this must come before Fill, which
            // uses every adapter.
            tableAdapterManager.Initialize(configDataSet, connection);
            try
            {
                Fill(configDataSet);
                // With AcceptChangesDuringUpdate off for these five adapters, their rows keep
                // their Added, Modified or Deleted state after UpdateAll. Save then calls
                // AcceptChanges for the whole dataset in one step after the update has returned.
                tableAdapterManager.NodeTableAdapter.Adapter.AcceptChangesDuringUpdate = false;
                tableAdapterManager.UserTableAdapter.Adapter.AcceptChangesDuringUpdate = false;
                tableAdapterManager.UniqueUserTableAdapter.Adapter.AcceptChangesDuringUpdate = false;
                tableAdapterManager.SiteUserTableAdapter.Adapter.AcceptChangesDuringUpdate = false;
                tableAdapterManager.MembershipTableAdapter.Adapter.AcceptChangesDuringUpdate = false;
                // At this point machineID has not been assigned yet. FindServerRow therefore
                // searches for an empty LatestMachineID first and then falls back to the machine
                // name.
                ApplyRuntimeVariables(configDataSet, deactivated);
                EnterpriseDT.Net.FtpServer.Core.Server.SetLoggingLevel(ConfigData.MachineServerRow);
                // Turned on only after loading and runtime setup. Overwrite, ReplaceContents and
                // Reload switch it off for their bulk changes and then restore the previous value.
                configDataSet.TimestampingEnabled = true;
                backupManager = new ConfigBackup.BackupManager(path);
                if (machineIDOverride != null)
                {
                    machineID = machineIDOverride;
                }
                else
                {
                    // The ID type comes from MachineServerRow, so this needs the server row that
                    // was chosen by ApplyRuntimeVariables above.
                    machineID =
                        MachineIdentification.MachineIdProvider.GetMachineID(configDataSet.MachineServerRow
                            .CurrentMachineIDType, false);
                }

                if (updateMachineInfo)
                {
                    // A null session makes a resulting save log the user as "(server)".
                    UpdateMachineInfo(null);
                }
            }
            catch (ConstraintException ex)
            {
                throw new EnterpriseDT.Net.FtpServer.Config.ConfigException(ex,
                    ex.Message + ":\n" + configDataSet.GetErrors());
            }
            catch (Exception e)
            {
                throw new EnterpriseDT.Net.FtpServer.Config.ConfigException(e,
                    "Error while loading config from {0}: {1}",
                    tableAdapterManager.Connection.ConnectionString, e.Message);
            }
        }

        ////////////////////////////////////////////////////////////////////////
        // 
        // Private methods and properties
        //
        ////////////////////////////////////////////////////////////////////////

        private void ApplyRuntimeVariables(EnterpriseDT.Net.FtpServer.Config.ConfigDataSet dataSet, bool deactivated)
        {
            // Runtime variables are keyed by the server ID of the chosen row. Reload and Overwrite
            // carry the deactivated flag over from the state before their change.
            EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.ServerRow serverRow = FindServerRow(dataSet, ref machineID);
            dataSet.SetRuntimeVariables(serverRow.ServerID, deactivated);
        }

        /// <summary>
        /// Refreshes the server row's latest machine ID, IP addresses and machine name, then saves
        /// with backup only if one of them changed. Callers hold no lock; this method takes the
        /// lock on configDataSet itself.
        /// </summary>
        private void UpdateMachineInfo(EnterpriseDT.Net.FtpServer.Core.ISession session)
        {
            lock (configDataSet)
            {
                // Pending changes cause a throw, so the save at the end can never commit unrelated
                // edits along with the machine info.
                if (configDataSet.HasChanges())
                {
                    throw new EnterpriseDT.Net.FtpServer.Core.ServerErrorException("Config has changes");
                }

                EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.ServerRow serverRow = configDataSet.MachineServerRow;
                // Values are assigned only when they differ, so a start on the same machine leaves
                // nothing to save unless SetIPAddressesToLocal changed the row.
                if (serverRow.IsLatestMachineIDNull() || serverRow.LatestMachineID != machineID)
                {
                    serverRow.LatestMachineID = machineID;
                }

                serverRow.SetIPAddressesToLocal();
                if (serverRow.IsMachineNameNull() || serverRow.MachineName != Environment.MachineName)
                {
                    serverRow.MachineName = Environment.MachineName;
                }

                if (configDataSet.HasChanges())
                {
                    // The two-argument Save also opens a new change set and logs the changes.
                    Save(session, true);
                }
            }
        }

        /// <summary>
        /// Chooses the server row in four steps. It takes a LatestMachineID match only when exactly
        /// one row matches, then the first row whose MachineName equals the local machine name,
        /// then the first row named 'localhost', and otherwise the first row with a warning.
        /// Example: if two rows share the ID, the first step yields a length of 2 and is skipped,
        /// so the name match decides.
        /// </summary>
        internal EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.ServerRow FindServerRow(
            EnterpriseDT.Net.FtpServer.Config.ConfigDataSet dataSet, ref string latestMachineID)
        {
            // An empty Server table is the one case without any fallback row.
            if (dataSet.Server.Count == 0)
            {
                throw new EnterpriseDT.Net.FtpServer.Config.MissingServerConfigException(
                    "No server-rows in database.");
            }

            // Escape quotes the ID for the DataTable.Select filter expression, and a null ID is
            // searched as an empty string.
            EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.ServerRow[] rows =
                (
                    EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.ServerRow[]) dataSet.Server
                .Select("LatestMachineID='" + EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.Escape(latestMachineID ?? "") + "'");
            if (rows.Length == 1)
            {
                log.Debug("Found server-row with LatestMachineID='{0}'", latestMachineID);
                return rows[0];
            }

            string machineName = Environment.MachineName;
            rows = (EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.ServerRow[]) dataSet.Server.Select("MachineName='" +
                EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.Escape(machineName) + "'");
            if (rows.Length > 0)
            {
                log.Debug("Found server-row with MachineName='{0}'", machineName);
                return rows[0];
            }

            rows = (EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.ServerRow[]) dataSet.Server.Select(
                "MachineName='localhost'");
            if (rows.Length > 0)
            {
                log.Debug("Found server-row with MachineName='localhost'");
                return rows[0];
            }

            // Last resort: the first row in table order, logged so that a wrong choice is visible.
            log.Warn("No server-rows with name '{0}' or 'localhost' - using first server found '{1}'", machineName,
                dataSet.Server[0].MachineName);
            return dataSet.Server[0];
        }

        /// <summary>
        /// Returns the license key from the row's activation key, or null when the row has none,
        /// when decryption fails, or when the decrypted key is not valid. Two decoders built from
        /// different fixed strings are tried in turn. Both use the same key, the current machineID
        /// and the row's AKMachineIDType, and the second is tried only if the first did not
        /// decrypt.
        /// </summary>
        internal string DecryptActivationKey(EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.ServerRow serverRow, Logger logger)
        {
            if (serverRow.IsActivationKeyNull())
            {
                // Warnings go to the caller's logger, not to this class's logger.
                logger.Warn("No activation-key for server {0}", null, serverRow.Name);
                return null;
            }

            Licensing.ActivationKeyDecoder decoder =
                new Licensing.ActivationKeyDecoder(
                    "0011010001040097BEC4C3BF19A537AFFFA37FCB881A3AA6DF99F12A6068F87199463CBE7414BDA33E49266C485F613510AE63CF735295D9B2513AD29D3419FEF76D0BA7F97E97152218DA5A4050B780894F1BED760FE5327CC27A8A0EB55089D94FD8A9E3BA248FEBCB39218BBD5FCFD07425E4EF1B5DC169F1AFBDD831769C8E86D45F99B6E7",
                    serverRow.ActivationKey, machineID, (MachineIDType) serverRow.AKMachineIDType);
            if (!decoder.IsDecrypted())
            {
                decoder = new Licensing.ActivationKeyDecoder(
                    "0011010001040081FC3EFE8095FB65477D474EBF3B51C44D681E179104861ABD99A98947B8D1059681239E88E7BACB9A2F27F0CF1B179F18214674CCF734860303EA0904FA14CB6D0652EF1031BF25A8F2BBD59C0653E4CB7BD745B0AAFA5AC734CBAAC919263D9F5027C0206D184F6AEF5574A593DC0F0820C28B7F55FFEE76C3F47498311F17",
                    serverRow.ActivationKey, machineID, (MachineIDType) serverRow.AKMachineIDType);
            }

            if (!decoder.IsDecrypted())
            {
                logger.Warn("Could not decrypt key for server {0}", null, serverRow.Name);
            }

            // Decryption alone is not enough; the decoder must also report the key as valid.
            if (decoder.IsDecrypted() && decoder.IsValid())
            {
                return decoder.GetLicenseKey();
            }

            return null;
        }

        /// <summary>
        /// A Deleted row has no Current version and reading it throws, so Original is read for such
        /// rows. The caller sizes values to at least columns.Length.
        /// </summary>
        private void GetKeyValues(DataRow row, DataColumn[] columns, ref object[] values)
        {
            DataRowVersion version = row.RowState != DataRowState.Deleted ? DataRowVersion.Current : DataRowVersion.Original;
            for (int i = 0; i < columns.Length; i++)
            {
                values[i] = row[columns[i], version];
            }
        }
        ////////////////////////////////////////////////////////////////////////
        // 
        // Public methods and properties
        //
        ////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Overwrite the config with a new config.
        /// Backup first, restore from backup on error.
        /// </summary>
        internal void Overwrite(EnterpriseDT.Net.FtpServer.Core.ISession session,
            EnterpriseDT.Net.FtpServer.Config.ConfigDataSet newConfig)
        {
            log.Info("Overwriting config");

            // The whole replacement runs under the dataset lock; ReplaceContents takes the same
            // lock again, which Monitor allows on the same thread.
            lock (configDataSet)
            {
                // The backup is taken before anything changes, and its path is kept for the
                // restore in the catch block.
                string backupFile = backupManager.CreateBackup();
                bool timestampingEnabled = configDataSet.TimestampingEnabled;
                try
                {
                    // Captured before the wipe and passed to ReplaceContents, so the runtime
                    // variables keep the current deactivated state.
                    bool deactivated = configDataSet.IsDeactivated;
                    configDataSet.TimestampingEnabled = false;
                    newConfig.TimestampingEnabled = false;
                    // Empties every database table inside a transaction, then refills the dataset
                    // to verify that it is empty.
                    DeleteAllRows();
                    newConfig.EnforceConstraints = false;
                    // SetAdded throws on rows that are not Unchanged, so all pending changes are
                    // accepted first. Constraints stay off while rows are marked.
                    newConfig.AcceptChanges();
                    foreach (DataTable table in newConfig.Tables)
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            // Marking every row Added makes UpdateAll in Save insert all of them
                            // into the now-empty tables.
                            row.SetAdded();
                        }
                    }

                    newConfig.EnforceConstraints = true;
                    ReplaceContents(newConfig, deactivated);
                    configDataSet.UpdateSyncChangeSetID();
                    // No backup, no new change set and no change log: the backup was already taken
                    // and the inserted rows are the whole new config.
                    Save(session, false, false, false);
                }
                catch (Exception e)
                {
                    log.Error(e);
                    log.Error("Restoring configuration from backup {0}", null, backupFile);
                    try
                    {
                        // Pooled connections can keep the SQLite file open, so they are closed
                        // before the file is replaced.
                        SQLiteConnection.ClearAllPools(true);
                        // Deletes the current file, copies the backup over it, and refills the
                        // dataset from the restored file.
                        File.Delete(filePath);
                        File.Copy(backupFile, filePath);
                        Reload();
                    }
                    catch (Exception restoreEx)
                    {
                        log.Error("Restoring configuration from backup failed", restoreEx);
                    }
                    // The original exception is always rethrown; a failed restore is only logged.
                    throw;
                }
                finally
                {
                    configDataSet.TimestampingEnabled = timestampingEnabled;
                }
            }
        }

        /// <summary>
        /// Swaps the in-memory contents for newConfig with timestamping off. Rows keep the state
        /// they had in newConfig, so the Added rows marked by Overwrite reach the dataset and are
        /// inserted by the next Save.
        /// </summary>
        private void ReplaceContents(EnterpriseDT.Net.FtpServer.Config.ConfigDataSet newConfig, bool deactivated)
        {
            lock (configDataSet)
            {
                bool timestampingEnabled = configDataSet.TimestampingEnabled;
                try
                {
                    configDataSet.TimestampingEnabled = false;
                    log.Debug("Overwriting");
                    configDataSet.Clear();
                    configDataSet.Merge(newConfig);
                    // Clear also removed the runtime variables, so they are rebuilt for the chosen
                    // server row.
                    ApplyRuntimeVariables(configDataSet, deactivated);
                    return;
                }
                catch (ConstraintException ex)
                {
                    // Constraint errors here are logged and rethrown, so Overwrite restores from
                    // the backup instead of saving a partial merge.
                    log.Error("Configuration overwrite error", ex);
                    // A constraint error is logged with the row errors and rethrown, so Overwrite
                    // restores from the backup instead of saving a partial merge.
                    log.Error(configDataSet.GetErrors());
                    throw;
                }
                finally
                {
                    configDataSet.TimestampingEnabled = timestampingEnabled;
                }
            }
        }

        /// <summary>
        /// Throws away in-memory state and refills from the database; Overwrite calls it after
        /// restoring a backup.
        /// </summary>
        private void Reload()
        {
            bool timestampingEnabled = configDataSet.TimestampingEnabled;
            try
            {
                bool deactivated = configDataSet.IsDeactivated;
                configDataSet.TimestampingEnabled = false;
                configDataSet.Clear();
                Fill(configDataSet);
                ApplyRuntimeVariables(configDataSet, deactivated);
                // Accepting changes keeps the freshly applied runtime variables from counting as
                // pending changes, which would make UpdateMachineInfo throw.
                configDataSet.AcceptChanges();
            }
            finally
            {
                configDataSet.TimestampingEnabled = timestampingEnabled;
            }
        }

        /// <summary>
        /// Create a copy of the configuration file with secrets removed
        /// </summary>
        internal byte[] GetSafeCopy()
        {
            // Copies the file under a random name in the config directory and blanks site key
            // pairs, certificates and user password columns in that copy. It returns the copy's
            // bytes, or null on any error. The temporary file is deleted in the finally block in
            // both cases.
            string tempFile = null;
            try
            {
                tempFile = Path.Combine(Path.GetDirectoryName(filePath), Path.GetRandomFileName() + ".db");
                CopyTo(tempFile);
                using (IDbConnection connection = ConnectionFactory.CreateConnection(tempFile))
                {
                    connection.Open();
                    using (IDbCommand siteCommand = connection.CreateCommand())
                    {
                        siteCommand.CommandText =
                            "UPDATE Site SET SSHKeyPairDSA=NULL,SSHKeyPairRSA=NULL,SSLCertificate=NULL,SSHKeyPairsECDSA=NULL";

                        siteCommand.ExecuteNonQuery();
                    }

                    using (IDbCommand userCommand = connection.CreateCommand())
                    {
                        userCommand.CommandText = "UPDATE [Usr] SET PasswordHash=NULL,PasswordEncrypted=NULL";
                        userCommand.ExecuteNonQuery();
                    }
                }

                // Clearing the pools releases pooled handles on the temporary file, so it can be
                // read and deleted.
                SQLiteConnection.ClearAllPools(true);
                return File.ReadAllBytes(tempFile);
            }
            catch (Exception ex)
            {
                // Errors are only logged; the method then falls through to return null.
                log.Error("Failed to safe copy configuration: " + ex.Message);
            }
            finally
            {
                if (tempFile != null && File.Exists(tempFile))
                {
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch (Exception ex2)
                    {
                        log.Warn("Failed to delete temporary file {0}: {1}", tempFile, ex2.Message);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Delete all rows in the config. Is used before overwriting.
        /// </summary>
        /// <exception cref="EnterpriseDT.Net.FtpServer.Config.ConfigException"></exception>
        public void DeleteAllRows()
        {
            // Wipes every database table in one transaction, then refills the dataset and throws a
            // ConfigException if any table still has rows.
            log.Debug("DeleteAllRows()");
            List<DataTable> datatables = new List<DataTable>();
            foreach (DataTable table in ConfigData.Tables)
            {
                // RuntimeVariable is not loaded by Fill, so it is left out of the database wipe.
                if (table != ConfigData.RuntimeVariable)
                {
                    datatables.Add(table);
                }
            }

            // Deletes come in three stages: rows of independent tables first, then nullable
            // foreign-key columns of dependent tables are set to NULL, then the rows of dependent
            // tables.
            EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.OrderTables(datatables, out var independentTables, out var dependentTables);
            try
            {
                tableAdapterManager.Connection.Open();
                IDbTransaction transaction = tableAdapterManager.Connection.BeginTransaction();
                try
                {
                    DeleteRows(independentTables);
                    ClearForeignKeys(dependentTables);
                    DeleteRows(dependentTables);
                    log.Debug("All delete queries executed.  Committing...");
                    transaction.Commit();
                    // The in-memory tables are cleared only after a successful commit.
                    configDataSet.Clear();
                    log.Debug("All rows deleted from database successfully");
                }
                catch
                {
                    // A failure rolls back and is not rethrown here. The verification after Fill
                    // then finds the rows that are still present and throws a ConfigException
                    // naming the table.
                    transaction.Rollback();
                }
            }
            finally
            {
                tableAdapterManager.Connection.Close();
            }

            Fill(configDataSet);
            foreach (DataTable table2 in configDataSet.Tables)
            {
                if (table2.Rows.Count > 0)
                {
                    throw new EnterpriseDT.Net.FtpServer.Config.ConfigException(
                        "Table {0} not empty after database-wipe", GetDbTableName(table2));
                }
            }
        }

        /// <summary>
        /// The dataset's User table is stored as Usr in the database; every other table has the
        /// same name in both. Example: "User" maps to "Usr" and "Site" stays "Site".
        /// </summary>
        private string GetDbTableName(DataTable table)
        {
            if (table.TableName == "User")
            {
                return "Usr";
            }

            return table.TableName;
        }

        private void DeleteRows(List<DataTable> tables)
        {
            foreach (DataTable table in tables)
            {
                log.Debug("Deleting all rows from {0}", GetDbTableName(table));
                IDbCommand command = tableAdapterManager.Connection.CreateCommand();
                // Square brackets quote the table name, which matters for names such as Group.
                command.CommandText = "DELETE FROM [" + GetDbTableName(table) + "]";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// For each parent relation of a table, sets the relation's first child column to NULL in
        /// every row when that column allows nulls. Errors are logged per table, and the remaining
        /// tables are still processed.
        /// </summary>
        private void ClearForeignKeys(List<DataTable> tables)
        {
            foreach (DataTable table in tables)
            {
                try
                {
                    foreach (DataRelation relation in table.ParentRelations)
                    {
                        DataColumn column = relation.ChildColumns[0];
                        if (column.AllowDBNull)
                        {
                            log.Debug("Setting {0}.{1} to null", GetDbTableName(table), column.ColumnName);
                            IDbCommand command = tableAdapterManager.Connection.CreateCommand();
                            command.CommandText = "UPDATE [" + GetDbTableName(table) + "] SET [" + column.ColumnName + "]=NULL";
                            command.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                }
            }
        }

        /// <summary>
        /// Reads the config tables in dependent order.
        /// </summary>
        private void Fill(EnterpriseDT.Net.FtpServer.Config.ConfigDataSet dataSet)
        {
            // Constraints are off while the tables load one at a time, so rows that reference
            // parents not yet loaded do not fail. Turning them back on validates everything at
            // once and throws a ConstraintException on broken data. The constructor turns that
            // exception into a ConfigException.
            dataSet.EnforceConstraints = false;
            tableAdapterManager.VersionTableAdapter.Fill(dataSet.Version);
            tableAdapterManager.GlobalTableAdapter.Fill(dataSet.Global);
            tableAdapterManager.ChangeSetTableAdapter.Fill(dataSet.ChangeSet);
            tableAdapterManager.ServerTableAdapter.Fill(dataSet.Server);
            tableAdapterManager.SiteTableAdapter.Fill(dataSet.Site);
            tableAdapterManager.ServerSiteTableAdapter.Fill(dataSet.ServerSite);
            tableAdapterManager.SyncInfoTableAdapter.Fill(dataSet.SyncInfo);
            tableAdapterManager.LanguageTableAdapter.Fill(dataSet.Language);
            tableAdapterManager.MessageTableAdapter.Fill(dataSet.Message);
            tableAdapterManager.LanguageMessageTableAdapter.Fill(dataSet.LanguageMessage);
            tableAdapterManager.PlugInTypeTableAdapter.Fill(dataSet.PlugInType);
            tableAdapterManager.PlugInTableAdapter.Fill(dataSet.PlugIn);
            tableAdapterManager.UserPlugInPermissionTableAdapter.Fill(dataSet.UserPlugInPermission);
            tableAdapterManager.GroupPlugInPermissionTableAdapter.Fill(dataSet.GroupPlugInPermission);
            tableAdapterManager.AuthenticatorTableAdapter.Fill(dataSet.Authenticator);
            tableAdapterManager.WebAppTableAdapter.Fill(dataSet.WebApp);
            tableAdapterManager.SiteWebAppTableAdapter.Fill(dataSet.SiteWebApp);
            tableAdapterManager.NodeTypeTableAdapter.Fill(dataSet.NodeType);
            tableAdapterManager.NodeTableAdapter.Fill(dataSet.Node);
            tableAdapterManager.IPFilterTableAdapter.Fill(dataSet.IPFilter);
            tableAdapterManager.IPFilterRuleTableAdapter.Fill(dataSet.IPFilterRule);
            tableAdapterManager.UserTableAdapter.Fill(dataSet.User);
            tableAdapterManager.UniqueUserTableAdapter.Fill(dataSet.UniqueUser);
            tableAdapterManager.SiteUserTableAdapter.Fill(dataSet.SiteUser);
            tableAdapterManager.GroupTableAdapter.Fill(dataSet.Group);
            tableAdapterManager.MembershipTableAdapter.Fill(dataSet.Membership);
            tableAdapterManager.MimeTypeTableAdapter.Fill(dataSet.MimeType);
            tableAdapterManager.HttpHeaderTableAdapter.Fill(dataSet.HttpHeader);
            tableAdapterManager.ProcessRuleTableAdapter.Fill(dataSet.ProcessRule);
            tableAdapterManager.ProcessRuleEventTableAdapter.Fill(dataSet.ProcessRuleEvent);
            tableAdapterManager.ProcessRuleUserTableAdapter.Fill(dataSet.ProcessRuleUser);
            tableAdapterManager.ProcessRuleSiteTableAdapter.Fill(dataSet.ProcessRuleSite);
            tableAdapterManager.EmailNotificationTableAdapter.Fill(dataSet.EmailNotification);
            tableAdapterManager.EmailNotificationEventTableAdapter.Fill(dataSet.EmailNotificationEvent);
            tableAdapterManager.EmailNotificationUserTableAdapter.Fill(dataSet.EmailNotificationUser);
            tableAdapterManager.EmailNotificationSiteTableAdapter.Fill(dataSet.EmailNotificationSite);
            tableAdapterManager.TrashHeap1TableAdapter.Fill(dataSet.TrashHeap1);
            tableAdapterManager.TrashHeap2TableAdapter.Fill(dataSet.TrashHeap2);

            dataSet.EnforceConstraints = true;
            // Marks the dataset as loaded after every table has filled and the constraints have
            // passed.
            dataSet.IsFilled = true;
        }

        public void Save(EnterpriseDT.Net.FtpServer.Core.ISession session,
            bool backup)
        {
            // Always opens a new change set and logs the changes.
            Save(session, backup, true, true);
        }

        public void Save(EnterpriseDT.Net.FtpServer.Core.ISession session, bool backup, bool newChangeSet,
            bool logChanges)
        {
            // Serializes database writes with CopyTo and with other saves.
            lock (tableAdapterManager)
            {
                try
                {
                    // Only the primary server deletes old unused change sets; constraint errors
                    // there carry the dataset's row errors.
                    if (configDataSet.MachineServerRow.IsPrimary)
                    {
                        configDataSet.DeleteOldUnusedChangeSets();
                    }
                }
                catch (ConstraintException ex)
                {
                    throw new EnterpriseDT.Net.FtpServer.Config.ConfigException(ex, ConfigData.GetErrors());
                }

                if (backup)
                {
                    try
                    {
                        // A failed backup is logged and does not stop the save.
                        backupManager.BackupIfDue();
                    }
                    catch (Exception e)
                    {
                        log.Error("Error while backing up", e);
                    }
                }

                try
                {
                    // A change set is created only when something is pending, so a save with no
                    // changes does not add one.
                    if (newChangeSet && configDataSet.HasChanges())
                    {
                        configDataSet.NewChangeSet();
                        configDataSet.UpdateChangeSet();
                    }

                    if (logChanges && configDataSet.Server.Count > 0)
                    {
                        string userName;
                        try
                        {
                            // Reading the session's user name may throw; the save then proceeds as
                            // "(server)".
                            userName = ((session != null) ? session.UserName : "(server)");
                        }
                        catch
                        {
                            userName = "(server)";
                        }

                        EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.ChangeSetRow changeSetRow =
                            configDataSet.LatestChangeSetRow;
                        // Example: sequence 12 on a primary with no session gives "12, primary,
                        // <change-set ID>, (server)".
                        string note = string.Format("{0}, {1}, {2}, {3}", changeSetRow.Sequence,
                            changeSetRow.IsPrimary ? "primary" : "secondary", changeSetRow.ChangeSetID, userName);
                        configDataSet.LogChanges(EnterpriseDT.Util.Debug.Level.DEBUG, true, true,
                            note);
                    }

                    tableAdapterManager.UpdateAll(configDataSet);
                    // Needed because the adapters set up in the constructor do not accept changes
                    // themselves during UpdateAll.
                    configDataSet.AcceptChanges();
                    log.Info("Config changes saved");
                }
                catch (DBConcurrencyException e2)
                {
                    // On a concurrency conflict the method logs both row versions and the stored
                    // row, discards all pending in-memory changes, including the new change set,
                    // and rethrows.
                    LogConcurrencyError(e2);
                    configDataSet.RejectChanges();
                    throw;
                }
                catch (Exception ex2)
                {
                    log.Error("Config save failed", ex2);
                    try
                    {
                        // Row errors are logged on a best-effort basis; a failure while logging
                        // them must not hide the original exception.
                        LogRowErrors();
                    }
                    catch
                    {
                        // ignored
                    }

                    configDataSet.RejectChanges();
                    throw;
                }
            }
        }

        private void LogConcurrencyError(DBConcurrencyException exception)
        {
            log.Error("Database inconsistency: {0}", null, exception.Message);
            DataRow row = exception.Row;
            log.Error("Row type = {0}", null, row.GetType().Name);
            log.Error("Original:\n  {0}", null,
                EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GetRowAsText(row, ", ",
                    DataRowVersion.Original));
            // A Proposed version exists only while the row is being edited.
            if (row.HasVersion(DataRowVersion.Proposed))
            {
                log.Error("Proposed:\n  {0}", null,
                    EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GetRowAsText(row, ", ",
                        DataRowVersion.Proposed));
            }

            // A fresh store is opened on the same file to read the row as currently stored. Its
            // constructor runs the full load, including UpdateMachineInfo. The row is then found
            // by primary key in that store's data.
            ConfigStore store = new ConfigStore(filePath);
            EnterpriseDT.Net.FtpServer.Config.ConfigDataSet dataSet = new EnterpriseDT.Net.FtpServer.Config.ConfigDataSet();
            store.Fill(dataSet);
            DataTable table = store.ConfigData.Tables[row.Table.TableName];
            object[] primaryKey = EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GetPrimaryKey(row);
            DataRow databaseRow = table.Rows.Find(primaryKey);
            log.Error("Database:\n  {0}", null,
                EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.GetRowAsText(databaseRow, ", ",
                    DataRowVersion.Default));
        }

        /// <summary>
        /// A relative destination is resolved against the config file's directory. File.Copy
        /// without an overwrite flag throws if the destination already exists.
        /// </summary>
        public void CopyTo(string destination)
        {
            string destinationPath;
            if (Path.IsPathRooted(destination))
            {
                destinationPath = destination;
            }
            else
            {
                destinationPath = Path.Combine(Path.GetDirectoryName(filePath), destination);
            }

            // Taken under the save lock so that no UpdateAll writes to the file while it is being
            // copied.
            lock (tableAdapterManager)
            {
                File.Copy(filePath, destinationPath);
            }
        }

        /// <summary>
        /// List all rows with errors
        /// </summary>
        private void LogRowErrors()
        {
            // Logs each row that has a RowError together with its primary key. Example: a user row
            // with key UserID 5 logs "<error>: UserID=5".
            foreach (DataTable table in configDataSet.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    if (!string.IsNullOrEmpty(row.RowError))
                    {
                        DataColumn[] primaryKeyColumns = table.PrimaryKey;
                        object[] keyValues = new object[primaryKeyColumns.Length];
                        GetKeyValues(row, primaryKeyColumns, ref keyValues);
                        var keyValuesList = new List<string>();
                        for (int k = 0; k < primaryKeyColumns.Length; k++)
                        {
                            keyValuesList.Add(primaryKeyColumns[k].ColumnName + "=" + keyValues[k]);
                        }

                        string keyValuesString =
                            EnterpriseDT.Util.CommaSeparatedList.ToString(keyValuesList.ToArray());
                        log.Error(row.RowError + ": " + keyValuesString);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the file path of the config in place
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
        }

        public EnterpriseDT.Net.FtpServer.Config.ConfigDataSet ConfigData
        {
            get { return configDataSet; }
        }

        /// <summary>
        /// Get the creation time of the configuration.
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                try
                {
                    // Any exception from FileInfo yields DateTime.MinValue instead of propagating.
                    return new FileInfo(FilePath).CreationTime;
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Get the last modified time of the configuration.
        /// </summary>
        public DateTime LastWriteTime
        {
            get
            {
                try
                {
                    // Any exception from FileInfo yields DateTime.MinValue instead of propagating.
                    return new FileInfo(FilePath).LastWriteTime;
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Detect edition of configuration file when it is not yet loaded. 
        /// </summary>
        public static Edition DetectEdition(string path)
        {
            // The existence check happens before any connection is opened on the path.
            if (!File.Exists(path))
                throw new FileNotFoundException(path);

            using (IDbConnection connection = ConnectionFactory.CreateConnection(path))
            {
                connection.Open();
                return ReadEdition(connection);
            }
        }

        /// <summary>
        /// Reads the edition from the database. Returns standard in case of a read error.
        /// </summary>
        public static Edition ReadEdition(IDbConnection connection)
        {
            try
            {
                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT Edition FROM Version";
                    // Any exception, including a failed cast of the returned value, makes
                    // ReadEdition return Standard.
                    return (Edition) command.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                log.Info("Could not read edition from database, assuming Standard ({0})", ex);
                return Edition.Standard;
            }
        }

        /// <summary>
        /// Returns formatted version number of configuration file when it is not yet loaded. 
        /// </summary>
        public static string GetVersion(string path, string format)
        {
            // The existence check happens before any connection is opened on the path.
            if (!File.Exists(path))
                throw new FileNotFoundException(path);

            using (IDbConnection connection = ConnectionFactory.CreateConnection(path))
            {
                connection.Open();
                return ReadVersion(connection, format);
            }
        }

        /// <summary>
        /// Returns formatted version number of configuration file when it is not yet loaded. 
        /// </summary>
        public static string ReadVersion(IDbConnection connection, string format)
        {
            using (IDbCommand command = connection.CreateCommand())
            {
                // Reads the first Version row. The result of Read is not checked, so with an empty
                // table the column reads throw.
                command.CommandText = "SELECT Major, Middle, Minor FROM Version";
                using (IDataReader reader = command.ExecuteReader())
                {
                    reader.Read();
                    // The format receives Major, Middle and Minor as {0}, {1} and {2}. Example:
                    // "{0}.{1}.{2}" with 7, 3 and 1 gives "7.3.1".
                    return string.Format(format, reader["Major"], reader["Middle"], reader["Minor"]);
                }
            }
        }
    }
}
