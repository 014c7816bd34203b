namespace EnterpriseDT.Util
{
	/// <summary>
	/// Array helpers.
	/// </summary>
	public static class ArrayWrapper
	{
		/// <summary>
		/// True when both arrays are null or hold the same bytes.
		/// </summary>
		public static bool ArrayEquals(byte[] a, byte[] b)
		{
			if (a == null || b == null)
				return a == b;
			return System.MemoryExtensions.SequenceEqual<byte>(a, b);
		}
	}
}
