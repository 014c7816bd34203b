using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Triggers
{
	internal partial class TriggerManager
	{
		/// <summary>
		/// The loaded trigger plug-in of the given class, or null if none is loaded.
		/// </summary>
		internal T FindSiteEvent<T>() where T : class
		{
			lock (triggers)
			{
				foreach (ILifecycle trigger in triggers)
				{
					T found = trigger as T;
					if (found != null)
						return found;
				}
			}
			return null;
		}
	}
}
