using EnterpriseDT.Net.Ftp.Ssl;

namespace EnterpriseDT.Net.Ftp
{
	public partial class SecureFTPConnection
	{
		/// <summary>
		/// Initializes a new instance of the SecureFTPConnection class, with FTP as protocol.
		/// </summary>
		public SecureFTPConnection() : this(new SSLFTPClient())
		{
		}
	}
}
