using System.Text;

namespace EnterpriseDT.Util
{
	/// <summary>
	/// Turns identifiers such as enum names into display names.
	/// </summary>
	public class PrettyName
	{
		/// <summary>
		/// Splits a PascalCase or camelCase name into words: "FilesDownloaded" gives
		/// "Files Downloaded". Runs of capitals stay together ("HTTPPort" gives "HTTP Port"), and
		/// underscores become spaces.
		/// </summary>
		public static string GetPrettyName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return name;
			StringBuilder result = new StringBuilder(name.Length + 8);
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				if (c == '_')
				{
					if (result.Length > 0 && result[result.Length - 1] != ' ')
						result.Append(' ');
					continue;
				}
				if (i > 0 && char.IsUpper(c) && result.Length > 0 && result[result.Length - 1] != ' ')
				{
					char prev = name[i - 1];
					bool nextIsLower = i + 1 < name.Length && char.IsLower(name[i + 1]);
					if (char.IsLower(prev) || char.IsDigit(prev) || (char.IsUpper(prev) && nextIsLower))
						result.Append(' ');
				}
				result.Append(c);
			}
			return result.ToString();
		}
	}
}
