using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.License;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	public partial class RemoteCommands
	{
		/// <summary>
		/// The edition of this machine's licence; Free when there is no valid licence (Developer
		/// Mode).
		/// </summary>
		internal Edition LicenseEdition
		{
			get
			{
				ConfigDataSet config = Server.MachineDataSet;
				License license = config.MachineServerRow.GetLicense(config.MachineID, config.MachineIDType);
				return license != null && license.Eval() ? license.Edition : Edition.Free;
			}
		}

		/// <summary>
		/// The tag of log messages written on behalf of administrators.
		/// </summary>
		internal ILogTag AdminLogTag
		{
			get { return Server.AdminLogTag; }
		}
	}
}
