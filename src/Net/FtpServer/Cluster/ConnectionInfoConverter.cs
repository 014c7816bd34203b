using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
	/// <summary>
	/// Converts between a connection's XML settings and the encrypted form kept in the
	/// ConnectionInfo column of the Server table.
	/// </summary>
	internal static class ConnectionInfoConverter
	{
		/// <summary>The connection XML of a stored connection-info.</summary>
		public static string ToXml(string connectionInfo)
		{
			return SecurityUtil.Decrypt(connectionInfo);
		}

		/// <summary>The stored (encrypted) form of the connection XML.</summary>
		public static string ToBytes(string connectionXml)
		{
			return SecurityUtil.Encrypt(connectionXml);
		}
	}
}
