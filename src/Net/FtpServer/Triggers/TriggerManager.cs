using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Trigger;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Triggers
{
	/// <summary>
	/// Hands the server's events to the trigger plug-ins (e-mail, audit, process, event
	/// recorder). Events are queued and processed in order on a thread of their own, so that
	/// the code raising them never waits for a trigger.
	/// </summary>
	internal partial class TriggerManager : IDisposable
	{
		private static readonly Logger log = Logger.GetLogger("TriggerManager");

		/// <summary>Most events kept waiting; older ones are dropped beyond this.</summary>
		private const int MAX_QUEUE = 10000;

		private readonly PlugInManager plugInManager;
		private readonly Server server;
		private readonly List<ILifecycle> triggers = new List<ILifecycle>();
		private readonly Queue<TriggerEvent> queue = new Queue<TriggerEvent>();
		private Thread thread;
		private bool stopping;
		private bool stopped;

		/// <summary>
		/// Creates the manager and loads the trigger plug-ins that are configured.
		/// </summary>
		internal TriggerManager(PlugInManager plugInManager, Server server)
		{
			this.plugInManager = plugInManager;
			this.server = server;
			foreach (Guid id in new Guid[] { SystemGuids.EmailPlugIn, SystemGuids.AuditPlugIn,
				SystemGuids.ProcessPlugIn, SystemGuids.UsageRecorderPlugIn })
			{
				LoadTrigger(id);
			}
			thread = new Thread(Run);
			thread.Name = "TriggerManager";
			thread.IsBackground = true;
			thread.Start();
		}

		private void LoadTrigger(Guid plugInID)
		{
			try
			{
				if (plugInManager.FindPlugIn(plugInID) == null)
					return;
				IPlugIn plugIn = plugInManager.GetPlugIn(server, plugInID, false);
				ILifecycle trigger = plugIn as ILifecycle;
				if (trigger == null)
				{
					log.Warn("Plug-in {0} is not a trigger", plugInID);
					plugIn.Dispose();
					return;
				}
				triggers.Add(trigger);
			}
			catch (Exception e)
			{
				log.Warn("Trigger plug-in {0} not loaded: {1}", plugInID, e.Message);
			}
		}

		/// <summary>Number of trigger plug-ins loaded.</summary>
		internal int TriggerCount
		{
			get { return triggers.Count; }
		}

		/// <summary>
		/// Queues an event for the triggers. Events posted after <see cref="Stop"/> are dropped.
		/// </summary>
		internal void Post(TriggerEvent eventInfo)
		{
			lock (queue)
			{
				if (stopping)
				{
					log.Debug("Stopped: dropping {0} event", eventInfo.EventType);
					return;
				}
				if (queue.Count >= MAX_QUEUE)
				{
					TriggerEvent old = queue.Dequeue();
					log.Warn("Trigger queue full: dropping {0} event", old.EventType);
				}
				queue.Enqueue(eventInfo);
				Monitor.PulseAll(queue);
			}
		}

		/// <summary>The server has started.</summary>
		internal void ProcessStartup()
		{
			Post(new TriggerEvent(TriggerEventType.StartServer));
		}

		/// <summary>A site has started.</summary>
		internal void OnSiteStart(string siteName)
		{
			Post(new TriggerEvent(TriggerEventType.StartSite, siteName));
		}

		/// <summary>An address was banned automatically on a site.</summary>
		internal void OnAutoBan(string siteName, IPAddress address)
		{
			Post(new TriggerEvent(TriggerEventType.AutoBan, siteName, address));
		}

		/// <summary>A site has stopped.</summary>
		internal void OnSiteStop(string siteName)
		{
			Post(new TriggerEvent(TriggerEventType.StopSite, siteName));
		}

		/// <summary>A site's certificate has expired.</summary>
		internal void OnCertificateExpired(string siteName)
		{
			Post(new TriggerEvent(TriggerEventType.CertificateExpired, siteName));
		}

		/// <summary>A site's certificate expires soon.</summary>
		internal void OnCertificateExpiring(string siteName)
		{
			Post(new TriggerEvent(TriggerEventType.CertificateExpiring, siteName));
		}

		/// <summary>
		/// A session's user logged in (a refused log-in has an exception) or out, or transferred,
		/// deleted, renamed or made a file or folder.
		/// </summary>
		internal void OnSessionEvent(TriggerEventType type, ISession session, string path, string oldPath, long bytesTransferred, Exception ex)
		{
			Post(new TriggerEvent(type, session, path, oldPath, bytesTransferred, ex));
		}

		/// <summary>
		/// Posts the stop-server event, lets the queue empty and ends the thread. Calling it
		/// again does nothing.
		/// </summary>
		internal void Stop()
		{
			Thread t;
			lock (queue)
			{
				if (stopping)
					return;
				queue.Enqueue(new TriggerEvent(TriggerEventType.StopServer));
				stopping = true;
				Monitor.PulseAll(queue);
				t = thread;
			}
			if (t != null && t != Thread.CurrentThread)
				t.Join();
		}

		/// <summary>Stops (if not yet stopped) and disposes the trigger plug-ins.</summary>
		public void Dispose()
		{
			Stop();
			lock (triggers)
			{
				if (stopped)
					return;
				stopped = true;
				foreach (ILifecycle trigger in triggers)
				{
					try
					{
						IDisposable d = trigger as IDisposable;
						if (d != null)
							d.Dispose();
					}
					catch (Exception e)
					{
						log.Error("Error while disposing trigger", e);
					}
				}
				triggers.Clear();
			}
		}

		private void Run()
		{
			Logger.SetTag(server.ServerLogTag);
			try
			{
				while (true)
				{
					TriggerEvent next;
					lock (queue)
					{
						while (queue.Count == 0 && !stopping)
							Monitor.Wait(queue);
						if (queue.Count == 0)
							break;
						next = queue.Dequeue();
					}
					Dispatch(next);
				}
			}
			finally
			{
				Logger.ClearTag();
			}
		}

		private void Dispatch(TriggerEvent eventInfo)
		{
			ILifecycle[] current;
			lock (triggers)
			{
				current = triggers.ToArray();
			}
			foreach (ILifecycle trigger in current)
			{
				try
				{
					trigger.OnTriggerEvent(eventInfo);
				}
				catch (Exception e)
				{
					log.Error("Error in trigger {0} while handling {1}", e, trigger.GetType().Name, eventInfo.EventType);
				}
			}
		}
	}
}
