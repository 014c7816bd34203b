/*
 * Encrypts and decrypts data in two independent ways: with a fixed triple DES key and IV built
 * once in the static constructor, and with Rijndael using a key and IV derived from a caller's
 * password. The string variants encode text as UTF-16 via Encoding.Unicode, and the fixed-key
 * string methods also wrap the bytes in base64, so each must be paired with its matching decrypt
 * method. All members are static and keep no state beyond the fixed key and IV.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace EnterpriseDT.Net.FtpServer.Security
{
    class ObCrypto
    {
        #region Static readonly Fields

        static ObCrypto()
        {
            string encoded3DesKey = "ReplaceWithBase64EncodedTdesKey0"; // 32 base64 chars = 24 bytes = 192 bits = key size of triple DES
            int swap = encoded3DesKey.Length / 2;
            // The two halves of the stored text are exchanged before base64 decoding, e.g.
            // "ABCDEFGH" becomes "EFGHABCD"; the rotated text must still be valid base64.
            encoded3DesKey = encoded3DesKey.Substring(swap) + encoded3DesKey.Substring(0, swap);
            tripleDesKey = Convert.FromBase64String(encoded3DesKey);
            // The IV must decode to 8 bytes, the triple DES block size.
            tripleDesIV = Convert.FromBase64String("ReplaceIV00=");
        }
        #endregion

        #region Static Fields
        /// <summary>
        /// Triple DES key
        /// </summary>
        private static byte[] tripleDesKey;
        /// <summary>
        /// Triple DES initialization vector
        /// </summary>
        private static byte[] tripleDesIV;
        #endregion

       

        #region Static methods

        /// <summary>
        /// Encrypts a string with 3 des
        /// </summary>
        /// <param name="plainText"></param>
        /// <returns></returns>
        internal static string EncryptString(string plainText)
        {
            // Example: "ab" is 4 UTF-16 bytes, padded to one 8-byte block, giving 12 base64
            // characters; an empty string still yields one full padding block.
            return Convert.ToBase64String(Encrypt(Encoding.Unicode.GetBytes(plainText)));
        }

        internal static byte[] Encrypt(byte[] data)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider();
                // Uses the provider's defaults, CBC mode with PKCS7 padding, so the output length
                // is the input length rounded up to the next multiple of 8, always at least one
                // byte longer.
                CryptoStream cryptoStream = new CryptoStream(memoryStream, tripleDes.CreateEncryptor(tripleDesKey, tripleDesIV), CryptoStreamMode.Write);
                cryptoStream.Write(data, 0, data.Length);
                // Closing the crypto stream writes the final padded block; reading the array
                // before this would lose it. ToArray still works after the memory stream is
                // closed.
                cryptoStream.Close();
                memoryStream.Close();
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Decrypts an encrypted string with 3 des
        /// </summary>
        /// <param name="cipherText"></param>
        /// <returns></returns>
        internal static string DecryptString(string cipherText)
        {
            // The input must be base64 produced by EncryptString; the decrypted bytes are read
            // back as UTF-16.
            return Encoding.Unicode.GetString(Decrypt(Convert.FromBase64String(cipherText)));
        }

        internal static byte[] Decrypt(byte[] data)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider();
                // Writing ciphertext through a decryptor strips the padding on Close; a wrong key
                // or corrupted data typically throws CryptographicException there.
                CryptoStream cryptoStream = new CryptoStream(memoryStream, tripleDes.CreateDecryptor(tripleDesKey, tripleDesIV), CryptoStreamMode.Write);
                cryptoStream.Write(data, 0, data.Length);
                cryptoStream.Close();
                memoryStream.Close();
                return memoryStream.ToArray();
            }
        }


        /// <summary>
        /// Encrypts a string using Rijndael algorithm.
        /// </summary>
        /// <param name="plainText"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        internal static byte[] EncryptWithPassword(string plainText, string password)
        {
            // Text is encoded as UTF-16, so DecryptStringWithPassword is the matching way back; no
            // base64 is applied here.
            return EncryptWithPassword(Encoding.Unicode.GetBytes(plainText), password);
        }

        /// <summary>
        /// Encrypts a string using Rijndael algorithm.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        internal static byte[] EncryptWithPassword(byte[] data, string password)
        {
            // The salt is the ASCII digits of the password's length, e.g. "secret" gives salt "6"
            // and a 12-character password gives "12"; a null password throws here.
            byte[] bytes = Encoding.ASCII.GetBytes(password.Length.ToString());
            PasswordDeriveBytes passwordDeriveBytes = new PasswordDeriveBytes(password, bytes);
            // The two GetBytes calls read successive bytes of one derived stream, giving a 256-bit
            // key and then a 128-bit IV that fits the default 128-bit block. Decryption must
            // request them in the same order and sizes.
            ICryptoTransform transform = new RijndaelManaged().CreateEncryptor(passwordDeriveBytes.GetBytes(32), passwordDeriveBytes.GetBytes(16));
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
            cryptoStream.Write(data, 0, data.Length);
            // FlushFinalBlock writes the padded last block before the memory stream is closed and
            // read.
            cryptoStream.FlushFinalBlock();
            memoryStream.Close();
            cryptoStream.Close();
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Decrypts a Rijndael encrypted string.
        /// </summary>
        /// <param name="cipherData"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        internal static string DecryptStringWithPassword(byte[] cipherData, string password)
        {
            byte[] array = DecryptWithPassword(cipherData, password);
            return Encoding.Unicode.GetString(array, 0, array.Length);
        }

        /// <summary>
        /// Decrypts a Rijndael encrypted string.
        /// </summary>
        /// <param name="cipherData"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        internal static byte[] DecryptWithPassword(byte[] cipherData, string password)
        {
            // Derivation repeats EncryptWithPassword exactly, so the same password reproduces the
            // same key and IV.
            byte[] bytes = Encoding.ASCII.GetBytes(password.Length.ToString());
            PasswordDeriveBytes passwordDeriveBytes = new PasswordDeriveBytes(password, bytes);
            ICryptoTransform transform = new RijndaelManaged().CreateDecryptor(passwordDeriveBytes.GetBytes(32), passwordDeriveBytes.GetBytes(16));
            CryptoStream cryptoStream = new CryptoStream(new MemoryStream(cipherData), transform, CryptoStreamMode.Read);
            MemoryStream memoryStream = new MemoryStream();
            // Reads the decrypted plaintext one byte at a time until ReadByte returns -1 at the
            // end of the stream, where the padding is removed.
            for (int i = cryptoStream.ReadByte(); i >= 0; i = cryptoStream.ReadByte())
            {
                memoryStream.WriteByte((byte)i);
            }
            cryptoStream.Close();
            memoryStream.Close();
            return memoryStream.ToArray();
        }
        #endregion
    }
}
