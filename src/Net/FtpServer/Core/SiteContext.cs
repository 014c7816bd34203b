using System;
using System.Collections.Generic;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Holds the resources that live as long as a site (caches, script engines and the like)
	/// and releases them when the site is disposed.
	/// </summary>
	internal class SiteContext : IDisposable
	{
		private static readonly Logger log = Logger.GetLogger("SiteContext");

		private Site site;

		private List<IDisposable> resources = new List<IDisposable>();

		internal SiteContext(Site site)
		{
			this.site = site;
		}

		internal Site Site
		{
			get { return site; }
		}

		/// <summary>
		/// Adds a resource to release with the site.
		/// </summary>
		internal void Add(IDisposable resource)
		{
			lock (resources)
			{
				resources.Add(resource);
			}
		}

		/// <summary>
		/// Releases the resources, last added first. A failure is logged and the rest are
		/// still released.
		/// </summary>
		public void Dispose()
		{
			List<IDisposable> toRelease;
			lock (resources)
			{
				toRelease = new List<IDisposable>(resources);
				resources.Clear();
			}
			toRelease.Reverse();
			foreach (IDisposable resource in toRelease)
			{
				try
				{
					resource.Dispose();
				}
				catch (Exception e)
				{
					log.Error("Error releasing a resource of site " + site, e);
				}
			}
		}
	}
}
