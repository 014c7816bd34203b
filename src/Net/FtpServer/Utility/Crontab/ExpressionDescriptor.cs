/*
 * Turns a crontab expression into an English phrase. GetDescription splits the fields and builds a
 * time phrase with DescribeTime. It then adds a phrase for each day or month field that is not
 * "*". DescribeField turns a field's lists, ranges and steps into words, and DayName, MonthName
 * and HourRange map numbers to names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace EnterpriseDT.Net.FtpServer.Utility.Crontab.Descriptor
{
	/// <summary>
	/// How a crontab expression is described.
	/// </summary>
	public class Options
	{
		/// <summary>Times as 24-hour "HH:mm" rather than "h:mm tt".</summary>
		public bool Use24HourTimeFormat { get; set; }
	}

	/// <summary>
	/// Describes a crontab expression (five fields, or six with a leading seconds field) in
	/// English, e.g. "0 30 8 * * 1-5" gives "At 08:30, Monday through Friday".
	/// </summary>
	public static class ExpressionDescriptor
	{
		/// <summary>
		/// Index 7 repeats Sunday, so cron's 0 and 7 both give Sunday.
		/// </summary>
		private static readonly string[] dayNames =
			{ "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };

		/// <summary>
		/// Describes the expression.
		/// </summary>
		/// <exception cref="FormatException">the expression does not have five or six fields</exception>
		public static string GetDescription(string expression, Options options)
		{
			if (expression == null)
				throw new ArgumentNullException("expression");
			if (options == null)
				options = new Options();
			// A null separator splits on whitespace, and RemoveEmptyEntries makes runs of spaces
			// count as one.
			string[] f = expression.Trim().Split((char[]) null, StringSplitOptions.RemoveEmptyEntries);
			string seconds = "0";
			// Six fields move the first into seconds. For "0 30 8 * * 1-5", seconds is "0",
			// minutes "30", hours "8" and day of week "1-5".
			if (f.Length == 6)
			{
				seconds = f[0];
				string[] rest = new string[5];
				Array.Copy(f, 1, rest, 0, 5);
				f = rest;
			}
			else if (f.Length != 5)
			{
				throw new FormatException("A crontab expression has five or six fields: " + expression);
			}
			string minutes = f[0], hours = f[1], dayOfMonth = f[2], month = f[3], dayOfWeek = f[4];

			List<string> parts = new List<string>();
			parts.Add(DescribeTime(seconds, minutes, hours, options));
			// "?" counts as "*" only for the two day fields; a month of "?" is described as it
			// stands.
			if (dayOfMonth != "*" && dayOfMonth != "?")
				parts.Add(DescribeField(dayOfMonth, "day", "on day {0} of the month", null));
			if (dayOfWeek != "*" && dayOfWeek != "?")
				parts.Add(DescribeField(dayOfWeek, "day of the week", "only on {0}", DayName));
			if (month != "*")
				parts.Add(DescribeField(month, "month", "only in {0}", MonthName));
			// Only the time phrase was added, so no day or month field limits the schedule.
			if (parts.Count == 1)
				parts.Add("every day");
			return string.Join(", ", parts);
		}

		private static string DescribeTime(string seconds, string minutes, string hours, Options options)
		{
			int h, m, s;
			// Three plain numbers give a fixed time: "30", "8", "0" gives "At 8:30 AM", or "At
			// 08:30" in 24-hour format. An out-of-range value such as hour 25 makes the DateTime
			// constructor throw.
			if (int.TryParse(hours, out h) && int.TryParse(minutes, out m) && int.TryParse(seconds, out s))
			{
				DateTime t = new DateTime(2000, 1, 1, h, m, s);
				string format = options.Use24HourTimeFormat ? "HH:mm" : "h:mm tt";
				if (s != 0)
					format = options.Use24HourTimeFormat ? "HH:mm:ss" : "h:mm:ss tt";
				return "At " + t.ToString(format, CultureInfo.InvariantCulture);
			}
			List<string> parts = new List<string>();
			if (seconds != "0")
				parts.Add(DescribeField(seconds, "second", "at second {0}", null));
			parts.Add(DescribeField(minutes, "minute", "at minute {0}", null));
			if (hours != "*")
				parts.Add(DescribeField(hours, "hour", "past hour {0}", HourRange));
			string text = string.Join(", ", parts);
			return char.ToUpperInvariant(text[0]) + text.Substring(1);
		}

		private static string DescribeField(string field, string unit, string format, Func<string, string> name)
		{
			if (field == "*")
				return "every " + unit;
			if (field.StartsWith("*/"))
				return "every " + field.Substring(2) + " " + unit + "s";
			List<string> items = new List<string>();
			foreach (string item in field.Split(','))
			{
				string step = null;
				string range = item;
				int slash = item.IndexOf('/');
				if (slash >= 0)
				{
					step = item.Substring(slash + 1);
					range = item.Substring(0, slash);
				}
				string text;
				int dash = range.IndexOf('-');
				// A dash at index 0 is not taken as a range.
				if (dash > 0)
				{
					string from = range.Substring(0, dash), to = range.Substring(dash + 1);
					text = name == null ? from + " through " + to : name(from) + " through " + name(to);
				}
				else
				{
					text = name == null ? range : name(range);
				}
				// A step goes before its range: minute "10-30/5" gives "every 5 minutes, 10
				// through 30".
				if (step != null)
					text = "every " + step + " " + unit + "s, " + text;
				items.Add(text);
			}
			// Day of week "1,3,5" gives "only on Monday, Wednesday and Friday".
			string list = items.Count == 1 ? items[0]
				: string.Join(", ", items.GetRange(0, items.Count - 1)) + " and " + items[items.Count - 1];
			return string.Format(format, list);
		}

		private static string DayName(string value)
		{
			int d;
			if (int.TryParse(value, out d) && d >= 0 && d <= 7)
				return dayNames[d];
			// Non-numeric values such as "MON" are returned unchanged.
			return value;
		}

		private static string MonthName(string value)
		{
			int m;
			if (int.TryParse(value, out m) && m >= 1 && m <= 12)
				return CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(m);
			return value;
		}

		private static string HourRange(string value)
		{
			int h;
			if (int.TryParse(value, out h))
				return h.ToString("00") + ":00";
			return value;
		}
	}
}
