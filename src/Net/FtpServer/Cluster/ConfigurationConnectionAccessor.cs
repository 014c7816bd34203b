using System;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Messaging;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
	/// <summary>
	/// The administration operations (RemoteAccess) of another server, called over a connection
	/// to its admin site.
	/// </summary>
	internal class ConfigurationConnectionAccessor
	{
		private readonly SecureFTPConnection connection;

		private readonly MessageProcessor processor;

		private Guid serverID = Guid.Empty;

		public ConfigurationConnectionAccessor(SecureFTPConnection connection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");
			this.connection = connection;
			processor = new MessageProcessor(connection);
		}

		/// <summary>
		/// Opens the administration channel over the connection (connecting it if needed) and
		/// reads the ID of the remote server.
		/// </summary>
		public void Connect()
		{
			if (!connection.IsConnected)
				connection.Connect();
			serverID = (Guid) processor.Invoke("GetServerID");
		}

		/// <summary>ID of the remote server (known after <see cref="Connect"/>).</summary>
		public Guid ServerID
		{
			get { return serverID; }
		}

		/// <summary>Version of the remote server.</summary>
		public Version GetVersionNumber()
		{
			// "version" is the SITE name of RemoteAccess.GetVersionNumber
			string reply = connection.InvokeAdminCommand("version");
			Version version;
			if (reply == null || !Version.TryParse(reply.Trim(), out version))
				throw new ClusterSyncException("Unexpected version from {0}: {1}", connection.ServerAddress, reply);
			return version;
		}

		/// <summary>The address from which the remote server sees this server calling.</summary>
		public string GetCallingIPAddress()
		{
			return (string) processor.Invoke("GetCallingIPAddress");
		}

		/// <summary>The remote server's configuration.</summary>
		public ConfigDataSet GetConfig()
		{
			return (ConfigDataSet) processor.Invoke("GetConfig");
		}

		/// <summary>Replaces the remote server's configuration (the remote server restarts).</summary>
		public void OverwriteConfig(ConfigDataSet config)
		{
			processor.Invoke("OverwriteConfig", config);
		}

		/// <summary>The change-set up to which the remote server's configuration is synchronized.</summary>
		public Guid GetSyncChangeSetID()
		{
			return (Guid) processor.Invoke("GetSyncChangeSetID");
		}

		/// <summary>Applies configuration changes of the primary on the remote (secondary) server.</summary>
		public void UpdateConfig(ConfigDataSet changes)
		{
			processor.Invoke("UpdateConfig", changes);
		}

		/// <summary>
		/// Makes the remote (primary) server a secondary and returns its changes since the given
		/// change-set (null if it was not the primary).
		/// </summary>
		public ConfigDataSet DemoteToSecondary(Guid sinceChangeSetID)
		{
			return (ConfigDataSet) processor.Invoke("DemoteToSecondary", sinceChangeSetID);
		}

		/// <summary>Switches test mode on or off on the remote server.</summary>
		public void SetTestMode(bool isTestMode)
		{
			processor.Invoke("SetTestMode", isTestMode);
		}

		/// <summary>Closes the connection.</summary>
		public void Close()
		{
			if (connection.IsConnected)
				connection.Close();
		}
	}
}
