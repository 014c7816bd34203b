using EnterpriseDT.Net.FtpServer.Config;

namespace hbLHCmqC24ZlH5UORiOF
{
	/// <summary>
	/// The SSH settings of a site (SFTP, SCP and the SSH terminal), read from its configuration
	/// row at each access.
	/// </summary>
	internal class txyI3kqCpEasbLuoaHBA
	{
		private ConfigDataSet.SiteRow siteRow;

		internal txyI3kqCpEasbLuoaHBA(ConfigDataSet.SiteRow siteRow)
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
		internal int I22quqZ4ZsI()
		{
			return siteRow.PortSFTP;
		}
	}
}
