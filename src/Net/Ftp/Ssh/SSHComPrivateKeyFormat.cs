/*
 * Reads and writes two private key formats. SSHComPrivateKeyFormat unwraps an armoured base64 body
 * holding a magic word, a length, the key type and cipher names, and a key blob. When a passphrase
 * is used the blob is 3DES-CBC encrypted with an MD5-derived key, and RSA and DSA numbers are
 * stored as a bit count followed by bytes. SSHRSAPrivateKeyFormat handles SSH1 RSA files: a magic
 * line, a cipher byte, and the public modulus and exponent in clear. These are followed by private
 * numbers behind a repeated two-byte check, encrypted with three chained single-DES passes. Both
 * formats report a wrong passphrase when a sanity check on the decrypted data fails.
 */
namespace EnterpriseDT.Net.Ftp.Ssh
{
	using System;
	using System.IO;
	using System.Security.Cryptography;
	using System.Text;
	using EnterpriseDT.Net.Ssh.Tallelio.PKI;
	using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
	using UBigInteger = EnterpriseDT.Util.BigInteger;

	/// <summary>
	/// SSH Communications Security private keys ("---- BEGIN SSH2 ENCRYPTED PRIVATE KEY ----"),
	/// RSA or DSA, unencrypted or 3des-cbc encrypted.
	/// </summary>
	public class SSHComPrivateKeyFormat : IKeyPairFormat
	{
		public const string NAME = "SSH.com";

		private const uint MAGIC = 0x3f6ff9eb;
		private const string BEGIN = "---- BEGIN SSH2 ENCRYPTED PRIVATE KEY ----";
		private const string END = "---- END SSH2 ENCRYPTED PRIVATE KEY ----";
		private const string RSA_TYPE = "if-modn{sign{rsa-pkcs1-sha1},encrypt{rsa-pkcs1v2-oaep}}";
		private const string DSA_TYPE = "dl-modp{sign{dsa-nist-sha1},dh{plain}}";

		public static bool IsFormatted(byte[] formattedKey)
		{
			string s = Encoding.ASCII.GetString(formattedKey);
			return s.IndexOf(BEGIN) >= 0 && s.IndexOf(END) >= 0;
		}

		/// <summary>
		/// Header lines (a colon after the first character) and their backslash continuations are
		/// skipped, and only the base64 text between the markers is kept. If there is no body the
		/// result is an empty array, and the first read in GetKeyPair then fails.
		/// </summary>
		private static byte[] Unarmour(byte[] formattedKey)
		{
			StringReader r = new StringReader(Encoding.ASCII.GetString(formattedKey));
			string line;
			bool inKey = false, continued = false;
			StringBuilder body = new StringBuilder();
			while ((line = r.ReadLine()) != null)
			{
				line = line.Trim();
				if (line == BEGIN) { inKey = true; continue; }
				if (line == END) break;
				if (!inKey) continue;
				if (continued || line.IndexOf(':') > 0)
				{
					continued = line.EndsWith("\\");
					continue;
				}
				body.Append(line);
			}
			return Convert.FromBase64String(body.ToString());
		}

		/// <summary>
		/// The 24-byte key is MD5(passphrase), 16 bytes, followed by the first 8 bytes of
		/// MD5(passphrase followed by that first digest).
		/// </summary>
		private static byte[] Key(string passphrase)
		{
			byte[] pass = Encoding.UTF8.GetBytes(passphrase);
			byte[] h1 = MD5.HashData(pass);
			byte[] input = new byte[pass.Length + h1.Length];
			Array.Copy(pass, input, pass.Length);
			Array.Copy(h1, 0, input, pass.Length, h1.Length);
			byte[] h2 = MD5.HashData(input);
			byte[] key = new byte[24];
			Array.Copy(h1, key, 16);
			Array.Copy(h2, 0, key, 16, 8);
			return key;
		}

