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

		/// <summary>
		/// True if the user name is a user principal name ("user@domain").
		/// </summary>
		public static bool IsPrincipalName(this string userName)
		{
			int at = userName.IndexOf('@');
			return at > 0 && at < userName.Length - 1 && userName.IndexOf('\\') < 0;
		}

		/// <summary>
		/// The user name without its domain: "DOMAIN\user" and "user@domain" both give "user".
		/// </summary>
		public static string StripDomainName(this string userName)
		{
			int slash = userName.IndexOf('\\');
			if (slash >= 0)
				return userName.Substring(slash + 1);
			if (IsPrincipalName(userName))
				return userName.Substring(0, userName.IndexOf('@'));
			return userName;
		}

		/// <summary>
		/// The domain of the user name: "DOMAIN\user" gives "DOMAIN", "user@domain" gives
		/// "domain"; a name without a domain gives null.
		/// </summary>
		public static string ExtractDomainName(this string userName)
		{
			int slash = userName.IndexOf('\\');
			if (slash >= 0)
				return userName.Substring(0, slash);
			if (IsPrincipalName(userName))
				return userName.Substring(userName.IndexOf('@') + 1);
			return null;
		}
	}
}
