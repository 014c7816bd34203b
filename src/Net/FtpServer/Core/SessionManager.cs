using System;
using System.Collections.Generic;
using System.Threading;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Runs actions on sessions after a delay (e.g. logging a user out when a single sign-on
	/// assertion expires). Each action has a tag, by which it can be cancelled; adding an action
	/// under a tag that is pending replaces the pending one.
	/// </summary>
	internal class SessionManager
	{
		private static readonly Logger log = Logger.GetLogger("SessionManager");

		private readonly Dictionary<string, Timer> timers = new Dictionary<string, Timer>();

		/// <summary>
		/// Runs the action once, after the given time, unless its tag is removed first.
		/// </summary>
		/// <param name="milliseconds">delay before the action runs</param>
		/// <param name="tag">tag of the action</param>
		/// <param name="action">the action</param>
		internal void Add(int milliseconds, string tag, Action action)
		{
			Timer timer = new Timer(state =>
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					log.Error("Timed action {0} failed", e, tag);
				}
			});
			lock (timers)
			{
				Remove(tag);
				timers[tag] = timer;
				timer.Change(Math.Max(milliseconds, 0), Timeout.Infinite);
			}
			log.Debug("Action {0} will run in {1} ms", tag, milliseconds);
		}

		/// <summary>
		/// Cancels the action of the tag if it has not run; after it has run, forgets it.
		/// </summary>
		internal void Remove(string tag)
		{
			lock (timers)
			{
				Timer timer;
				if (!timers.TryGetValue(tag, out timer))
					return;
				timers.Remove(tag);
				timer.Dispose();
			}
		}
	}
}
