using System;
using System.Collections.Generic;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Process-wide resources (e.g. shared caches, pooled connections) that must be released
	/// when the server stops. Owners register them; the server disposes them last on stop.
	/// </summary>
	internal static class ResourceManager
	{
		private static readonly Logger log = Logger.GetLogger("ResourceManager");

		private static readonly List<IDisposable> resources = new List<IDisposable>();

		/// <summary>
		/// Registers a resource to be disposed when the server stops.
		/// </summary>
		internal static void Register(IDisposable resource)
		{
			lock (resources)
			{
				resources.Add(resource);
			}
		}

		/// <summary>
		/// Disposes every registered resource, latest first, and forgets them.
		/// </summary>
		internal static void Dispose()
		{
			IDisposable[] toDispose;
			lock (resources)
			{
				toDispose = resources.ToArray();
				resources.Clear();
			}
			for (int i = toDispose.Length - 1; i >= 0; i--)
			{
				try
				{
					toDispose[i].Dispose();
				}
				catch (Exception e)
				{
					log.Error("Error while releasing a resource", e);
				}
			}
		}
	}
}
