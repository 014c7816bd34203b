// Placeholders for types owned by other helpers (deleted at merge).
namespace EnterpriseDT.Net.Ftp
{
	public class SecureFTPConnection
	{
		public string UserName { get; set; }
		public string Password { get; set; }
	}
}

namespace EnterpriseDT.Net.FtpServer.Core
{
	public interface ISession
	{
		string UserName { get; }
	}

	public partial class Server
	{
		internal static void SetLoggingLevel(EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.ServerRow serverRow)
		{
			// placeholder: the real method (owner core) sets the log level from the row
		}
	}
}
