using System;
using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Triggers
{
	internal partial class TriggerManager
	{
		/// <summary>
		/// The configuration has just taken in changes to its event settings or edition: the
		/// trigger plug-ins are reloaded so that they work from the new settings.
		/// </summary>
		internal void JustMerged()
		{
			lock (triggers)
			{
				if (stopped)
					return;
				foreach (ILifecycle trigger in triggers)
				{
					IDisposable d = trigger as IDisposable;
					if (d != null)
						d.Dispose();
				}
				triggers.Clear();
				foreach (Guid id in new Guid[] { SystemGuids.EmailPlugIn, SystemGuids.AuditPlugIn,
					SystemGuids.ProcessPlugIn, SystemGuids.UsageRecorderPlugIn })
				{
					LoadTrigger(id);
				}
				log.Debug("Reloaded {0} trigger(s)", triggers.Count);
			}
		}
	}
}
