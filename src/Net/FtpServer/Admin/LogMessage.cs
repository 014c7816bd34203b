using System;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Globalization;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	///<para>Represents a log message parsed from a line of text in the server
	/// log output file.</para>
	/// </summary>
	public class LogMessage
	{
		//============================
		// Private data
		//============================
		static Regex regex;

		string line;
		DateTime timestamp = DateTime.MinValue;
		Level level;
		string levelStr;
		string loggerCategory;
		string loggerName;
		string connection;
		string username;
		string site;
		string ipaddress;
		string message;
		Color color;

		static LogMessage()
		{
			// Groups: 1 timestamp, 2 level, 3 category, 4 logger name (split at the last dot
			// before a space), 5 bracketed context, 6 the rest as message.
			regex = new Regex("([0-9\\-]+ [0-9:\\,]+) ([A-Za-z]+) ([^ ]+)\\.([^ ]+) \\[([^\\]]*)\\](.*)");
		}

		/// <summary>
		/// Construct from data
		/// </summary>
		public LogMessage(
			DateTime timestamp,
			string level,
			string loggerCategory,
			string loggerName,
			string message)
		{
			this.timestamp = timestamp;
			this.levelStr = level;
			this.loggerCategory = loggerCategory;
			this.loggerName = loggerName;
			this.message = message;
			// The bracketed context is written empty, so a parse of this line leaves connection as
			// an empty string.
			this.line = String.Format("{0:yyyy-MM-dd HH:mm:ss,fff} {1} {2}.{3} [] {4}\r\n",
				timestamp, level, loggerCategory, loggerName, message);
			// Colour is never set here, so messages built from data always report the default
			// colour.
			this.level = EnterpriseDT.Util.Debug.Level.GetLevel(level);
		}

		/// <summary>
		/// Construct.
		/// </summary>
		/// <param name="line">Raw line of text from log file.</param>
		public LogMessage(string line)
		{

			this.line = line;

			// Parse line
			Match match = LogMessage.regex.Match(line);
			// Lines that do not match throw FormatException, so readers must catch it for
			// continuation or malformed lines.
			if(!match.Success)
				throw new FormatException("Log line doesn't match pattern: " + line);
			
			// Parse fields
			DateTime.TryParseExact(match.Groups[1].Value, "yyyy-MM-dd HH:mm:ss,fff", null, DateTimeStyles.AssumeLocal, out timestamp);
			// If the timestamp fails to parse, TryParseExact leaves it as MinValue and parsing
			// carries on.
			levelStr = match.Groups[2].Value;
			loggerCategory = match.Groups[3].Value;
			loggerName = match.Groups[4].Value;
			// The context is colon-separated connection:site:user:ip; missing trailing parts leave
			// their fields null. An IPv6 address holding colons would be cut at its first colon.
			string[] parts = match.Groups[5].Value.Split(':');
			if(parts.Length >= 1)
				this.connection = parts[0].Replace("Session.", "");
			if(parts.Length >= 2)
				this.site = parts[1];
			if(parts.Length >= 3)
				this.username = parts[2];
			if(parts.Length >= 4)
				this.ipaddress = parts[3];
			message = match.Groups[6].Value.Trim();

			// Set colour
			switch(levelStr.ToUpper())
			{
				case "ERROR":
					color = Color.Red;
					break;
				case "WARN":
					color = Color.Orange;
					break;
				case "DEBUG":
					color = Color.Gray;
					break;
				default:
					color = Color.Black;
					break;
			}

			// Set level
			this.level = EnterpriseDT.Util.Debug.Level.GetLevel(levelStr);
		}

		/// <summary>
		/// Gets the timestamp
		/// </summary>
		public DateTime Timestamp
		{
			get { return timestamp; }
		}

		/// <summary>
		/// Gets the log level
		/// </summary>
		public Level LogLevel
		{
			get { return level; }
		}

		/// <summary>
		/// Gets the log level as a string
		/// </summary>
        public string Level
		{
			get { return levelStr; }
		}

		/// <summary>
		/// Gets the category
		/// </summary>
		public string Category
		{
			get { return loggerCategory; }
		}

		/// <summary>
		/// Gets the source
		/// </summary>
		public string Source
		{
			get { return loggerName; }
		}

		/// <summary>
		/// Gets the connection
		/// </summary>
		public string Connection
		{
			get { return connection; }
		}

		/// <summary>
		/// Gets the username
		/// </summary>
		public string UserName
		{
			get { return username; }
		}

		/// <summary>
		/// Gets the site
		/// </summary>
		public string Site
		{
			get { return site; }
		}

		/// <summary>
		/// Gets the ip address
		/// </summary>
		public string IPAddress
		{
			get { return ipaddress; }
		}

		/// <summary>
		/// Gets the message
		/// </summary>
		public string Message
		{
			get { return message; }
		}

		/// <summary>
		/// Gets the color
		/// </summary>
		public Color Color
		{
			get { return color; }
		}

		/// <summary>
		/// Gets the raw text line
		/// </summary>
		public string Line
		{
			get { return line; }
		}
	}
}