		/// <summary>
		/// The byte count is the bit count rounded up. For example, 1023 bits reads 128 bytes and 1
		/// bit reads 1 byte.
		/// </summary>
		private static UBigInteger ReadBits(SSHDataReader r)
		{
			int bits = r.ReadInt32();
			return new UBigInteger(r.Read((bits + 7) / 8));
		}

		private static void WriteBits(SSHDataWriter w, UBigInteger v)
		{
			byte[] b = v.getBytes();
			w.Write(v.bitCount());
			w.Write(b);
		}

		public KeyPair GetKeyPair(byte[] formattedKey, string passphrase)
		{
			SSHDataReader r = new SSHDataReader(Unarmour(formattedKey));
			if (r.ReadUInt32() != MAGIC)
				throw new SFTPException("Not an SSH.com private key");
			// The outer length word is skipped and not checked.
			r.ReadInt32();
			string type = Encoding.ASCII.GetString(r.ReadString());
			string cipher = Encoding.ASCII.GetString(r.ReadString());
			byte[] data = r.ReadString();
			if (cipher == "3des-cbc")
			{
				if (string.IsNullOrEmpty(passphrase))
					throw new SFTPException("A passphrase is required for this key");
				using (TripleDES des = TripleDES.Create())
				{
					des.Key = Key(passphrase);
					// A zero IV and no padding mode are used, so the data length must be a
					// multiple of 8.
					data = des.DecryptCbc(data, new byte[8], PaddingMode.None);
				}
			}
			else if (cipher != "none")
			{
				throw new SFTPException("Unsupported SSH.com key cipher " + cipher);
			}
			SSHDataReader k = new SSHDataReader(data);
			// This inner length prefix is the only check after decryption. A value outside the
			// remaining bytes is taken as a wrong passphrase.
			int length = k.ReadInt32();
			if (length < 0 || length > k.Available)
				throw new SFTPException("Failed to create key - wrong passphrase?");
			// Types are matched by prefix. RSA numbers come in the order e, d, n, u, p, q, the
			// same order FormatKeyPair writes.
			if (type.StartsWith("if-modn"))
			{
				UBigInteger e = ReadBits(k), d = ReadBits(k), n = ReadBits(k), u = ReadBits(k), p = ReadBits(k), q = ReadBits(k);
				return new RSAKeyPair(e, d, n, u, p, q);
			}
			if (type.StartsWith("dl-modp"))
			{
				// DSA data must begin with a zero word, which FormatKeyPair also writes.
				if (k.ReadInt32() != 0)
					throw new SFTPException("Unsupported SSH.com DSA key layout");
				UBigInteger p = ReadBits(k), g = ReadBits(k), q = ReadBits(k), y = ReadBits(k), x = ReadBits(k);
				return new DSAKeyPair(p, g, q, y, x);
			}
			throw new SFTPException("Unsupported SSH.com key type " + type);
		}

