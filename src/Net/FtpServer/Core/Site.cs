/*
 * Runs one configured site of the server. The constructor builds the site's configuration, IP
 * filter, auto-ban, monitoring and context objects from a configuration SiteRow and the shared
 * server. Start clears any old listeners and marks the site started, then UpdateListeners compares
 * one protocol listener per protocol family against the current configuration and licence edition:
 * it creates, reconfigures or removes each listener, and starts them only while the site is
 * started. Stop clears the listeners and fires the site-stop trigger. Session, connection and
 * count queries walk the connections of every listener, and lookups in the shared ConfigDataSet
 * lock on it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Net;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Mentalis.Security.Ssl;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public class Site : IObjectProvider
	{
		/// <summary>
		/// Listeners are not created here; they appear only once Start or UpdateListeners runs. The
		/// site monitor registered here is unregistered in Dispose.
		/// </summary>
		internal Site(EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.SiteRow siteRow, Server server)
		{
			this.siteRow=siteRow;
			siteID=siteRow.SiteID;
			this.server=server;
			logTag= new SiteLogTag(this);
			configuration= new SiteConfiguration(server.Config, siteRow);
			ftpConfiguration= new FTPConfiguration(siteRow);
			sftpConfiguration= new SFTPConfiguration(siteRow);
			httpConfiguration= new HTTPConfiguration(siteRow);
			ipFilterManager= new IPFilterManager(server.Config, siteRow, server.PlugInManager, this);
			autoBanner= new AutoBanner(server.Config, siteRow);
			// Auto-ban events are passed on to the server's trigger manager under this site's
			// name.
			autoBanner.AddAutoBanHandler(new AutoBanEventHandler(OnAutoBanned));
			siteMonitor= new Monitoring.SiteMonitor(siteRow.SiteID);
			server.ServerMonitor.RegisterSiteMonitor(siteMonitor);
			siteContext= new SiteContext(this);
			siteState = new SiteState();
		}

		private void OnAutoBanned(System.Net.IPAddress address)
		{
			server.TriggerManager.OnAutoBan(Name, address);
		}

		/// <summary>
		/// The site's enabled authenticator plug-ins, in the plug-in manager's order, each loaded
		/// for the session (the caller disposes it); one that cannot be loaded is logged and
		/// left out.
		/// </summary>
		internal IEnumerable<KeyValuePair<string, IAuthenticatorPlugIn>> LoadAuthenticators(IObjectProvider session)
		{
			// This is an iterator, so plug-ins are loaded one at a time as the caller enumerates,
			// not when the method is called.
			PlugInManager plugInManager = server.PlugInManager;
			foreach (string name in plugInManager.GetPlugInNames(SqliteConfigStore.AuthenticationPlugInType))
			{
				if (!IsAuthenticatorEnabled(plugInManager.FindPlugIn(name).PlugInID))
					continue;
				IAuthenticatorPlugIn authenticator = null;
				try
				{
					// A plug-in that loads but does not implement IAuthenticatorPlugIn becomes
					// null through the cast and is skipped without logging.
					authenticator = plugInManager.GetPlugIn(session, siteID, name, false) as IAuthenticatorPlugIn;
				}
				catch (Exception e)
				{
					log.Error("Authenticator {0} of site {1} cannot be loaded", e, name, Name);
				}
				if (authenticator != null)
					yield return new KeyValuePair<string, IAuthenticatorPlugIn>(name, authenticator);
			}
		}

		/// <summary>
		/// True unless the user's membership of this site is disabled.
		/// </summary>
		internal bool IsEnabledOnSite(Guid userID)
		{
			ConfigDataSet config = server.Config;
			lock (config)
			{
				var row = config.User.FindByUserID(userID);
				// A user ID that is not in the configuration counts as not enabled. A user with no
				// membership row for this site falls through to true.
				if (row == null)
					return false;
				foreach (var siteUser in row.GetSiteUserRows())
				{
					if (siteUser.SiteID == siteID)
						return siteUser.Enabled;
				}
				return true;
			}
		}

		/// <summary>
		/// True if the site has an enabled authenticator row for the plug-in.
		/// </summary>
		private bool IsAuthenticatorEnabled(Guid plugInID)
		{
			ConfigDataSet config = server.Config;
			lock (config)
			{
				var row = config.Authenticator.FindByPlugInIDSiteID(plugInID, siteID);
				return row != null && row.Enabled;
			}
		}

		internal void Dispose()
		{
			siteContext.Dispose();
			server.ServerMonitor.UnregisterSiteMonitor(siteMonitor);
		}

		internal Dictionary<string, SiteObject> SiteObjects
		{
			get
			{
				return siteObjects;
			}
		}

		internal SecureProtocol MinimumSSLVersion
		{
			get
			{
				return (SecureProtocol)siteRow.MinimumSSLVersion;
			}
		}

		internal SecureProtocol GetAllowedSSLProtocols()
		{
			// ORs together every SecureProtocol value whose numeric value is at or above the
			// configured minimum, so the result depends on the enum's numeric order.
			SecureProtocol protocols= SecureProtocol.None;
			foreach (SecureProtocol protocol in System.Enum.GetValues(typeof(SecureProtocol)))
			{
				if ( protocol >= MinimumSSLVersion )
				{ protocols |= protocol; }
			}			
			return protocols;
		}

		internal bool IsSystemSite()
		{
			return siteRow.System;
		}

		/// <summary>
		/// The system (administration) site. It runs even when the licence is below the
		/// configured edition, and raises no site triggers.
		/// </summary>
		internal bool Restricted
		{
			get { return IsSystemSite(); }
		}

		internal bool IsSystem
		{
			get { return IsSystemSite(); }
		}

		/// <summary>
		/// The site that administration tools connect to, so that its sessions are not reported
		/// as user activity and test mode leaves it alone.
		/// </summary>
		internal bool IsReportingSite
		{
			get { return IsSystemSite(); }
		}

		/// <summary>
		/// The local administration site, whose users are not held to password expiry.
		/// </summary>
		internal bool IsLocalSite
		{
			get { return IsSystemSite(); }
		}

		internal bool IsAdmin()
		{
			return IsSystemSite();
		}

		internal bool AllowAdmin()
		{
			return IsSystemSite();
		}

		internal int SessionCount
		{
			// Builds the full session array on each call, walking every listener's connections.
			get { return GetSessions().Length; }
		}

		/// <summary>
		/// Stops accepting connections before the site stops; open sessions keep running.
		/// </summary>
		internal void Quiesce()
		{
			listeners.Close();
		}

		/// <summary>
		/// Starts the site unless it is disabled (the system site always starts).
		/// </summary>
		public void StartIfEnabled()
		{
			if (Configuration.Enabled || IsSystemSite())
			{ Start(); }
			else
			{ log.Info("Site "+Name+" is disabled - not started"); }
		}

		/// <summary>
		/// Retries binding the addresses that could not be bound when the site started, e.g.
		/// because another server held the port.
		/// </summary>
		public void StartConflictingProtocols()
		{
			// Without the started flag, a stopped site would begin listening again.
			if (started)
			{ listeners.Start(); }
		}

		/// <summary>
		/// Closes every open connection of the site; the listeners keep listening.
		/// </summary>
		public void StopOrbitingProtocols()
		{
			foreach (ProtocolListener listener in listeners)
			{ listener.CloseConnections(); }
		}

		public void StopAllListeners()
		{
			Stop();
		}

		internal FileEncryptionMode FileEncryptionMode
		{
			get { return (FileEncryptionMode)siteRow.FileEncryptionMode; }
		}

		public bool IsDeleted
		{
			// Detached is treated the same as Deleted, so a row already removed from its table
			// also counts as a deleted site.
			get { return siteRow.RowState == System.Data.DataRowState.Deleted || siteRow.RowState == System.Data.DataRowState.Detached; }
		}

		internal SiteState GetSiteState()
		{
			return siteState;
		}

		internal Guid SiteID
		{
			get { return siteID; }
		}

		internal Monitoring.SiteMonitor SiteMonitor
		{
			get { return siteMonitor; }
		}

		internal ISiteIPFilter IPFilter
		{
			get { return ipFilterManager; }
		}

		internal IPFilterManager IPFilterManager
		{
			get { return ipFilterManager; }
		}

		internal AutoBanner AutoBanner
		{
			get { return autoBanner; }
		}

		internal string Name
		{
			get { return siteRow.Name; }
		}

		internal string Label
		{
			get { return siteRow.Label; }
		}

		internal Server Server
		{
			get { return server; }
		}

		internal SiteConfiguration Configuration
		{
			get { return configuration; }
		}

		internal FTPConfiguration FTPConfiguration
		{
			get { return ftpConfiguration; }
		}

		internal SFTPConfiguration SFTPConfiguration
		{
			get { return sftpConfiguration; }
		}

		internal HTTPConfiguration HTTPConfiguration
		{
			get { return httpConfiguration; }
		}

		internal SiteContext SiteContext
		{
			get { return siteContext; }
		}

		internal FileSystem.Virtual.VirtualFileSystemProvider VirtualFileSystem
		{
			get { return server.DataStore; }
		}

		internal UserManager UserManager
		{
			get { return server.UserManager; }
		}

		internal System.Net.IPAddress[] FTPInterfaces
		{
			get
			{
				string[] interfaces = siteRow.FTPInterfaces;
				// No configured interfaces gives null. UpdateListener treats null as listening on
				// any local address.
				if (interfaces == null) return null;
				return ParseAddresses(interfaces);
			}
		}

		internal System.Net.IPAddress[] SFTPInterfaces
		{
			get
			{
				string[] interfaces = siteRow.SFTPInterfaces;
				if (interfaces == null) return null;
				return ParseAddresses(interfaces);
			}
		}

		internal System.Net.IPAddress[] HTTPInterfaces
		{
			get
			{
				string[] interfaces = siteRow.HTTPInterfaces;
				if (interfaces == null) return null;
				return ParseAddresses(interfaces);
			}
		}

		internal int GetConnectionCount()
		{
			int count= 0;
			foreach (ProtocolListener listener in listeners)
			{
				// HTTP and HTTPS connections are left out here and counted by
				// GetInternalConnectionCount, so the two counts together cover every listener.
				if (listener.Protocol.Name!=Protocols.ProtocolService.HTTPLabel && 
					listener.Protocol.Name!=Protocols.ProtocolService.HTTPSLabel)
				{ count+= listener.GetConnectionCount(); }
			}
			return count;
		}

		internal int GetInternalConnectionCount()
		{
			int count = 0;
			foreach (ProtocolListener listener in listeners)
			{
				if (listener.Protocol.Name==Protocols.ProtocolService.HTTPLabel || 
					listener.Protocol.Name==Protocols.ProtocolService.HTTPSLabel)
				{ count+= listener.GetConnectionCount(); }
			}
			return count;
		}

		internal SiteLogTag GetSiteLogTag()
		{
			return logTag;
		}

		public bool IsPortListening(int portNumber)
		{
			foreach (ProtocolListener listener in listeners)
			{
				// A listener on the port that exists but is not listening does not count.
				if(listener.Port == portNumber && listener.IsListening())
				{return true;}
			}
			return false;
		}

		public bool IsTestMode
		{
			get { return ipFilterManager.GetTestMode(); }
			set { ipFilterManager.SetTestMode(value); }
		}

		public UserPermissions Permissions
		{
			get { return configuration.Permissions; }
		}

		internal Dictionary<ProtocolListener, ProtocolStatus> ProtocolStatuses
		{
			get { return listeners.GetStatuses(); }
		}

		/// <summary>
		/// The home folder comes from the site's DefaultHomeDirID, resolved through the server's
		/// file system for this session. A logged-in user's home is the folder of the user's
		/// membership of the site if it names one, else the folder named after the user inside
		/// the site's home folder; it is made on disk when missing.
		/// </summary>
		internal FileSystem.Virtual.VirtualFile GetHomeFolder(ISession session)
		{
			FileSystem.Virtual.VirtualFile home = server.DataStore.GetFile(session, siteRow.DefaultHomeDirID);
			// A session that is not a ServerSession, or has no user yet, gets the site's home
			// folder itself.
			ServerUser user = session is ServerSession ? ((ServerSession)session).User : null;
			if (user == null)
				return home;
			Guid? nodeID = null;
			// The loop does not stop at a match, so the last membership row for this site with a
			// node ID wins.
			lock (server.Config)
			{
				ConfigDataSet.UserRow userRow = server.Config.User.FindByUserID(user.UserID);
				if (userRow != null)
					foreach (ConfigDataSet.SiteUserRow siteUser in userRow.GetSiteUserRows())
						if (siteUser.SiteID == siteID && !siteUser.IsNodeIDNull())
							nodeID = siteUser.NodeID;
			}
			// Without an explicit node, the user name becomes a path segment. A name with a slash
			// or backslash, or one made only of dots or empty (such as ".."), would not name a
			// single child folder of the home path, so it is rejected.
			if (nodeID == null && (user.UserName.IndexOfAny(new char[] { '/', '\\' }) >= 0 || user.UserName.Trim('.').Length == 0))
				throw new InvalidVirtualPathException("User name {0} can't name a home folder", user.UserName);
			FileSystem.Virtual.VirtualFile userHome = nodeID != null ? server.DataStore.GetFile(session, nodeID.Value)
				: server.DataStore.GetFile(session, FileSystem.Virtual.VirtualFile.CombinePath(home.AbsolutePath, user.UserName));
			// Creates the folder when it does not exist yet, so a first login gets a usable home.
			userHome.EnsureDirectory(session);
			return userHome;
		}

		internal void Start()
		{
			// Clears old listeners without firing the site-stop trigger, so a restart is not
			// reported as a stop.
			StopListeners(false);
			// This must be set before UpdateListeners, which only starts listeners while the site
			// is started.
			started = true;
			UpdateListeners();
			if (listeners.GetCount()>0)
			{
				log.Info("Site started "+Name);
			}
			else
			{
				log.Warn("All protocols are disabled on site "+Name);
			}
		}

		internal void Reload()
		{
			// For a site that is not started, this only rebuilds the listener set without starting
			// it.
			UpdateListeners();
		}

		public void UpdateListeners()
		{
			log.Info("UpdateListeners() called for site " + Name);
			if ( !( Configuration.Enabled ) && !IsSystemSite() )
			{
				log.Info("Site "+Name+" disabled");
				// Stop clears every listener and fires the site-stop trigger.
				Stop();
				return;
			}

			// Editions are compared by their numeric value. At least Enterprise allows SFTP on
			// ordinary sites, and at least Trial allows SCP, the SSH terminal, HTTP and HTTPS.
			bool isEnterprise=((int)server.Config.ConfigEdition>=(int)Licensing.ConfigEdition.Enterprise);
			bool isTrial=((int)server.Config.ConfigEdition>=(int)Licensing.ConfigEdition.Trial);
			bool scpEnabled=SFTPConfiguration.SCPEnabled && isTrial;
			bool sshTerminalEnabled = SFTPConfiguration.SSHTerminalEnabled && isTrial;

			// Machine addresses are kept as strings and compared later with IPAddress.ToString().
			List<System.String> machineAddresses = new List<System.String>(server.Config.MachineServerRow.IPAddressArray);
			UpdateListener
			(
				typeof(EnterpriseDT.Net.FtpServer.Ftp.FtpProtocol), 
				FTPConfiguration.FTPEnabled || FTPConfiguration.FTPSEnabled, 
				FTPConfiguration.GetFTPPort(),
				FTPInterfaces,
				machineAddresses,
				"FTP/FTPS"
			);

			UpdateListener
			(
				typeof(EnterpriseDT.Net.FtpServer.Sftp.SftpProtocol), 
				(SFTPConfiguration.SFTPEnabled || scpEnabled || sshTerminalEnabled) && (isEnterprise || IsSystemSite()), 
				SFTPConfiguration.GetSFTPPort(),
				SFTPInterfaces,
				machineAddresses,
				"SFTP/SCP/SSH"
				);

			UpdateListener
			(
				typeof(EnterpriseDT.Net.FtpServer.Ftps.FtpsImplicitProtocol), 
				FTPConfiguration.FTPSImplicitEnabled, 
				FTPConfiguration.GetFTPSImplicitPort(),
				FTPInterfaces,
				machineAddresses,
				"FTPS-implicit"
			);

			UpdateListener
			(
				typeof(EnterpriseDT.Net.FtpServer.Http.HttpProtocol),
				HTTPConfiguration.HTTPEnabled && isTrial,
				HTTPConfiguration.GetHTTPPort(),
				HTTPInterfaces,
				machineAddresses,
				"HTTP");

			UpdateListener
			(
				typeof(EnterpriseDT.Net.FtpServer.Https.HttpsProtocol),
				HTTPConfiguration.HTTPSEnabled && isTrial,
				HTTPConfiguration.GetHTTPSPort(),
				HTTPInterfaces,
				machineAddresses,
				"HTTPS");

			// Newly created or reconfigured listeners begin listening only here.
			if (listeners.GetCount()>0 && started)
			{
				listeners.Start();
			}
			else
			{
				log.Debug("Not starting listeners ({0},{1})",listeners.GetCount(),started);
			}
		}

		private void UpdateListener(Type protocolType, bool enabled, int port, IPAddress[] interfaces, List<String> machineAddresses, string protocolName)
		{
			// A null interface list means listen on every address. Only the system site with
			// explicit interfaces may get loopback added.
			if (interfaces==null) interfaces= LocalAddress.Any;
			else if (IsSystemSite()) interfaces = AddLoopbackIfRequired(interfaces,machineAddresses,protocolName);
			ProtocolListener listener =FindListener(protocolType);
			if (enabled)
			{ // enabled - create if required
				if (listener==null)
				{ // not found - create
					log.Debug("No existing listener found for "+protocolName+" - creating");
					// Each protocol type needs an instance constructor, public or not, that takes
					// the port as its only int argument.
					Protocols.ProtocolService protocol = (Protocols.ProtocolService)protocolType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ,null,new Type[]{typeof(int)},null).Invoke(new object[]{port});
					listeners.Add(new ProtocolListener(this,protocol,interfaces));
				}
				else
				{ // found - check parameters
					if (ListenerMatches(listener,port,interfaces,protocolName))
					{ // same - do nothing apart from check interfaces
						// The configuration is unchanged, but addresses that are no longer machine
						// addresses and are not wildcards are dropped. For example, an address
						// removed from the machine stops being listened on.
						foreach(System.Net.IPAddress address in listener.GetListeningAddresses())
						{
							if (!address.Equals(IPAddress.Any) && ! address.Equals(IPAddress.IPv6Any) && !machineAddresses.Contains(address.ToString()))
							{ listener.StopListening(address); }
						}
					}
					else
					{ // different - change
						// The listener is closed and given the new port and interfaces. It
						// restarts through listeners.Start at the end of UpdateListeners.
						if (listener.IsListening())
						{ listener.Close(); }
						listener.Port = port;
						listener.SetInterfaces(interfaces);
					}
				}
			}
			else
			{ // not enabled
				if (listener!=null)
				{ // close listener
					if (listener.IsListening())
					{ listener.Close(); }
					// A disabled protocol's listener is removed from the collection, so enabling
					// the protocol again creates a fresh one.
					listeners.Remove(listener);
				}
				else
				{
					log.Info("{0} not available on site {1}",protocolName,Name);
				}
			}
		}

		private System.Net.IPAddress[] AddLoopbackIfRequired(System.Net.IPAddress[] interfaces, System.Collections.Generic.List<System.String> machineAddresses, string protocolName)
		{
			bool found= false;
			List<IPAddress> addresses= new List<IPAddress>();
			foreach(IPAddress address in interfaces)
			{
				addresses.Add(address);
				if ( machineAddresses.Contains(address.ToString()) || address.Equals(IPAddress.Any) ||  address.Equals(IPAddress.IPv6Any))
				{
					found= true;
					break;
				}
			}
			if ( !found )
			{
				addresses.Add(IPAddress.Loopback);
				interfaces=addresses.ToArray();
				log.Info("Adding loopback address to system site's interfaces for "+protocolName);
			}
			return interfaces;
		}

		private ProtocolListener FindListener(Type protocolType)
		{
			foreach (ProtocolListener listener in listeners)
			{
				// A listener whose protocol derives from protocolType also matches, and the first
				// one in collection order is returned.
				if (protocolType.IsInstanceOfType(listener.Protocol))
				{
					return listener;
				}
			}
			return null;
		}

		private bool ListenerMatches(ProtocolListener listener, int port, System.Net.IPAddress[] interfaces, string protocolName)
		{
			log.Debug("Checking if protocol listener matches for site {0} and protocol {1}",Name,protocolName);
			if(listener.Port!=port)
			{
				log.Debug("Port number changed for site {0} and protocol {1}",Name,protocolName);
				return false;
			}
			
			if(!AddressesMatch(listener.GetInterfaces(),interfaces))
			{
				log.Debug("Configured interfaces changed for site {0} and protocol {1}",Name,protocolName);
				return false;
			}

			// This compares the addresses actually listened on, not just the configured ones. If
			// an address failed to bind, the listener is treated as changed and reconfigured.
			if(!AddressesMatch(listener.GetListeningAddresses().ToArray(),interfaces))
			{
				log.Debug("Listening interfaces changed for site {0} and protocol {1}",Name,protocolName);
				return false;
			}

			return true;
		}

		private bool AddressesMatch(System.Net.IPAddress[] first,System.Net.IPAddress[] second)
		{
			if (first==null && second==null)
			{ return true; }
			if (first==null || second==null)
			{ return false; }
			
			// Order is ignored: {A, B} matches {B, A}. Equal length plus every address of first
			// being found in second decides the result.
			if (first.Length != second.Length)
			{ return false; }
			foreach(System.Net.IPAddress address in first)
			{
				if (!ContainsAddress(second,address))
				{ return false; }
			}
			return true;
		}

		private bool ContainsAddress(System.Net.IPAddress[] addresses,System.Net.IPAddress address)
		{
			foreach(System.Net.IPAddress candidate in addresses)
			{
				if (candidate.Equals(address))
				{ return true; }
			}
			return false;
		}

		internal void Stop()
		{
			StopListeners(true);
		}

		internal void StopListeners(bool fireTrigger)
		{
			bool wasStarted=started;
			// Cleared before stopping, so a later UpdateListeners leaves the listeners stopped
			// until Start runs again.
			started=false;
			
			listeners.Stop();			

			// The collection is emptied, so the next UpdateListeners creates every enabled
			// listener again.
			listeners.Clear();
			
			if (fireTrigger)
			{ 
				server.TriggerManager.OnSiteStop(Name); 
			}

			// The "stopped" message is logged only for a site that was running.
			if (wasStarted)
			{
				log.Info("Site "+Name+" stopped");
			}
		}

		internal void CloseInvalidSessions()
		{
			foreach (UserSession session in GetSessions())
			{
				// Any session whose listener reports itself invalid is closed.
				if (!session.Listener.IsValid())
				{
					session.Close();
				}
			}
		}

		internal ClientConnection[] GetConnections()
		{
			System.Collections.Generic.List<ClientConnection> connections= new System.Collections.Generic.List<ClientConnection>();
			foreach (ProtocolListener listener in listeners)
			{
				foreach(ClientConnection connection in listener.GetConnections())
				{
					// Connections without a session are left out here and in the other session
					// queries below.
					if (connection.Session!=null)
					{
						connections.Add(connection);
					}
				}
			}
			return connections.ToArray();
		}

		internal UserSession[] GetSessions()
		{
			System.Collections.Generic.List<UserSession> sessions= new System.Collections.Generic.List<UserSession>();

			foreach (ProtocolListener listener in listeners)
			{
				foreach(ClientConnection connection in listener.GetConnections())
				{
					if (connection.Session!=null)
					{
						sessions.Add(connection.Session);
					}
				}
			}
			return sessions.ToArray();
		}

		internal void KillSession(int sessionID)
		{
			ClientConnection found=null;
			foreach (ProtocolListener listener in listeners)
			{
				foreach(ClientConnection connection in listener.GetConnections())
				{
					if (connection.Session!=null && connection.Session.Id==sessionID) { found=connection; break;}
				}
			}
			// An unknown session ID closes nothing.
			if (found!=null)
			{ found.Close(); }
		}

		internal int CountUserSessions(string userName)
		{
			int count=0;
			foreach (ProtocolListener listener in listeners)
			{
				foreach(ClientConnection connection in listener.GetConnections())
				{
					// Connections that have no user yet are skipped. The name comparison is exact
					// and case-sensitive.
					if (connection.Session!=null && connection.Session.User!=null && connection.Session.User.UserName==userName)
					{ count++; }
				}
			}
			return count;
		}

		private static IPAddress[] ParseAddresses(string[] addressStrings)
		{
			System.Collections.Generic.List<IPAddress> addresses= new System.Collections.Generic.List<IPAddress>();
			foreach (string addressString in addressStrings)
			{
				// Blank entries are skipped silently, while unparsable ones are logged and
				// skipped.
				if (!string.IsNullOrEmpty(addressString))
				{
					IPAddress address;
					if (IPAddress.TryParse(addressString,out address))
					{
						addresses.Add(address);
					}
					else
					{
						log.Log(Level.ERROR,"Invalid IP address for interface: {0}",addressString);
					}
				}
			}
			// When no entry parses, null is returned rather than an empty array, and callers then
			// listen on every address. For example, {"", "x"} gives null.
			if (addresses.Count>0)
			{ return addresses.ToArray(); }
			else
			{ return null; }
		}

		internal void CheckCertificateExpiry()
		{
			SiteCertificate certificate = FTPConfiguration.GetCertificate();
			if (certificate == null)
			{ return; }
			DateTime expiryDate = certificate.GetExpiryDate();
			// Thirty days before expiry the expiring trigger fires; after expiry the expired
			// trigger fires instead. For example, an expiry ten days away raises expiring.
			TimeSpan warningPeriod = new TimeSpan(30, 0, 0, 0, 0);
			DateTime warningDate = expiryDate - warningPeriod;
			if (DateTime.Now > expiryDate)
			{
				Server.TriggerManager.OnCertificateExpired(Name);
			}
			else if (DateTime.Now > warningDate)
			{
				Server.TriggerManager.OnCertificateExpiring(Name);
			}
		}

		static Site()
		{
			log = Logger.GetLogger("Site");
		}

		private static Logger log;
		/// <summary>
		/// This is the site's configuration row, which the name, interfaces, TLS and encryption
		/// settings are read from on each access.
		/// </summary>
		protected EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.SiteRow siteRow;
		
		private Guid siteID;
		private Server server;
		/// <summary>
		/// There is at most one listener per protocol type, and the collection is rebuilt by
		/// UpdateListeners and cleared by StopListeners.
		/// </summary>
		private ProtocolListenerCollection listeners = new ProtocolListenerCollection();
		private SiteConfiguration configuration;
		private FTPConfiguration ftpConfiguration;
		private SFTPConfiguration sftpConfiguration;
		private HTTPConfiguration httpConfiguration;
		private IPFilterManager ipFilterManager;
		private AutoBanner autoBanner;
		private Monitoring.SiteMonitor siteMonitor;
		private SiteContext siteContext;

		private SiteLogTag logTag;
		private SiteState siteState;

		/// <summary>
		/// Gates whether UpdateListeners and StartConflictingProtocols start listening.
		/// </summary>
		private bool started=false;

		/// <summary>
		/// One rate limiter per API method ID, created on first use and pruned by ThrottleAPICall.
		/// </summary>
		private System.Collections.Generic.SortedList<string, RateLimiting.RateLimit> APIMethodCalls = new System.Collections.Generic.SortedList<string, RateLimiting.RateLimit>();
		private DateTime lastAPIMethodCallsCleanup = DateTime.Now;

		private System.Collections.Generic.Dictionary<string, SiteObject> siteObjects=new System.Collections.Generic.Dictionary<string, SiteObject>();

		public void ThrottleAPICall(string methodID,int maxCallsPerMinute)
		{
			// A limit of zero or less disables throttling, and no entry is kept.
			if (maxCallsPerMinute<=0) { return; }
			
			RateLimiting.RateLimit throttle;
			lock(APIMethodCalls)
			{
				if (! APIMethodCalls.TryGetValue(methodID,out throttle))
				{
					// The first call for a method creates its limiter. Later calls with a
					// different limit change it in place.
					throttle = APIMethodCalls[methodID] = new RateLimiting.RateLimit(maxCallsPerMinute);
				}
				else if (throttle.Limit!= maxCallsPerMinute)
				{ throttle.Limit = maxCallsPerMinute; }
			}
			throttle.RecordRequest();
			
			// every 5 minutes clean up unused methods
			if ((DateTime.Now-lastAPIMethodCallsCleanup).TotalMinutes > 5)
			{
				lock(APIMethodCalls)
				{
					System.Collections.Generic.List<String> unusedMethods = new System.Collections.Generic.List<string>();
					foreach(string method in APIMethodCalls.Keys)
					{
						// Entries whose FirstTime is over a minute old are removed, so their
						// counting starts again on the next call.
						if ((DateTime.Now-APIMethodCalls[method].FirstTime).TotalMinutes>1)
						{
							unusedMethods.Add(method);
						}
					}

					foreach(string method in unusedMethods)
					{
						APIMethodCalls.Remove(method);
					}
					lastAPIMethodCallsCleanup=DateTime.Now;
				}
			}
		}

		public override string ToString()
		{
			return Name;
		}

		public string GetLogTag()
		{
			return Name;
		}

		public object GetObject(string name)
		{
			// "site" returns this site, and any other name is looked up on the server.
			if (name=="site")
			{
				return this;
			}
			return server.GetObject(name);
		}
    }
}
