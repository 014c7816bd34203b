using System;

namespace EnterpriseDT.Net.FtpServer.Trigger
{
    /// <summary>
    /// The state of one scheduled rule: its schedule and the occurrence it is queued for.
    /// </summary>
    public partial class EventSchedule
    {
        private DateTime? nextOccurrence;

        /// <summary>The cron expression or "timestamps:" list of the rule.</summary>
        public string Schedule { get; set; }

        /// <summary>The occurrence the rule is queued for, or null if none yet.</summary>
        public DateTime? NextOccurrence()
        {
            return nextOccurrence;
        }

        /// <summary>Records the occurrence the rule is queued for.</summary>
        public void SetNextOccurrence(DateTime occurrence)
        {
            nextOccurrence = occurrence;
        }
    }
}
