namespace EnterpriseDT.Net.Ssh
{
	using System;

	/// <summary>
	/// String helpers of the SSH client.
	/// </summary>
	public static class StringUtil
	{
		private static readonly char[] WHITESPACE = new char[] { ' ', '\t', '\r', '\n' };

		/// <summary>
		/// Splits a line into the fields separated by whitespace.
		/// </summary>
		public static string[] Split(string s)
		{
			return s.Split(WHITESPACE, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
