using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// Protection of secrets kept in the configuration. ProtectBytes/UnprotectBytes bind data to this
	/// machine with a random key kept in a file only root can read; EncryptString/DecryptString use a
	/// password (PBKDF2-SHA256 key, AES-CBC, random salt and IV stored with the cipher text).
	/// </summary>
	internal static class Runtime
	{
		private static readonly Logger log = Logger.GetLogger("Runtime");

		private const string MachineKeyFileName = "machine.key";
		private const int SaltSize = 16;
		private const int Iterations = 10000;
		private static readonly object keyLock = new object();
		private static byte[] machineKey;

		/// <summary>The file holding the machine key (in the program's data folder).</summary>
		internal static string MachineKeyPath
		{
			get { return Path.Combine(PathManager.GetPath(AppDir.VarDir), MachineKeyFileName); }
		}

		private static byte[] GetMachineKey()
		{
			lock (keyLock)
			{
				if (machineKey != null)
					return machineKey;
				string path = MachineKeyPath;
				if (File.Exists(path))
				{
					machineKey = File.ReadAllBytes(path);
				}
				else
				{
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					byte[] key = RandomNumberGenerator.GetBytes(32);
					using (FileStream fs = new FileStream(path, FileMode.CreateNew, FileAccess.Write))
						fs.Write(key, 0, key.Length);
					if (!OperatingSystem.IsWindows())
						File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite);
					log.Info("Created machine key {0}", path);
					machineKey = key;
				}
				if (machineKey.Length != 32)
					throw new CryptographicException("Machine key file " + path + " is damaged");
				return machineKey;
			}
		}

		/// <summary>Encrypts data with this machine's key.</summary>
		public static byte[] ProtectBytes(byte[] data)
		{
			return Encrypt(data, GetMachineKey());
		}

		/// <summary>Decrypts data encrypted by <see cref="ProtectBytes"/> on this machine.</summary>
		public static byte[] UnprotectBytes(byte[] data)
		{
			return Decrypt(data, GetMachineKey());
		}

		/// <summary>Encrypts a string with a password.</summary>
		public static byte[] EncryptString(string plainText, string password)
		{
			byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
			byte[] key = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, 32);
			byte[] cipher = Encrypt(Encoding.UTF8.GetBytes(plainText), key);
			byte[] result = new byte[SaltSize + cipher.Length];
			Buffer.BlockCopy(salt, 0, result, 0, SaltSize);
			Buffer.BlockCopy(cipher, 0, result, SaltSize, cipher.Length);
			return result;
		}

		/// <summary>Decrypts a string encrypted by <see cref="EncryptString"/>; throws CryptographicException for a wrong password.</summary>
		public static string DecryptString(byte[] encrypted, string password)
		{
			if (encrypted == null || encrypted.Length <= SaltSize)
				throw new CryptographicException("Encrypted data is too short");
			byte[] salt = new byte[SaltSize];
			Buffer.BlockCopy(encrypted, 0, salt, 0, SaltSize);
			byte[] cipher = new byte[encrypted.Length - SaltSize];
			Buffer.BlockCopy(encrypted, SaltSize, cipher, 0, cipher.Length);
			byte[] key = Rfc2898DeriveBytes.Pbkdf2(password ?? "", salt, Iterations, HashAlgorithmName.SHA256, 32);
			return Encoding.UTF8.GetString(Decrypt(cipher, key));
		}

		/// <summary>AES-CBC with a random IV put in front, and an HMAC-SHA256 tag at the end.</summary>
		private static byte[] Encrypt(byte[] data, byte[] key)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				aes.GenerateIV();
				byte[] cipher = aes.EncryptCbc(data, aes.IV);
				byte[] body = new byte[aes.IV.Length + cipher.Length];
				Buffer.BlockCopy(aes.IV, 0, body, 0, aes.IV.Length);
				Buffer.BlockCopy(cipher, 0, body, aes.IV.Length, cipher.Length);
				byte[] tag = HMACSHA256.HashData(key, body);
				byte[] result = new byte[body.Length + tag.Length];
				Buffer.BlockCopy(body, 0, result, 0, body.Length);
				Buffer.BlockCopy(tag, 0, result, body.Length, tag.Length);
				return result;
			}
		}

		private static byte[] Decrypt(byte[] data, byte[] key)
		{
			const int ivSize = 16, tagSize = 32;
			if (data == null || data.Length < ivSize + tagSize + 16)
				throw new CryptographicException("Encrypted data is too short");
			int bodyLength = data.Length - tagSize;
			byte[] body = new byte[bodyLength];
			Buffer.BlockCopy(data, 0, body, 0, bodyLength);
			byte[] tag = new byte[tagSize];
			Buffer.BlockCopy(data, bodyLength, tag, 0, tagSize);
			if (!CryptographicOperations.FixedTimeEquals(tag, HMACSHA256.HashData(key, body)))
				throw new CryptographicException("Wrong key or damaged data");
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				byte[] iv = new byte[ivSize];
				Buffer.BlockCopy(body, 0, iv, 0, ivSize);
				byte[] cipher = new byte[bodyLength - ivSize];
				Buffer.BlockCopy(body, ivSize, cipher, 0, cipher.Length);
				return aes.DecryptCbc(cipher, iv);
			}
		}
	}
}
