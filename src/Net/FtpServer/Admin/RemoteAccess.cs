using System;
using System.IO;
using System.Net;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Net.Sockets;
using System.Data.Common;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Runtime.InteropServices;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.License;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Net.FtpServer.Trigger;
using EnterpriseDT.Net.FtpServer.Cluster;
using EnterpriseDT.Net.FtpServer.Extensions.LDAP;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// This is the class that is exposed to Admin users for the remoting framework.
	/// <para/>
	/// The <see cref="CustomCommandName"/> attribute can be used to give special names to the methods.  It may
	/// be omitted if the method name itself is usable as a SITE command name.
	/// </summary>
	public class RemoteAccess : RemoteCommands, IRemoteAccess
	{
		private const int IPFilterPlugInType = 7;

		private Logger log;

		public RemoteAccess()
		{
			log = Logger.GetLogger("RemoteAccess");
		}

		public override void Dispose()
		{
			base.Dispose();
			if (clusterNodeBuilder != null)
				clusterNodeBuilder.Dispose();
		}

        /// <summary>
        /// Is the caller connecting from this machine?
        /// </summary>
        bool IsCallerLocal
        {
            get
            {
                return Session.ProtocolListener == null || LocalAddress.IsAddressLocal(
                    Session.ProtocolListener.RemoteEndPoint.Address, Session.Site.Server.MachineDataSet.MachineIPAddresses);
            }
        }

		#region SITE commands

		/// <summary>
		/// Site command that returns the version number of the server.
		/// </summary>
		/// <returns></returns>
		[CustomCommandName("version")]
		[CustomCommandHelp("returns the server version")]
		public string GetVersionNumber()
		{
			return Server.MachineDataSet.VersionString;
		}

		public Guid GetServerID()
		{
			return Server.MachineDataSet.MachineServerRow.ServerID;
		}

		#endregion

		/// <summary>
		/// Get the current config
		/// </summary>
		/// <returns></returns>
		public ConfigDataSet GetConfig()
		{
			log.Debug("Configuration requested by {0}", Session);

			//need to lock all forms of updates so that the user will be able to
			//deal with config changes one at a time.  (otherwise data sets can
			//get merged at wrong times, and new info can get lost)
			lock (Server.MachineDataSet)
			{
				// don't allow ANYTHING to happen to the config while a copy is being made!
				if (Server.MachineDataSet.HasChanges())
				{
					Server.MachineDataSet.LogChanges(Level.ERROR, false, true,
						"The following changes were previously made, but were unable to be saved:");
					throw new ServerErrorException("Configuration has unsaved changes.");
				}
				if (Server.MachineDataSet.ChangeSet.Count == 0)
				{
					// if there is no change-set, then we need to save the whole config to the server
					Server.MachineDataSet.NewChangeSet();
					Server.ConfigStore.Save(Session, true);
				}

				_ = IsCallerLocal;

                ConfigDataSet c = (ConfigDataSet) Server.MachineDataSet.Copy();

				try
				{
					c.UpdateLocalIPAddresses();
					c.MachineServerRow.AcceptChanges();
				}
				catch (Exception e)
				{
					log.Error(e);
				}

				return c;
			}
		}

        public ConfigDataSet GetDefaultConfig()
        {
            string tmpFilePath = Server.GetTempFilePath("defaultConfig{0}.db");
            ConfigFileUpgrader upgrader = new ConfigFileUpgrader(tmpFilePath);
            upgrader.BackupEnabled = false;
            upgrader.LoggingEnabled = false;
            upgrader.Upgrade();

            ConfigStore store = new ConfigStore(tmpFilePath);
            ConfigDataSet defaultConfig = store.LoadConfig();
            File.Delete(tmpFilePath);
            return defaultConfig;
        }

        public ConfigDataSet GetConfigChanges(Guid changeSetRowID)
        {
            log.Debug("Configuration changes requested by {0}", Session.ProtocolListener.RemoteEndPoint);

            lock (Server.MachineDataSet)
            {
                ConfigDataSet cs = Server.MachineDataSet.GetChangesSince(changeSetRowID);
                // note: must use SetModified() because the runtime variable row is read-only
                if (cs != null)
                {
                    cs.Merge(new DataRow[] { Server.MachineDataSet.RuntimeVariable[0] });
                    cs.RuntimeVariable[0].SetModified();
                }
                return cs;
            }
        }

        /// <summary>
        /// Call this method periodically from the primary, passing in the ServerID of the
        /// primary as the recipient of the call.  If this server doesn't recognize the
        /// connection as coming from a legit primary it will throw a NotPrimaryException.
        /// 
        /// This only checks to see if the caller believes itself to be the primary.  This
        /// method does not call this server.  That is not wasteful however, as it's goal
        /// is to verify the validity of the caller.
        /// </summary>
        /// <param name="primaryServerID"></param>
        public void CheckPrimaryServer(Guid primaryServerID)
        {
            lock (Server.MachineDataSet)
            {
                // secondary responds if it has a defined primary
                if (Server.MachineDataSet.MachineServerRow.IsPrimary)
                    throw new NotPrimaryException();
                // recognized as valid master?
                if (Server.MachineDataSet.Server.FindByServerID(primaryServerID) == null)
                    throw new NotPrimaryException();
            }
        }

        /// <summary>
        /// Call this on the primary to get a change-set ID that can later be
        /// passed to GetConfigChanges to get an update.
        /// </summary>
        /// <returns></returns>
        public Guid GetSyncChangeSetID()
        {
            lock (Server.MachineDataSet)
            {
                return Server.MachineDataSet.MachineServerRow.IsPrimary
                    ? Server.MachineDataSet.LatestChangeSetID
                    : Server.MachineDataSet.LatestSyncChangeSetID;
            }
        }

        public ServerInfo GetServerInfo()
        {
            ServerInfo info = new ServerInfo();
            info.ServerID = Server.MachineDataSet.MachineServerRow.ServerID;
            info.SyncChangeSetID = GetSyncChangeSetID();
            info.VersionNumber = GetVersionNumber();
            if (Server.MachineDataSet.MachineServerRow.IsPrimary)
            {
                foreach (SecondaryServerProponent ssp in Server.ClusterManager.GetMonitors())
                {
                    Guid sID = ssp.ServerID;
                    if(sID != Server.MachineDataSet.MachineServerRow.ServerID)
                        info.LastContactTimes[sID] = ssp.LastContactTime;
                }
            }
            return info;
        }

		public bool HasChangedSince(Guid changeSetRowID)
		{
			lock (Server.MachineDataSet)
			{
				return Server.MachineDataSet.HasChangedSince(changeSetRowID);
			}
		}

        /// <summary>
        /// Apply the specified configuration changes.
        /// </summary>
        /// <param name="changes"></param>
        public void UpdateConfig(ConfigDataSet changes)
        {
            lock (Server.MachineDataSet)
            {
                if (!changes.HasChanges())
                    throw new ClusterSyncException("No changes in update");
                SaveConfigChanges(changes, Server.MachineDataSet.LatestChangeSetID, false);
                ClearUnneededRows();
                Server.MachineDataSet.UpdateSyncChangeSetID();
                Server.ConfigStore.Save(Session, false);
            }
        }

        /// <summary>
        /// Secondary servers need to remove all their change-logs because primary has
        /// already applied them.  This method is called upon each successful update
        /// of the configuration.
        /// </summary>
        private void ClearUnneededRows()
        {
            foreach (ConfigDataSet.ChangeSetRow csr in Server.MachineDataSet.ChangeSet.Select("NOT IsPrimary"))
            {
                foreach (ConfigDataSet.TrashHeap1Row t1r in csr.GetTrashHeap1Rows())
                    t1r.Delete();
                foreach (ConfigDataSet.TrashHeap2Row t2r in csr.GetTrashHeap2Rows())
                    t2r.Delete();
                if (csr.HasChildRows)
                {
                    log.Error("Unmerged changes found in secondary:\n  {0}", (Exception) null,
                          csr.GetChildrenAsText("\n  "));
                    throw new ClusterSyncException(
                        "Unmerged changes found in secondary.  Check secondary's log for details.");
                }
                csr.Delete();
            }
        }

        /// <summary>
        /// Call this method passing in the ServerID of a secondary server.  This will
        /// cause the secondary to know to apply a config update.
        /// </summary>
        /// <param name="secondaryID"></param>
        public void RequestSynchronization(Guid secondaryID)
        {
            if ((int) LicenseEdition < (int) Edition.Enterprise)
                throw new ServerErrorException("Updates cannot be requested from servers whose edition is less than {0}", Edition.Enterprise);
            log.Debug("Secondary {0} requesting update", secondaryID);
            lock (Server.MachineDataSet)
            {
                // make sure I'm really the primary
                if (Server.MachineDataSet.MachineServerRow.IsPrimary == false)
                {
                    ConfigDataSet.ServerRow prim = Server.MachineDataSet.PrimaryServerRow;
                    if (prim != null)
                        throw new NotPrimaryException(prim.ConnectionInfo);
                    throw new NotPrimaryException();
                }

                // find the secondary that the caller claims to be
                ConfigDataSet.ServerRow sr = Server.MachineDataSet.Server.FindByServerID(secondaryID);
                if (sr == null)
                {
                    log.Warn("Secondary {0} not recognized", secondaryID);
                    throw new NotPrimaryException("Server requesting update is not registered.");
                }
                if (sr.IsPrimary)
                    throw new NotPrimaryException("Primary is requesting an update from a secondary");

                // make sure the secondary's current IP is listed
                log.Debug("Secondary identified as {0}.  Testing is slave's IP is still valid...", sr.Name); 
                // get the current address of the server requesting the update
                SecureFTPConnection conn = new SecureFTPConnection();
                // don't forget to configure the tag
                conn.LogTag = AdminLogTag;
                conn.ReadXml(ConnectionInfoConverter.ToXml(sr.ConnectionInfo));
                try
                {
                    Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    log.Debug("Testing connection to {0}", conn.ServerAddress);
                    IPAddress hostAddress = AdminConnection.ResolveHostname(conn.ServerAddress);
                    s.Connect(hostAddress, conn.ServerPort);
                    s.Close();
                }
                catch (SocketException e)
                {
					string remoteAddress = Session.ProtocolListener.RemoteEndPoint.Address.ToString();
					log.Error("Could not connect to secondary using current connection-info, {0}, changing to {1}.",
						e, conn.ServerAddress, remoteAddress);
                    conn.ServerAddress = remoteAddress;
                    lock (Server.MachineDataSet)
                    {
                        sr.ConnectionInfo = ConnectionInfoConverter.ToBytes(conn.GetXml());
                        Server.ConfigStore.Save(Session, false);
                    }
                }
                Server.ClusterManager.SynchronizeServers(secondaryID);
            }
        }

        /// <summary>
        /// Save changes to the server's config.  Additional information is supplied here
        /// for role-based security, whereby this method may be called on the primary, or
        /// on a server that has recently promoted itself to primary.
        /// </summary>
        /// <param name="dataSetChanges"></param>
        /// <param name="basedOnChangeSetID"></param>
        public void SaveConfigChanges(ConfigDataSet dataSetChanges, Guid basedOnChangeSetID)
        {
            // check to see if I can do this update (sufficient permissions)
            bool iAmPrimary = Server.MachineDataSet.MachineServerRow.IsPrimary;
            bool someoneElseIsPrimary = false;
            ConfigDataSet.ServerRow serverChanges = dataSetChanges.Server[Server.MachineDataSet.MachineServerRow.ServerID];
            if(serverChanges != null && serverChanges.RowState != DataRowState.Deleted && serverChanges.IsPrimary)
            {
                someoneElseIsPrimary = true;
            }

            if (!iAmPrimary && !someoneElseIsPrimary)
                throw new ServerErrorException("This server is not the primary and therefore doesn't accept configuration changes.");
            SaveConfigChanges(dataSetChanges, basedOnChangeSetID, true);
        }

		/// <summary>
		/// Merges the changes into the configuration and saves it.
		/// </summary>
		/// <param name="dataSetChanges"></param>
		/// <param name="basedOnChangeSetID">The changes in changeSetChanges are based on what I gave to the caller</param>
		void SaveConfigChanges(ConfigDataSet dataSetChanges, Guid basedOnChangeSetID, bool updateChangeSet)
		{
            // ensure timestamping is OFF!!
            dataSetChanges.TimestampingEnabled = false;

			if (log.DebugEnabled)
                log.Debug("Saving config changes sent from {0} with change-set ID {1}", Session.RemoteEndPoint.ToString(), basedOnChangeSetID.ToString());
			bool iAmPrimaryAlready = Server.MachineDataSet.MachineServerRow.IsPrimary;
			try
			{
                if (LicenseEdition >= Edition.Enterprise)
                    if(Server.MachineDataSet.MachineServerRow.IsPrimary)
                        Server.ClusterManager.BeginSynchronize();

				// Data sets can be passed round and around the cluster in many configurations.  Use this method
				// to merge changesets into the latest dataset (primary) before saving to local file.
				lock (Server.MachineDataSet)
				{
					// make sure prev. state hasn't changed
					if (Server.MachineDataSet.HasChangedSince(basedOnChangeSetID))
					{
						log.Error("Stopped attempt to save changes made to out-of-date configuration with change-set ID {0}.",
							(Exception) null, basedOnChangeSetID);
						throw new ConfigException("Configuration changes have been made by a third party ({0}).", basedOnChangeSetID);
					}

					// pre-save stuff (we need to do this before the merge b/c the data set is checked for
					// errors after)

					// if my activation key has changed then update the machine id and check the license
					foreach (ConfigDataSet.ServerRow sr1 in dataSetChanges.Server)
					{
						try
						{
							if (sr1.RowState==DataRowState.Modified && sr1.ServerID == Server.MachineDataSet.MachineServerRow.ServerID)
							{
								// find the old server row
								ConfigDataSet.ServerRow sr2 = Server.MachineDataSet.Server.FindByServerID(sr1.ServerID);
                                
								// set the log-level of this machine if it has changed
								Server.SetLoggingLevel(sr1);

                                if (sr1.IsActivationKeyNull() ||
                                    (!sr2.IsActivationKeyNull() && !sr1.IsActivationKeyNull() &&
                                     sr1.ActivationKey == sr2.ActivationKey)) continue;

                                // activation key has changed
                                string grabbedMachineID = Server.ConfigStore.GetAndUpdateMachineId(sr1, log);
                                string machineIdValue = null;
                                if (grabbedMachineID != null)
                                {
                                    // just got it from url
                                    sr1.LatestMachineID = grabbedMachineID;
                                    machineIdValue = grabbedMachineID;
                                    log.Info("Set machine id = " + grabbedMachineID);
                                }
                                else
                                {
                                    machineIdValue = Server.MachineDataSet.MachineID;
                                }

                                // throw exception if license is not valid
                                EDTLicenseData lic = ConfigDataSet.GetLicense(sr1.ActivationKey,
                                    (MachineIDType) sr1.AKMachineIDType, machineIdValue);
                                if (Site.Server.IsSystemDeactivated && lic.Edition > Edition.Free)
                                {
                                    throw new EDTLicenseException(
                                        "This server has been deactivated and cannot be reactivated.  Please contact EnterpriseDT support for assistance.");
                                }
							}
						} 
                        catch(EDTLicenseException)
                        {
                            throw;
                        }
                        catch(Exception e)
                        {
                            log.Error(e);
                        }
					}

                    // create any root directories of nodes
                    // that were added or modified in the change-set
					CreateDirectories(dataSetChanges.Node,
					                  DataRowState.Added | DataRowState.Modified);

					CreateAndSetPermForWindowsUserHomeFolders(dataSetChanges.SiteUser,
					                           DataRowState.Added);

					bool sitesChanged = false;
					lock (Server.Sites)
					{
						// remove sites that have been trashed
						foreach (Guid siteID in dataSetChanges.FindTrashedRowIDs(dataSetChanges.Site))
						{
							if(Server.MachineDataSet.Site.FindBySiteID(siteID) != null)
								Server.RemoveSite(siteID);
						}

						// search for sites whose states have changed (don't remove them all)
						foreach (ConfigDataSet.SiteRow sr in dataSetChanges.Site)
						{
							sitesChanged = sitesChanged || sr.RowState != DataRowState.Unchanged;
							if (sr.RowState != DataRowState.Deleted)
							{
								foreach (ConfigDataSet.ServerSiteRow ssr in sr.GetServerSiteRows())
								{
									sitesChanged = sitesChanged || ssr.RowState != DataRowState.Unchanged;
								}
							}

							// it is necessary to get site ID from original in case the row was deleted
							DataRowVersion drv = sr.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current;
							Guid siteID = (Guid)sr["SiteID", drv];
							if(sr.RowState == DataRowState.Deleted || !sr.Enabled)
							{
								Server.RemoveSite(siteID);
							}
							else
							{
								// find this server's ServerSite row and check whether it is deleted or disabled
								ConfigDataSet.ServerSiteRow ssr2 = sr[Server.MachineDataSet.ServerID];
								if (ssr2 != null && (ssr2.RowState == DataRowState.Deleted || !ssr2.Enabled))
								{
									Server.RemoveSite(siteID);
								}
							}
						}
					}

					// if any plug-in rows that are being deleted are IP filters then
					// the IP address filters need to be reset
					bool filtersMayHaveChanged = false;
					foreach (Guid plugInID in dataSetChanges.FindTrashedRowIDs(dataSetChanges.PlugIn))
					{
						ConfigDataSet.PlugInRow plugInRow = Server.MachineDataSet.PlugIn.FindByPlugInID(plugInID);
						if (plugInRow != null && plugInRow.RowState != DataRowState.Deleted)
							filtersMayHaveChanged |= plugInRow.PlugInTypeID == IPFilterPlugInType;
					}
					List<Guid> alteredPlugInIDs = new List<Guid>();
					foreach (ConfigDataSet.PlugInRow plugInRow in dataSetChanges.PlugIn)
					{
						if (plugInRow.RowState != DataRowState.Unchanged && plugInRow.RowState != DataRowState.Deleted)
						{
							alteredPlugInIDs.Add(plugInRow.PlugInID);
							if (plugInRow.PlugInTypeID == IPFilterPlugInType)
								filtersMayHaveChanged = true;
						}
					}

					// see if the config edition changed
					bool versionChanged = dataSetChanges.Version.Count > 0 && dataSetChanges.ConfigEdition !=
					                      Server.MachineDataSet.ConfigEdition;

					// update the complete dataset
					bool eventRecorderSettingsChanged = false;
					try
					{
						// Merge
						Server.MachineDataSet.MergeAndTrash(dataSetChanges, basedOnChangeSetID);
						eventRecorderSettingsChanged = Server.MachineDataSet.HasEventChanges;
						Server.ConfigStore.Save(Session, true, updateChangeSet, true);
					}
					catch (ConstraintException e)
					{
						throw new ConfigException(e, Server.MachineDataSet.GetErrors());
					}
					if (eventRecorderSettingsChanged || versionChanged)
						Server.TriggerManager.JustMerged();

					// trigger refreshes
					if (filtersMayHaveChanged || versionChanged)
					{
						foreach (Site site in Server.Sites)
							site.IPFilterManager.Refresh();
					}
					if (alteredPlugInIDs.Count > 0)
					{
						List<ConfigDataSet.PlugInRow> alteredPlugIns = new List<ConfigDataSet.PlugInRow>();
						foreach (Guid plugInID in alteredPlugInIDs)
							alteredPlugIns.Add(Server.MachineDataSet.PlugIn.FindByPlugInID(plugInID));
						Server.PlugInManager.Reload(alteredPlugIns);
					}

					if (sitesChanged || versionChanged)
					{
						lock (Server.Sites)
						{
							List<Site> newSites = Server.AddNewSites(Server.MachineDataSet, false);
							foreach (Site site in Server.Sites)
							{
								if (newSites.Contains(site))
									site.StartIfEnabled();
								else
									site.UpdateListeners();
							}
						}
					}
				}
			}
			finally
			{
				// we need to do this again, b/c the server may have been demoted 
				bool iAmPrimaryNow = Server.MachineDataSet.MachineServerRow.IsPrimary;
				if (LicenseEdition >= Edition.Enterprise)
					if (iAmPrimaryAlready || iAmPrimaryNow)
                    {
	                    try
	                    {
		                    Server.ClusterManager.SynchronizeServers(null);
	                    }
	                    catch (Exception e)
	                    {
		                    log.Warn("BeginSynchronize: {0}", e.Message);
	                    }
                    }
			}
		}

        public string GetCallingIPAddress()
        {
            return Session.ProtocolListener.RemoteEndPoint.Address.ToString();
        }

        /// <summary>
        /// Overwrite current config with one just submitted by admin tool.
        /// </summary>
        public void OverwriteConfig(ConfigDataSet newConfig)
        {
			Session.ProtocolListener.SaveSession = true;

            log.Info("OverwriteConfig");

	        try
	        {
		        Server.Stop();
		        Server.ConfigStore.ResetAll(Session, newConfig);
	        }
	        catch (Exception ex)
	        {
		        log.Error("Error during OverwriteConfig", ex);
		        throw;
	        }
	        finally
	        {
				ThreadPool.QueueUserWorkItem(FinishOverwriteConfig);
	        }
        }

		// fix sites and home folders on new thread to free up remoting channel
		void FinishOverwriteConfig(object state)
		{
			DataRowState rowState = DataRowState.Unchanged | DataRowState.Added | DataRowState.Modified;
			CreateDirectories(Server.MachineDataSet.Node, rowState);
			CreateAndSetPermForWindowsUserHomeFolders(Server.MachineDataSet.SiteUser, rowState);
			Server.Start();
		}
		
        public void ForceOverwrite(Guid secondaryServerID)
        {
            lock (Server.MachineDataSet)
            {
                Server.ClusterManager.ForceOverwrite(secondaryServerID);
            }
        }

        public void RemoveFromCluster(Guid primaryServerID)
        {
            lock (Server.MachineDataSet)
            {
                try
                {
                    log.Debug("Removing this server from cluster with primary ID=" + primaryServerID.ToString());

                    if (Server.MachineDataSet.MachineServerRow.IsPrimary)
                        throw new ServerErrorException("Attempt to remove primary from cluster");
                    if (primaryServerID == Server.MachineDataSet.MachineServerRow.ServerID)
                        throw new ServerErrorException("Attempt to remove self from cluster.");
                    if (!Server.MachineDataSet.Server.FindByServerID(primaryServerID).IsPrimary)
                        throw new ServerErrorException("Server attempting to release secondary is not the primary");

                    foreach (ConfigDataSet.ServerRow s in Server.MachineDataSet.Server)
                    {
                        if (s != Server.MachineDataSet.MachineServerRow)
                        {
                            log.Debug("Removing server row: Server=" + s.Name + ", ID= " + s.ServerID.ToString());
                            foreach (ConfigDataSet.ServerSiteRow ssr in s.GetServerSiteRows())
                                ssr.Delete();
                            foreach (DataRow childSync in Server.MachineDataSet.SyncInfo.Select("ServerID='" + s.ServerID.ToString() + "'"))
                                ((ConfigDataSet.SyncInfoRow)childSync).Delete();

                            s.Delete();
                        }
                    }
                    Server.MachineDataSet.MachineServerRow.IsPrimary = true;
                    Server.ConfigStore.Save(Session, true, true, true);
                }
                catch (Exception e)
                {
                    log.Error(e);
                    Server.MachineDataSet.RejectChanges();
                    throw;
                }
            }
        }

        /// <summary>
        /// Tell this server to become primary.
        /// </summary>
        public void PromoteToPrimary()
        {
            lock(Server.MachineDataSet)
            {
                ConfigDataSet.ServerRow me = Server.MachineDataSet.MachineServerRow;
                if (me.IsPrimary)
                    return;
                ConfigDataSet.ServerRow demotedPrimary = Server.MachineDataSet.PrimaryServerRow;

                ConfigDataSet changes = new ConfigDataSet();
                if(demotedPrimary != null)
                {
                    // save the changes to the primary first (to demote it) before we save locally (promote self)
                    try
                    {
                        ClusterConnection conn = new ClusterConnection(Server.AdminLogTag);
                        conn.Connection.ReadXml(ConnectionInfoConverter.ToXml(demotedPrimary.ConnectionInfo));
                        conn.Connection.Connect();
                        ConfigDataSet cds = conn.DemoteToSecondary(Server.MachineDataSet.LatestSyncChangeSetID);
                        changes.Merge(cds);
                    }
                    catch(Exception e)
                    {
                        // ignore any issues - demotedPrimary must have gone offline!
                        log.Error("Error while demoting existing primary.  Ignoring.", e);
                        demotedPrimary.IsPrimary = false;
                    }
                }

                // merge in details about promoting this server to primary, and
                // use SaveConfigChanges to force my role to take on primary role
                changes.Merge(new DataRow[] { me.ChangeSetRow });
                changes.Merge(new DataRow[] { me });
                changes.Server[me.ServerID].IsPrimary = true;
                SaveConfigChanges(changes, Server.MachineDataSet.LatestChangeSetID);
            }
        }

        public ConfigDataSet DemoteToSecondary(Guid sinceChangeSetID)
        {
            lock(Server.MachineDataSet)
            {
                try
                {
                    if (!Server.MachineDataSet.MachineServerRow.IsPrimary)
                        return null;
                    Server.MachineDataSet.MachineServerRow.IsPrimary = false;
                    Server.MachineDataSet.UpdateSyncChangeSetID();
                    Server.ConfigStore.Save(Session, true, true, true);
                    return GetConfigChanges(sinceChangeSetID);
                }
                catch(Exception e)
                {
                    log.Error(e);
                    Server.MachineDataSet.RejectChanges();
                    throw;
                }
            }
        }

		void CreateDirectories(DataTable nodeTable, DataRowState rowState)
		{
			log.Info("Creating directories");
			foreach (ConfigDataSet.NodeRow nodeRow in nodeTable.Rows)
			{
				if ((nodeRow.RowState & rowState) != 0 && 
					nodeRow.NodeTypeID == SystemGuids.WindowsFolder && !nodeRow.IsConfigurationNull())
				{
					string windowsFolderRoot = nodeRow.Configuration;
					log.Info("Checking " + windowsFolderRoot);
					try
					{
						if (!Directory.Exists(windowsFolderRoot))
						{
							log.Info("Creating Windows directory {0}", windowsFolderRoot);
							CreateDirectory(windowsFolderRoot);
						}
					}
					catch(Exception e)
					{
						log.Error("Error while creating directory, {0}", e, windowsFolderRoot);
					}
				}
			}
		}

        void CreateAndSetPermForWindowsUserHomeFolders(DataTable siteUserTable, DataRowState rowState)
        {
	        List<UserAccess> accessReqs = new List<UserAccess>();
	        log.Debug("SetWindowsHomePerms begin");
			foreach (ConfigDataSet.SiteUserRow siteUser in siteUserTable.Rows)
			{
				if ((siteUser.RowState & rowState) != 0 &&
					siteUser.UserRow.RowState != DataRowState.Deleted &&
					siteUser.UserRow.IsWindowsUser &&
					!siteUser.IsNodeIDNull() &&
					siteUser.NodeRow.RowState != DataRowState.Deleted &&
					siteUser.NodeRow.NodeTypeID == SystemGuids.WindowsFolder &&
					!siteUser.NodeRow.IsConfigurationNull() &&
					siteUser.Enabled)
				{
					string windowsFolderRoot = siteUser.NodeRow.Configuration;
					string username = siteUser.UserRow.UserName;
					if (username.Contains("\\"))
					{
						accessReqs.Add(new UserAccess(windowsFolderRoot, username));
					}
					else
					{
						AddReadAccessForUser(windowsFolderRoot, username);
					}
				}
			}

			if (accessReqs.Count > 0)
			{
				Task.Run(
					delegate { AddReadAccessForUsers(accessReqs); });
			}
			
			log.Debug("SetWindowsHomePerms end");
        }

		void AddReadAccessForUsers(List<UserAccess> list)
		{
			log.Debug("Giving access to {0} users", list.Count);
			int errorCount = 0;
			foreach(UserAccess access in list)
			{
				if (!AddReadAccessForUser(access.Path, access.Username))
					errorCount++;
			}
			log.Debug("Completed giving access to {0} users. {1} errors", list.Count, errorCount);
		}

		private bool AddReadAccessForUser(string windowsFolderRoot, string username)
		{
			try
			{
				log.Debug("Giving {0} access to {1}", username, windowsFolderRoot);
				AddWindowsACE(windowsFolderRoot, username, FileSystemRights.FullControl, AccessControlType.Allow);
				return true;
			}
			catch (Exception e)
			{
				log.Error("Error while setting permission of directory, {0}, for user {1}", e,
				       windowsFolderRoot, username);
				return false;
			}
		}

		#region SITE ENABLE/DISABLE COMMANDS

		/// <summary>
        /// Site command that starts all sites other than the session's site, which is already running.
        /// To stop all other sites, use the <see cref="StopSites"/> method.
        /// </summary>
        [CustomCommandName("start")]
        [CustomCommandHelp("start all sites (other than this one, which is already running)")]
        public void StartSites()
        {
            foreach (Site site in Server.Sites)
            {
                if (ReferenceEquals(site, Site))
                    continue;
                site.StartIfEnabled();
            }
        }

        /// <summary>
        /// Site command that attempt to start all protocols that previously failed to start
        /// because of port conflicts (probably due to failover).
        /// </summary>
        [CustomCommandName("startConflictingProtocols")]
        [CustomCommandHelp("attempts to start all protocols that previously failed to start because of port conflicts")]
        public void StartConflictingProtocols()
        {
            foreach (Site site in Server.Sites)
            {
                if (ReferenceEquals(site, Site))
                    continue;
                site.StartConflictingProtocols();
            }
        }

        /// <summary>
        /// Site command that stops all sites other than the session's site.
        /// To start all other sites, use the <see cref="StartSites"/> method.
        /// </summary>
        [CustomCommandName("stop")]
        [CustomCommandHelp("stop all sites other than this one")]
        public void StopSites()
        {
            foreach (Site site in Server.Sites)
            {
                if (ReferenceEquals(site, Site))
                    continue;
                site.StopOrbitingProtocols();
                site.StopAllListeners();
            }
        }

		public void StartSite(Guid siteID)
		{
			if (siteID == this.Site.SiteID)
				throw new ArgumentException("Cannot start the site that is being accessed by your session.");
			foreach (Site site in Server.Sites)
			{
				if (site.SiteID == siteID)
					site.StartIfEnabled();
			}
		}

		public void StopSite(Guid siteID)
		{
			if (siteID == this.Site.SiteID)
				throw new ArgumentException("Cannot stop the site that is being accessed by your session.");
			foreach (Site site in Server.Sites)
			{
				if (site.SiteID == siteID)
					site.StopAllListeners();
			}
		}

		#endregion

        public ConnectionInfo[] GetAllConnections()
        {
	        List<ConnectionInfo> list = new List<ConnectionInfo>();
            foreach (Site site in Server.Sites)
                foreach (IProtocolListener pl in site.GetConnections())
                    list.Add(CreateConnectionInfo(site, pl));
	        return list.ToArray();
        }

        public ConnectionInfo[] GetConnections(Guid siteID)
        {
	        Site site = Server.GetSite(siteID);
	        List<ConnectionInfo> list = new List<ConnectionInfo>();
			foreach (IProtocolListener pl in Server.GetSite(siteID).GetConnections())
				list.Add(CreateConnectionInfo(site, pl));
	        return list.ToArray();
        }

	    private ConnectionInfo CreateConnectionInfo(Site site, IProtocolListener pl)
		{
			ConnectionInfo result = new ConnectionInfo();
			ServerSession session = pl.Session;
			result.SessionID = session.Id;
			result.ConnectTime = pl.ConnectTime;
            result.LoginTime = session.LoggedInTime;
			result.UserName = session.User != null ? session.UserName : null;
			result.SiteName = site.Name;
			result.SiteID = site.SiteID;
            result.DiskUsage = session.User != null && session.User.EnableHomeFolder ? session.DiskUsage : -2; // -2 = unknown disk usage

			try
			{
				result.LocalPort = pl.LocalEndPoint.Port;
			}
			catch(Exception e)
			{
				log.Error("Error getting LocalEndPoint", e);
			}

			try
			{
				result.RemoteAddress = pl.RemoteEndPoint.Address.ToString();
				result.RemotePort = pl.RemoteEndPoint.Port;
			}
			catch(Exception e)
			{
				log.Error("Error getting RemoteEndPoint", e);
			}

			result.Protocol = pl.Protocol;

			return result;
		}

	    public void KillSession(Guid siteID, int sessionID)
	    {
		    Site site = Server.GetSite(siteID);
		    site.KillSession(sessionID);
	    }

	    public WindowsUserInfo[] GetLocalMachineUsers()
	    {
			if(RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
			    return LinuxHelpers.GetAllSystemUsers().ToArray();
		    return WindowsHelpers.GetLocalMachineUsers();
	    }

	    public WindowsUserInfo[] GetDomainUsers(string domain, string userNameFilter, int maxCount, string userName, string password)
	    {
		    return WindowsHelpers.GetDomainUsers(domain, userNameFilter, maxCount, userName, password);
	    }

	    public bool DirectoryExists(string directory)
	    {
			return System.IO.Directory.Exists(directory);
	    }

	    public FileSystemEntry[] GetFileSystemEntries(string directory, FileAttributes includeMask, FileAttributes excludeMask)
	    {
		    try
		    {
				if (string.IsNullOrEmpty(directory))
					return DriveInfo.GetDrives()
						.Where(drive => drive.IsReady)
						.Select(drive => new FileSystemEntry(drive))
						.ToArray();

			    CheckDirectoryExists(directory);
			    return Directory.EnumerateFileSystemEntries(directory)
				    .Select(path =>
			    {
				    try
				    {
						FileAttributes attributes = File.GetAttributes(path);
					    if (PassesMask(attributes, includeMask, excludeMask))
					    {
						    return new FileSystemEntry(path, (attributes & FileAttributes.Directory) == FileAttributes.Directory ? "Directory" : "File");
					    }
				    }
				    catch (UnauthorizedAccessException ex)
				    {
						log.Debug("Insufficient permissions to get information about " + path + ": " + ex.Message);
				    }
				    return null;
			    })
			    .Where(entry => entry != null)
			    .ToArray();
		    }
		    catch (Exception ex)
		    {
			    log.Error("Error retrieving file system entries: " + ex.Message);
			    return new FileSystemEntry[0];
		    }
	    }

	    private static bool PassesMask(FileAttributes attributes, FileAttributes includeMask, FileAttributes excludeMask)
	    {
		    return (includeMask == 0 || (attributes & includeMask) != 0) &&
		           (excludeMask == 0 || ((~attributes) & excludeMask) == excludeMask);
	    }

	    public SiteStatus[] GetSiteStatuses()
	    {
		    return Server.GetSiteStatuses();
	    }

	    public ReportingInfo GetReportingInfo()
	    {
		    EventRecorder usageRecorder = Session.Site.Server.TriggerManager.FindSiteEvent<EventRecorder>();
		    if (usageRecorder == null)
		    {
			    log.Debug("GetReportingInfo() => no usage recorder");
			    return new ReportingInfo() { Status = ReportingInfo.ReportingStatus.Error, Error = "Event recorder not found - check logs" };
		    }
			if (!usageRecorder.Enabled)
			{
				return new ReportingInfo() {Status = ReportingInfo.ReportingStatus.Disabled};
			}

		    ReportingInfo info = new ReportingInfo();
		    switch (usageRecorder.AuditImportStatus)
		    {
			    case EventRecorder.ImportStatus.Pending:
					info.Status = ReportingInfo.ReportingStatus.Pending;
					break;
			    case EventRecorder.ImportStatus.Disabled:
					info.Status = ReportingInfo.ReportingStatus.Running;
					break;
			    case EventRecorder.ImportStatus.Preparing:
					info.Status = ReportingInfo.ReportingStatus.Importing;
					break;
			    case EventRecorder.ImportStatus.Processing:
					info.Status = ReportingInfo.ReportingStatus.Importing;
					break;
			    case EventRecorder.ImportStatus.Failed:
					info.Status = ReportingInfo.ReportingStatus.Error;
					info.Error = usageRecorder.AuditImportError;
					break;
				case EventRecorder.ImportStatus.Complete:
					info.Status = ReportingInfo.ReportingStatus.Running;
					break;
		    }

		    info.ImportedFileCount = usageRecorder.AuditFileCount;

			log.Debug("GetReportingInfo() => status = {0}, files = {1}, error = {2}", info.Status, info.ImportedFileCount, info.Error);

		    return info;
	    }

	    public AuditFileStats GetAuditFileStats()
	    {
			return EventRecorder.GetAuditFileStats();
	    }

		public object[][] QueryEvents(string sql, QueryParameter[] parameters)
		{
			EventRecorder usageRecorder = Session.Site.Server.TriggerManager.FindSiteEvent<EventRecorder>();
			if (usageRecorder == null)
			{
				log.Warn("No usage recorder found");
				return null;
			}

			return usageRecorder.Query(sql, parameters);
		}

		public void DeleteEventDatabaseFile()
		{
			EventRecorder usageRecorder = Session.Site.Server.TriggerManager.FindSiteEvent<EventRecorder>();
			if (usageRecorder != null)
			{
				usageRecorder.DeleteDatabaseFile();
			}
		}		

        #region ManageUsage - replacement for node/file-system services

		/// <summary>
		/// Site command that creates a directory on disk.  The path parameter
		/// is the local path in UNC or DOS format.
		/// </summary>
		/// <param name="path"></param>
		public void CreateDirectory(string path)
		{
			log.Debug("CreateDirectory(" + path + ")");
			DirectoryInfo d = new DirectoryInfo(path);
			if(d.Exists)
				throw new Utility.DirectoryExistsException(d.FullName);
			if(!d.Root.Exists)
				throw new DirectoryNotFoundException(d.Root.FullName);
			if(!d.Parent.Exists )
			{
				log.Debug("Parent doesn't exist - creating");
				CreateDirectory(d.Parent.FullName);
			}
			d.Create();
		}

        public void CopyWebAppTemplate(string path)
        {
            string templateFilePath = Path.Combine(path, "template.html");
            string scriptFilePath = Path.Combine(path, "index.jss");

            if(!File.Exists(templateFilePath) && !File.Exists(scriptFilePath))
            {
                // write out the template file
                File.WriteAllText(templateFilePath, "<html>\r\n<body>\r\n  <h1>Welcome to {{siteName}}</h1>\r\n</body>\r\n</html>");
                // write out the script file
                File.WriteAllText(scriptFilePath, "function processRequest() {\r\n  var data = {\r\n    siteName: system.site.label\r\n  };\r\n  response.writeUsingTemplateFile(\"template.html\", data);\r\n}");
            }
        }

        /// <summary>
        /// Adds an access-control entry for the given account to an existing Windows folder.
        /// </summary>
        /// <param name="windowsPath"></param>
        /// <param name="windowsAccount"></param>
        /// <param name="rights"></param>
        /// <param name="controlType"></param>
        public void AddWindowsACE(string windowsPath, string windowsAccount,
            FileSystemRights rights, AccessControlType controlType)
        {
	        CheckDirectoryExists(windowsPath);
            NtfsHelpers.AddAccessControlEntryForDirectory(windowsPath, windowsAccount, rights, controlType, false);
        }

        #endregion

        #region ManageIPFilter Service

        public TemporaryBan[] GetCurrentAutoBans(Guid siteID)
        {
            // find the site that matches the request
            foreach (Site s in Server.Sites)
            {
                if (s.SiteID == siteID)
                    return s.AutoBanner.GetCurrentAutoBans();
            }
            return new TemporaryBan[0];
        }

        public void UnbanAddress(Guid siteID, string ipAddress)
        {
            // find the site that matches the request
            foreach (Site s in Server.Sites)
            {
                if (s.SiteID == siteID)
                {
                    s.AutoBanner.UnbanIPAddress(IPAddress.Parse(ipAddress));
                    return;
                }
            }
        }

        public void UnbanAllAddresses(Guid siteID)
        {
            // find the site that matches the request
            foreach (Site s in Server.Sites)
            {
                if (s.SiteID == siteID)
                {
                    s.AutoBanner.UnbanAll();
                    return;
                }
            }
        }

        #endregion

        #region GetMonitorData

        public MonitorData GetMonitorData(long sinceTimeInMsUtc, SiteMonitorSpec[] counters)
        {
            Dictionary<Guid, List<MonitorSpec>> siteMap = new Dictionary<Guid, List<MonitorSpec>>();
            // create a map of sites with the called counters
            foreach (SiteMonitorSpec spec in counters)
            {
                if (!siteMap.ContainsKey(spec.SiteID))
                {
                    siteMap[spec.SiteID] = new List<MonitorSpec>();
                }
                siteMap[spec.SiteID].Add(spec.Spec);
            }

            // get the local time that corresponds to the time reference passed
            // in by the client
            DateTime timeReference = new DateTime(sinceTimeInMsUtc).ToLocalTime();
            MonitorData result = null;
            // the zero guid means aggregate all sites
            if (siteMap.ContainsKey(Guid.Empty))
            {
                foreach (Site s in Server.Sites)
                {
                    MonitorData resultFromSite = s.SiteMonitor.GetData(timeReference, siteMap[Guid.Empty].ToArray());
                    if (result == null)
                        result = new MonitorData(resultFromSite.TimeReference, siteMap[Guid.Empty]);
                    result.AddData(resultFromSite.AllValues);
                }
            }
            else
            {
                foreach (Guid siteID in siteMap.Keys)
                {
                    foreach (Site s in Server.Sites)
                    {
                        if(s.SiteID == siteID)
                        {
                            MonitorData resultFromSite = s.SiteMonitor.GetData(timeReference, siteMap[siteID].ToArray());
                            if (result == null)
                                result = new MonitorData(resultFromSite.TimeReference);
                            result.AppendData(resultFromSite.Specs, resultFromSite.AllValues);
                        }
                    }
                }
            }
            return result;
        }

        #endregion

        #region TCP monitor (NetStat)

        public TcpMonitorDataSet GetTcpUsage()
        {
            TcpMonitorDataSet dataSet = new TcpMonitorDataSet();

            // write to the data set from the netstat results
            foreach (TcpRow row in NetStat.GetExtendedTcpTable(true))
            {
                dataSet.TcpPort.AddTcpPortRow(row.LocalEndPoint.Address.ToString(), row.LocalEndPoint.Port,
                    row.RemoteEndPoint.Address.ToString(), row.RemoteEndPoint.Port,
                    row.State.ToString(), row.ProcessId, Process.GetProcessById(row.ProcessId).ProcessName);
            }
            return dataSet;
        }

        #endregion

        public DatabaseProviderInfo[] GetDatabaseProviders()
        {
            List<DatabaseProviderInfo> result = new List<DatabaseProviderInfo>();
            foreach(DataRow row in DbProviderFactories.GetFactoryClasses().Rows)
            {
                string displayName = row[2].ToString();
                string invariantName = row[0].ToString();
                result.Add(new DatabaseProviderInfo(displayName, invariantName));
            }
            return result.ToArray();
        }

        public void TestConnectionString(string connectionString, string providerName)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory(providerName);
            DbConnection conn = factory.CreateConnection();
            conn.ConnectionString = connectionString;
            conn.Open();
            conn.Close();
        }

        public string TestLDAPLogin(LDAPAuthConfig config, string username, string password)
        {
            return LDAPAuthenticator.TestAuthentication(config, username, password);
        }
        
        public string ExecuteAdHocQuery(string connectionString, string providerName, string queryString)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory(providerName);

            DbConnection conn = factory.CreateConnection();
            conn.ConnectionString = connectionString;

            DbCommand cmd = factory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandText = queryString;

            DbDataAdapter dataAdapter = factory.CreateDataAdapter();
            dataAdapter.SelectCommand = cmd;

            DataSet ds = new DataSet();
            dataAdapter.Fill(ds);

            DataTable dataTable = AllStringTable(ds.Tables[0]);

            ds = new DataSet();
            ds.Merge(dataTable);
            string result = ds.GetXml();
            return result;
        }

        private DataTable AllStringTable(DataTable dataTable)
        {
            DataTable resultTable = dataTable.Clone();
            // change all column types to strings
            foreach (DataColumn dataColumn in resultTable.Columns)
            {
                dataColumn.DataType = typeof (string);
            }

            // prepare the result table
            int columnCount = resultTable.Columns.Count;
            // populate result table
            foreach (DataRow sourceRow in dataTable.Rows)
            {
                DataRow newRow = resultTable.NewRow();
                newRow.ItemArray = sourceRow.ItemArray;

                // convert DBNull to empty string (cleaner code than doing it using operators).
                for (int colIndex = 0; colIndex < columnCount; colIndex++)
                {
                    if (newRow[colIndex] == DBNull.Value)
                    {
                        newRow[colIndex] = string.Empty;
                    }
                }
                resultTable.Rows.Add(newRow);
            }
            return resultTable;
        }

        public string[] GetPlugInClassesInAssembly(string assemblyPath, int plugInType)
        {
            Type type = GetPlugInBaseType(plugInType);
            Assembly assembly;
            if(assemblyPath != null)
            {
                if (!Path.IsPathRooted(assemblyPath))
                    assemblyPath = Path.Combine(PlugInManager.pluginsLibrary, assemblyPath);
                assembly = Assembly.LoadFile(assemblyPath);
            } 
            else if(type == typeof(object))
            {
                return null;
            }
            else
            {
                assembly = GetType().Assembly;
            }

            List<string> fullClassNames = new List<string>();
            foreach (Type export in assembly.GetExportedTypes())
            {
                if (type != export && !export.IsAbstract && !export.IsInterface && type.IsAssignableFrom(export))
                {
                    fullClassNames.Add(export.FullName);
                }
            }
            return fullClassNames.ToArray();
        }

        private Type GetPlugInBaseType(int plugInType)
        {
            switch (plugInType)
            {
                case 0:
                    return typeof(FileSystemAdapter);
                case 1:
                    return typeof(object);
                case 2:
                    return typeof(Trigger.Trigger);
                case 3:
                    return typeof(Core.Authenticator);
                case 4:
                    return typeof(Http.WebAppExtension);
                case 5:
                    return typeof(object);
                case IPFilterPlugInType:
                    return typeof(IIPFilter);
                default:
                    throw new ArgumentException("Unknown extension type ID");
            }
        }

        public PlugInLoadInfo GetPlugInLoadInfo(Guid plugInID)
        {
            PlugInStatus plugInInfo;
            lock (PlugInManager.GetPlugInStatuses())
            {
                if (!PlugInManager.GetPlugInStatuses().TryGetValue(plugInID, out plugInInfo))
                {
                    return null;
                }
            }

            return new PlugInLoadInfo(plugInInfo.PlugInIdentifier,
                plugInInfo.AssemblyPath, plugInInfo.PlugInConfigurationPath, plugInInfo.Time,
                (plugInInfo.Exception != null ? plugInInfo.Exception.Message : null));
        }

	    public string GetVariableValue(string variableName)
	    {
		    if (variableName == "ExtensionsDirectoryPath")
			    return PlugInManager.pluginsLibrary;

			throw new ArgumentException(variableName);
	    }

	    public string GetIdFromSamlMetadata(byte[] metadata)
        {
            return dk.nita.saml20.config.IDPEndpoints.Parse(metadata).metadata.EntityId;
        }

        public void SendMessage(string smtpHost, int smtpPort, bool smtpEnableSSL, string smtpUserName, string smtpPassword, string from, string to, string subject, string body)
        {
	        try
	        {
		        using (SmtpClient smtpClient = new SmtpClient())
		        {
			        smtpClient.Host = smtpHost;
			        smtpClient.Port = smtpPort;
			        smtpClient.EnableSsl = smtpEnableSSL;
			        smtpClient.Credentials = new NetworkCredential(smtpUserName, smtpPassword);
			        smtpClient.Send(from, to, subject, body);
		        }
	        }
	        catch (Exception ex)
	        {
		        throw new ServerErrorException(ex.Message);
	        }
        }

		private UpdateMaster clusterNodeBuilder;

        /// <summary>
        /// Optional.  Call this prior to ClusterNodeBuildNext.  Used to set to connection to
        /// the remote server that the build is for, and also test whether the FTP over SSH
		/// Node can be connected to and has the prerequisites.
        /// </summary>
        public void ClusterNodeBuildPrepare(string nodeConnectionXml, string adminConnectionXml)
        {
            SecureFTPConnection nodeConnection = new SecureFTPConnection();
            nodeConnection.LogTag = AdminLogTag;

            try
            {
                nodeConnection.ReadXml(nodeConnectionXml);
            }
            catch (Exception e)
            {
                log.Error("Error deserializing initial remote connection", e);
                throw;
            }

            SecureFTPConnection adminConnection = new SecureFTPConnection();
            adminConnection.LogTag = AdminLogTag;

            try
            {
                adminConnection.ReadXml(adminConnectionXml);
            }
            catch (Exception e)
            {
                log.Error("Error deserializing admin connection", e);
                throw;
            }

            ClusterNodeBuildPrepare(nodeConnection, adminConnection);
        }

        void ClusterNodeBuildPrepare(SecureFTPConnection nodeConnection, SecureFTPConnection adminConnection)
        {
            try
            {
                lock (Server.MachineDataSet)
                {
                    // make sure all changes are saved!
                    if (Server.MachineDataSet.HasChanges())
                    {
                        throw new ServerErrorException("Server configuration change in progress.  Please try again in a moment.");
                    }

                    nodeConnection.Connect();
                    clusterNodeBuilder = new UpdateMaster(Server.ConfigStore, nodeConnection, adminConnection, Site, Server.ClusterManager, AdminLogTag);

                    // pause the cluster management for a while
                    Site.Server.ClusterManager.Pause(300000);
                }
            }
            catch (SFTPConnectException e)
            {
                if(e.ServerReply != null && e.ServerReply.ToUpper().StartsWith("BLOCKED"))
                {
                    throw new ServerErrorException("Connection was blocked by remote server's IP filter.  Connect directly using CompleteFTP Manager and add an allow rule to the Admin site for this server.");
                }
                return;
            }
            catch(Exception e)
            {
                log.Error("Error while testing connection", e);
                throw;
            }
            finally
            {
                // close connection - we do this because we don't want to call the
                // nodeConnection's Build method - that's what the clusterNodeBuilder does
                // underneath
                try
                {
                    nodeConnection.Close(true);
                } 
                catch
                {}
            }
        }

        public string ClusterNodeBuildNext()
        {
            if (clusterNodeBuilder == null)
            {
                throw new ClusterNodeBuildException("Cluster-node builder has not been initialized.");
            }

            try
            {
                string result = clusterNodeBuilder.PerformNextBuildStep();

                if (clusterNodeBuilder.Finished)
                {
                    Site.Server.ClusterManager.Resume();
                }

                log.Debug("Cluster-node build: " + result);
                return result;
            }
            catch (Exception)
            {
                Site.Server.ClusterManager.Resume();
                throw;
            }
        }

        public void ClusterNodeBuildAbort()
        {
            if (clusterNodeBuilder != null)
            {
                clusterNodeBuilder.Abort();                
                clusterNodeBuilder.Dispose();
                clusterNodeBuilder = null;
                Site.Server.ClusterManager.Resume();
            }
        }

        /// <summary>
        /// Set everything in the system, including cluster servers, to be in test mode
        /// (limited security).
        /// </summary>
        public void SetTestMode(bool isTestMode)
        {
            log.Warn("Setting test-mode to {0} locally", isTestMode);
            Server.MachineDataSet.OverrideSystemProtection = isTestMode;
            foreach (Site site in Server.Sites)
            {
                if (!site.IsReportingSite)
                    site.IsTestMode = isTestMode;
            }
            foreach (SecondaryServerProponent ssp in Site.Server.ClusterManager.GetMonitors().Where(ssp => ssp.ServerID != Server.ServerID))
            {
                log.Warn("Setting test-mode to {0} on secondary {1}", isTestMode, ssp);
                ssp.SetTestMode(isTestMode);
            }
        }

        /// <summary>
        /// Return the current server to a state in which it can start accepting connections.
        /// This is supposed to be an undo function letting you revert the deactivation
        /// method call.
        /// </summary>
        public void UndoDeactivation()
        {
            Site.Server.SetIsDeactivated(false);
            Server.MachineDataSet.IsDeactivated = false;
            log.Info("Undone deactivation");
        }

        public string Deactivate(string deactivationKey)
        {
            // check to see if current license is valid
            if (Server.MachineDataSet.MachineServerRow.License?.IsValid() != true)
                throw new ServerException("Current activation key is invalid");
            // check to see if licensing data on deactivation key is right
            EDTLicenseData license = ConfigDataSet.GetLicense(
                Site.Server.MachineDataSet.MachineID, Site.Server.MachineDataSet.MachineIDType, deactivationKey);
            if (!license.IsLegal())
                throw new ServerException("Invalid deactivation key - could not decrypt");
            if (license.ExpiryDate < DateTime.Today)
                throw new ServerException("Invalid deactivation key - expired");
            // set properties
            Site.Server.SetIsDeactivated(true);
            deactivationKey = deactivationKey.Replace("\r", "").Replace("\n", "").Replace(" ", "").Replace("\t", "");
            Site.Server.MachineDataSet.MachineServerRow.SetActivationKey(deactivationKey);
            Server.MachineDataSet.IsDeactivated = true;
            Site.Server.ConfigStore.Save(Session, true);
            log.Info("Deactivated server");

            // generate key for user using {MachineIDHash}-EDT-{DeactivationKey} hashed using MD5
            return EnterpriseDT.Util.Passwords.PasswordHasher.HexStringHashPW(
                Site.Server.MachineDataSet.MachineServerRow.MachineIDHash + "-EDT-" + deactivationKey, "MD5");
        }

		#region Helpers

		void CheckDirectoryExists(string directory)
		{
			if (!Directory.Exists(directory))
			{
				throw new DirectoryNotFoundException("Folder does not exist or is inaccessible: " + directory);			
			}
		}
		
		#endregion		
    }
}
