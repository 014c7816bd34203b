/*
 * Derives key bytes from a password and salt as OpenSSH's bcrypt_pbkdf does. Pbkdf hashes both
 * with SHA-512, runs Hash once per output block and per round, and spreads the XOR-ed results
 * across the output. Each Hash call resets P and S, the per-instance Blowfish state, from pi words
 * that are computed once, cached for the whole process and built under a lock.
 */
using System;
using System.Security.Cryptography;

namespace EnterpriseDT.Util
{
	/// <summary>
	/// OpenSSH's bcrypt_pbkdf key derivation (used by encrypted "openssh-key-v1" private keys),
	/// built on the Blowfish cipher. Blowfish's initial P-array and S-boxes are the hexadecimal
	/// digits of the fractional part of pi, which are computed once here.
	/// </summary>
	public class BCrypt
	{
		private const int BCRYPT_WORDS = 8;
		private const int BCRYPT_HASHSIZE = BCRYPT_WORDS * 4;
		private static readonly byte[] MAGIC = System.Text.Encoding.ASCII.GetBytes("OxychromaticBlowfishSwatDynamite");

		private static uint[] piWords;
		private static readonly object piLock = new object();

		private uint[] P = new uint[18];
		private uint[] S = new uint[1024];

		/// <summary>
		/// Returns the first 1042 32-bit words of the fraction of pi (Machin's formula).
		/// </summary>
		private static uint[] PiWords()
		{
			lock (piLock)
			{
				if (piWords != null)
					return piWords;
				const int words = 18 + 1024;
				// 1042 words give 33344 bits, plus 64 guard bits that absorb the rounding of the
				// truncated series and are shifted off below.
				int bits = words * 32 + 64;
				System.Numerics.BigInteger one = System.Numerics.BigInteger.One << bits;
				// Machin's formula pi = 16·arctan(1/5) − 4·arctan(1/239), as a fixed-point number
				// scaled by 2^bits.
				System.Numerics.BigInteger pi = 16 * ArcTanInverse(5, one) - 4 * ArcTanInverse(239, one);
				// Drops the integer part, 3, leaving only the fraction.
				System.Numerics.BigInteger frac = pi - ((pi >> bits) << bits);
				frac >>= 64;
				uint[] r = new uint[words];
				// Fills from the end, so r[0] is the most significant word of the fraction.
				for (int i = words - 1; i >= 0; i--)
				{
					r[i] = (uint)(frac & uint.MaxValue);
					frac >>= 32;
				}
				piWords = r;
				return r;
			}
		}

		/// <summary>
		/// Sums arctan(1/x) = 1/x − 1/(3x³) + 1/(5x⁵) − … in fixed point scaled by one; the loop
		/// ends once the truncated power term reaches zero.
		/// </summary>
		private static System.Numerics.BigInteger ArcTanInverse(int x, System.Numerics.BigInteger one)
		{
			System.Numerics.BigInteger x2 = x * x;
			System.Numerics.BigInteger term = one / x;
			System.Numerics.BigInteger sum = term;
			for (int k = 1; !term.IsZero; k++)
			{
				term /= x2;
				System.Numerics.BigInteger t = term / (2 * k + 1);
				if ((k & 1) == 1) sum -= t; else sum += t;
			}
			return sum;
		}

		private void InitState()
		{
			uint[] pi = PiWords();
			// Pi words 0–17 become P and words 18–1041 the four 256-entry boxes of S, wiping any
			// state left by an earlier Hash.
			Array.Copy(pi, 0, P, 0, 18);
			Array.Copy(pi, 18, S, 0, 1024);
		}

		private uint F(uint x)
		{
			// Each byte of x, high byte first, indexes its own 256-word box within S.
			return ((S[x >> 24] + S[256 + ((x >> 16) & 0xff)]) ^ S[512 + ((x >> 8) & 0xff)]) + S[768 + (x & 0xff)];
		}

		private void Encipher(ref uint xl, ref uint xr)
		{
			uint l = xl, r = xr;
			l ^= P[0];
			// Sixteen rounds, two per pass; the halves are then written back crossed, xl taking r.
			for (int i = 1; i <= 16; i += 2)
			{
				r ^= F(l) ^ P[i];
				l ^= F(r) ^ P[i + 1];
			}
			r ^= P[17];
			xl = r;
			xr = l;
		}

		/// <summary>
		/// Reads four bytes big-endian, wrapping to the start of data at its end: from {1,2,3} it
		/// gives 0x01020301 and leaves current at 1.
		/// </summary>
		private static uint StreamToWord(byte[] data, ref int current)
		{
			uint w = 0;
			for (int i = 0; i < 4; i++)
			{
				if (current >= data.Length)
					current = 0;
				w = (w << 8) | data[current++];
			}
			return w;
		}

