using System;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
	/// <summary>
	/// The administration operations (RemoteAccess) of another server, called over a connection
	/// to its admin site.
	/// </summary>
	internal class ConfigurationConnectionAccessor
	{
		private readonly SecureFTPConnection connection;

		public ConfigurationConnectionAccessor(SecureFTPConnection connection)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");
			this.connection = connection;
		}

		/// <summary>Opens the administration channel over the connection.</summary>
		public void Connect()
		{
			// The administration channel between servers of a cluster is part of the cluster work
			// of the server start-up.
			throw new NotImplementedException("issue 4");
		}

		/// <summary>Version of the remote server.</summary>
		public Version GetVersionNumber()
		{
			throw new NotImplementedException("issue 4");
		}

		/// <summary>The address from which the remote server sees this server calling.</summary>
		public string GetCallingIPAddress()
		{
			throw new NotImplementedException("issue 4");
		}

		/// <summary>The remote server's configuration.</summary>
		public ConfigDataSet GetConfig()
		{
			throw new NotImplementedException("issue 4");
		}

		/// <summary>Replaces the remote server's configuration (the remote server restarts).</summary>
		public void OverwriteConfig(ConfigDataSet config)
		{
			throw new NotImplementedException("issue 4");
		}
	}
}
