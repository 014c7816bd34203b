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

		/// <summary>
		/// The configuration in use, as the source of the server's run-time properties (edition, licence).
		/// </summary>
		internal ConfigDataSet GetRuntimeProperties()
		{
			return Config;
		}

		/// <summary>
		/// The virtual file system of the server.
		/// </summary>
		internal FileSystem.Virtual.VirtualFileSystemProvider GetFileSystemManager()
		{
			return DataStore;
		}
	}
}
