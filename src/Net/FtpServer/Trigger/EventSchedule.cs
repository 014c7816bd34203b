/*
 * Turns schedule strings into readable descriptions and concrete occurrence times. A schedule is
 * either "cron" plus a crontab expression, handled by the crontab parser and descriptor, or
 * "timestamps:" plus a comma-separated list of local date-times. ParseSpecificTimesString decodes
 * the second form for both GetDescription and GetFutureEvents. GetFutureEvents returns, in
 * ascending order, at most n occurrences after a base time.
 */
using EnterpriseDT.Net.FtpServer.Utility.Crontab.Descriptor;
using EnterpriseDT.Net.FtpServer.Utility.Crontab.Parser;
using EnterpriseDT.Util;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace EnterpriseDT.Net.FtpServer.Trigger
{

    /// <summary>
    /// Utility class to aid parsing and acting on events whose schedules
    /// are determined by crontab syntax.
    /// </summary>
    public partial class EventSchedule
    {
        /// <summary>
        /// Returns false and leaves times untouched unless the string starts with "timestamps:";
        /// otherwise the caller's list is cleared and refilled.
        /// </summary>
        public static bool ParseSpecificTimesString(string schedule, ref List<DateTime> times)
        {
            if (!schedule.StartsWith("timestamps:"))
                return false;
            // The extra character skipped is the colon after "timestamps".
            schedule = schedule.Substring("timestamps".Length + 1).Trim();
            times.Clear();

            List<string> timestampStrings = CommaSeparatedList.FromString(schedule);
            foreach (string s in timestampStrings)
            {
                // Blank entries, such as those produced by a trailing comma, are ignored.
                if (s.Trim() == "")
                    continue;
                // The literal T separates date and time; any entry not in this exact form makes
                // ParseExact throw a FormatException.
                DateTime dt = DateTime.ParseExact(s, "yyyy-MM-ddTHH:mm:ss", null, DateTimeStyles.AssumeLocal);
                times.Add(dt);
            }
            return true;
        }


        /// <summary>
        /// Return a textual description of this schedule.
        /// Returns null if the schedule could not be parsed as a valid schedule.
        /// </summary>
        public static string GetDescription(string schedule)
        {
            if (string.IsNullOrEmpty(schedule))
                return null;
            string cronSchedule = schedule;
            if (cronSchedule.StartsWith("cron"))
            {
                // One character after "cron" is dropped as a separator before the rest is
                // described.
                cronSchedule = cronSchedule.Substring("cron".Length + 1).Trim();
                Options options = new Options { Use24HourTimeFormat = true };
                string descr = ExpressionDescriptor.GetDescription(cronSchedule, options);
                return descr;
            }else if(cronSchedule.StartsWith("timestamps")){
                var times = new List<DateTime>();
                // The return value is not checked, so a prefix without a colon leaves times empty.
                ParseSpecificTimesString(cronSchedule, ref times);
                return CommaSeparatedList.ToString(times, ", ", CommaSeparatedList.SortOrder.Ascending, (DateTime t) => { return t.ToString("yyyy-MM-dd HH:mm:ss"); });
            }
            return null;

        }

        /// <summary>
        /// Return the next n event occurrence times from the given schedule
        /// </summary>
        public static DateTime[] GetFutureEvents(string schedule, int n)
        {
            return GetFutureEvents(schedule, n, DateTime.Now);
        }

        public static DateTime[] GetFutureEvents(string schedule, int n, DateTime baseTime)
        {
            List<DateTime> dates = new List<DateTime>();
            string cronSchedule = schedule;

            if (cronSchedule.StartsWith("cron"))
            {
                cronSchedule = cronSchedule.Substring("cron".Length + 1);
                CrontabSchedule cs = CrontabSchedule.Parse(cronSchedule, true);
                for (int i = 0; i < n; i++)
                {
                    // Each search starts from the previous result, so the loop walks forward
                    // through successive occurrences.
                    DateTime dt = cs.GetNextOccurrence(baseTime);
                    dates.Add(dt);
                    baseTime = dt;
                }
            }
            else if (cronSchedule.StartsWith("timestamps")){
                var times = new List<DateTime>();
                ParseSpecificTimesString(cronSchedule, ref times);
                foreach(var timestamp in times)
                {
                    // Only timestamps strictly later than baseTime count as future events.
                    if (timestamp > baseTime)
                        dates.Add(timestamp);
                }
            }
            dates.Sort();
            // A negative n is clamped to zero, giving an empty array; with n = 3 and five later
            // timestamps, only the earliest three remain after sorting.
            int count = Math.Max(n, 0);
            if (dates.Count > count)
                dates.RemoveRange(count, dates.Count - count);
            return dates.ToArray();
        }
    }
}
