/*
 * Sends e-mail notifications for FTP server trigger events according to the server's configured
 * notification rules. Initialize builds, from the enabled rules, a per-event-type list ordered by
 * RowOrder and then Name, and picks up the server's e-mail processor. OnTriggerEvent relies on
 * that map and sender, so Initialize must run first. For each event, OnTriggerEvent walks the
 * matching rules and skips those excluded by path, user/site or success/failure filters. For each
 * remaining rule it expands the from, to, subject and message templates and hands a MailMessage to
 * the sender. Path filters become case-insensitive regular expressions cached per rule name, and
 * the rule map and cache are only touched under a lock on the instance.
 */
using System;
using System.Net.Mail;
using System.Net.Sockets;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace EnterpriseDT.Net.FtpServer.Trigger
{
    public class EmailTrigger : Trigger
    {
        static Logger log = Logger.GetLogger("EmailTrigger");

        /// <summary>
        /// Compiled path-filter regexes keyed by notification name; GetRegex fills it lazily and
        /// Initialize empties it.
        /// </summary>
        Dictionary<string, Regex> m_filterCache;
        /// <summary>
        /// Enabled rules per event type, each list sorted by RowOrder then Name; an event type with
        /// no rules has no key at all.
        /// </summary>
        Dictionary<TriggerEventType, List<ConfigDataSet.EmailNotificationRow>> m_rules;
        /// <summary>
        /// Separators for the expanded 'to' string, so "a@x, b@y;c@z" yields three recipients.
        /// </summary>
        char[] m_addressSplit = new char[] { ' ', ',', ';' };

        IEmailSender m_sender;
        Server m_server;

        public EmailTrigger()
        {
            m_filterCache = new Dictionary<string, Regex>();
            m_rules = new Dictionary<TriggerEventType, List<ConfigDataSet.EmailNotificationRow>>();
        }

        public override void Dispose()
        {
        }

        public override void Initialize(IPlugInInfo info)
        {
            // The server comes from the plug-in's object provider under the key "server"; its
            // Config supplies the rules and its EmailProcessor the sender.
            m_server = (Server)info.ObjectProvider.GetObject("server");

            ConfigDataSet config = m_server.Config;

            lock (this)
            {
                // Clearing both collections lets Initialize run again to reload configuration
                // without cached regexes outliving changed path filters.
                m_filterCache.Clear();
                m_rules.Clear();
                foreach (ConfigDataSet.EmailNotificationRow notification in config.EmailNotification)
                {
                    if (notification.Enabled)
                    {
                        // Records event types already registered for this notification, so a rule
                        // listing the same event twice is added to that event's list only once.
                        Dictionary<TriggerEventType, TriggerEventType> added = new Dictionary<TriggerEventType, TriggerEventType>();
                        foreach (ConfigDataSet.EmailNotificationEventRow evt in notification.GetEmailNotificationEventRows())
                        {
                            try
                            {
                                // Enum.Parse throws for an unknown event name; the catch below
                                // logs it and skips only that event row, while the rule's other
                                // events still register.
                                TriggerEventType type = (TriggerEventType)Enum.Parse(typeof(TriggerEventType), evt.EventType);
                                if (added.ContainsKey(type))
                                {
                                    continue;
                                }
                                added[type] = type;
                                List<ConfigDataSet.EmailNotificationRow> rows;
                                if (!m_rules.TryGetValue(type, out rows))
                                {
                                    rows = m_rules[type] = new List<ConfigDataSet.EmailNotificationRow>();
                                }
                                rows.Add(notification);
                                // The list is re-sorted after each add: lower RowOrder first, ties
                                // ordered by Name via String.Compare. For example, rules (2,"B"),
                                // (1,"Z") and (1,"A") end up as A, Z, B.
                                rows.Sort(delegate(ConfigDataSet.EmailNotificationRow n1, ConfigDataSet.EmailNotificationRow n2)
                                            {
                                                return n1.RowOrder < n2.RowOrder ? -1 : (n1.RowOrder > n2.RowOrder ? 1 : String.Compare(n1.Name, n2.Name));
                                            }
                                    );
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex);
                            }
                        }
                    }
                }
            }

            // OnTriggerEvent hands every composed message to this sender.
            m_sender = m_server.EmailProcessor;
        }


        public override void OnTriggerEvent(TriggerEvent eventInfo)
        {
            // The lock keeps event handling off a half-rebuilt rule map during Initialize and
            // serializes use of the regex cache, so notifications for concurrent events are
            // composed one at a time.
            lock (this)
            {
                string eventType = eventInfo.EventType.ToString();
                if (m_rules.ContainsKey(eventInfo.EventType))
                {
                    foreach (ConfigDataSet.EmailNotificationRow notification in m_rules[eventInfo.EventType])
                    {
                        // Each rule has its own try, so a bad address or sender failure is logged
                        // and the remaining rules still run.
                        try
                        {
                            #region filter check
                            // MatchesFilter returns true when the rule must be skipped, not when
                            // it applies.
                            if (MatchesFilter(eventInfo, notification))
                            {
                                continue;
                            }
                            #endregion
                            #region success filter check
                            bool onSuccess = notification.OnSuccess;
                            bool onError = notification.OnError;
                            // A successful event fires the rule only if OnSuccess is set, and a
                            // failed one only if OnError is set; with both false the rule never
                            // fires.
                            if ((!onSuccess && eventInfo.Succeeded) ||
                                 (!onError && !eventInfo.Succeeded))
                            {
                                continue;
                            }
                            #endregion
                            #region send notification
                            // check required properties
                            if (notification.IsFromNull() || notification.From.Trim() == "")
                            {
                                log.Error("Cannot send notification {0} - no 'from' address", null, notification.Name);
                                continue;
                            }
                            // Both the raw template above and the expanded string below are
                            // checked, so the rule is skipped whether the blank comes from
                            // configuration or from expansion.
                            string fromAddress = ParseString(notification.From, eventInfo.Path, eventType, notification.PathFilter, (Session)eventInfo.Session, eventInfo.IPAddress, m_server.Name, eventInfo.SiteName, eventInfo.Succeeded, "%Notification%", notification.Name);
                            if (fromAddress.Trim() == "")
                            {
                                log.Error("Cannot send notification {0} - no from address", null, notification.Name);
                                continue;
                            }
                            #region basic validator
                            // This only checks that an '@' is present; stricter parsing happens in
                            // the MailAddress constructor, whose exception lands in the per-rule
                            // catch.
                            if (!fromAddress.Contains("@"))
                            {
                                log.Error("Cannot send notification {0} - 'from' address not valid: {1}", null, notification.Name, fromAddress);
                                continue;
                            }
                            #endregion
                            if (notification.IsToNull() || notification.To.Trim() == "")
                            {
                                log.Error("Cannot send notification {0} - no 'to' address", null, notification.Name);
                                continue;
                            }
                            // The 'to' value goes through the same expansion and checks as 'from',
                            // but may hold several addresses that are split further down.
                            string toAddress = ParseString(notification.To, eventInfo.Path, eventType, notification.PathFilter, (Session)eventInfo.Session, eventInfo.IPAddress, m_server.Name, eventInfo.SiteName, eventInfo.Succeeded, "%Notification%", notification.Name);
                            if (toAddress.Trim() == "")
                            {
                                log.Error("Cannot send notification {0} - no to address", null, notification.Name);
                                continue;
                            }
                            #region basic validator
                            // This checks the combined string, so one address containing '@' lets
                            // the whole list through to per-address parsing.
                            if (!toAddress.Contains("@"))
                            {
                                log.Error("Cannot send notification {0} - 'to' address not valid: {1}", null, notification.Name, toAddress);
                                continue;
                            }
                            #endregion
                            // Subject and body are optional and stay empty strings when not
                            // configured.
                            string subject = "";
                            if (!notification.IsSubjectNull())
                            {
                                subject = ParseString(notification.Subject, eventInfo.Path, eventType, notification.PathFilter, (Session)eventInfo.Session, eventInfo.IPAddress, m_server.Name, eventInfo.SiteName, eventInfo.Succeeded, "%Notification%", notification.Name);
                            }
                            string messageBody = "";
                            if (!notification.IsMessageNull())
                            {
                                messageBody = ParseString(notification.Message, eventInfo.Path, eventType, notification.PathFilter, (Session)eventInfo.Session, eventInfo.IPAddress, m_server.Name, eventInfo.SiteName, eventInfo.Succeeded, "%Notification%", notification.Name);
                            }

                            MailMessage msg = new MailMessage();

                            msg.From = new MailAddress(fromAddress);
                            // Empty pieces from runs of separators such as ", " are dropped. Each
                            // remaining piece must parse as a MailAddress, or the whole
                            // notification is abandoned.
                            foreach (string mailAddress in toAddress.Split(m_addressSplit, StringSplitOptions.RemoveEmptyEntries))
                            {
                                msg.To.Add(new MailAddress(mailAddress));
                            }

                            msg.Subject = subject;
                            msg.Body = messageBody;

                            m_sender.Transfer(msg);
                            // Logged as queued only after Transfer returns without throwing.
                            log.Info("Queued e-mail notification '{0}' of event {1} ({2}) for file {3}", notification.Name, eventType,
                                        eventInfo.Succeeded ? "succeeded" : "failed", eventInfo.Path);
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            log.Error("Error while queueing e-mail notification {0}", ex, notification.Name);
                        }
                    }
                }
            }
        }

        #region path filter validation

        /// <summary>
        /// Returns true when the event should not trigger this rule. A blank path filter or an
        /// event without a path passes the path check.
        /// </summary>
        private bool MatchesFilter(TriggerEvent eventInfo, EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.EmailNotificationRow notification)
        {
            #region path filter

            if (!notification.IsPathFilterNull() && notification.PathFilter.Trim().Length > 0)
            {
                if (eventInfo.Path != null)
                {
                    bool pathInverse = notification.PathFilterInverse;
                    bool pathMatches = GetRegex(notification).IsMatch(eventInfo.Path);

                    // Skips when pathInverse equals pathMatches. For example, with filter "*.txt"
                    // and inverse false, path "/a.log" does not match and is skipped; with inverse
                    // true, "/a.txt" matches and is skipped.
                    if (!(pathInverse ^ pathMatches))
                    {
                        log.Debug("Rule {0} bypassed due to path-filter", notification.Name);
                        return true;
                    }
                }
            }
            #endregion
            #region user filter
            // Only events whose session is a Session get the user/site check; others pass it. A
            // session without a user or site passes a null ID.
            Session from = (object)eventInfo.Session as Session;
            if (from != null)
            {
                // The session's user and site IDs are passed together with the rule's configured
                // ID lists and inverse flags.
                if (TriggerFilter.IsFilteredOut(from.User?.UserID, notification.GetEmailNotificationUserRows().Select(u => u.UserID), notification.UserFilterInverse, from.Site?.SiteID, notification.GetEmailNotificationSiteRows().Select(s => s.SiteID), notification.SiteFilterInverse, notification.Name))
                {
                    return true;
                }
            }
            #endregion
            return false;
        }

        /// <summary>
        /// Keyed by notification name, so the pattern is built once per rule until the next
        /// Initialize.
        /// </summary>
        private Regex GetRegex(ConfigDataSet.EmailNotificationRow notification)
        {
            if (m_filterCache.ContainsKey(notification.Name))
            {
                return m_filterCache[notification.Name];
            }

            string filter = notification.PathFilter;

            // With the "regex:" prefix, the rest is used verbatim and unanchored, so it can match
            // anywhere in the path.
            if (filter.StartsWith("regex:"))
            {
                filter = filter.Substring("regex:".Length);
            }
            else
            {
                // Otherwise the filter is a wildcard pattern. Backslash is escaped first so the
                // backslashes inserted for later characters are not doubled.
                const string specialChars = @"\$^{[(|)+.";
                for (int i = 0; i < specialChars.Length; i++)
                {
                    char c = specialChars[i];
                    filter = filter.Replace(c.ToString(), @"\" + c.ToString());
                }
                // This runs after '.' is escaped, so the '.' inserted here stays a wildcard:
                // "*.txt" becomes "*\.txt", then ".*\.txt", then "^.*\.txt$".
                filter = filter.Replace("*", ".*");
                filter = filter.Replace("?", ".");
                // The anchors make a wildcard filter match the whole path, not a substring.
                filter = "^" + filter + "$";
            }

            // IgnoreCase lets "*.TXT" match "/a.txt". An invalid raw pattern throws here and is
            // caught by OnTriggerEvent's per-rule catch.
            Regex ret = new Regex(filter, RegexOptions.Compiled | RegexOptions.IgnoreCase);

            m_filterCache[notification.Name] = ret;

            return ret;
        }
        #endregion
    }
}
