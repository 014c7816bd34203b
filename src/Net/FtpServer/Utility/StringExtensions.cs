using EnterpriseDT.Util;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// String helpers for paths and user names.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// Joins two FTP (forward-slash) paths with exactly one '/' between them.
		/// </summary>
		public static string FtpCombine(this string path1, string path2)
		{
			return PathUtil.Combine('/', path1, path2);
		}
	}
}
