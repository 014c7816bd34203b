/*
 * Adds a remote FTP server to the local cluster configuration one step at a time. The caller
 * repeatedly calls GetNextRegistrationAction, which advances a lazy iterator, RegistrationSteps.
 * Each string it yields announces the work the following call will do. The steps connect to the
 * remote server, validate its version, license and edition, add a server row, per-site rows and
 * admin IP filter rules to the local configuration, push that configuration to the remote server,
 * save it locally, then poll until the remote server accepts connections again. Any exception
 * aborts the run and closes the remote connection.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using EnterpriseDT.Net.Ftp;
using System.Net.Sockets;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.License;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Config.ADO;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
    /// <summary>
    /// Single-use builder: once the iterator finishes or registration is aborted, the connection
    /// and enumerator are released and the instance cannot drive another registration.
    /// </summary>
    class ClusterNodeBuilder
    {
        private Logger log;
        private ILogTag logTag;

        /// <summary>
        /// Connection to the server being added; closed right after the configuration is
        /// overwritten, and nulled on Dispose.
        /// </summary>
        private SecureFTPConnection newServerConn;

		/// <summary>
		/// Connection settings for the primary; its ServerAddress is reassigned during
		/// registration, so its value depends on how far the steps have run.
		/// </summary>
		private SecureFTPConnection primaryConn;

        /// <summary>
        /// Probe connection used only to detect when the remote server is back after its restart.
        /// </summary>
        private SecureFTPConnection tempConn;

        /// <summary>
        /// Set just before the final null step is yielded, so Finished is already true when the
        /// caller receives null.
        /// </summary>
        private bool complete = false;
        
        /// <summary>
        /// Suspended iterator over RegistrationSteps; nothing in it runs until the first MoveNext.
        /// </summary>
        private IEnumerator<string> registrationSteps;

        private Site adminSite;

        private IAkConnector akConnector;

        public ClusterNodeBuilder(IAkServerConfigStore configStore, SecureFTPConnection sConn, SecureFTPConnection pConn, Site site, IAkConnector akConnector, ILogTag logTag)
        {
            log = Logger.GetLogger("ClusterNodeBuilder");
            this.newServerConn = sConn;
            this.primaryConn = pConn;
            this.adminSite = site;
            this.akConnector = akConnector;
            this.logTag = logTag;
            // Uses the primary's connection settings aimed at the new server's address, so
            // reconnect probes use the same settings the primary uses.
            tempConn = (SecureFTPConnection)pConn.Clone();
            tempConn.ServerAddress = sConn.ServerAddress;
            registrationSteps = this.RegistrationSteps(configStore).GetEnumerator();
        }

        /// <summary>
        /// Each yield pauses before the work it names, so work runs on the caller's next call.
        /// Example: the first call loads the local config and returns "Connecting to remote
        /// server", and the second call does the connect.
        /// </summary>
        private IEnumerable<string> RegistrationSteps(IAkServerConfigStore configStore)
        {
            log.Info("Adding server");
            var localCDS = configStore.LoadConfigFromStore();

            var localMachineServerRow = localCDS.MachineServerRow;

            yield return "Connecting to remote server";

            // Timeout is in milliseconds (30 s); the same value later bounds each reconnect
            // attempt.
            newServerConn.Timeout = 30000;
            newServerConn.Connect();

            var connectionAccessor = new ConfigurationConnectionAccessor(newServerConn);

            yield return "Querying remote server";

            connectionAccessor.Connect();

            Version remoteVersion = connectionAccessor.GetVersionNumber();
            VersionNumberComparer.ValidateCurrentVersion(remoteVersion);

            // Keeps the address this node dialled, because primaryConn.ServerAddress may be
            // overwritten with the calling address below and must be restored.
            string origIPAddress = newServerConn.ServerAddress;
            string callingIPAddress = connectionAccessor.GetCallingIPAddress();

            var remoteCDS = connectionAccessor.GetConfig();
            var remoteMachineServerRow = remoteCDS.MachineServerRow;

            // Null when the local row has no license; both license checks below are then skipped.
            var licenseType = localCDS.MachineServerRow.License?.ToLicenseType(); 

            // Non-Corporate licenses reject a remote whose LatestMachineID already appears on a
            // local Server row. Single quotes are doubled so the ID is a valid DataTable.Select
            // string literal.
            if (licenseType.HasValue && licenseType != LicenseType.Corporate)
            {
                if (localCDS.Server.Select("LatestMachineID='" + remoteMachineServerRow.LatestMachineID?.Replace("'", "''") + "'").Length > 0)
                {
                    throw new ClusterNodeBuildException("A server with this Windows Security Identifier (SID) has already been added " +
                        "(SID='" + remoteMachineServerRow.LatestMachineID +"',RealSID='" + SecurityIdHelper.ConvertSecurityIdStringtoRealSecurityIdString(remoteMachineServerRow.LatestMachineID) + "',MachineName='" + remoteMachineServerRow.MachineName + "'). " +
                        "Ensure that you're not connecting to an existing server.  If you're not then you may need to run SysPrep.");
                }
            }


            string remoteActivationKey = (!remoteMachineServerRow.IsActivationKeyNull()) ? remoteMachineServerRow.ActivationKey : null;
            int? remoteKeyIDType = remoteMachineServerRow.IsAKMachineIDTypeNull() ? (int?)null : remoteMachineServerRow.AKMachineIDType;

            // Under a Corporate license the local activation key replaces the remote key for the
            // new server row.
            if (licenseType.HasValue && licenseType == LicenseType.Corporate)
            {
                remoteActivationKey = localCDS.MachineServerRow.ActivationKey;
                yield return "Propagating Corporate Activation Key to remote server";
            }

            // A remote below Enterprise edition is accepted only when it is a trial; otherwise
            // registration stops with an exception.
            if (remoteCDS.ConfigEdition < Edition.Enterprise)
            {
                if (!remoteCDS.IsTrial)
                {
                    throw new ClusterNodeBuildException("The remote server is not {0} Edition.\nIt must be upgraded before it can be registered.", Edition.Enterprise);
                }
                yield return "Upgrading remote server to Enterprise (trial)";
            }

            // Prefers the connection stored on the local machine row, falling back to primaryConn
            // when that row has no ConnectionInfo.
            SecureFTPConnection localConn = GetServerConnection(localMachineServerRow);
            if (localConn == null)
            {
                localConn = primaryConn;
            }
            // Only when that connection points at this machine does the local row's ConnectionInfo
            // get rewritten. If the remote was reached by a non-local address, the stored address
            // becomes the one the remote reports for this caller.
            if (LocalAddress.IsAddressLocal(localConn.ServerAddress, configStore.LoadConfigFromStore().MachineIPAddresses))
            {
                if (!LocalAddress.IsAddressLocal(origIPAddress, configStore.LoadConfigFromStore().MachineIPAddresses))
                {
                    primaryConn.ServerAddress = callingIPAddress;
                }
                localMachineServerRow.ConnectionInfo = SecurityUtil.Encrypt(primaryConn.GetXml());
            }

            yield return "Adding remote server's ID to local configuration";

            // Add server to local configuration
            {
                localCDS.NewChangeSet();
                // Must follow the save at 118: the reset makes the encrypted parameters stored on
                // the new server row point at the remote server rather than at this machine.
                primaryConn.ServerAddress = origIPAddress;
                var tmpConfigConnectionParams = primaryConn.GetXml();
                tmpConfigConnectionParams = SecurityUtil.Encrypt(tmpConfigConnectionParams);

                var name = ConfigDataSet.GetNewName(localCDS.Server, "Name", "Server ");
                var machineName = (!remoteMachineServerRow.IsMachineNameNull()) ? remoteMachineServerRow.MachineName : null;
                var preferredKeyIDType = remoteMachineServerRow.PreferredMachineIDType;
                // Both timestamps use local time. The row is tied to the change set opened just
                // above, and its ID and LatestMachineID values come from the remote's own machine
                // row.
                var newServerRow = localCDS.Server.AddServerRow(
                    Guid.NewGuid(),
                    name,
                    machineName,
                    DateTime.Now,
                    DateTime.Now,
                    remoteActivationKey,
                    localMachineServerRow.LogLevel,
                    tmpConfigConnectionParams,
                    localCDS.LatestChangeSetRow,
                    remoteMachineServerRow.LatestMachineID,
                    remoteMachineServerRow.IPAddresses,
                    true,
                    localMachineServerRow.SyncPeriod,
                    false,
                    0,
                    preferredKeyIDType);

                // The typed row cannot hold a null int, so a missing remote value must be written
                // with SetAKMachineIDTypeNull.
                if (remoteKeyIDType == null)
                {
                    newServerRow.SetAKMachineIDTypeNull();
                }
                else
                {
                    newServerRow.AKMachineIDType = (int)remoteKeyIDType;
                }

                String bindFTP;
                String bindSFTP;
                String bindHTTP;

                // All three bindings stay null unless the remote has exactly one non-system site.
                GetServerSiteDetails(remoteMachineServerRow, out bindFTP, out bindSFTP, out bindHTTP);

                // Add ServerSite entry for each site for new server
                yield return "Adding existing sites to new server";

                // Every local site, system sites included, gets a ServerSite row for the new
                // server with the same bindings and the site's own Enabled flag.
                foreach (ConfigDataSet.SiteRow siteRow in localCDS.Site.Rows)
                {
                    localCDS.ServerSite.AddServerSiteRow(
                        newServerRow,
                        siteRow,
                        DateTime.Now,
                        DateTime.Now,
                        bindFTP,
                        bindSFTP,
                        bindHTTP,
                        localCDS.LatestChangeSetRow,
                        siteRow.Enabled);
                }

                // Allow rules are attached to the admin site's filter, so the new server and the
                // primary can reach the admin interface.
                ConfigDataSet.IPFilterRow primaryFilterRow = localCDS.Site.FindBySiteID(SystemGuids.AdminSite).IPFilterRow;

                // Add ip filter entry for new server
                bool check = false;
                // An address that fails to parse, throws, or is denied by the admin site's filter
                // leaves check false, and an Allow rule is then added. An address that is already
                // allowed adds nothing.
                try
                {
                    var newIP = IPFilter.ParseIPAddress(origIPAddress);
                    check = (newIP != null) && (adminSite.IPFilter.GetFilterAction(newIP) != IPFilterAction.Deny);
                }
                catch (Exception e)
                {
                    log.Error($"Cannot check IP filter for {origIPAddress}", e);
                }
                if (!check)
                {
                    yield return "Adding IP filter rule to admin site for new secondary";
                    localCDS.IPFilterRule.AddIPFilterRuleRow(Guid.NewGuid(), primaryFilterRow, origIPAddress, DateTime.Now, DateTime.Now, null, (int)IPFilterAction.Allow, null, false);
                }
                // Add ip filter entry for primary on new server
                check = false;
                // Same test for the address the remote reported for this caller.
                try
                {
                    var primIP = IPFilter.ParseIPAddress(callingIPAddress);
                    check = (primIP != null) && (adminSite.IPFilter.GetFilterAction(primIP) != IPFilterAction.Deny);
                }
                catch (Exception e)
                {
                    log.Error($"Cannot check IP filter for {callingIPAddress}", e);
                }
                if (!check)
                {
                    yield return "Adding IP filter rule to admin site for primary";
                    localCDS.IPFilterRule.AddIPFilterRuleRow(Guid.NewGuid(), primaryFilterRow, callingIPAddress, DateTime.Now, DateTime.Now, null, (int)IPFilterAction.Allow, null, false);
                }

                // Apply configuration to remote server - this should force remote server restart
                yield return "Applying configuration to remote server.  Remote server will restart.";

                // Closes the change set before the whole dataset is sent to the remote.
                localCDS.UpdateChangeSet();

                // If the overwrite fails, all uncommitted local changes are rejected before
                // rethrowing, so nothing partial is saved locally. The remote connection is closed
                // either way, because the remote is expected to restart.
                try
                {
                    connectionAccessor.OverwriteConfig(localCDS);
                }
                catch (System.Exception)
                {
                    localCDS.RejectChanges();
                    throw;
                }
                finally
                {
                    this.CloseConnection();
                }

                yield return "Saving changes to local configuration";

                // Saving happens only after the remote accepted the overwrite.
                configStore.SaveConfigToStore(null, true);

                var lastReconnectTime = DateTime.Now;
                bool connectSuccess = false;
                tempConn.Timeout = 30000;

                // lastReconnectTime is set once, so the seconds in each message are cumulative.
                // Failed attempts are padded to the full timeout, so ten failures take at least
                // about 300 s.
                int maxAttempts = 10;
                for (int attempt = 0; attempt < maxAttempts; attempt++)
                {
                    yield return $"Reconnecting to remote server - attempt {attempt + 1} of {maxAttempts} ({(DateTime.Now - lastReconnectTime).TotalSeconds:0.0}s)";
                    if (TryConnect(tempConn.Timeout)) 
                    {
                        connectSuccess = true;
                        break;
                    }
                }

                // A failed reconnect does not throw; registration still completes after reporting
                // it.
                if (connectSuccess)
                {
                    // Runs only after the restarted remote answered a connection.
                    akConnector.KeyWatcher(newServerRow).UpdateUseiTime(DateTime.Now);
                    yield return "Remote server restarted successfully.";
                }
                else
                {
                    yield return "Could not contact remote server.";
                }
            }

            // The final null marks completion to the caller.
            complete = true;
            yield return null;
        }

        /// <summary>
        /// Returns null when the row has no stored connection. Otherwise it decrypts the saved XML
        /// into a new connection carrying this builder's log tag.
        /// </summary>
        private SecureFTPConnection GetServerConnection(ConfigDataSet.ServerRow serverRow)
        {
            if (serverRow.IsConnectionInfoNull())
            {
                return null;
            }
            SecureFTPConnection temp = new SecureFTPConnection();
            temp.LogTag = this.logTag;
            temp.ReadXml(SecurityUtil.Decrypt(serverRow.ConnectionInfo));
            return temp;
        }

        /// <summary>
        /// Reads the remote's own ServerSite bindings from the dataset that holds the remote
        /// machine row. A null column leaves the matching out value null.
        /// </summary>
        private static void GetServerSiteDetails(ConfigDataSet.ServerRow remoteMachineServerRow, out string bindFTP, out string bindSFTP, out string bindHTTP)
        {
            ConfigDataSet remoteCDS = (ConfigDataSet)remoteMachineServerRow.Table.DataSet;

            bindFTP = null;
            bindSFTP = null;
            bindHTTP = null;

            ConfigDataSet.SiteRow[] nonSystemSites = remoteCDS.NonSystemSites;
            if (nonSystemSites != null && nonSystemSites.Length == 1)
            {
                ConfigDataSet.SiteRow remoteSiteRow = nonSystemSites[0];
                ConfigDataSet.ServerSiteRow remoteServerSiteRow = remoteCDS.ServerSite.FindByServerIDSiteID(remoteMachineServerRow.ServerID, remoteSiteRow.SiteID);
                if (remoteServerSiteRow != null)
                {
                    if (!remoteServerSiteRow.IsFTPInterfacesNull()) bindFTP = remoteServerSiteRow.FTPInterfaces;
                    if (!remoteServerSiteRow.IsSFTPInterfacesNull()) bindSFTP = remoteServerSiteRow.SFTPInterfaces;
                    if (!remoteServerSiteRow.IsHTTPInterfacesNull()) bindHTTP = remoteServerSiteRow.HTTPInterfaces;
                }
            }
        }

        /// <summary>
        /// A failure returns early only after sleeping out the rest of the timeout. Example: with
        /// 30000 ms and a failure after 2000 ms it sleeps 28000 ms. The finally closes a successful
        /// probe, so the method only tests reachability.
        /// </summary>
        private bool TryConnect(int timeout)
        {
            DateTime startConnect = DateTime.Now;
            try
            {
                tempConn.Connect();
                return true;
            }
            catch (Exception) 
            {
                int elapsed = (int)(DateTime.Now - startConnect).TotalMilliseconds;
                if (elapsed < timeout)
                {
                    Thread.Sleep(timeout - elapsed);
                }
                return false;
            }
            finally
            {
                if (tempConn.IsConnected)
                {
                    tempConn.Close(true);
                }
            }
        }

        /// <summary>
        /// Returns the next step text, null for the final step, or "Complete" if the iterator is
        /// already exhausted. Throws if Finished is already true. Any exception from a step aborts
        /// and is rethrown wrapped, keeping the original message.
        /// </summary>
        public string GetNextRegistrationAction()
        {
            if (this.Finished)
            {
                throw new ClusterNodeBuildException("Registration has already completed.", new object[0]);
            }
            try
            {
                if (registrationSteps.MoveNext())
                {
                    var step = registrationSteps.Current;
                    log.Info("Adding server: {0}", step ?? "Complete");
                    return step;
                }
                else
                {
                    this.complete = true;
                    this.Dispose();
                    log.Info("Adding server: Complete");
                    return "Complete";
                }
            }
            catch (Exception ex)
            {
                this.AbortRegistration();
                throw new ClusterNodeBuildException(ex, ex.Message, new object[0]);
            }
        }

        /// <summary>
        /// get a value indicating whether registration has finished and completed.
        /// </summary>
        public bool Finished
        {
            get
            {
                return this.complete;
            }
        }

        /// <summary>
        /// abort registration at this point.  After calling 'AbortRegistration' this class cannot be used again.  The remote FTP site may have been partially configured.
        /// </summary>
        public void AbortRegistration()
        {
            log.Info("Adding server: Abort");
            this.Dispose();
        }

        /// <summary>
        /// Closes only the remote connection and ignores errors from closing, so it is used on
        /// error paths and during cleanup.
        /// </summary>
        private void CloseConnection()
        {
            if (this.newServerConn != null && this.newServerConn.IsConnected)
            {
                try
                {
                    log.Debug("Closing connection");
                    this.newServerConn.Close(true);
                }
                catch (Exception)
                {
                    //ignore
                }
            }
        }

        /// <summary>
        /// Releases the remote connection and the iterator; the builder's fields are null
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            log.Debug("Disposing");
            this.CloseConnection();
            this.newServerConn = null;
            this.registrationSteps.Dispose();
            this.registrationSteps = null;
        }
    }
}
