/*
 * Turns the SSH algorithm flag enums into ordered arrays of SSH algorithm names, and turns those
 * arrays back into flags. Each public helper owns a table of (flag, name) pairs and passes it to
 * the shared generic ToNames and FromNames. The table's order, not the enum's bit order, sets the
 * order of the names produced. Compression is handled by hand because one flag yields two names
 * and the order of "none" and zlib is itself stored as a flag.
 */
namespace EnterpriseDT.Net.Ssh
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Converts between SSH algorithm flag values and the ordered lists of SSH algorithm names
	/// that the SSH engine negotiates with.
	/// </summary>
	internal static class SSHAlgorithmNames
	{
		internal static string[] ToNames<T>(T value, KeyValuePair<T, string>[] table) where T : Enum
		{
			// Widening to long lets one generic method serve any enum, whatever its underlying
			// integer type.
			long v = Convert.ToInt64(value);
			List<string> names = new List<string>();
			foreach (KeyValuePair<T, string> e in table)
			{
				long flag = Convert.ToInt64(e.Key);
				// A name is emitted only when every bit of its flag is set. For example, RSA|DSA
				// (3) skips Ed25519 (8) and the other unset entries, then yields ["ssh-rsa",
				// "ssh-dss"] in table order.
				if ((v & flag) == flag && !names.Contains(e.Value))
					names.Add(e.Value);
			}
			return names.ToArray();
		}

		internal static T FromNames<T>(string[] names, KeyValuePair<T, string>[] table) where T : Enum
		{
			long v = 0;
			// A null array, an empty array or names missing from the table give 0. Names not in
			// the table are ignored rather than rejected.
			if (names != null)
				foreach (string n in names)
					foreach (KeyValuePair<T, string> e in table)
						if (e.Value == n)
							v |= Convert.ToInt64(e.Key);
			return (T)Enum.ToObject(typeof(T), v);
		}

		internal static KeyValuePair<T, string> P<T>(T key, string name)
		{
			return new KeyValuePair<T, string>(key, name);
		}
	}

	/// <summary>
	/// Host key algorithm flags to and from SSH names.
	/// </summary>
	public static class SSHPublicKeyAlgorithmHelper
	{
		/// <summary>
		/// Entries are listed in the order the names are offered. ECDSA appears three times, so the
		/// single ECDSA flag expands to all three curve names. Any one of those names maps back to
		/// ECDSA, so a round trip restores all three.
		/// </summary>
		private static readonly KeyValuePair<SSHPublicKeyAlgorithm, string>[] table = {
			SSHAlgorithmNames.P(SSHPublicKeyAlgorithm.Ed25519, "ssh-ed25519"),
			SSHAlgorithmNames.P(SSHPublicKeyAlgorithm.ECDSA, "ecdsa-sha2-nistp256"),
			SSHAlgorithmNames.P(SSHPublicKeyAlgorithm.ECDSA, "ecdsa-sha2-nistp384"),
			SSHAlgorithmNames.P(SSHPublicKeyAlgorithm.ECDSA, "ecdsa-sha2-nistp521"),
			SSHAlgorithmNames.P(SSHPublicKeyAlgorithm.RSA_SHA2_512, "rsa-sha2-512"),
			SSHAlgorithmNames.P(SSHPublicKeyAlgorithm.RSA_SHA2_256, "rsa-sha2-256"),
			SSHAlgorithmNames.P(SSHPublicKeyAlgorithm.RSA, "ssh-rsa"),
			SSHAlgorithmNames.P(SSHPublicKeyAlgorithm.DSA, "ssh-dss"),
		};

		/// <summary>
		/// Passing ALL gives all eight names, starting with "ssh-ed25519".
		/// </summary>
		public static string[] ConvertMethodToHelper(SSHPublicKeyAlgorithm value) { return SSHAlgorithmNames.ToNames(value, table); }
		public static SSHPublicKeyAlgorithm ConvertHelperToMethod(string[] names) { return SSHAlgorithmNames.FromNames(names, table); }
	}

	/// <summary>
	/// Compression flags to and from SSH names.
	/// </summary>
	public static class SSHCompressionAlgorithmHelper
	{
		public static string[] ConvertMethodToHelper(SSHCompressionAlgorithm value)
		{
			// This equality test must come before the bit tests below. AllPreferZlib (7) contains
			// the None and Zlib bits, so those tests would put "none" first.
			if (value == SSHCompressionAlgorithm.AllPreferZlib)
				return new string[] { "zlib@openssh.com", "zlib", "none" };
			List<string> names = new List<string>();
			if ((value & SSHCompressionAlgorithm.None) != 0) names.Add("none");
			if ((value & SSHCompressionAlgorithm.Zlib) != 0) { names.Add("zlib@openssh.com"); names.Add("zlib"); }
			return names.ToArray();
		}

		public static SSHCompressionAlgorithm ConvertHelperToMethod(string[] names)
		{
			SSHCompressionAlgorithm v = 0;
			// Null input returns 0, with no flags set.
			if (names == null) return v;
			foreach (string n in names)
			{
				if (n == "none") v |= SSHCompressionAlgorithm.None;
				else if (n.StartsWith("zlib")) v |= SSHCompressionAlgorithm.Zlib;
			}
			// This recovers the preference from order when both flags are present. ["zlib",
			// "none"] gives AllPreferZlib (7), while ["none", "zlib"] gives All (3).
			if (v == SSHCompressionAlgorithm.All && names.Length > 0 && names[0] != "none")
				v = SSHCompressionAlgorithm.AllPreferZlib;
			return v;
		}
	}

	/// <summary>
	/// MAC flags to and from SSH names.
	/// </summary>
	public static class SSHMACAlgorithmHelper
	{
		/// <summary>
		/// The order of this table sets the MAC preference, with the encrypt-then-MAC variants
		/// offered first.
		/// </summary>
		private static readonly KeyValuePair<SSHMACAlgorithm, string>[] table = {
			SSHAlgorithmNames.P(SSHMACAlgorithm.HMACSHA256ETM, "hmac-sha2-256-etm@openssh.com"),
			SSHAlgorithmNames.P(SSHMACAlgorithm.HMACSHA512ETM, "hmac-sha2-512-etm@openssh.com"),
			SSHAlgorithmNames.P(SSHMACAlgorithm.HMACSHA256, "hmac-sha2-256"),
			SSHAlgorithmNames.P(SSHMACAlgorithm.HMACSHA512, "hmac-sha2-512"),
			SSHAlgorithmNames.P(SSHMACAlgorithm.HMACSHA1, "hmac-sha1"),
			SSHAlgorithmNames.P(SSHMACAlgorithm.HMACSHA196, "hmac-sha1-96"),
			SSHAlgorithmNames.P(SSHMACAlgorithm.HMACMD5, "hmac-md5"),
			SSHAlgorithmNames.P(SSHMACAlgorithm.HMACMD596, "hmac-md5-96"),
		};

		public static string[] ConvertMethodToHelper(SSHMACAlgorithm value) { return SSHAlgorithmNames.ToNames(value, table); }
		public static SSHMACAlgorithm ConvertHelperToMethod(string[] names) { return SSHAlgorithmNames.FromNames(names, table); }
	}

	/// <summary>
	/// Cipher flags to and from SSH names.
	/// </summary>
	public static class SSHCipherAlgorithmHelper
	{
		/// <summary>
		/// The order of this table sets the cipher preference: GCM, then CTR, then CBC modes.
		/// </summary>
		private static readonly KeyValuePair<SSHCipherAlgorithm, string>[] table = {
			SSHAlgorithmNames.P(SSHCipherAlgorithm.AES256GCM, "aes256-gcm@openssh.com"),
			SSHAlgorithmNames.P(SSHCipherAlgorithm.AES128GCM, "aes128-gcm@openssh.com"),
			SSHAlgorithmNames.P(SSHCipherAlgorithm.AES256CTR, "aes256-ctr"),
			SSHAlgorithmNames.P(SSHCipherAlgorithm.AES192CTR, "aes192-ctr"),
			SSHAlgorithmNames.P(SSHCipherAlgorithm.AES128CTR, "aes128-ctr"),
			SSHAlgorithmNames.P(SSHCipherAlgorithm.AES256, "aes256-cbc"),
			SSHAlgorithmNames.P(SSHCipherAlgorithm.AES192, "aes192-cbc"),
			SSHAlgorithmNames.P(SSHCipherAlgorithm.AES128, "aes128-cbc"),
			SSHAlgorithmNames.P(SSHCipherAlgorithm.TripleDES, "3des-cbc"),
			SSHAlgorithmNames.P(SSHCipherAlgorithm.Blowfish, "blowfish-cbc"),
		};

		public static string[] ConvertMethodToHelper(SSHCipherAlgorithm value) { return SSHAlgorithmNames.ToNames(value, table); }
		public static SSHCipherAlgorithm ConvertHelperToMethod(string[] names) { return SSHAlgorithmNames.FromNames(names, table); }
	}

	/// <summary>
	/// Key exchange flags to and from SSH names.
	/// </summary>
	public static class SSHKeyExchangeMethodHelper
	{
		/// <summary>
		/// The order of this table sets the key exchange preference. Every flag has exactly one
		/// name, so a round trip restores the same set of flags.
		/// </summary>
		private static readonly KeyValuePair<SSHKeyExchangeMethod, string>[] table = {
			SSHAlgorithmNames.P(SSHKeyExchangeMethod.Curve25519SHA256, "curve25519-sha256"),
			SSHAlgorithmNames.P(SSHKeyExchangeMethod.ECDHSHA2Nistp256, "ecdh-sha2-nistp256"),
			SSHAlgorithmNames.P(SSHKeyExchangeMethod.ECDHSHA2Nistp384, "ecdh-sha2-nistp384"),
			SSHAlgorithmNames.P(SSHKeyExchangeMethod.ECDHSHA2Nistp521, "ecdh-sha2-nistp521"),
			SSHAlgorithmNames.P(SSHKeyExchangeMethod.DiffieHellmanGroupExchangeSHA256, "diffie-hellman-group-exchange-sha256"),
			SSHAlgorithmNames.P(SSHKeyExchangeMethod.DiffieHellmanGroup16SHA512, "diffie-hellman-group16-sha512"),
			SSHAlgorithmNames.P(SSHKeyExchangeMethod.DiffieHellmanGroup14SHA256, "diffie-hellman-group14-sha256"),
			SSHAlgorithmNames.P(SSHKeyExchangeMethod.DiffieHellmanGroupExchangeSHA1, "diffie-hellman-group-exchange-sha1"),
			SSHAlgorithmNames.P(SSHKeyExchangeMethod.DiffieHellmanGroup14SHA1, "diffie-hellman-group14-sha1"),
			SSHAlgorithmNames.P(SSHKeyExchangeMethod.DiffieHellmanGroup1SHA1, "diffie-hellman-group1-sha1"),
		};

		public static string[] ConvertMethodToHelper(SSHKeyExchangeMethod value) { return SSHAlgorithmNames.ToNames(value, table); }
		public static SSHKeyExchangeMethod ConvertHelperToMethod(string[] names) { return SSHAlgorithmNames.FromNames(names, table); }
	}
}
