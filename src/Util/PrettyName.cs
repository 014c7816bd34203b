using System;
using System.Text;

namespace EnterpriseDT.Util
{
	/// <summary>
	/// Turns identifiers into display names.
	/// </summary>
	public static class PrettyName
	{
		/// <summary>
		/// Splits a Pascal-case name into words: "FilesDownloaded" gives "Files Downloaded",
		/// "FTPSImplicit" gives "FTPS Implicit". Other text is returned unchanged.
		/// </summary>
		public static string GetPrettyName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return name;
			StringBuilder sb = new StringBuilder(name.Length + 8);
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				if (i > 0 && char.IsUpper(c))
				{
					char prev = name[i - 1];
					bool nextLower = i + 1 < name.Length && char.IsLower(name[i + 1]);
					if (char.IsLower(prev) || char.IsDigit(prev) || (char.IsUpper(prev) && nextLower))
						sb.Append(' ');
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
