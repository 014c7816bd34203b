using System;
using System.Collections.Generic;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// A thread that runs delayed tasks (session time-outs, deferred updates). Each task has a
	/// key, so that all pending tasks of one key can be cleared at once.
	/// </summary>
	internal class ConnectionManager
	{
		private static readonly Logger log = Logger.GetLogger("ConnectionManager");

		/// <summary>A task waiting to run.</summary>
		private class DelayedTask
		{
			internal DateTime Due;
			internal string Key;
			internal Runner Runner;
		}

		private readonly ILogTag logTag;
		private readonly List<DelayedTask> tasks = new List<DelayedTask>();
		private Thread thread;
		private bool stopping;

		/// <summary>
		/// Creates the manager; it runs nothing until <see cref="Start"/>.
		/// </summary>
		internal ConnectionManager(ILogTag logTag)
		{
			this.logTag = logTag;
		}

		/// <summary>True while the thread runs.</summary>
		internal bool IsRunning
		{
			get
			{
				Thread t = thread;
				return t != null && t.IsAlive && !stopping;
			}
		}

		/// <summary>Starts the thread.</summary>
		internal void Start()
		{
			lock (tasks)
			{
				if (thread != null && thread.IsAlive)
					return;
				stopping = false;
				thread = new Thread(Run);
				thread.Name = "ConnectionManager";
				thread.IsBackground = true;
				thread.Start();
			}
		}

		/// <summary>Asks the thread to stop; pending tasks are dropped.</summary>
		internal void Stop()
		{
			lock (tasks)
			{
				stopping = true;
				tasks.Clear();
				Monitor.PulseAll(tasks);
			}
		}

		/// <summary>Waits for the thread to end.</summary>
		internal void Join()
		{
			Thread t = thread;
			if (t != null && t != Thread.CurrentThread)
				t.Join();
		}

		/// <summary>
		/// Runs the task after the given delay.
		/// </summary>
		/// <param name="delayMs">delay in milliseconds</param>
		/// <param name="key">key under which the task can be cleared</param>
		/// <param name="runner">the task</param>
		internal void Add(int delayMs, string key, Runner runner)
		{
			if (runner == null)
				throw new ArgumentNullException("runner");
			lock (tasks)
			{
				DelayedTask task = new DelayedTask();
				task.Due = DateTime.UtcNow.AddMilliseconds(Math.Max(0, delayMs));
				task.Key = key;
				task.Runner = runner;
				int i = 0;
				while (i < tasks.Count && tasks[i].Due <= task.Due)
					i++;
				tasks.Insert(i, task);
				Monitor.PulseAll(tasks);
			}
		}

		/// <summary>
		/// Removes the pending tasks with the given key.
		/// </summary>
		internal void ClearTasks(string key)
		{
			lock (tasks)
			{
				tasks.RemoveAll(delegate(DelayedTask t) { return t.Key == key; });
				Monitor.PulseAll(tasks);
			}
		}

		private void Run()
		{
			Logger.SetTag(logTag);
			try
			{
				while (true)
				{
					DelayedTask next = null;
					lock (tasks)
					{
						while (!stopping)
						{
							if (tasks.Count == 0)
							{
								Monitor.Wait(tasks);
								continue;
							}
							TimeSpan wait = tasks[0].Due - DateTime.UtcNow;
							if (wait > TimeSpan.Zero)
							{
								Monitor.Wait(tasks, wait < TimeSpan.FromHours(1) ? wait : TimeSpan.FromHours(1));
								continue;
							}
							next = tasks[0];
							tasks.RemoveAt(0);
							break;
						}
						if (stopping)
							break;
					}
					try
					{
						next.Runner();
					}
					catch (Exception e)
					{
						log.Error("Error in delayed task {0}", e, next.Key);
					}
				}
			}
			finally
			{
				Logger.ClearTag();
			}
		}
	}
}
