using System;

using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Core
{
	internal partial class HTTPConfiguration
	{
		/// <summary>
		/// The URL under which clients reach a web app of the site from outside: HTTPS if it is enabled (else
		/// HTTP), the site's external host name (else this machine's name), the port and the web app's path.
		/// Null if the web app is not bound to the site.
		/// </summary>
		internal string GetExternalAddress(Guid webAppID)
		{
			ConfigDataSet config = (ConfigDataSet)siteRow.Table.DataSet;
			ConfigDataSet.SiteWebAppRow webApp = config.SiteWebApp.FindBySiteIDWebAppID(siteRow.SiteID, webAppID);
			if (webApp == null)
				return null;
			bool https = HTTPSEnabled;
			string host = siteRow.IsExternalHostnameNull() || siteRow.ExternalHostname.Trim().Length == 0
				? Environment.MachineName : siteRow.ExternalHostname.Trim();
			UriBuilder uri = new UriBuilder(https ? "https" : "http", host, https ? GetHTTPSPort() : GetHTTPPort());
			uri.Path = webApp.Path;
			return uri.Uri.AbsoluteUri.TrimEnd('/');
		}
	}
}
