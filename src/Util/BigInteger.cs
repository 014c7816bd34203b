using System;
using System.Globalization;

namespace EnterpriseDT.Util
{
	/// <summary>
	/// Arbitrary-precision, non-negative-friendly integer used by the SSH key classes. Byte arrays
	/// are read and written as unsigned big-endian numbers, the way SSH and ASN.1 key fields use them.
	/// </summary>
	public class BigInteger : IComparable
	{
		private readonly System.Numerics.BigInteger value;

		private BigInteger(System.Numerics.BigInteger value)
		{
			this.value = value;
		}

		/// <summary>
		/// Creates a number from unsigned big-endian bytes.
		/// </summary>
		public BigInteger(byte[] data)
		{
			value = new System.Numerics.BigInteger(data, true, true);
		}

		/// <summary>
		/// Creates a number from a long value.
		/// </summary>
		public BigInteger(long value)
		{
			this.value = value;
		}

		/// <summary>
		/// Parses a number written in the given radix (2 to 36).
		/// </summary>
		public BigInteger(string text, int radix)
		{
			if (radix < 2 || radix > 36)
				throw new ArgumentException("Radix must be between 2 and 36");
			System.Numerics.BigInteger result = System.Numerics.BigInteger.Zero;
			bool negative = false;
			string s = text.Trim();
			int start = 0;
			if (s.StartsWith("-"))
			{
				negative = true;
				start = 1;
			}
			for (int i = start; i < s.Length; i++)
			{
				int digit = Digit(s[i]);
				if (digit < 0 || digit >= radix)
					throw new FormatException("Invalid digit '" + s[i] + "' for radix " + radix);
				result = result * radix + digit;
			}
			value = negative ? -result : result;
		}

		private static int Digit(char c)
		{
			if (c >= '0' && c <= '9') return c - '0';
			if (c >= 'a' && c <= 'z') return c - 'a' + 10;
			if (c >= 'A' && c <= 'Z') return c - 'A' + 10;
			return -1;
		}

		internal System.Numerics.BigInteger Value
		{
			get { return value; }
		}

		/// <summary>
		/// Returns this^exp mod modulus.
		/// </summary>
		public BigInteger modPow(BigInteger exp, BigInteger modulus)
		{
			System.Numerics.BigInteger r = System.Numerics.BigInteger.ModPow(value, exp.value, modulus.value);
			if (r.Sign < 0) r += modulus.value;
			return new BigInteger(r);
		}

		/// <summary>
		/// Returns the inverse of this number modulo the given modulus.
		/// </summary>
		public BigInteger modInverse(BigInteger modulus)
		{
			System.Numerics.BigInteger m = modulus.value;
			System.Numerics.BigInteger a = ((value % m) + m) % m;
			System.Numerics.BigInteger t = 0, newT = 1, r = m, newR = a;
			while (!newR.IsZero)
			{
				System.Numerics.BigInteger q = System.Numerics.BigInteger.Divide(r, newR);
				System.Numerics.BigInteger tmp = t - q * newT; t = newT; newT = tmp;
				tmp = r - q * newR; r = newR; newR = tmp;
			}
			if (r > 1)
				throw new ArithmeticException("No inverse exists");
			if (t.Sign < 0) t += m;
			return new BigInteger(t);
		}

		/// <summary>
		/// Returns the minimal unsigned big-endian bytes of this number (at least one byte).
		/// </summary>
		public byte[] getBytes()
		{
			if (value.IsZero)
				return new byte[] { 0 };
			return System.Numerics.BigInteger.Abs(value).ToByteArray(true, true);
		}

		/// <summary>
		/// Returns the two's complement big-endian bytes, as an SSH mpint holds them.
		/// </summary>
		public byte[] ToSignedByteArray()
		{
			if (value.IsZero)
				return new byte[0];
			return value.ToByteArray(false, true);
		}

		/// <summary>
		/// Returns the number of bits of this number.
		/// </summary>
		public int bitCount()
		{
			return (int)System.Numerics.BigInteger.Abs(value).GetBitLength();
		}

		/// <summary>
		/// Returns the low 32 bits as an int.
		/// </summary>
		public int IntValue()
		{
			return (int)(uint)(value & uint.MaxValue);
		}

		/// <summary>
		/// Returns the number written in the given radix.
		/// </summary>
		public string ToString(int radix)
		{
			if (radix == 10) return value.ToString(CultureInfo.InvariantCulture);
			System.Numerics.BigInteger v = System.Numerics.BigInteger.Abs(value);
			if (v.IsZero) return "0";
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			while (!v.IsZero)
			{
				int d = (int)(v % radix);
				sb.Insert(0, (char)(d < 10 ? '0' + d : 'a' + d - 10));
				v /= radix;
			}
			if (value.Sign < 0) sb.Insert(0, '-');
			return sb.ToString();
		}

		public override string ToString()
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		public override bool Equals(object obj)
		{
			BigInteger other = obj as BigInteger;
			return !ReferenceEquals(other, null) && other.value == value;
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public int CompareTo(object obj)
		{
			return value.CompareTo(((BigInteger)obj).value);
		}

		public static implicit operator BigInteger(int v) { return new BigInteger((long)v); }
		public static implicit operator BigInteger(long v) { return new BigInteger(v); }

		public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
		public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
		public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
		public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }

		/// <summary>
		/// Remainder, always in [0, b) for a positive b.
		/// </summary>
		public static BigInteger operator %(BigInteger a, BigInteger b)
		{
			System.Numerics.BigInteger r = a.value % b.value;
			if (r.Sign < 0) r += System.Numerics.BigInteger.Abs(b.value);
			return new BigInteger(r);
		}

		public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
		public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
		public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
		public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }
		public static bool operator ==(BigInteger a, BigInteger b)
		{
			if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
			return a.Equals(b);
		}
		public static bool operator !=(BigInteger a, BigInteger b) { return !(a == b); }
	}
}
