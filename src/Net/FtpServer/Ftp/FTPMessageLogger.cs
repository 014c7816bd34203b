using System;
using System.Globalization;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// Gives a session the texts of its replies, in its user's language, and logs the
	/// commands and replies of the session.
	/// </summary>
	internal class FTPMessageLogger
	{
		private static readonly Logger log = Logger.GetLogger("FTPMessageLogger");

		/// <summary>
		/// Language whose messages are used when the user has none.
		/// </summary>
		internal static readonly string DEFAULT_LANGUAGE = "en";

		private ConfigDataSet config;

		private string languageID = DEFAULT_LANGUAGE;

		internal FTPMessageLogger(ConfigDataSet config)
		{
			this.config = config;
		}

		/// <summary>
		/// The language of the replies (a LanguageID of the configuration).
		/// </summary>
		internal string LanguageID
		{
			get { return languageID; }
			set { languageID = string.IsNullOrEmpty(value) ? DEFAULT_LANGUAGE : value; }
		}

		/// <summary>
		/// Returns the text of the message, formatted with the arguments. The configuration's
		/// text for the language comes first, then its English text, then the default text.
		/// </summary>
		internal string GetMessage(MessageID id, object[] args)
		{
			string format = null;
			if (config != null)
			{
				try
				{
					lock (config)
					{
						format = config.GetMessage(languageID, id.ToString());
						if (format == null && languageID != DEFAULT_LANGUAGE)
							format = config.GetMessage(DEFAULT_LANGUAGE, id.ToString());
					}
				}
				catch (Exception e)
				{
					log.Warn("Cannot read message {0} from the configuration: {1}", id, e.Message);
				}
			}
			if (format == null)
				format = DefaultTextAttribute.GetText(id);
			if (args == null || args.Length == 0)
				return format.Replace("{0}", "");
			try
			{
				return string.Format(CultureInfo.InvariantCulture, format, args);
			}
			catch (FormatException)
			{
				log.Warn("Message {0} does not fit its {1} arguments: {2}", id, args.Length, format);
				return format;
			}
		}

		/// <summary>
		/// Logs a command received; the argument of PASS is not logged.
		/// </summary>
		internal void LogCommand(string name, string args)
		{
			if (log.DebugEnabled)
				log.Debug("---> {0}", string.Equals(name, "PASS", StringComparison.OrdinalIgnoreCase) ? "PASS ********" : (name + (args.Length > 0 ? " " + args : "")));
		}

		/// <summary>
		/// Logs a reply sent.
		/// </summary>
		internal void LogReply(ProcessResult result)
		{
			if (log.DebugEnabled)
				log.Debug("<--- {0}", result);
		}
	}
}
