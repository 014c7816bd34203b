using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.RateLimiting;

namespace EnterpriseDT.Net.FtpServer.RateLimiting.Comparers
{
	/// <summary>
	/// Sorts rate objects by their first time
	/// </summary>
	class RateLimitComparer : IComparer<RateLimit>
	{
		public int Compare(RateLimit a, RateLimit b)
		{
			return DateTime.Compare(a.FirstTime, b.FirstTime);
		}
	}
}
