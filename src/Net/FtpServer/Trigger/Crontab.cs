using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Trigger
{
	/// <summary>
	/// A table of one-shot timed jobs, each under an ID: a job runs once on a pool thread when its
	/// delay has passed, unless it is removed or the table is stopped first. Adding a job under an
	/// ID that is already in the table replaces that job.
	/// </summary>
	public class Crontab
	{
		private static readonly Logger log = Logger.GetLogger("Crontab");

		private readonly ILogTag logTag;
		private readonly Dictionary<string, Timer> entries = new Dictionary<string, Timer>();
		private readonly Dictionary<string, DateTime> dueTimes = new Dictionary<string, DateTime>();
		private bool running;

		/// <summary>
		/// Creates a stopped table whose jobs run under the given log tag.
		/// </summary>
		public Crontab(ILogTag logTag)
		{
			this.logTag = logTag;
		}

		/// <summary>True between <see cref="Start"/> and <see cref="Stop"/>.</summary>
		public bool Running
		{
			get { lock (entries) return running; }
		}

		/// <summary>The IDs of the jobs waiting to run.</summary>
		public IEnumerable<string> GetEntries()
		{
			lock (entries)
				return entries.Keys.ToList();
		}

		/// <summary>
		/// Schedules a job to run once after the given number of milliseconds (now if not
		/// positive). Jobs added while the table is stopped wait for <see cref="Start"/>.
		/// </summary>
		public void Add(double milliseconds, string id, Action job)
		{
			lock (entries)
			{
				Remove(id);
				Timer timer = null;
				timer = new Timer(state => Fire(id, timer, job), null, Timeout.Infinite, Timeout.Infinite);
				entries[id] = timer;
				dueTimes[id] = DateTime.Now.AddMilliseconds(Math.Max(0, milliseconds));
				if (running)
					Arm(id);
			}
		}

		/// <summary>Removes a waiting job; unknown IDs are ignored.</summary>
		public void Remove(string id)
		{
			lock (entries)
			{
				Timer timer;
				if (entries.TryGetValue(id, out timer))
				{
					timer.Dispose();
					entries.Remove(id);
					dueTimes.Remove(id);
				}
			}
		}

		/// <summary>Starts the clock of every waiting job.</summary>
		public void Start()
		{
			lock (entries)
			{
				running = true;
				foreach (string id in entries.Keys)
					Arm(id);
			}
		}

		/// <summary>
		/// Stops the table: waiting jobs no longer run (they stay listed), and the call waits up to
		/// five seconds for events being handed to triggers (<see cref="CrontabLives"/>) to finish.
		/// </summary>
		public void Stop()
		{
			lock (entries)
			{
				running = false;
				foreach (Timer timer in entries.Values)
					timer.Change(Timeout.Infinite, Timeout.Infinite);
			}
			if (!CrontabLives.WaitIdle(5000))
				log.Warn("Stopped while trigger events were still being queued");
		}

		private void Arm(string id)
		{
			double wait = Math.Max(0, (dueTimes[id] - DateTime.Now).TotalMilliseconds);
			entries[id].Change((long)Math.Min(wait, uint.MaxValue - 1.0), Timeout.Infinite);
		}

		private void Fire(string id, Timer timer, Action job)
		{
			lock (entries)
			{
				// A job replaced or removed since its timer was set does not run.
				Timer current;
				if (!running || !entries.TryGetValue(id, out current) || current != timer)
					return;
				entries.Remove(id);
				dueTimes.Remove(id);
				timer.Dispose();
			}
			Logger.SetTag(logTag);
			try
			{
				job();
			}
			catch (Exception e)
			{
				log.Error("Job {0} failed", e, id);
			}
			finally
			{
				Logger.ClearTag();
			}
		}
	}

	/// <summary>
	/// Marks that events are being handed to triggers; <see cref="Crontab.Stop"/> waits until no
	/// mark is held.
	/// </summary>
	public static class CrontabLives
	{
		private static readonly object sync = new object();
		private static int held;

		/// <summary>Holds a mark until the returned object is disposed.</summary>
		public static IDisposable Heartbeat()
		{
			lock (sync)
				held++;
			return new Mark();
		}

		/// <summary>Waits until no mark is held; false if the time ran out first.</summary>
		internal static bool WaitIdle(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			lock (sync)
			{
				while (held > 0)
				{
					int left = (int)(end - DateTime.Now).TotalMilliseconds;
					if (left <= 0 || !Monitor.Wait(sync, left))
						return held == 0;
				}
				return true;
			}
		}

		private class Mark : IDisposable
		{
			private bool disposed;

			public void Dispose()
			{
				lock (sync)
				{
					if (disposed)
						return;
					disposed = true;
					held--;
					Monitor.PulseAll(sync);
				}
			}
		}
	}

	/// <summary>
	/// A count of running jobs that can be waited on until it drops to zero. It is raised with
	/// <c>+</c> and lowered with <c>--</c>; both change this object and return it.
	/// </summary>
	public class CountdownEvent
	{
		private readonly object sync = new object();
		private int count;

		/// <summary>The number of jobs still running.</summary>
		public int CurrentCount
		{
			get { lock (sync) return count; }
		}

		public static CountdownEvent operator +(CountdownEvent c, int n)
		{
			lock (c.sync)
				c.count += n;
			return c;
		}

		public static CountdownEvent operator --(CountdownEvent c)
		{
			lock (c.sync)
			{
				if (c.count > 0)
					c.count--;
				Monitor.PulseAll(c.sync);
			}
			return c;
		}

		/// <summary>Waits until the count is zero; false if the time ran out first.</summary>
		public bool Wait(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			lock (sync)
			{
				while (count > 0)
				{
					int left = (int)(end - DateTime.Now).TotalMilliseconds;
					if (left <= 0)
						return false;
					Monitor.Wait(sync, left);
				}
				return true;
			}
		}
	}
}
