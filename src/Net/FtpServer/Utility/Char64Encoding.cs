using System;
using System.Collections.Generic;
using System.Linq;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// Performs 6 bit character encoding of byte data
	/// </summary>
	public class Char64Encoding
	{
		/// <summary>
		/// Sixty-four characters, one for each 6-bit value; the position of a character is its
		/// value.
		/// </summary>
		const string charset = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ_-";
		private static Dictionary<char, int> decoder;

		static Char64Encoding()
		{
			decoder = new();
			for (int i = 0; i < charset.Length; i++)
			{
				decoder[charset[i]] = i;
			}
		}

		public static string Encode(byte[] bytes) 
		{
			// Bits are read most significant first and cut into groups of 6. The last group may be
			// short and is padded with zero low bits, so 1 byte gives 2 characters and 3 bytes
			// give 4.
			return bytes
				.GetBits(8)
				.Batch(6)
				.Select(bits => GetIntFromBits(bits, 6))
				.Select(n => GetCharFromInt(n))
				.GetString();
		}

		public static byte[] Decode(string encodedBytes)
		{
			return encodedBytes
				.Select(ch => GetIntFromChar(ch))
				.GetBits(6)
				.Batch(8) // define how these bits are grouped
				.Where(bits => bits.Count() == 8)
				.Select(bits => (byte)GetIntFromBits(bits, 8))
				.ToArray();
		}

		/// <summary>
		/// Get value of bits as integer (most significant bit first)
		/// </summary>
		private static int GetIntFromBits(bool[] bits, int n)
		{
			if (n < 1) throw new ArgumentException("n");
			int output = 0;
			// Starts at the top bit of an n-bit value, so a short last group fills the high bits
			// and leaves the low bits zero.
			int outputBit = 1 << (n - 1);
			foreach (bool bit in bits)
			{
				output |= bit ? outputBit : 0;
				outputBit >>= 1;
			}
			return output;
		}

		/// <summary>
		/// Get character at given offset in character set
		/// </summary>
		private static char GetCharFromInt(int value)
		{
			if (value < 0 || value >= charset.Length)
			{
				throw new IndexOutOfRangeException();
			}
			return charset[value];
		}

		/// <summary>
		/// Get character offset in character set of given character
		/// </summary>
		private static int GetIntFromChar(char ch)
		{
			// Any character outside the charset is rejected instead of being decoded as zero.
			if (!decoder.TryGetValue(ch, out int value) || value < 0)
			{
				throw new ArgumentException("Invalid character encoding");
			}
			return value;
		}
	}
}
