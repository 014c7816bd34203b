using System;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// Turns the log level stored in the configuration into a level name the logger knows.
	/// </summary>
	internal static class LogLevelHelper
	{
		/// <summary>
		/// Returns the upper-case name of the stored level (e.g. "Debug" gives "DEBUG");
		/// an empty or unknown name gives "INFO".
		/// </summary>
		internal static string GetLogLevel(string storedLevel)
		{
			if (string.IsNullOrWhiteSpace(storedLevel))
				return Level.INFO.ToString();
			string name = storedLevel.Trim().ToUpperInvariant();
			switch (name)
			{
				case "ALL":
				case "DEBUG":
				case "INFO":
				case "WARN":
				case "ERROR":
				case "OFF":
					return name;
				case "WARNING":
					return "WARN";
				default:
					return Level.INFO.ToString();
			}
		}

		/// <summary>
		/// Returns the name of the level with the given number (0 = OFF ... 5 = ALL).
		/// </summary>
		internal static string GetLogLevel(int storedLevel)
		{
			return Level.GetLevel(Math.Max(0, Math.Min(5, storedLevel))).ToString();
		}
	}
}
