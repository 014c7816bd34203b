using System;
using System.Collections.Generic;
using System.Linq;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Trigger
{
	/// <summary>
	/// The user and site filters of trigger rules (e-mail notifications, process rules).
	/// </summary>
	public static class TriggerFilter
	{
		private static readonly Logger log = Logger.GetLogger("TriggerFilter");

		/// <summary>
		/// True if the rule does not apply to the event's user and site. A rule lists users
		/// and sites: with no entries there is no filter; otherwise the event passes if its
		/// user (site) is listed, or, with the inverse flag, if it is not listed.
		/// </summary>
		public static bool IsFilteredOut(Guid? userID, IEnumerable<Guid> users, bool usersInverse,
			Guid? siteID, IEnumerable<Guid> sites, bool sitesInverse, string ruleName)
		{
			if (!Passes(userID, users, usersInverse))
			{
				log.Debug("Rule {0} bypassed due to user-filter", ruleName);
				return true;
			}
			if (!Passes(siteID, sites, sitesInverse))
			{
				log.Debug("Rule {0} bypassed due to site-filter", ruleName);
				return true;
			}
			return false;
		}

		private static bool Passes(Guid? id, IEnumerable<Guid> listed, bool inverse)
		{
			List<Guid> ids = listed != null ? listed.ToList() : new List<Guid>();
			if (ids.Count == 0)
				return true;
			bool isListed = id.HasValue && ids.Contains(id.Value);
			return inverse ? !isListed : isListed;
		}
	}
}
