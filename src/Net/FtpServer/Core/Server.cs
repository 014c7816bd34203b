using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using log4net;

using EnterpriseDT.Net;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Net.FtpServer.Filter;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.License;

using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Cluster;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.FtpServer.Messaging;
using EnterpriseDT.Net.FtpServer.Triggers;
using EnterpriseDT.Net.FtpServer.Email;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The server class.
	/// Use this class to start and stop the server.
	/// </summary>
	public partial class Server: IObjectProvider
	{
		#region status fields

		/// <summary>
		/// Current version of the server software
		/// </summary>
		public static string ServerVersion
		{ 
			get
			{
				// Only major, minor and build are shown, so version 9.4.2.1187 reads as "9.4.2".
				Version v = typeof(Core.Server).Assembly.GetName().Version;
				return string.Format("{0}.{1}.{2}", v.Major, v.Minor, v.Build);
			}
		}

		/// <summary>
		/// The name of this server
		/// </summary>
		public string Name
		{
			get
			{
				return ConfigStore.ConfigData.MachineServerRow.Name;
			}
		}

		/// <summary>
		/// Gets whether or not this server is the primary server in a 
		/// cluster.
		/// </summary>
		public bool IsPrimary
		{
			get
			{
				return ConfigStore.ConfigData.MachineServerRow.IsPrimary;
			}
		}

		/// <summary>
		/// Gets the name of this software ("CompleteFTP")
		/// </summary>
		public static string ServerName
		{
			get
			{
				return "CompleteFTP";
			}
		}

		#endregion

		#region mutable static fields

		private static Logger log = Logger.GetLogger("Server");

		#endregion

		#region immutable static fields

		private static ManualResetEvent stopped = new ManualResetEvent(false);

		#endregion

		#region non-static fields

		/// <summary>
		/// Tag to include first on each log message
		/// </summary>
		private ILogTag serverLogTag;
		
		/// <summary>
		/// Stores the configuration
		/// </summary>
		private ConfigStore configStore;

		/// <summary>
		/// Manages clusters
		/// </summary>
		ClusterManager clusterManager;

		/// <summary>
		/// List of sites currently started
		/// </summary>
		private List<Site> sites = new List<Site>();

		/// <summary>
		/// Manages sending of messages via ports and email
		/// </summary>
		private MessageStore msgStore;

		/// <summary>
		/// Provides access to the files of filesystem-agents
		/// </summary>
		private VirtualFileSystemProvider fileSystem;

		/// <summary>
		/// Keeps users synchronized
		/// </summary>
		private UserManager userManager;

		/// <summary>
		/// Object for synchronizing creation of temporary files
		/// </summary>
		private object tempFileLock = new object();

		/// <summary>
		/// Object for synchronizing manipulation of sites list
		/// </summary>
		private Object sitesListLock = new Object();

		/// <summary>
		/// Manages execution of scripts
		/// </summary>
		private PlugInManager plugInManager;

		/// <summary>
		/// Manages periodic execution of scripts
		/// </summary>
		private TriggerManager triggerManager;

		/// <summary>
		/// Used for writing logs and reports to mail recipients
		/// </summary>
		private EmailProcessor emailProcessor;

		/// <summary>
		/// Provides MicrosoftTLS support for .Net applications
		/// </summary>
		private EnterpriseDT.Net.FtpServer.Utility.MicrosoftTLS tls = new EnterpriseDT.Net.FtpServer.Utility.MicrosoftTLS();

		/// <summary>
		/// Used for resolving IP-addresses
		/// </summary>
		private EnterpriseDT.Net.FtpServer.Filter.IPFilterNameResolver ipFilterNameResolver;

		/// <summary>
		/// User which was running this process, prior to launching as LOCAL SERVICE
		/// </summary>
		private WindowsIdentity launchUserIdentity;

		/// <summary>
		/// Thread which monitors filesystems periodically to update them 
		/// if it is safe to do so, even if no activity on resource
		/// </summary>
		private ServerMonitor serverMonitor;

		/// <summary>
		/// Thread which times out sessions
		/// </summary>
		ConnectionManager connectionManager;

		/// <summary>
		/// Thread which watches for network address changes
		/// </summary>
		ConnectionManager networkChangeThread;

		private bool serverStarted = false;

		/// <summary>
		/// 1 once Stop has begun, so that a second call (e.g. Ctrl+C, then process exit) does nothing
		/// </summary>
		private int stopCalled = 0;

		/// <summary>
		/// Whether a previous call to Start has completed
		/// </summary>
		private bool previouslyStarted = false;

		#endregion

		/// <summary>
		/// Constructor which allows the configuration source to 
		/// be specified.  
		/// </summary>
		/// <param name="configPath">Path to the config XML file for this 
		/// server.  May be relative to the current directory</param>
		public Server(string configPath) : this(configPath, null) { }

		/// <summary>
		/// Constructor which allows the configuration source to 
		/// be specified.  
		/// </summary>
		/// <param name="configPath">Path to the config XML file for this 
		/// server.  May be relative to the current directory</param>
		/// <param name="machineID">The optional ID of this machine</param>
		public Server(string configPath, string machineID)
		{
			serverLogTag = new LogTag("Server");
			try
			{
				Logger.SetTag(serverLogTag);

				// The handler is added before the config is loaded, so exceptions on any thread
				// from here on are logged with the server tag.
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);

				// Path.Combine keeps a rooted configPath unchanged, so only relative paths are
				// resolved against the current directory.
				configPath = Path.Combine(Directory.GetCurrentDirectory(), configPath);

				if (!File.Exists(configPath))
				{
					throw new FileNotFoundException(configPath);
				}

				log.Info("Loading configuration from "+configPath);

				// Create config-store which will access config-file
				configStore = new ConfigStore(
					configPath, machineID, (machineID==null ? IsDeactivated : false));
			}
			finally
			{
				// The tag is cleared even when loading fails, so a tag is not left set on the
				// calling thread.
				Logger.ClearTag();
			}
		}

		#region instance members

		internal void UnhandledExceptionHandler(Object sender, UnhandledExceptionEventArgs args)
		{
			try
			{
				Exception exception = (Exception) args.ExceptionObject;
				Logger.SetTag(serverLogTag);
				log.Error("Unhandled exception in server", exception);
			}
			finally
			{
				Logger.ClearTag();
			}
		}

		/// <summary>
		/// Start the server.  Returns immediately.  
		/// To wait for the server to stop,
		/// Join is called.
		/// </summary>
		public void Start()
		{
			Start(true);
		}

		/// <summary>
		/// Start the server.  Returns immediately.  
		/// To wait for the server to stop,
		/// Join is called.
		/// </summary>
		public void Start(bool startListeners)
		{
			Logger.SetTag(serverLogTag);
			stopCalled = 0;
			stopped.Reset();

			try
			{
				// Messages from any earlier start are cleared, so only this start's problems are
				// reported.
				ConfigStore.ConfigData.ClearServerMessages();

				ConfigDataSet.ServerRow machineServerRow = ConfigStore.ConfigData.MachineServerRow;
				
				log.Info("Starting server {0} (ID={1})", machineServerRow.Name, machineServerRow.ServerID);

				log.Info("Build timestamp = {0}", "$BuildTimestamp$");

				string configVersion = string.Format("{0}.{1}.{2}", 
								ConfigStore.ConfigData.VersionMajor, 
								ConfigStore.ConfigData.VersionMiddle,
								ConfigStore.ConfigData.VersionMinor);

				log.Info("Config version = {0}", configVersion);

				string softwareVersion = this.GetType().Assembly.GetName().Version.ToString();
				// The assembly version has four parts while the configuration version has three,
				// so the last dotted part is cut off before comparing; for example "9.4.2.1187"
				// becomes "9.4.2" and must equal a config version of "9.4.2" exactly, or startup
				// stops with a ConfigException.
				softwareVersion = softwareVersion.Substring(0, softwareVersion.LastIndexOf("."));

				log.Info("Software version = {0}", softwareVersion);

				if (softwareVersion.ToString() != configVersion)
				{
					throw new ConfigException("The version of the configuration file, {0}, does not match the version of the server software, {1}.", 
						configVersion, softwareVersion);
				}

				log.Info(".NET CLR version = " + Environment.Version);
				log.Info(".NET version = " + GetMSNETVersion());
				log.Info("Operating System = " + RuntimeInformation.OSDescription);
				log.Info("OS version = " + Environment.OSVersion.VersionString);

				// Create security context holder and determine if MS-TLS is available
				tls.Setup();

				// Log number min/max worker and completion port threads
				int wt, cpt;
				ThreadPool.GetMaxThreads(out wt, out cpt);
				log.Info("Using maximum " + wt + " worker threads, " + cpt + " completion port threads");
				ThreadPool.GetMinThreads(out wt, out cpt);
				log.Info("Using minimum " + wt + " worker threads, " + cpt + " completion port threads");

				// Load and check license
				log.Debug("Checking license");

				// Edition enforcement is set only when a valid licence is below the config
				// edition; it is applied later when creating sites.
				bool enforceEdition = false;
				try
				{
					// Attempt to read license from config, using this value to create
					// a new license
					License license = machineServerRow.GetLicense(
						ConfigStore.ConfigData.MachineID, ConfigStore.ConfigData.MachineIDType);

					// Check if we got a license
					if (license == null)
					{
						// Restrict to developer mode
						log.Warn("No license found - running in Developer Mode");
					}
					else if (license.Eval())
					{
						log.Info("{0}{1} {2} license found for owner {3}", 
							this.IsDeactivated ? "Deactivated " : "",
							license.Edition, license.Trial() ? "trial" : "production", license.Owner);						

						// Check if edition of license fits edition of configuration
						if (license.Edition < ConfigStore.ConfigData.ConfigEdition)
						{
							// This message is also stored as a server message, so it remains
							// visible outside the log.
							string configBigerThanLicenseMessage = string.Format(
								"The server was not started because the installed license is for a lower edition.  {0} features have been enabled, but the installed license is only for the {1} edition.",
								ConfigStore.ConfigData.ConfigEdition, license.Edition);
							log.Warn("License edition, {0}, is less than config edition, {1}.", 
								null, license.Edition, ConfigStore.ConfigData.ConfigEdition);
							log.Error(configBigerThanLicenseMessage);
							enforceEdition = true;
							ConfigStore.ConfigData.AddServerMessage(configBigerThanLicenseMessage);
						}
					}
					else
					{
						// Restrict to developer mode
						log.Warn("No valid license found - running in Developer Mode"+
							".  License message: {0}", null, license.GetErrorMessage());
					}
				}
				catch (Exception e)
				{
					// A licence read failure is logged and startup continues without enforcement.
					log.Error("Error while reading license", e);
				}

				// Create message-dispatch interface
				log.Debug("Creating message-store");
				msgStore = new MessageStore(this); 

				// Initialize user which launched this process
				log.Debug("Initializing process user");
				// The process identity is initialised before any site or worker is created.
				NTIdentity.GetProcessIdentity();
  
				// Create thread for monitoring and updating filesystems
				log.Debug("Creating server-monitor");
				serverMonitor = new ServerMonitor(serverLogTag);

				log.Debug("Creating IP-filter name-resolver");
				ipFilterNameResolver = new 
					EnterpriseDT.Net.FtpServer.Filter.IPFilterNameResolver(ConfigStore.ConfigData);
				// The resolver starts early because the sites created below may filter connections
				// by name.
				ipFilterNameResolver.Start();

				// Create plug-in manager
				log.Debug("Creating plug-in manager");
				plugInManager = new PlugInManager(this, ConfigStore.ConfigData, serverLogTag);

				// Create email processor
				log.Debug("Creating email processor");
				emailProcessor = new EmailProcessor(ConfigStore.ConfigData.Globals, serverLogTag);

				// Create trigger manager
				log.Debug("Creating trigger manager");
				triggerManager = new TriggerManager(plugInManager, this);
				
				// Create virtual file-system
				log.Debug("Creating virtual file-system");
				// The data store depends on the plug-in manager, so the order of these
				// constructors matters.
				fileSystem = new VirtualFileSystemProvider(plugInManager, ConfigStore);

				// Create user-manager
				log.Debug("Creating user-manager");
				userManager = new UserManager(this);

				// Start worker threads
				log.Debug("Starting server monitor");
				serverMonitor.Start();

				// Create thread for timing out sessions
				log.Debug("Starting timeout thread");
				connectionManager = new ConnectionManager(serverLogTag);
				connectionManager.Start();

				// Create thread for responding to network-change events
				log.Debug("Starting network change thread");
				networkChangeThread = new ConnectionManager(serverLogTag);

				// Create and start each site
				foreach (ConfigDataSet.ServerSiteRow serverSiteRow 
					in machineServerRow.GetServerSiteRows())
				{
					try
					{
						// A failing site is logged and skipped, so one bad site does not stop the
						// others from starting.
						CreateSite(serverSiteRow.SiteRow, enforceEdition, startListeners);
					}
					catch (Exception e)
					{
						log.Error("Error while starting site", e);
					}
				}

				// Startup continues with zero sites; this is logged as an error but not thrown.
				if (sites.Count == 0)
				{
					log.Error("No sites started.");
				}
				else
				{
					// Log started sites
					log.Info("Started sites: "+CommaSeparatedList.ToString(sites));
				}

				// Create thread to keep clusters up to date
				log.Debug("Starting cluster-manager");
				clusterManager = new ClusterManager(ConfigStore, ConfigStore.ConfigData, 
					triggerManager, serverLogTag);
				clusterManager.Start();

				// If there is more than one machine in this cluster and this machine
				// is configured to sync, then create thread to request an update
				// of this server's configuration from the primary
				if (ConfigStore.ConfigData.ConfigEdition >= Edition.Professional)
				{
					// Cluster sync applies only at Professional edition or above, and only when
					// more than one server is configured.
					if (ConfigStore.ConfigData.Server.Count > 1)
					{
						// The primary tells the other servers to sync in 10000 ms, while a
						// non-primary instead asks the primary for a sync.
						if (ConfigStore.ConfigData.MachineServerRow.IsPrimary)
						{
							// Server is primary, notify remotes to force sync in 10s
							clusterManager.SendSyncCommand(null, 10000);
						}
						else if (!previouslyStarted
							&& ConfigStore.ConfigData.MachineServerRow.SyncEnabled
							&& ConfigStore.ConfigData.PrimaryServerRow != null)
						{
							// The request runs in the background because it sleeps and retries,
							// and it runs only on the first start.
							AsyncRunner.RunBackground(new Runner(RequestClusterSync));
						}
					}
					else
					{
						log.Debug("Not in cluster");
					}
				}

				// Queue trigger that we're started
				triggerManager.ProcessStartup();

				// Mark server as started
				serverStarted = true;

				// serverStarted is set before this line so that the background sync loop may run.
				log.Info("Server running: {0} - {1}", 
					machineServerRow.Name, CommaSeparatedList.ToString(sites, ", "));

				// Monitor network address changes
				NetworkChange.NetworkAddressChanged+=new NetworkAddressChangedEventHandler(OnNetworkChanged);
			}
			finally
			{
				Logger.ClearTag();
			}

			// This line is reached only when startup did not throw, so a failed start does not
			// block the cluster sync request on a later start.
			previouslyStarted = true;
		}


		private static string GetMSNETVersion()
		{
			try
			{
				// The runtime's product version is read from the file holding the core library. If
				// that cannot be read, "?" is logged instead of failing startup.
				return System.Diagnostics.FileVersionInfo.GetVersionInfo(
					typeof(String).Assembly.Location).ProductVersion;
			}
			catch (Exception)
			{
				return "?";
			}
		}

		/// <summary>
		/// Sets the logging level
		/// </summary>
		/// <param name="serverRow"></param>
		public static void SetLoggingLevel(ConfigDataSet.ServerRow serverRow)
		{
			try
			{
				Logger.CurrentLevel = EnterpriseDT.Util.Debug.Level.GetLevel(
					LogLevelHelper.GetLogLevel(serverRow.LogLevel));
				log.Info("Logging level set to "+Logger.CurrentLevel);
			}
			catch (Exception e)
			{
				log.Error(e);
			}
		}

		/// <summary>
		/// Invoked when network interfaces change
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnNetworkChanged(Object sender, EventArgs args)
		{
			try
			{
				Logger.SetTag(serverLogTag);

				// Schedule update for 10s from now
				log.Debug("Network address change notification - updating in {0}s", 
					10);

				// The network-change thread is created in Start but only started on the first
				// address change. Stop checks IsRunning for the same reason.
				if (!networkChangeThread.IsRunning)
				{
					networkChangeThread.Start();
				}

				// Ensure that only one network address update task is queued at
				// any one time
				networkChangeThread.ClearTasks("");

				// Tasks are keyed by an empty string and cleared just before this add. A burst of
				// address-change events therefore collapses into one update, run 10000 ms after
				// the last event.
				networkChangeThread.Add(
					10000, "",
					new Runner(OnNetworkChangedImpl));
			}
			catch (Exception e)
			{
				log.Error("Error while queuing processing of address-change", e);
			}
			finally
			{
				Logger.ClearTag();
			}
		}

		/// <summary>
		/// Invoked in the delegating thread for network change
		/// </summary>
		private void OnNetworkChangedImpl()
		{
			try
			{
				Logger.SetTag(serverLogTag);

				// Lock the sites list while we're processing the change
				lock (sites)
				{
					log.Info("Updating interfaces after network-change");

					// The configuration is locked while local addresses are rescanned and saved,
					// so other users of the config don't see a half-updated address list.
					lock (ConfigStore.ConfigData)
					{
						// Scan all interfaces to update ListenOnAllIP address-lists
						List<string> ips = ConfigStore.ConfigData.UpdateLocalIPAddresses();
						if (log.InfoEnabled)
						{
							log.Info("Local IP addresses: {0}", CommaSeparatedList.ToString(ips));
						}

						// Save configuration if the address-lists changed
						if (ConfigStore.ConfigData.HasChanges())
						{
							// The configuration is written only when the rescan actually changed
							// something, which avoids a save on every network event.
							configStore.Save(null, false, true, true);
						}
					}

					// Listeners restart while the sites lock is still held, so no site can be
					// added or removed mid-update.
					foreach (Site s in sites)
					{
						// Restart listeners, which causes addresses to be updated
						s.UpdateListeners();
					}
				}
			}
			catch (Exception e)
			{
				log.Error("Error while processing address-change", e);
			}
			finally
			{
				Logger.ClearTag();
			}
		}

		/// <summary>
		/// Runs asynchronously to request synchronization from the primary
		/// server in the cluster
		/// </summary>
		private void RequestClusterSync()
		{
			ILogTag clusterTag = new LogTag("Cluster");
			Logger.SetTag(clusterTag);
			try
			{
				log.Debug("Requesting sync from primary in {0}s", 
					10);

				// The 10000 ms delay before requesting sync gives the primary time to process its
				// own startup sync command.
				System.Threading.Thread.Sleep(10000);

				// Create a client connection to the server and request sync
				RequestClusterSync(clusterTag);
			}
			catch (Exception e)
			{
				log.Error("Unable to request update", e);
			}
			finally
			{
				Logger.ClearTag();
			}
		}

		/// <summary>
		/// Creates a client connection to the server and requests sync
		/// from it.
		/// </summary>
		/// <param name="logTag">Tag to use in logging</param>
		private void RequestClusterSync(ILogTag logTag)
		{
			// Try to get primary server
			ConfigDataSet.ServerRow primary = ConfigStore.ConfigData.PrimaryServerRow;
			
			if (primary == null)
			{
				throw new ClusterSyncException("No primary found");
			}

			SecureFTPConnection conn = new SecureFTPConnection();
			conn.LogTag = logTag;
			conn.ReadXml(primary.ConnectionInfo.Decrypt());
			// Timeout is in milliseconds, so each connection attempt to the primary gives up after
			// 20 s.
			conn.Timeout = 20000;

			bool requestSubmitted = false;

			// Keep a list of servers we've tried
			List<string> serversTried = new List<string>();

			// Delay before resending a request to a server already tried
			int delay = ConfigStore.ConfigData.MachineServerRow.SyncPeriod;
			// The loop runs only while serverStarted is true. Start sets that flag after queuing
			// this work, and the caller sleeps 10 s before entering here. The loop ends on the
			// first successful request or on shutdown, and otherwise keeps retrying.
			while (!requestSubmitted && this.serverStarted)
			{
				// A wait happens only when the current address has already been tried. An address
				// newly taken from a NotPrimaryException is contacted at once, and the first
				// attempt never waits.
				if (serversTried.Contains(conn.ServerAddress))
				{
					log.Debug("Will resend request in {0}s", delay/1000);

					// Instead of sleeping, wait for stop so that this
					// thread can be stopped when the server is shut down
					if (stopped.WaitOne(delay,false))
					{
						break;
					}

					// Increase delay period up to a cieling of an hour
					delay = Math.Min(3600000, delay*2);
				}

				try
				{
					log.Debug("Requesting sync from primary.  Connecting...");

					// Connect to remote
					conn.Connect();

					// Establish communications channel
					MessageProcessor msgProc = new MessageProcessor(conn);

					log.Debug("Connected.  Sending request");

					// Request synchronization from remote server
					msgProc.RequestSynchronization(ConfigStore.ConfigData.MachineServerRow.ServerID);

					log.Debug("Request sent successfully");

					requestSubmitted = true;
				}
				catch (NotPrimaryException npe)
				{
					log.Error("Server which was primary at last sync is no longer primary.");

					if (ConfigStore.ConfigData.PrimaryServerRow != null)
					{
						// Clear primary flag
						log.Info("Clearing primary flag for {0}",
							ConfigStore.ConfigData.PrimaryServerRow.Name);
						// Clearing the flag and saving at once makes the stale primary stay
						// demoted in the stored configuration, not just in memory.
						ConfigStore.ConfigData.PrimaryServerRow.IsPrimary = false;
						ConfigStore.Save(null, true, true, true);
					}

					// When the old primary names its replacement, the connection is repointed and
					// the loop retries. Without a replacement address no server is left to ask, so
					// the method gives up by throwing.
					if (!string.IsNullOrEmpty(npe.ConnectionInfo))
					{
						// Try to use the "primary" connection-info sent with "not primary" message
						// to locate server which is actually primary
						try
						{
							// Try to decrypt the connection-info
							conn.ReadXml(npe.ConnectionInfo.Decrypt());
							log.Info("Remote host indicated that {0} is the new primary.  "+
								"Contacting...", conn.ServerAddress);
						}
						catch (Exception e)
						{
							log.Error("Could not decrypt connection-info sent from remote server.", e);
						}
					}
					else
					{
						// Remote server did not send replacement connection-info
						throw new ClusterSyncException("No primary found.");
					}
				}
				catch (Exception e)
				{
					log.Error("Error while requesting synchronization from primary", e);
				}
				finally
				{
					try
					{
						// Close failures are ignored so that the address bookkeeping below always
						// runs.
						conn.Close(true);
					}
					catch
					{
					}

					// The address is recorded whether or not the attempt failed, so the next pass
					// over the same address waits before reconnecting.
					if (!serversTried.Contains(conn.ServerAddress))
					{
						serversTried.Add(conn.ServerAddress);
					}
				}
			}
		}

		/// <summary>
		/// Creates a new instance of a site, adds it to the list of sites,
		/// and starts it
		/// </summary>
		/// <param name="siteRow">Config details of site to create</param>
		/// <param name="enforceRestrictions">Whether to halt engine if 
		/// config contains restricted features</param>
		/// <param name="startListeners">Indicates whether or not
		/// server should start listeners for this site</param>
		private Site CreateSite(ConfigDataSet.SiteRow siteRow, bool enforceRestrictions,
			bool startListeners)
		{
			lock (sites)
			{
				log.Debug("Found site: {0}", siteRow.Name);
		
				// Check if site is enabled
				if (!siteRow.Enabled && !siteRow.System)
				{
					log.Info("Site, {0}, is disabled", siteRow.Name);
					return null;
				}

				// Check if site is enabled on this server
				ConfigDataSet.ServerSiteRow serverSiteRow = siteRow[this.ConfigStore.ConfigData.ServerID];
				// The site row is indexed by this machine's server ID to get its per-server
				// settings. System sites start even when disabled here or globally.
				if (!serverSiteRow.Enabled && !siteRow.System)
				{
					log.Info("Site, {0}, is disabled on server, {1}", siteRow.Name, 
						serverSiteRow.ServerRow.Name);
					return null;
				}
				
				log.Debug("Creating site: {0}", siteRow.Name);

				// Instantiate site and add it to list
				Site site = new Site(siteRow, this);

				// When the licence edition is below the config edition, only restricted sites are
				// kept and the rest are skipped.
				if (enforceRestrictions && !site.Restricted)
				{
					log.Info("Not starting site: {0}", siteRow.Name);
					return null;
				}

				// The site is added to the list before starting it, so a site whose Start throws
				// is still tracked and gets stopped and disposed later.
				sites.Add(site);

				if (startListeners)
				{
					log.Info("Starting site: {0}", siteRow.Name);

					try
					{
						site.Start();
					}
					catch (Exception e)
					{
						log.Error("Error while starting site {0}", e,
							site.Name);
					}
				}

				// Post trigger for site start
				if (!site.Restricted)
				{
					// The site-start trigger fires only for unrestricted sites.
					triggerManager.OnSiteStart(site.Name);
				}

				return site;
			}
		}

		/// <summary>
		/// Removes a site from the collection.
		/// 
		/// Has no effect if site does not exist
		/// </summary>
		/// <param name="siteID">ID of site to remove</param>
		public void RemoveSite(Guid siteID)
		{
			lock (sites)
			{
				Site site = sites.Find(delegate(Site s) { return s.SiteID == siteID; });
				if (site != null)
				{
					// The site is stopped and disposed before removal, under the same lock used by
					// CreateSite and the network-change update.
					site.Stop();
					site.Dispose();
					sites.Remove(site);
				}
			}
		}

		/// <summary>
		/// Creates, adds and starts all sites in the config-document which
		/// are (1) enabled for this server and (2) not in the existing
		/// collection.
		/// </summary>
		/// <param name="config">The config to check for sites</param>
		/// <param name="startListenersOfNewSites">Whether to start listeners for new sites</param>
		/// <returns>The list of new sites being added</returns>
		public List<Site> AddNewSites(ConfigDataSet config, bool startListenersOfNewSites)
		{
			ConfigDataSet.ServerRow machineServerRow = config.MachineServerRow;

			License licenseToApply = machineServerRow.GetLicense(
				ConfigStore.ConfigData.MachineID, ConfigStore.ConfigData.MachineIDType);

			// With no licence at all, restrictions are not enforced here, which mirrors Start,
			// where a missing licence only logs developer mode.
			bool enforceLicense = licenseToApply != null &&
				licenseToApply.Edition < config.ConfigEdition;

			lock (sites)
			{
				List<Site> newSites = new List<Site>();

				foreach (ConfigDataSet.ServerSiteRow serverSiteRow 
					in machineServerRow.GetServerSiteRows())
				{
					// Only sites enabled for this server and not already running are created;
					// existing sites are left untouched.
					if (serverSiteRow.Enabled && sites.Find(delegate(Site s) { 
						return s.SiteID == serverSiteRow.SiteID; }) == null)
					{
						newSites.Add(CreateSite(serverSiteRow.SiteRow, 
							enforceLicense, startListenersOfNewSites));
					}
				}

				return newSites;
			}
		}

		/// <summary>
		/// Stop the server.
		/// </summary>
		public void Stop()
		{	
			if (Interlocked.Exchange(ref stopCalled, 1) == 1)
			{
				return;
			}
			try
			{
				Logger.SetTag(serverLogTag);
				log.Info("Stopping server");

				// Stop trigger processor
				triggerManager.Stop();

				// Stop sites - which stops listeners
				foreach (Site site in sites)
				{
					// Each site is quiesced before it is stopped, and disposed after.
					site.Quiesce();
					site.Stop();
					site.Dispose();
				}
				sites.Clear();

				// Stop server controlled connection-timeout thread
				connectionManager.Stop();

				// Stop name-resolution thread
				ipFilterNameResolver.Stop();

				serverMonitor.Stop();

				// Stop cluster-manager
				clusterManager.Stop();

				// Stop network change listener
				if (networkChangeThread.IsRunning)
				{
					// Every worker is signalled to stop before any is joined, so they wind down in
					// parallel.
					networkChangeThread.Stop();
					networkChangeThread.Join();
					networkChangeThread = null;
				}

				// Dispose email processor
				emailProcessor.Dispose();
				emailProcessor = null;

				// Dispose trigger manager
				triggerManager.Dispose();
				triggerManager = null;

				// Dispose plug-in manager
				plugInManager.Dispose();
				plugInManager = null;

				// Joins come after all stop requests, and each reference is nulled once its thread
				// has ended.
				connectionManager.Join();
				connectionManager = null;

				ipFilterNameResolver.Join();
				ipFilterNameResolver = null;

				serverMonitor.Join();
				serverMonitor = null;

				clusterManager.Join();
				clusterManager = null;

				// Stop listening to network change messages
				NetworkChange.NetworkAddressChanged-=new NetworkAddressChangedEventHandler(OnNetworkChanged);

				// Shared resources are released after every worker has been joined.
				ResourceManager.Dispose();

				// Signal that the application has stopped
				stopped.Set();
			}
			finally
			{
				Logger.ClearTag();
			}
		}

		/// <summary>
		/// Wait for the server to stop
		/// </summary>
		public void Join(string consoleMessage)
		{
			try
			{
				Logger.SetTag(serverLogTag);
				
				log.Info("Waiting for server to stop.");

				// Display message to console
				if (consoleMessage != null)
				{
					System.Console.Out.WriteLine(consoleMessage);
				}

				// The stop event is static, so this blocks until Stop has run on any Server
				// instance in the process.
				stopped.WaitOne();

				log.Info("Server stopped.");
			}
			finally
			{
				Logger.ClearTag();
			}
		}

		#endregion

		#region internal members

		/// <summary>
		/// Gets globals set on the configuration of this server
		/// </summary>
		internal EnterpriseDT.Net.FtpServer.Config.Globals Globals
		{
			get
			{
				return ConfigStore.ConfigData.Globals;
			}
		}

		/// <summary>
		/// Gets whether or not restricted operation is enabled
		/// </summary>
		internal bool Restricted
		{
			get
			{
				ServerMode mode = this.Mode;

				log.Debug("Server mode = "+mode);
				// Both restricted and developer modes count as restricted.
				return mode == ServerMode.RestrictedMode || mode == ServerMode.DeveloperMode;
			}
		}

		/// <summary>
		/// Gets the ID of this server
		/// </summary>
		/// <summary>
		/// The server-wide settings (the global settings of the configuration)
		/// </summary>
		internal IServerConfig GetServerConfiguration()
		{
			return ConfigStore.ConfigData.Globals;
		}

		internal Guid ServerID
		{
			get
			{
				return ConfigStore.ConfigData.MachineServerRow.ServerID;
			}
		}

		/// <summary>
		/// Get the mode of the server.  This is based upon the state of the 
		/// guid and the validity of the license
		/// </summary>
		internal ServerMode Mode
		{
			get
			{ 
				try
				{
					License license = ConfigStore.ConfigData.MachineServerRow.GetLicense(
						ConfigStore.ConfigData.MachineID, ConfigStore.ConfigData.MachineIDType);
					if (license != null)
					{
						if (license.Eval())
						{
							if (license.Trial())
							{
								log.Debug("Trial license");
								return ServerMode.TrialMode;
							}

							// Check if in temporary deactivated state and
							// suggest to use production license in trial
							// mode, if release date is not too far ahead
							// for a period of grace.
							if (this.IsDeactivated && license.Edition > Edition.Basic)
							{
								// This is an 80-day grace window. A deactivated production licence
								// above Basic runs in trial mode only if it expires within 80 days
								// of now; a later expiry date gives restricted mode.
								DateTime dateDiff = DateTime.Now.AddDays(80);
								if (license.ExpiryDate.CompareTo(dateDiff) > 0)
								{
									// restrict, release date is too far
									log.Warn("Machine deactivated and running a production license!");
									return ServerMode.RestrictedMode;
								}
								log.Info("Deactivated and in migration period");
								return ServerMode.TrialMode;
							}

							return ServerMode.ProductionMode;
						}
						else
						{
							log.Info("License expired.");
							// An expired trial licence falls back to developer mode, while an
							// expired production licence gives restricted mode.
							return license.Trial() ? ServerMode.DeveloperMode : 
								ServerMode.RestrictedMode;
						}
					}
					else
					{
						return ServerMode.RestrictedMode;
					}
				}
				catch (Exception e)
				{
					log.Error("License error: ", e);

					// Any licence-reading error is treated as restricted mode, never as
					// production.
					return ServerMode.RestrictedMode;
				}
			}
		}

		/// <summary>
		/// Gets whether or not this server is deactivated locally.
		/// </summary>
		internal bool IsDeactivated
		{
			get
			{
				// Because this always returns false, the constructor passes false for deactivation
				// when no machine ID is given.
				return false;
			}
		}

		/// <summary>
		/// Register, or deregister, the server with the registry.
		/// This allows the client application to find the installation
		/// folder and config-file location for this server
		/// </summary>
		internal bool Registered
		{
			set
			{
				if (value)
				{
					try
					{
						// CreateSubKey opens the key or creates it. Writing under LocalMachine
						// needs administrative rights; a failure is only logged.
						using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(
							       "SOFTWARE\\Contoso Software\\CompleteFTP"))
						{
							regKey.SetValue("ConfigPath", ConfigStore.FilePath);
						}
					}
					catch (Exception)
					{
						log.Error("Error while deregistering");
					}
				}
				else
				{
					using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(
						       "SOFTWARE\\Contoso Software\\CompleteFTP"))
					{
						// Removing value at shutdown is better than just overwriting it,
						// because it prevents user getting result from client if config
						// is not at path reported by registry
						if (regKey.GetValue("ConfigPath") != null)
						{
							regKey.DeleteValue("ConfigPath");
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the config in use by this server
		/// </summary>
		internal ConfigDataSet Config
		{
			get
			{
				return configStore.ConfigData;
			}
		}

		/// <summary>
		/// Gets configuration in use by this server
		/// </summary>
		internal ConfigStore ConfigStore
		{
			get
			{
				return configStore;
			}
		}

		/// <summary>
		/// Gets thread which times out sessions
		/// </summary>
		internal ConnectionManager ConnectionManager
		{
			get 
			{
				return connectionManager;
			}
		}

		/// <summary>
		/// Gets the thread that runs the sessions' timed tasks (e.g. log-in timeouts)
		/// </summary>
		internal ConnectionManager GetTimer()
		{
			return connectionManager;
		}

		/// <summary>
		/// Gets the cluster manager
		/// </summary>
		internal ClusterManager ClusterManager
		{
			get 
			{
				return clusterManager;
			}
		}

		/// <summary>
		/// Gets implementation of file-system
		/// </summary>
		internal VirtualFileSystemProvider DataStore
		{
			get
			{
				return fileSystem;
			}
		}

		/// <summary>
		/// Gets message-dispatch agency
		/// </summary>
		internal MessageStore MsgStore
		{
			get
			{
				return msgStore;
			}
		}

		/// <summary>
		/// Gets user management service
		/// </summary>
		internal UserManager UserManager
		{
			get
			{
				return userManager;
			}
		}

		/// <summary>
		/// Gets plug-in manager, providing service for running application
		/// scripts
		/// </summary>
		internal PlugInManager PlugInManager
		{
			get
			{
				return plugInManager;
			}
		}

		/// <summary>
		/// Gets trigger manager, providing service for running scripts
		/// when certain conditions apply
		/// </summary>
		internal TriggerManager TriggerManager
		{
			get
			{
				return triggerManager;
			}
		}

		/// <summary>
		/// Gets component responsible for processing and delivering email
		/// </summary>
		internal EmailProcessor EmailProcessor
		{
			get
			{
				return emailProcessor;
			}
		}

		/// <summary>
		/// Gets component responsible for resolving IP-addresses
		/// </summary>
		internal IPFilterNameResolver IPFilterNameResolver
		{
			get
			{
				return ipFilterNameResolver;
			}
		}

		/// <summary>
		/// Gets thread which monitors filesystems
		/// </summary>
		internal ServerMonitor ServerMonitor
		{
			get
			{
				return serverMonitor;
			}
		}

		/// <summary>
		/// Gets sites (set of ports listening for connections)
		/// that are in this server
		/// </summary>
		internal List<Site> Sites
		{
			get { return sites; }
		}

		/// <summary>
		/// Gets count of the number of connections being handled by this
		/// server
		/// </summary>
		internal int SessionCount
		{
			get
			{
				int count = 0;

				// Counts are summed over the sites list without taking the sites lock.
				foreach (Site site in sites)
				{
					count += site.SessionCount;
				}

				return count;
			}
		}

		/// <summary>
		/// Gets the tag which is output with logging
		/// </summary>
		internal ILogTag ServerLogTag
		{
			get
			{
				return serverLogTag;
			}
			set
			{
				serverLogTag = value;
			}
		}
		#endregion

		#region implementation of IObjectProvider

		/// <summary>
		/// Returns an object corresponding to a name.
		/// </summary>
		/// <param name="name">Key to identify object</param>
		/// <returns>The object associated with the key, or null if
		/// no such object could be found</returns>
		public object GetObject(string name)
		{
			// Lookup names are matched case-insensitively. Unknown names return null rather than
			// throwing.
			switch (name.ToLower())
			{
				case "server":
                    return this;
				case "filesystem":
					return fileSystem;
				case "resolver":
					return ipFilterNameResolver;
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the identity of the user who launched this process
		/// </summary>
        public System.Security.Principal.WindowsIdentity LaunchUserIdentity
		{
			get
			{
				return launchUserIdentity;
			}
		}

		/// <summary>
		/// Creates a new file which is guaranteed to exist at the time
		/// it is returned
		/// </summary>
		/// <param name="pattern">Pattern used to construct file-name.  
		/// The pattern must
		/// contain the marker, {0}, which is used in successive
		/// attempts to create a unique filename</param>
		/// <returns>A .Net Framework file-stream that is guaranteed to exist
		/// at the time it is returned</returns>
		public FileStream CreateTempFile(string pattern)
		{
			// The lock covers both choosing the name and creating the file, so two callers in this
			// process cannot receive the same path. The nested lock in GetTempFilePath is
			// reentrant on the same thread.
			lock (tempFileLock)
			{
				string tempFilePath = GetTempFilePath(pattern);
	
				try
				{
					return File.Create(tempFilePath);
				}
				catch (Exception e)
				{
					throw new ServerErrorException(e, "Could not create temporary file {0}", tempFilePath);
				}
			}
		}
		
		/// <summary>
		/// Creates a new filename which is guaranteed to represet
		/// a file which does not exist
		/// </summary>
		/// <param name="pattern">Pattern used to construct file-name.  
		/// The pattern must
		/// contain the marker, {0}, which is used in successive
		/// attempts to create a unique filename</param>
		/// <returns>A file-name which represents a file which does
		/// not exist at the time this method is called</returns>
		public string GetTempFilePath(string pattern)
		{
			lock (tempFileLock)
			{
				// The marker is required, because without it every attempt would format to the
				// same name and the search below could never move on.
				if (!pattern.Contains("{0}"))
				{
					throw new ArgumentException("pattern must contain marker, {0}");
				}

				// Get folder to use for temporary files
				string tempDir =
					Path.Combine(
						Path.Combine(
							Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
							@"Contoso Software\Complete FTP"),
						"Temp");
				try
				{
					if (!Directory.Exists(tempDir))
					{
						// The temp folder sits under the common application data folder and is
						// created on first use. Failure to create it is reported as a
						// ServerErrorException.
						Directory.CreateDirectory(tempDir);
					}
				}
				catch (Exception e)
				{
					throw new ServerErrorException(e, "Could not create temporary directory {0}", tempDir);
				}			

				// Numbering starts at 1 and rises until a free name is found; for example
				// "upload{0}.tmp" gives upload1.tmp, then upload2.tmp, and so on. The name is only
				// free at the moment of checking; CreateTempFile closes that gap within this
				// process.
				int i = 1;
				string file = "";

				try
				{
					do 
					{
						file = Path.Combine(tempDir, string.Format(pattern, i++));
					} while (File.Exists(file));

					return file;
				}
				catch (Exception e)
				{
					throw new ServerErrorException(e, "Could not create temporary file {0}", file);
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns whether the port is listening, which is whether
		/// a SessionListener is found to be listening on the port
		/// </summary>
		/// <param name="portNumber">Port to lookup</param>
		/// <returns>Whether a SessionListener is found to be listening
		/// on the port</returns>
		public bool IsPortListening(int portNumber)
		{
			// Returns true as soon as any site reports the port listening.
			foreach (Site site in sites )
			{
				if (site.IsPortListening(portNumber))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets site having site ID specified
		/// </summary>
		/// <param name="siteID">The site ID</param>
		/// <returns>The site</returns>
		/// <exception cref="IndexOutOfRangeException">Thrown if site is not found</exception>
		internal Site this[Guid siteID]
		{
			get
			{
				foreach (Site site in sites)
				{
					if (site.SiteID == siteID)
					{
						return site;
					}
				}

				// Callers must handle the exception for an unknown ID, since no null is ever
				// returned.
				throw new IndexOutOfRangeException("No such site: "+siteID);
			}
		}

		/// <summary>
		/// Gets the status of all sites
		/// </summary>
		/// <returns></returns>
		public SiteStatus[] GetSiteStatuses()
		{
			List<SiteStatus> statuses = new List<SiteStatus>();
			foreach (Site site in this.sites)
			{
				List<ProtocolStatus> protocolStatuses = new List<ProtocolStatus>();
				// Protocol statuses are copied into arrays, so the returned result is a snapshot
				// of the sites at the time of the call.
				protocolStatuses.AddRange(site.ProtocolStatuses.Values);
				statuses.Add(new SiteStatus(site.SiteID, protocolStatuses.ToArray()));
			}
			return statuses.ToArray();
		}

		#region object overrides

		/// <summary>
		/// Gets a string representation of this object
		/// </summary>
		/// <returns>String representation of this server</returns>
		public override string ToString()
		{
			return ConfigStore.ConfigData.MachineServerRow.Name;
		}

		#endregion

	}
}
