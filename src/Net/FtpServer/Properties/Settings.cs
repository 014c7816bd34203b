namespace EnterpriseDT.Net.FtpServer.Properties
{
	/// <summary>
	/// Application settings. The configuration connection string is only the default of a table
	/// adapter; TableAdapterManager.Initialize gives every adapter the connection actually used.
	/// </summary>
	internal sealed class Settings
	{
		private static readonly Settings defaultInstance = new Settings();

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		/// <summary>Connection string of the configuration database in the program's data folder.</summary>
		public string configConnectionString
		{
			get
			{
				return Config.ADO.SQLiteConnectionFactory.GetConnectionString(
					System.IO.Path.Combine(Config.PathManager.GetPath(Config.AppDir.VarDir), "config.db"));
			}
		}
	}
}
