namespace EnterpriseDT.Crypto.Encoding
{
	/// <summary>
	/// Base64 of byte arrays to ASCII byte arrays (known_hosts lines).
	/// </summary>
	public static class Base64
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
