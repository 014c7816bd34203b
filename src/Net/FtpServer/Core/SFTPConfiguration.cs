using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The SSH settings of a site (SFTP, SCP and the SSH terminal), read from its configuration
	/// row at each access.
	/// </summary>
	internal class SFTPConfiguration
	{
		private ConfigDataSet.SiteRow siteRow;

		internal SFTPConfiguration(ConfigDataSet.SiteRow siteRow)
		{
			this.siteRow = siteRow;
		}

		internal bool SFTPEnabled
		{
			get { return siteRow.SFTPEnabled; }
		}

		internal bool SCPEnabled
		{
			get { return siteRow.SCPEnabled; }
		}

		internal bool SSHTerminalEnabled
		{
			get { return siteRow.SSHTerminalEnabled; }
		}

		internal int TimeoutLogin
		{
			get { return siteRow.TimeoutLogin; }
		}

		/// <summary>
		/// The SSH port.
		/// </summary>
		internal int GetSFTPPort()
		{
			return siteRow.PortSFTP;
		}
	}
}
