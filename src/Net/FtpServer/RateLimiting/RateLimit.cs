using System;
namespace EnterpriseDT.Net.FtpServer.RateLimiting
{
	/// <summary>
    /// Rate Limit information
    /// </summary>
	class RateLimit
	{	
		private DateTime firstTime;
		private int counter;
		private int limit;
		public RateLimit(int limit)
		{
			firstTime = DateTime.Now;
			this.limit = limit;
		}
		
		public int Limit
		{
			get {
				return limit;
			}
			set {
				this.limit = value;	
			}
		}

		public DateTime FirstTime
		{
			get {
				return firstTime;
			}
		}

		public void RecordRequest() {
			lock (this) {
				TimeSpan diff = DateTime.Now - firstTime;
				if (diff.TotalMinutes < 1.0) {
					counter++;
					if (counter >= limit) {
						// Limit exceeded - wait until the 1 minute is up 
						// to reset the counter for this user
						int waitMs = 60000 - (int)diff.TotalMilliseconds;
						System.Threading.Thread.Sleep(waitMs);					
					}
				} else {
					counter = 1;
					firstTime = DateTime.Now;
				}
			}			
		}		
	}
}
