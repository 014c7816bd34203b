using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The HTTP and HTTPS settings of a site, read from its configuration row at each access.
	/// </summary>
	internal partial class HTTPConfiguration
	{
		private ConfigDataSet.SiteRow siteRow;

		internal HTTPConfiguration(ConfigDataSet.SiteRow siteRow)
		{
			this.siteRow = siteRow;
		}

		internal bool HTTPEnabled
		{
			get { return siteRow.HTTPEnabled; }
		}

		internal bool HTTPSEnabled
		{
			get { return siteRow.HTTPSEnabled; }
		}

		internal long TimeoutHTTP
		{
			get { return siteRow.TimeoutHTTP; }
		}

		internal bool AllowAnonymous
		{
			get { return siteRow.AnonymousHTTPEnabled; }
		}

		internal bool IsBasicAuthMethod()
		{
			return siteRow.HTTPBasicAuth;
		}

		/// <summary>
		/// The content type configured for a file extension (given with or without the dot), or
		/// null if the site has no enabled mapping for it.
		/// </summary>
		internal string GetMimeType(string extension)
		{
			if (string.IsNullOrEmpty(extension))
				return null;
			string ext = extension.StartsWith(".") ? extension : "." + extension;
			foreach (ConfigDataSet.MimeTypeRow row in siteRow.GetMimeTypeRows())
			{
				if (row.Enabled && string.Equals(row.Extension, ext, System.StringComparison.OrdinalIgnoreCase))
					return row.ContentType;
			}
			return null;
		}

		/// <summary>
		/// Seconds an idle keep-alive connection is kept open (the site's HTTP time-out), as
		/// announced in the Keep-Alive header.
		/// </summary>
		internal int GetKeepAliveTimeout()
		{
			return (int)System.Math.Min(siteRow.TimeoutHTTP, int.MaxValue);
		}

		/// <summary>
		/// True if the site names a default web app, where a folder request is sent when the
		/// user has none of their own.
		/// </summary>
		internal bool HasDefaultWebApp()
		{
			return GetDefaultWebAppPath() != null;
		}

		/// <summary>
		/// The path of the site's default web app, or null if it has none.
		/// </summary>
		internal string GetDefaultWebAppPath()
		{
			if (siteRow.IsDefaultWebAppIDNull())
				return null;
			ConfigDataSet config = (ConfigDataSet)siteRow.Table.DataSet;
			ConfigDataSet.SiteWebAppRow webApp = config.SiteWebApp.FindBySiteIDWebAppID(siteRow.SiteID, siteRow.DefaultWebAppID);
			return webApp != null ? webApp.Path : null;
		}

		/// <summary>
		/// The site's HTML template of folder listings, or null to use the built-in one.
		/// </summary>
		internal string GetHTMLListingTemplate()
		{
			return siteRow.IsHTMLListingTemplateNull() ? null : siteRow.HTMLListingTemplate;
		}

		/// <summary>
		/// The HTTP port.
		/// </summary>
		internal int GetHTTPPort()
		{
			return siteRow.PortHTTP;
		}

		/// <summary>
		/// The HTTPS port.
		/// </summary>
		internal int GetHTTPSPort()
		{
			return siteRow.PortHTTPS;
		}
	}
}
