namespace EnterpriseDT.Base64
{
	/// <summary>
	/// Base64 of byte arrays to ASCII byte arrays (connection settings XML).
	/// </summary>
	public static class Base64Encoding
	{
		public static byte[] Encode(byte[] data)
		{
			return System.Text.Encoding.ASCII.GetBytes(System.Convert.ToBase64String(data));
		}

		public static byte[] Decode(byte[] data)
		{
			return System.Convert.FromBase64String(System.Text.Encoding.ASCII.GetString(data).Trim());
		}
	}
}
