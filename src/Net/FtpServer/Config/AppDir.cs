namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// The kinds of folder that PathManager maps to fixed places. App, VarDir and data are the
	/// names the console uses for the application folder and the configuration (var) folder.
	/// </summary>
	public enum AppDir
	{
		MainApplicationDirectory,
		ServerBinaries,
		Scripts,
		SQL,
		HomeDirectories,
		Config,
		ShareDir,
		Logging,
		WebRoot,
		Doc,
		App = MainApplicationDirectory,
		VarDir = Config,
		data = Config
	}
}
