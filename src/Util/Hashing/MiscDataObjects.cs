/*
 * Hashes UTF-8 text to hex strings with the standard .NET hash algorithms and builds password
 * hashing on top of this. HexStringHashPW chooses an algorithm by name and goes through HashUtil.
 * SaltedHashPW and CheckPW work as a pair: the first writes a PBKDF2 string that the second can
 * verify. For stored values not in that format, CheckPW falls back to plain MD5 hex.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace EnterpriseDT.Util.Hashing
{
    internal class HashUtil
    {
        public static string MD5(string text)
        {
            return DataToHexString(text, System.Security.Cryptography.MD5.Create());
        }

        public static string SHA1(string text)
        {
            return DataToHexString(text, System.Security.Cryptography.SHA1.Create());
        }

        public static string SHA256(string text)
        {
            return DataToHexString(text, System.Security.Cryptography.SHA256.Create());
        }

        public static string SHA384(string text)
        {
            return DataToHexString(text, System.Security.Cryptography.SHA384.Create());
        }

        public static string SHA512(string text)
        {
            return DataToHexString(text, System.Security.Cryptography.SHA512.Create());
        }

        public static string DataToHexString(string input, System.Security.Cryptography.HashAlgorithm algorithm)
        {
            var byteData = System.Text.Encoding.UTF8.GetBytes(input);
            // Each byte becomes two uppercase hex digits, so byte 10 gives 0A; MD5 yields 32
            // characters and SHA512 yields 128.
            return string.Join("", algorithm.ComputeHash(byteData).Select((byte b) => $"{b:X2}"));
        }
    }
}

namespace EnterpriseDT.Util.Passwords
{
    internal class PasswordHasher
    {
        internal static string HexStringHashPW(string password, string passwordFormat)
        {
            if (null == password)
            {
                throw new ArgumentNullException("password");
            }

            if (null == passwordFormat)
            {
                throw new ArgumentNullException("passwordFormat");
            }

            // ToLower makes the name case-insensitive, so MD5 and md5 both work; any other name
            // throws ArgumentException.
            switch (passwordFormat.ToLower())
            {
                case "sha1":
                    return EnterpriseDT.Util.Hashing.HashUtil.SHA1(password);
                case "md5":
                    return EnterpriseDT.Util.Hashing.HashUtil.MD5(password);
                case "sha256":
                    return EnterpriseDT.Util.Hashing.HashUtil.SHA256(password);
                case "sha384":
                    return EnterpriseDT.Util.Hashing.HashUtil.SHA384(password);
                case "sha512":
                    return EnterpriseDT.Util.Hashing.HashUtil.SHA512(password);
                default:
                    throw new ArgumentException("passwordFormat");
            }
        }

        /// <summary>
        /// Salted, slow hash of a password for storage: "PBKDF2$", the hex salt, "$" and the hex
        /// PBKDF2-SHA256 hash.
        /// </summary>
        internal static string SaltedHashPW(string password)
        {
            if (null == password)
            {
                throw new ArgumentNullException("password");
            }

            byte[] salt = System.Security.Cryptography.RandomNumberGenerator.GetBytes(16);
            // The 16-byte random salt and the 32-byte hash become 32 and 64 uppercase hex
            // characters, giving a string of 7 + 32 + 1 + 64 = 104 characters.
            return "PBKDF2$" + Convert.ToHexString(salt) + "$" + Convert.ToHexString(Pbkdf2(password, salt));
        }

        /// <summary>
        /// True if the password matches a hash made by <see cref="SaltedHashPW"/>, or an MD5 hex
        /// hash stored before hashes were salted.
        /// </summary>
        internal static bool CheckPW(string password, string storedHash)
        {
            string[] parts = storedHash.Split('$');
            // Any value that does not split into exactly three $-separated parts starting with
            // PBKDF2 is treated as an MD5 hash, and that comparison is case-sensitive, so it
            // matches only an uppercase hex value.
            if (parts.Length != 3 || parts[0] != "PBKDF2")
            {
                return HexStringHashPW(password, "MD5") == storedHash;
            }

            // The salt is recovered from the stored string and the hash is computed again;
            // FixedTimeEquals returns false when the lengths differ, and Convert.FromHexString
            // throws on a part that is not valid hex.
            return System.Security.Cryptography.CryptographicOperations.FixedTimeEquals(
                Pbkdf2(password, Convert.FromHexString(parts[1])), Convert.FromHexString(parts[2]));
        }

        private static byte[] Pbkdf2(string password, byte[] salt)
        {
            // Runs 100000 iterations of HMAC-SHA256 and produces 32 bytes; changing either number
            // makes every stored hash fail CheckPW.
            return System.Security.Cryptography.Rfc2898DeriveBytes.Pbkdf2(password, salt, 100000,
                System.Security.Cryptography.HashAlgorithmName.SHA256, 32);
        }
    }
}
