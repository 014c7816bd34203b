using System;
using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public partial class Server
	{
		private bool deactivatedLocally;

		/// <summary>
		/// The configuration as saved in the configuration database (read by the admin file system).
		/// </summary>
		internal ConfigDataSet GetConfigDBDataSet()
		{
			return Config;
		}

		/// <summary>
		/// Marks (or unmarks) this machine as one whose activation key has been given up.
		/// </summary>
		internal void SetIsDeactivated(bool deactivated)
		{
			if (deactivatedLocally == deactivated)
				return;
			deactivatedLocally = deactivated;
			log.Info("Machine {0}", deactivated ? "marked as deactivated" : "no longer marked as deactivated");
		}
	}
}