		public byte[] FormatKeyPair(KeyPair keyPair, string passphrase)
		{
			SSHDataWriter k = new SSHDataWriter();
			string type;
			if (keyPair is RSAKeyPair)
			{
				RSAKeyPair kp = (RSAKeyPair)keyPair;
				RSAPublicKey pub = (RSAPublicKey)kp.PublicKey;
				type = RSA_TYPE;
				foreach (UBigInteger v in new UBigInteger[] { pub.E, kp.D, pub.N, kp.GetU(), kp.P, kp.Q })
					WriteBits(k, v);
			}
			else if (keyPair is DSAKeyPair)
			{
				DSAKeyPair kp = (DSAKeyPair)keyPair;
				DSAPublicKey pub = (DSAPublicKey)kp.PublicKey;
				type = DSA_TYPE;
				k.Write(0);
				foreach (UBigInteger v in new UBigInteger[] { pub.P, pub.G, pub.Q, pub.Y, kp.X })
					WriteBits(k, v);
			}
			else
			{
				throw new SFTPException("SSH.com keys hold only RSA or DSA keys");
			}
			// The fields are wrapped in a length prefix so that GetKeyPair can check them after
			// decrypting.
			byte[] fields = k.ToByteArray();
			SSHDataWriter plain = new SSHDataWriter();
			plain.Write(fields.Length);
			plain.Write(fields);
			byte[] data = plain.ToByteArray();
			bool encrypt = !string.IsNullOrEmpty(passphrase);
			if (encrypt)
			{
				// This zero-fills up to a multiple of 8. For example, 45 bytes becomes 48.
				byte[] padded = new byte[(data.Length + 7) / 8 * 8];
				Array.Copy(data, padded, data.Length);
				using (TripleDES des = TripleDES.Create())
				{
					des.Key = Key(passphrase);
					data = des.EncryptCbc(padded, new byte[8], PaddingMode.None);
				}
			}
			SSHDataWriter body = new SSHDataWriter();
			body.Write(type);
			body.Write(encrypt ? "3des-cbc" : "none");
			body.WriteString(data);
			byte[] b = body.ToByteArray();
			SSHDataWriter outer = new SSHDataWriter();
			outer.Write(MAGIC);
			// The outer length adds 8 for the magic word and the length word themselves.
			outer.Write(b.Length + 8);
			outer.Write(b);
			string b64 = Convert.ToBase64String(outer.ToByteArray());
			StringBuilder sb = new StringBuilder(BEGIN + "\n");
			// The base64 text is broken into lines of 70 characters.
			for (int i = 0; i < b64.Length; i += 70)
				sb.Append(b64.Substring(i, Math.Min(70, b64.Length - i))).Append("\n");
			sb.Append(END).Append("\n");
			return Encoding.ASCII.GetBytes(sb.ToString());
		}
	}

	/// <summary>
	/// SSH protocol 1 RSA private keys ("SSH PRIVATE KEY FILE FORMAT 1.1"), unencrypted or
	/// encrypted with SSH1 triple-DES.
	/// </summary>
	public class SSHRSAPrivateKeyFormat : IKeyPairFormat
	{
		public const string NAME = "SSH1";

		/// <summary>
		/// The magic text includes its newline. The file then has one zero byte, which GetKeyPair
		/// skips along with the magic.
		/// </summary>
		private const string MAGIC = "SSH PRIVATE KEY FILE FORMAT 1.1\n";
		private const int CIPHER_NONE = 0;
		private const int CIPHER_3DES = 3;

		public static bool IsFormatted(byte[] formattedKey)
		{
			return Encoding.ASCII.GetString(formattedKey).StartsWith(MAGIC);
		}

		private static UBigInteger ReadMP(SSHDataReader r)
		{
			// The bit count is 16 bits, big-endian, and the byte count is rounded up. For example,
			// bytes 0x04 0x00 give 1024 bits and 128 bytes.
			int bits = (r.ReadByte() << 8) | r.ReadByte();
			return new UBigInteger(r.Read((bits + 7) / 8));
		}

		private static void WriteMP(SSHDataWriter w, UBigInteger v)
		{
			int bits = v.bitCount();
			w.Write((byte)(bits >> 8));
			w.Write((byte)bits);
			w.Write(v.getBytes());
		}

		/// <summary>
		/// This is a single DES-CBC pass with a zero IV and no padding, so the data must be a
		/// multiple of 8 bytes.
		/// </summary>
		private static byte[] Des(byte[] key, byte[] data, bool encrypt)
		{
			using (DES des = DES.Create())
			{
				des.Key = key;
				return encrypt ? des.EncryptCbc(data, new byte[8], PaddingMode.None) : des.DecryptCbc(data, new byte[8], PaddingMode.None);
			}
		}

		/// <summary>
		/// SSH1 3DES: three chained DES-CBC passes with keys k1, k2, k1 = MD5(passphrase) halves.
		/// </summary>
		private static byte[] TripleDes(string passphrase, byte[] data, bool encrypt)
		{
			// Encryption runs encrypt(k1), decrypt(k2), encrypt(k1). Decryption runs the opposite
			// steps in the same key order, so each pass undoes its match.
			byte[] h = MD5.HashData(Encoding.UTF8.GetBytes(passphrase));
			byte[] k1 = new byte[8], k2 = new byte[8];
			Array.Copy(h, 0, k1, 0, 8);
			Array.Copy(h, 8, k2, 0, 8);
			if (encrypt)
				return Des(k1, Des(k2, Des(k1, data, true), false), true);
			return Des(k1, Des(k2, Des(k1, data, false), true), false);
		}

