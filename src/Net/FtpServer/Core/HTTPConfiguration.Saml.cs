using System;

using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Core
{
	internal partial class HTTPConfiguration
	{
		/// <summary>
		/// The SAML configuration XML of the site: the configuration of its SAML authenticator, or
		/// null if it has none.
		/// </summary>
		internal string SAMLConfiguration
		{
			get
			{
				ConfigDataSet config = (ConfigDataSet)siteRow.Table.DataSet;
				ConfigDataSet.AuthenticatorRow row = config.Authenticator.FindByPlugInIDSiteID(SystemGuids.SAMLAuthPlugIn, siteRow.SiteID);
				return row == null || row.IsConfigurationNull() ? null : row.Configuration;
			}
		}

		/// <summary>
		/// The certificate the site's HTTPS serves (the site's certificate), or null if it has
		/// none.
		/// </summary>
		internal SiteCertificate WebCertificate
		{
			get { return new FTPConfiguration(siteRow).GetCertificate(); }
		}

		/// <summary>
		/// The URL of a web app of the site relative to the host the client uses (its path), or
		/// null if the web app is not bound to the site.
		/// </summary>
		internal string GetWebAppUrl(Guid webAppID)
		{
			ConfigDataSet config = (ConfigDataSet)siteRow.Table.DataSet;
			ConfigDataSet.SiteWebAppRow webApp = config.SiteWebApp.FindBySiteIDWebAppID(siteRow.SiteID, webAppID);
			return webApp != null ? webApp.Path : null;
		}
	}
}
