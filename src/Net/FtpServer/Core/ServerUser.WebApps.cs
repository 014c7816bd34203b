using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The user's default web app on a site (SiteUser.DefaultWebAppID), where a folder request
	/// of the user is sent.
	/// </summary>
	public partial class ServerUser
	{
		/// <summary>
		/// True if the user has a default web app on the site.
		/// </summary>
		internal bool HasDefaultWebApp(Site site)
		{
			return GetDefaultWebAppPath(site) != null;
		}

		/// <summary>
		/// The path of the user's default web app on the site, or null if there is none.
		/// </summary>
		internal string GetDefaultWebAppPath(Site site)
		{
			ConfigDataSet config = site.Server.Config;
			lock (config)
			{
				ConfigDataSet.SiteUserRow siteUser = config.SiteUser.FindBySiteIDUserID(site.SiteID, UserID);
				if (siteUser == null || siteUser.IsDefaultWebAppIDNull())
					return null;
				ConfigDataSet.SiteWebAppRow webApp = config.SiteWebApp.FindBySiteIDWebAppID(site.SiteID, siteUser.DefaultWebAppID);
				return webApp != null ? webApp.Path : null;
			}
		}
	}
}
