/*
 * Reads and writes PuTTY private key files. GetKeyPair parses the headers and the two base64
 * blocks with ParseFile. It decrypts the private block when the file says aes256-cbc, recomputes
 * the MAC with MacData over the algorithm, encryption, comment and both blocks, and compares it
 * with Private-MAC. It then hands the public blob and the private bytes to PrivateKeyBuilder.
 * FormatKeyPair takes the reverse path but writes only version 2, and it computes the MAC over the
 * padded plaintext before encrypting. This matches GetKeyPair, which verifies after decrypting.
 */
namespace EnterpriseDT.Net.Ftp.Ssh
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Security.Cryptography;
	using System.Text;
	using EnterpriseDT.Net.Ssh.Tallelio.PKI;
	using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
	using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;
	using EnterpriseDT.Util.Debug;
	using Org.BouncyCastle.Crypto.Parameters;

	/// <summary>
	/// PuTTY private key files (.ppk) of versions 2 and 3, unencrypted or encrypted with
	/// aes256-cbc (version 3 derives the key with Argon2).
	/// </summary>
	public class PuTTYPrivateKeyFormat : IKeyPairFormat
	{
		private static Logger log = Logger.GetLogger("PuTTYPrivateKeyFormat");
		public const string NAME = "PuTTY";

		public static bool IsFormatted(byte[] formattedKey)
		{
			// Leading whitespace is trimmed so that blank lines before the first header still
			// match. Only the version header is checked, not the rest of the file.
			string s = Encoding.ASCII.GetString(formattedKey).TrimStart();
			return s.StartsWith("PuTTY-User-Key-File-2:") || s.StartsWith("PuTTY-User-Key-File-3:");
		}

		/// <summary>
		/// Every "Name: value" line is stored as a header, and a later duplicate overwrites an
		/// earlier one. A Public-Lines or Private-Lines header instead gives the count of following
		/// lines, which are joined and base64-decoded. Lines with no colon, or with a colon as the
		/// first character, are skipped.
		/// </summary>
		private static Dictionary<string, string> ParseFile(byte[] formattedKey, out byte[] publicBlob, out byte[] privateBlob)
		{
			Dictionary<string, string> headers = new Dictionary<string, string>();
			publicBlob = null;
			privateBlob = null;
			StringReader r = new StringReader(Encoding.UTF8.GetString(formattedKey));
			string line;
			while ((line = r.ReadLine()) != null)
			{
				int colon = line.IndexOf(':');
				if (colon <= 0)
					continue;
				string name = line.Substring(0, colon).Trim();
				string value = line.Substring(colon + 1).Trim();
				if (name == "Public-Lines" || name == "Private-Lines")
				{
					// A count that is not a decimal integer makes int.Parse throw.
					int n = int.Parse(value);
					StringBuilder b64 = new StringBuilder();
					for (int i = 0; i < n; i++)
						b64.Append(r.ReadLine().Trim());
					byte[] data = Convert.FromBase64String(b64.ToString());
					if (name == "Public-Lines") publicBlob = data; else privateBlob = data;
				}
				else
				{
					headers[name] = value;
				}
			}
			if (publicBlob == null || privateBlob == null)
				throw new SFTPException("Invalid PuTTY key file");
			return headers;
		}

		/// <summary>
		/// The three header values and the two blobs go in this fixed order. Changing the order or
		/// the encoding makes every MAC comparison fail.
		/// </summary>
		private static byte[] MacData(string algorithm, string encryption, string comment, byte[] pub, byte[] priv)
		{
			SSHDataWriter w = new SSHDataWriter();
			w.Write(algorithm);
			w.Write(encryption);
			w.Write(comment);
			w.WriteString(pub);
			w.WriteString(priv);
			return w.ToByteArray();
		}

		/// <summary>
		/// Each round hashes a 4-byte prefix that is zero except for its last byte, which holds the
		/// round number (0, then 1), followed by the passphrase bytes. The two 20-byte SHA-1
		/// digests fill 40 bytes, and the first 32 become the AES-256 key.
		/// </summary>
		private static byte[] V2Key(string passphrase)
		{
			byte[] pass = Encoding.UTF8.GetBytes(passphrase);
			byte[] k = new byte[40];
			for (int i = 0; i < 2; i++)
			{
				byte[] input = new byte[4 + pass.Length];
				input[3] = (byte)i;
				Array.Copy(pass, 0, input, 4, pass.Length);
				Array.Copy(SHA1.HashData(input), 0, k, i * 20, 20);
			}
			byte[] key = new byte[32];
			Array.Copy(k, key, 32);
			return key;
		}

		/// <summary>
		/// Argon2d and Argon2i are matched by name; any other Key-Derivation value falls back to
		/// Argon2id. A missing header makes the dictionary lookup throw. The 80 output bytes are
		/// split by GetKeyPair into a 32-byte key, a 16-byte IV and a 32-byte MAC key, which adds
		/// up to 32+16+32=80.
		/// </summary>
		private static byte[] Argon2(Dictionary<string, string> h, string passphrase)
		{
			int type;
			switch (h["Key-Derivation"])
			{
				case "Argon2d": type = Org.BouncyCastle.Crypto.Parameters.Argon2Parameters.Argon2d; break;
				case "Argon2i": type = Org.BouncyCastle.Crypto.Parameters.Argon2Parameters.Argon2i; break;
				default: type = Org.BouncyCastle.Crypto.Parameters.Argon2Parameters.Argon2id; break;
			}
			Argon2Parameters p = new Argon2Parameters.Builder(type)
				.WithVersion(Argon2Parameters.Version13)
				.WithMemoryAsKB(int.Parse(h["Argon2-Memory"]))
				.WithIterations(int.Parse(h["Argon2-Passes"]))
				.WithParallelism(int.Parse(h["Argon2-Parallelism"]))
				.WithSalt(Convert.FromHexString(h["Argon2-Salt"]))
				.Build();
			Org.BouncyCastle.Crypto.Generators.Argon2BytesGenerator g = new Org.BouncyCastle.Crypto.Generators.Argon2BytesGenerator();
			g.Init(p);
			byte[] output = new byte[80];
			g.GenerateBytes(Encoding.UTF8.GetBytes(passphrase), output);
			return output;
		}

		public KeyPair GetKeyPair(byte[] formattedKey, string passphrase)
		{
			byte[] pub, priv;
			Dictionary<string, string> h = ParseFile(formattedKey, out pub, out priv);
			// The version is chosen by which header is present, and the value of that header is
			// the key algorithm name.
			bool v3 = h.ContainsKey("PuTTY-User-Key-File-3");
			string algorithm = v3 ? h["PuTTY-User-Key-File-3"] : h["PuTTY-User-Key-File-2"];
			// A missing Encryption header is treated as none and a missing Comment as empty. Both
			// values still enter the MAC.
			string encryption = h.ContainsKey("Encryption") ? h["Encryption"] : "none";
			string comment = h.ContainsKey("Comment") ? h["Comment"] : "";
			byte[] macKey;
			if (encryption == "aes256-cbc")
			{
				if (string.IsNullOrEmpty(passphrase))
					throw new SFTPException("A passphrase is required for this key");
				byte[] key, iv;
				if (v3)
				{
					byte[] d = Argon2(h, passphrase);
					key = new byte[32]; iv = new byte[16]; macKey = new byte[32];
					Array.Copy(d, 0, key, 0, 32);
					Array.Copy(d, 32, iv, 0, 16);
					Array.Copy(d, 48, macKey, 0, 32);
				}
				else
				{
					// Version 2 uses an all-zero IV and a MAC key that is the SHA-1 of the fixed
					// literal followed by the passphrase.
					key = V2Key(passphrase);
					iv = new byte[16];
					macKey = SHA1.HashData(Encoding.UTF8.GetBytes("putty-private-key-file-mac-key" + passphrase));
				}
				using (Aes aes = Aes.Create())
				{
					aes.Key = key;
					// With no padding mode the ciphertext length must be a multiple of 16. Any
					// padding added when writing stays in priv and is covered by the MAC.
					priv = aes.DecryptCbc(priv, iv, PaddingMode.None);
				}
			}
			else if (encryption == "none")
			{
				// An unencrypted version 3 file uses an empty HMAC key; version 2 hashes the
				// literal alone.
				macKey = v3 ? new byte[0] : SHA1.HashData(Encoding.UTF8.GetBytes("putty-private-key-file-mac-key"));
			}
			else
			{
				throw new SFTPException("Unsupported PuTTY key encryption " + encryption);
			}
			byte[] data = MacData(algorithm, encryption, comment, pub, priv);
			// A wrong passphrase leaves garbage plaintext, so this MAC mismatch is how it is
			// detected. A missing Private-MAC header fails the same way.
			byte[] mac = v3 ? HMACSHA256.HashData(macKey, data) : HMACSHA1.HashData(macKey, data);
			if (!h.ContainsKey("Private-MAC") || !ByteArrayUtil.AreEqual(mac, Convert.FromHexString(h["Private-MAC"])))
				throw new SFTPException("Failed to create key - wrong passphrase?");
			// The type of the parsed public key decides which private fields are read next.
			return PrivateKeyBuilder.FromSSHFields(new PublicKeyFactory().GetKeyFromBlob(pub, null), new SSH2DataReader(priv));
		}

		/// <summary>
		/// Writes a version 2 PuTTY key file, aes256-cbc encrypted when a passphrase is given.
		/// </summary>
		public byte[] FormatKeyPair(KeyPair keyPair, string passphrase)
		{
			string algorithm = PublicKeyAlgorithms.ToString(keyPair.KeyFormat);
			bool encrypt = !string.IsNullOrEmpty(passphrase);
			string encryption = encrypt ? "aes256-cbc" : "none";
			string comment = "";
			byte[] pub = keyPair.PublicKey.GetBlob();
			SSH2DataWriter pw = new SSH2DataWriter();
			PrivateKeyBuilder.WriteSSHFields(keyPair, pw);
			byte[] priv = pw.ToByteArray();
			if (encrypt)
			{
				// This pads to a multiple of 16. For example, 37 bytes gives (16-5)%16 = 11 extra
				// bytes, making 48, and 48 bytes gives 0. The filler is the first pad bytes of the
				// SHA-1 of the unpadded data, and since pad is at most 15 it always fits in the
				// 20-byte digest.
				int pad = (16 - priv.Length % 16) % 16;
				byte[] padded = new byte[priv.Length + pad];
				Array.Copy(priv, padded, priv.Length);
				Array.Copy(SHA1.HashData(priv), 0, padded, priv.Length, pad);
				priv = padded;
			}
			// A missing passphrase contributes an empty string, which gives the same key as the
			// unencrypted branch of GetKeyPair.
			byte[] macKey = SHA1.HashData(Encoding.UTF8.GetBytes("putty-private-key-file-mac-key" + (passphrase ?? "")));
			byte[] mac = HMACSHA1.HashData(macKey, MacData(algorithm, encryption, comment, pub, priv));
			if (encrypt)
			{
				using (Aes aes = Aes.Create())
				{
					aes.Key = V2Key(passphrase);
					// The length is already a multiple of 16, so no padding mode is needed. The
					// zero IV matches the version 2 read path.
					priv = aes.EncryptCbc(priv, new byte[16], PaddingMode.None);
				}
			}
			StringBuilder sb = new StringBuilder();
			sb.Append("PuTTY-User-Key-File-2: ").Append(algorithm).Append("\n");
			sb.Append("Encryption: ").Append(encryption).Append("\n");
			sb.Append("Comment: ").Append(comment).Append("\n");
			AppendLines(sb, "Public-Lines", pub);
			AppendLines(sb, "Private-Lines", priv);
			sb.Append("Private-MAC: ").Append(Convert.ToHexString(mac).ToLowerInvariant()).Append("\n");
			return Encoding.ASCII.GetBytes(sb.ToString());
		}

		private static void AppendLines(StringBuilder sb, string name, byte[] data)
		{
			string b64 = Convert.ToBase64String(data);
			// The line count is rounded up. For example, 150 characters gives (150+63)/64 = 3
			// lines of 64, 64 and 22 characters.
			int lines = (b64.Length + 63) / 64;
			sb.Append(name).Append(": ").Append(lines).Append("\n");
			for (int i = 0; i < b64.Length; i += 64)
				sb.Append(b64.Substring(i, Math.Min(64, b64.Length - i))).Append("\n");
		}
	}

	/// <summary>
	/// Builds key pairs from the private fields that follow a public key in PuTTY files
	/// (RSA: d, p, q, iqmp; DSA: x; ECDSA: d; Ed25519: the 32-byte private key).
	/// </summary>
	internal static class PrivateKeyBuilder
	{
		/// <summary>
		/// RSA fields are read in file order d, p, q, iqmp, and the constructor takes them as (d,
		/// iqmp, p, q). The ECDSA scalar is parsed as an unsigned magnitude, and the Ed25519 key is
		/// taken from offset 0 of the string. Any other public key type throws.
		/// </summary>
		internal static KeyPair FromSSHFields(PublicKey pub, SSH2DataReader r)
		{
			if (pub is RSAPublicKey)
			{
				RSAPublicKey rsa = (RSAPublicKey)pub;
				EnterpriseDT.Util.BigInteger d = r.ReadMPInt();
				EnterpriseDT.Util.BigInteger p = r.ReadMPInt();
				EnterpriseDT.Util.BigInteger q = r.ReadMPInt();
				EnterpriseDT.Util.BigInteger iqmp = r.ReadMPInt();
				return new RSAKeyPair(rsa, d, iqmp, p, q);
			}
			if (pub is DSAPublicKey)
				return new DSAKeyPair((DSAPublicKey)pub, r.ReadMPInt());
			if (pub is ECDSAPublicKey)
			{
				ECDSAPublicKey ec = (ECDSAPublicKey)pub;
				return new ECDSAKeyPair(ec.Parameters, ec.KeyAlgorithm, new Org.BouncyCastle.Math.BigInteger(1, r.ReadString()));
			}
			if (pub is Ed25519PublicKey)
			{
				byte[] privKey = r.ReadString();
				return new Ed25519KeyPair(((Ed25519PublicKey)pub).KeyParameters, new Ed25519PrivateKeyParameters(privKey, 0));
			}
			throw new SFTPException("Unsupported key type");
		}

		/// <summary>
		/// This writes the fields in the same order that FromSSHFields reads them. The ECDSA value
		/// is a signed byte array that may start with a zero byte, which the unsigned parse on
		/// reading ignores.
		/// </summary>
		internal static void WriteSSHFields(KeyPair pair, SSH2DataWriter w)
		{
			if (pair is RSAKeyPair)
			{
				RSAKeyPair kp = (RSAKeyPair)pair;
				w.Write(kp.D);
				w.Write(kp.P);
				w.Write(kp.Q);
				w.Write(kp.QInverse);
			}
			else if (pair is DSAKeyPair)
			{
				w.Write(((DSAKeyPair)pair).X);
			}
			else if (pair is ECDSAKeyPair)
			{
				w.WriteAsString(((ECDSAKeyPair)pair).D.ToByteArray());
			}
			else if (pair is Ed25519KeyPair)
			{
				w.WriteAsString(((Ed25519KeyPair)pair).PrivateKeyEncoded);
			}
			else
			{
				throw new SFTPException("Unsupported key type " + pair.KeyAlgorithm);
			}
		}
	}
}
