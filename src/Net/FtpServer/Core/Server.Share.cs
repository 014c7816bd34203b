using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public partial class Server
	{
		/// <summary>
		/// The configuration in use, read without taking the configuration update lock; callers only read it.
		/// </summary>
		internal ConfigDataSet GetConfigForUpdateWithoutLocking()
		{
			return Config;
		}
	}
}
