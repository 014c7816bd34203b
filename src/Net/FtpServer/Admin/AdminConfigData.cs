using System.Data;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// The data set the admin file system keeps its configuration tables in.
	/// </summary>
	internal class AdminConfigData : DataSet
	{
		public AdminConfigData() : base("AdminConfigData")
		{
		}
	}
}