		private void ExpandState(byte[] data, byte[] key)
		{
			int j = 0;
			for (int i = 0; i < 18; i++)
				P[i] ^= StreamToWord(key, ref j);
			j = 0;
			uint l = 0, r = 0;
			for (int i = 0; i < 18; i += 2)
			{
				// A null data gives the key-only expansion used by the 64 rounds of Hash; l and r
				// carry over from the P fill into the S fill.
				if (data != null)
				{
					l ^= StreamToWord(data, ref j);
					r ^= StreamToWord(data, ref j);
				}
				Encipher(ref l, ref r);
				P[i] = l;
				P[i + 1] = r;
			}
			for (int i = 0; i < 1024; i += 2)
			{
				if (data != null)
				{
					l ^= StreamToWord(data, ref j);
					r ^= StreamToWord(data, ref j);
				}
				Encipher(ref l, ref r);
				S[i] = l;
				S[i + 1] = r;
			}
		}

		private byte[] Hash(byte[] sha2pass, byte[] sha2salt)
		{
			InitState();
			ExpandState(sha2salt, sha2pass);
			for (int i = 0; i < 64; i++)
			{
				// Salt and password are mixed in alternately, salt first, 64 times each.
				ExpandState(null, sha2salt);
				ExpandState(null, sha2pass);
			}
			uint[] cdata = new uint[BCRYPT_WORDS];
			int j = 0;
			for (int i = 0; i < BCRYPT_WORDS; i++)
				cdata[i] = StreamToWord(MAGIC, ref j);
			// Encrypts the 32-byte constant as four 64-bit blocks, 64 times over.
			for (int i = 0; i < 64; i++)
				for (int k = 0; k < BCRYPT_WORDS; k += 2)
					Encipher(ref cdata[k], ref cdata[k + 1]);
			byte[] result = new byte[BCRYPT_HASHSIZE];
			for (int i = 0; i < BCRYPT_WORDS; i++)
			{
				// Each word is stored little-endian.
				result[4 * i + 3] = (byte)(cdata[i] >> 24);
				result[4 * i + 2] = (byte)(cdata[i] >> 16);
				result[4 * i + 1] = (byte)(cdata[i] >> 8);
				result[4 * i] = (byte)cdata[i];
			}
			return result;
		}

		/// <summary>
		/// Fills output with bcrypt_pbkdf(password, salt, rounds).
		/// </summary>
		public void Pbkdf(byte[] password, byte[] salt, int rounds, byte[] output)
		{
			// At most 32·32 = 1024 output bytes.
			if (rounds < 1 || output.Length == 0 || output.Length > BCRYPT_HASHSIZE * BCRYPT_HASHSIZE)
				throw new ArgumentException("Invalid bcrypt_pbkdf arguments");
			int keylen = output.Length;
			// For a 48-byte output, stride is 2 and amt is 24: block 1 fills bytes 0, 2, … 46,
			// block 2 fills bytes 1, 3, … 47, and keylen drops from 48 to 24 to 0.
			int stride = (keylen + BCRYPT_HASHSIZE - 1) / BCRYPT_HASHSIZE;
			int amt = (keylen + stride - 1) / stride;
			byte[] sha2pass = SHA512.HashData(password);
			byte[] countsalt = new byte[salt.Length + 4];
			Array.Copy(salt, countsalt, salt.Length);
			for (int count = 1; keylen > 0; count++)
			{
				countsalt[salt.Length] = (byte)(count >> 24);
				countsalt[salt.Length + 1] = (byte)(count >> 16);
				countsalt[salt.Length + 2] = (byte)(count >> 8);
				countsalt[salt.Length + 3] = (byte)count;
				byte[] tmpout = Hash(sha2pass, SHA512.HashData(countsalt));
				byte[] outBlock = (byte[])tmpout.Clone();
				for (int i = 1; i < rounds; i++)
				{
					// Each further round rehashes the previous result and XORs it into the block.
					tmpout = Hash(sha2pass, SHA512.HashData(tmpout));
					for (int k = 0; k < outBlock.Length; k++)
						outBlock[k] ^= tmpout[k];
				}
				amt = Math.Min(amt, keylen);
				int n;
				for (n = 0; n < amt; n++)
				{
					int dest = n * stride + (count - 1);
					if (dest >= output.Length)
						break;
					output[dest] = outBlock[n];
				}
				keylen -= n;
			}
		}

		/// <summary>
		/// Returns a new random salt string (16 characters).
		/// </summary>
		public static string GenSalt()
		{
			// 12 random bytes give exactly 16 Base64 characters with no padding.
			return Convert.ToBase64String(RandomNumberGenerator.GetBytes(12));
		}
	}
}
