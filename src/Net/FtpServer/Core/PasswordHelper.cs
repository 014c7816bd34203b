using System;
using System.Security.Cryptography;
using System.Text;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Salted password hashes as stored in the configuration: the upper-case hex SHA-256 of the
	/// UTF-8 bytes of salt followed by password.
	/// </summary>
	public static class PasswordHelper
	{
		/// <summary>
		/// Returns the hash of the password with the given salt (a null salt counts as empty).
		/// </summary>
		public static string GetPasswordHash(string salt, string password)
		{
			if (password == null)
				throw new ArgumentNullException("password");
			return EnterpriseDT.Util.Hashing.HashUtil.SHA256((salt ?? "") + password);
		}

		/// <summary>
		/// True if the password hashes, with the salt, to the stored hash.
		/// </summary>
		public static bool VerifyPassword(string hash, string salt, string password)
		{
			if (string.IsNullOrEmpty(hash) || password == null)
				return false;
			byte[] expected = Encoding.ASCII.GetBytes(hash.ToUpperInvariant());
			byte[] actual = Encoding.ASCII.GetBytes(GetPasswordHash(salt, password));
			return CryptographicOperations.FixedTimeEquals(expected, actual);
		}
	}
}
