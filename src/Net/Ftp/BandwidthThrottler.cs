namespace EnterpriseDT.Net.Ftp
{
	using System;
	using System.Threading;

	/// <summary>
	/// Limits a transfer to a number of bytes per second by sleeping between blocks.
	/// </summary>
	public class BandwidthThrottler
	{
		private int threshold;
		private DateTime start;
		private volatile bool cancelled;

		public BandwidthThrottler(int threshold)
		{
			this.threshold = threshold;
			Reset();
		}

		/// <summary>
		/// Maximum bytes per second.
		/// </summary>
		public int Threshold
		{
			get { return threshold; }
			set { threshold = value; }
		}

		/// <summary>
		/// Starts timing a new transfer.
		/// </summary>
		public void Reset()
		{
			start = DateTime.Now;
			cancelled = false;
		}

		/// <summary>
		/// Sleeps until bytesTransferred (counted since Reset) is within the rate.
		/// </summary>
		public void ThrottleTransfer(long bytesTransferred)
		{
			if (threshold <= 0)
				return;
			double expectedMs = bytesTransferred * 1000.0 / threshold;
			double elapsedMs = (DateTime.Now - start).TotalMilliseconds;
			while (!cancelled && expectedMs > elapsedMs)
			{
				Thread.Sleep((int)Math.Min(100, expectedMs - elapsedMs + 1));
				elapsedMs = (DateTime.Now - start).TotalMilliseconds;
			}
		}

		/// <summary>
		/// Stops a sleep in progress.
		/// </summary>
		public void Cancel()
		{
			cancelled = true;
		}
	}
}