		public KeyPair GetKeyPair(byte[] formattedKey, string passphrase)
		{
			SSHDataReader r = new SSHDataReader(formattedKey);
			r.Read(MAGIC.Length + 1);
			int cipher = r.ReadByte();
			// The reserved word and the modulus bit count are skipped. After them come n and e in
			// clear, then the comment, which is also skipped.
			r.ReadInt32();
			r.ReadInt32();
			UBigInteger n = ReadMP(r);
			UBigInteger e = ReadMP(r);
			r.ReadString();
			byte[] rest = r.ReadAll();
			if (cipher == CIPHER_3DES)
			{
				if (string.IsNullOrEmpty(passphrase))
					throw new SFTPException("A passphrase is required for this key");
				rest = TripleDes(passphrase, rest, false);
			}
			else if (cipher != CIPHER_NONE)
			{
				throw new SFTPException("Unsupported SSH1 key cipher " + cipher);
			}
			SSHDataReader p = new SSHDataReader(rest);
			// Correct decryption gives two bytes repeated twice. Wrong-key garbage is unlikely to
			// repeat, so a mismatch is reported as a wrong passphrase.
			byte[] check = p.Read(4);
			if (check[0] != check[2] || check[1] != check[3])
				throw new SFTPException("Failed to create key - wrong passphrase?");
			UBigInteger d = ReadMP(p);
			UBigInteger u = ReadMP(p);
			UBigInteger pp = ReadMP(p);
			UBigInteger q = ReadMP(p);
			return new RSAKeyPair(e, d, n, u, pp, q);
		}

		public byte[] FormatKeyPair(KeyPair keyPair, string passphrase)
		{
			RSAKeyPair kp = keyPair as RSAKeyPair;
			if (kp == null)
				throw new SFTPException("SSH1 keys hold only RSA keys");
			RSAPublicKey pub = (RSAPublicKey)kp.PublicKey;
			bool encrypt = !string.IsNullOrEmpty(passphrase);
			SSHDataWriter priv = new SSHDataWriter();
			// Two random bytes are written twice, which gives GetKeyPair its check.
			byte[] check = RandomNumberGenerator.GetBytes(2);
			priv.Write(new byte[] { check[0], check[1], check[0], check[1] });
			// The order is d, u, q, p with u = q^-1 mod p (the primes follow u's inverse).
			WriteMP(priv, kp.D);
			WriteMP(priv, kp.GetU());
			WriteMP(priv, kp.Q);
			WriteMP(priv, kp.P);
			byte[] plain = priv.ToByteArray();
			// Zero-filled to a multiple of 8 for the DES passes. The padding is also kept when no
			// passphrase is given.
			byte[] padded = new byte[(plain.Length + 7) / 8 * 8];
			Array.Copy(plain, padded, plain.Length);
			if (encrypt)
				padded = TripleDes(passphrase, padded, true);
			SSHDataWriter w = new SSHDataWriter();
			w.Write(Encoding.ASCII.GetBytes(MAGIC));
			// The zero byte after the magic, then the cipher id: 3 when encrypted, else 0.
			w.Write((byte)0);
			w.Write((byte)(encrypt ? CIPHER_3DES : CIPHER_NONE));
			// A reserved zero word, then the modulus bit count, which GetKeyPair reads and
			// ignores.
			w.Write(0);
			w.Write(pub.N.bitCount());
			WriteMP(w, pub.N);
			WriteMP(w, pub.E);
			w.WriteString(new byte[0]);
			w.Write(padded);
			return w.ToByteArray();
		}
	}
}
