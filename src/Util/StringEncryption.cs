using System;

namespace EnterpriseDT.Util
{
	/// <summary>
	/// Decryption of the encrypted strings kept in the configuration (e.g. the connection
	/// information of the other servers of a cluster).
	/// </summary>
	public static class StringEncryption
	{
		/// <summary>
		/// Decrypts a string that the configuration stores encrypted.
		/// </summary>
		public static string Decrypt(this string encrypted)
		{
			// Connection information of the other servers of a cluster is stored as the
			// administration (RemoteAccess, ConnectionInfoConverter) encrypts it.
			return EnterpriseDT.Net.FtpServer.Utility.SecurityUtil.Decrypt(encrypted);
		}
	}
}
