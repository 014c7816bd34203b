using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// What the remote administration operations ask of the server.
	/// </summary>
	public partial class Server
	{
		private ILogTag adminLogTag;

		/// <summary>
		/// The configuration of this machine, the one that is saved to its config store.
		/// </summary>
		internal ConfigDataSet MachineDataSet
		{
			get { return Config; }
		}

		/// <summary>
		/// The configuration in use, for reading only.
		/// </summary>
		internal ConfigDataSet ConfigDataSetReadOnly
		{
			get { return Config; }
		}

		/// <summary>
		/// The tag of log messages written on behalf of administrators.
		/// </summary>
		internal ILogTag AdminLogTag
		{
			get
			{
				if (adminLogTag == null)
					adminLogTag = new LogTag("Admin");
				return adminLogTag;
			}
		}

		/// <summary>
		/// Whether this server has been deactivated.
		/// </summary>
		internal bool IsSystemDeactivated
		{
			get { return IsDeactivated || deactivatedLocally; }
		}

		/// <summary>
		/// The site with the given ID.
		/// </summary>
		/// <exception cref="IndexOutOfRangeException">There is no such site.</exception>
		internal Site GetSite(Guid siteID)
		{
			return this[siteID];
		}

		/// <summary>
		/// The sites of this server.
		/// </summary>
		internal List<Site> GetSites()
		{
			return Sites;
		}
	}
}
