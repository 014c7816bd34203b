using EnterpriseDT.Net.FtpServer.Security;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// Encryption of the secrets kept in the configuration (e.g. the connection information of
	/// the other servers of a cluster).
	/// </summary>
	internal static class SecurityUtil
	{
		/// <summary>Encrypts a string for storage in the configuration.</summary>
		public static string Encrypt(string plainText)
		{
			return ObCrypto.EncryptString(plainText);
		}

		/// <summary>Decrypts a string encrypted by Encrypt.</summary>
		public static string Decrypt(string cipherText)
		{
			return ObCrypto.DecryptString(cipherText);
		}
	}
}
