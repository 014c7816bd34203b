/*
 * Decides whether a client address is allowed or denied by testing it against a site's IP filter
 * rules and an optional resolver, and records a reason for the last decision. GetFilterAction
 * collects the matching rules through GetRuleMatches, which uses IsAddressMatch and
 * UserMatchesRule, then ranks them with CompareRuleMatches under the site's deny-before-allow
 * setting. The configuration and site row come either from the three-argument constructor or from
 * Initialize, and one of them must supply them before any filtering call. The outcome is kept in
 * the reason field, so Reason describes only the most recent GetFilterAction call on this
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Data;
using System.Text.RegularExpressions;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.License;

namespace EnterpriseDT.Net.FtpServer.Core
{
	class IPFilter : Extension, IIPFilter
	{
		public const string DEFAULT_REASON = "Default";
		public const string INBUILT = "Inbuilt";

		static private Regex ipv4RegEx;
		static private Regex ipv6Regex;
		static private Regex domainRegEx;
		static private Regex networkNameRegEx;

		ConfigDataSet config;
		ConfigDataSet.SiteRow siteRow;
		IPFilterResolver resolver;
		string reason;

		static IPFilter()
		{
			// One octet from 0 to 255 without leading zeros, so "007" and "256" fail.
			string segment = @"([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])";
			// An octet may also be a range such as "1-20".
			string segmentAny = segment + @"(\-" + segment + @")?";
			ipv4RegEx = new Regex("^(" + segmentAny + ")(\\.(" + segmentAny + ")){0,3}$", RegexOptions.Compiled);
			// Checks only for a leading hex group and a colon, so any mask of that shape counts as
			// an IPv6 mask.
			ipv6Regex = new Regex("^[0-9a-fA-F]{1,4}:", RegexOptions.Compiled);

			// Needs at least one dot and a final label of 2 to 6 letters, as in "host.local".
			domainRegEx = new Regex("^([a-zA-Z0-9]([a-zA-Z0-9\\-]{0,61}[a-zA-Z0-9])?\\.)+[a-zA-Z]{2,6}$", RegexOptions.Compiled);
			// Also accepts a single label beginning with a letter, such as "server1", which the
			// domain pattern rejects.
			networkNameRegEx = new Regex("^([a-zA-Z0-9]([a-zA-Z0-9\\-]{0,61}[a-zA-Z0-9])?\\.)*[a-zA-Z]([a-zA-Z0-9\\-]{0,61}[a-zA-Z0-9])?$", RegexOptions.Compiled);
		}

		public IPFilter()
		{
		}

		public IPFilter(ConfigDataSet config, ConfigDataSet.SiteRow siteRow, IPFilterResolver resolver)
		{
			this.config = config;
			this.siteRow = siteRow;
			this.resolver = resolver;
		}

		#region IPlugIn Members

		public override void Initialize(IPlugInInfo info)
		{
			// The object provider must supply "server", "site" and "resolver" entries of these
			// types, or the casts fail.
			Server server = (Server)info.ObjectProvider.GetObject("server");
			Site site = (Site)info.ObjectProvider.GetObject("site");
			config = server.Config;
			siteRow = config.Site[site.SiteID];
			resolver = (IPFilterResolver)info.ObjectProvider.GetObject("resolver");
		}

		public void Dispose()
		{
		}
		#endregion

		private ConfigDataSet.IPFilterRow FilterRow
		{
			get { return siteRow.IPFilterRow; }
		}

		public string Reason
		{
			get
			{
				// Before any GetFilterAction call, or after one that set no reason, the default
				// text is returned.
				if (reason == null)
					return DEFAULT_REASON;
				else
					return reason;
			}
		}

		private bool IsRuleAvailable(ConfigDataSet.IPFilterRuleRow row)
		{
			// A system rule always applies, and other rules apply only when the configured edition
			// is at least Client.
			return row.System || config.ConfigEdition >= Edition.Client;
		}

		public static IPFilterMaskType GetMaskType(string mask)
		{
			// The checks run in order, so a string matching several patterns takes the first type,
			// and a blank mask means All.
			if (String.IsNullOrWhiteSpace(mask) || mask.Trim().ToLower() == "all")
				return IPFilterMaskType.All;
			else if (ipv4RegEx.IsMatch(mask) || ipv6Regex.IsMatch(mask))
				return IPFilterMaskType.IP;
			else if (domainRegEx.IsMatch(mask))
				return IPFilterMaskType.DomainName;
			else if (networkNameRegEx.IsMatch(mask))
				return IPFilterMaskType.NetworkName;
			else
				return IPFilterMaskType.Invalid;
		}

		public static IPAddress ParseIPAddress(string address)
		{
			IPAddress ip = null;
			// A string that is not a literal address is looked up through DNS and the first IPv4
			// result is used; the result is null if the lookup gives no IPv4 address.
			if (!IPAddress.TryParse((string)address, out ip))
			{
				foreach (IPAddress test in Dns.GetHostEntry(address).AddressList)
				{
					if (test.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
					{
						ip = test;
						break;
					}
				}
			}

			return ip;
		}

		public static bool RequiresResolution(string address)
		{
			IPFilterMaskType type = GetMaskType(address);
			return type == IPFilterMaskType.DomainName || type == IPFilterMaskType.NetworkName;
		}

		public IPFilterAction GetFilterAction(IPAddress address)
		{
			return GetFilterAction(address, null);
		}

		public IPFilterAction GetFilterAction(IPAddress address, Guid? userID)
		{
			// With no filter row, or a deleted one, every address is allowed.
			if (FilterRow == null || FilterRow.RowState == DataRowState.Deleted)
			{
				reason = INBUILT + " - rule deleted";
				return IPFilterAction.Allow;
			}

			string addressString = address.ToString();

			// The sort puts the strongest action first, and because LINQ ordering is stable, equal
			// actions keep generation order, so the resolver's match wins a tie over table rules,
			// and earlier rows win over later ones.
			var match = GetRuleMatches(addressString, userID).OrderByDescending(match => match, Comparer<(IPFilterAction, string)>.Create((x, y) => CompareRuleMatches(x, y, FilterRow.IsDenyBeforeAllow))).FirstOrDefault();

			// With no matches, FirstOrDefault returns the default tuple, so control falls through
			// to the default policy.
			if (match != (default(IPFilterAction), default(string)))
			{
				reason = match.Item2;
				return match.Item1;
			}

			reason = DEFAULT_REASON;
			// The site's default follows its mode: deny-before-allow denies unmatched addresses,
			// and otherwise they are allowed.
			if (FilterRow.IsDenyBeforeAllow)
				return IPFilterAction.Deny;
			else
				return IPFilterAction.Allow;
		}

		/// <summary>
		/// Generates the matching rules in a priority from highest to lowest.
		/// </summary>
		private IEnumerable<(IPFilterAction, String)> GetRuleMatches(string addressString, Guid? userID)
		{
			// The resolver's rule, if any, is yielded before the table rules and passes the same
			// availability and user checks, but its mask is not tested.
			var res = resolver?.Resolve(IPAddress.Parse(addressString));
			if (res != null && IsRuleAvailable(res) && UserMatchesRule(userID, res))
				yield return ((IPFilterAction)res.Action, res.ToString());

			var rules = FilterRow.GetIPFilterRuleRows();
			for (int i = 0; i < rules.Length; i++)
			{
				var row = rules[i];
				if (IsRuleAvailable(row) && IsAddressMatch(addressString, row.Mask))
					if (UserMatchesRule(userID, row))
						yield return ((IPFilterAction)row.Action, row.ToString());
			}
		}

		private int CompareRuleMatches(
			(IPFilterAction action, string reason) x,
			(IPFilterAction action, string reason) y,
			bool isDenyBeforeAllow)
		{
			// Deny ranks highest, then AllowAlways, then Allow. In the other mode, Deny ranks with
			// unknown actions below Allow, so any matching allow rule wins over a deny.
			if (isDenyBeforeAllow)
			{
				if (x.action == IPFilterAction.Deny && y.action != IPFilterAction.Deny)
					return 1;
				else if (x.action != IPFilterAction.Deny && y.action == IPFilterAction.Deny)
					return -1;
				else if (x.action == IPFilterAction.AllowAlways
					 && y.action != IPFilterAction.AllowAlways)
					return 1;
				else if (x.action != IPFilterAction.AllowAlways
					 && y.action == IPFilterAction.AllowAlways)
					return -1;
				else if (x.action == IPFilterAction.Allow
					 && y.action != IPFilterAction.Allow)
					return 1;
				else if (x.action != IPFilterAction.Allow 
					 && y.action == IPFilterAction.Allow)
					return -1;
			}
			else
			{
				if (x.action == IPFilterAction.AllowAlways
					 && y.action != IPFilterAction.AllowAlways)
					return 1;
				else if (x.action != IPFilterAction.AllowAlways
					 && y.action == IPFilterAction.AllowAlways)
					return -1;
				else if (x.action == IPFilterAction.Allow
					 && y.action != IPFilterAction.Allow)
					return 1;
				else if (x.action != IPFilterAction.Allow 
					 && y.action == IPFilterAction.Allow)
					return -1;
			}
			return 0;
		}

		private void ApplyRule(ConfigDataSet.IPFilterRuleRow rule, ref bool deny, ref string denyReason, ref bool allow, ref bool allowAlways, ref string allowReason)
		{
			if (rule.Action == (int)IPFilterAction.Deny)
			{
				deny = true;
				denyReason = rule.ToString();
			}
			else
			{
				allow = true;
				allowAlways = allowAlways || rule.Action == (int)IPFilterAction.AllowAlways;
				allowReason = rule.ToString();
			}
		}

		private static bool UserMatchesRule(Guid? userID, ConfigDataSet.IPFilterRuleRow rule)
		{
			if (rule.IsUserIDNull())
				return true;

			// When no user is known yet, user-specific allow rules still apply, but user-specific
			// deny rules are skipped.
			if (!userID.HasValue && rule.Action != (int)IPFilterAction.Deny)
				return true;

			if (userID.HasValue && rule.UserID == userID.GetValueOrDefault())
				return true;

			return false;
		}

		private bool IsAddressMatch(string addressString, string mask)
		{
			// A blank mask or "all", even with surrounding spaces or dots, matches every address.
			if (String.IsNullOrWhiteSpace(mask) || mask.Trim(' ', '.').ToLower() == "all" || addressString == mask)
				return true;

			// A mask that parses as an IPv6 address must equal the address; otherwise it is
			// treated as a textual prefix.
			if (mask.Contains(":"))
				// IPv6 addresses cannot be matched with wildcards
				return IPAddress.TryParse(mask, out IPAddress maskAddress)
					? maskAddress.Equals(IPAddress.Parse(addressString))
					: addressString.StartsWith(mask);

			// Use wildcard matching
			string[] maskParts = mask.Split('.');
			if (addressString.StartsWith(mask))
			{
				string target = mask;
				if (maskParts.Length == 4)
					return false;
				if (!mask.EndsWith("."))
					target += ".";

				if (addressString.StartsWith(target))
					return true;

				return false;
			}

			string[] adrParts = addressString.Split('.');
			if (adrParts.Length != maskParts.Length)
				return false;

			for (int i = 0; i < adrParts.Length; i++)
			{
				string adrPart = adrParts[i];
				string maskPart = maskParts[i];
				if (adrPart != maskPart)
				{
					if (maskPart.Contains("-"))
					{
						try
						{
							int index = maskPart.IndexOf('-');
							// An open range start defaults to 1 and an open end to 255, so "-20"
							// means 1 to 20. A value inside the range lets the comparison go on to
							// the next octet. A parse failure counts as no match.
							int lowerBound = index > 0 ? Int32.Parse(maskPart.Substring(0, index)) : 1;
							int upperBound = index < maskPart.Length - 1 ? Int32.Parse(maskPart.Substring(index + 1)) : 255;
							int val = Int32.Parse(adrPart);
							if (!(lowerBound <= val && val <= upperBound))
								return false;
						}
						catch (Exception) { return false; }
					}
					else
						// Parts do not match
						return false;
				}
			}

			return true;
		}
	}
}
