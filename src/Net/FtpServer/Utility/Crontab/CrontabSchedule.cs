using System;

namespace EnterpriseDT.Net.FtpServer.Utility.Crontab.Parser
{
	/// <summary>
	/// A parsed crontab expression (five fields, or six with a leading seconds field).
	/// Parsing and occurrence computation are done by the NCrontab library.
	/// </summary>
	public class CrontabSchedule
	{
		private readonly global::NCrontab.CrontabSchedule schedule;

		private CrontabSchedule(global::NCrontab.CrontabSchedule schedule)
		{
			this.schedule = schedule;
		}

		/// <summary>
		/// Parses the expression; with includingSeconds, a six-field expression (seconds first)
		/// is accepted as well as a five-field one.
		/// </summary>
		/// <exception cref="FormatException">the expression is not valid</exception>
		public static CrontabSchedule Parse(string expression, bool includingSeconds)
		{
			if (expression == null)
				throw new ArgumentNullException("expression");
			string trimmed = expression.Trim();
			bool hasSeconds = includingSeconds &&
				trimmed.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries).Length == 6;
			try
			{
				return new CrontabSchedule(global::NCrontab.CrontabSchedule.Parse(trimmed,
					new global::NCrontab.CrontabSchedule.ParseOptions { IncludingSeconds = hasSeconds }));
			}
			catch (global::NCrontab.CrontabException e)
			{
				throw new FormatException(e.Message, e);
			}
		}

		/// <summary>
		/// The first occurrence after the given time.
		/// </summary>
		public DateTime GetNextOccurrence(DateTime baseTime)
		{
			return schedule.GetNextOccurrence(baseTime);
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			return schedule.ToString();
		}
	}
}
