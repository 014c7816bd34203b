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
			// Connection information is only stored for the other servers of a cluster, by the
			// administration (RemoteAccess), which decides how it is encrypted.
			throw new NotImplementedException("issue 5");
		}
	}
}
