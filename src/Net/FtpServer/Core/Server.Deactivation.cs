using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public partial class Server
	{
		private bool deactivatedLocally;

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
