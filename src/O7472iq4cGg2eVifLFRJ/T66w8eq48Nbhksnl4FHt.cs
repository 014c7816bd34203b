using EnterpriseDT.Net.FtpServer.Config;

namespace O7472iq4cGg2eVifLFRJ
{
	/// <summary>
	/// The HTTP and HTTPS settings of a site, read from its configuration row at each access.
	/// </summary>
	internal class T66w8eq48Nbhksnl4FHt
	{
		private ConfigDataSet.SiteRow siteRow;

		internal T66w8eq48Nbhksnl4FHt(ConfigDataSet.SiteRow siteRow)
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
		/// The HTTP port.
		/// </summary>
		internal int tnxq4yQn007()
		{
			return siteRow.PortHTTP;
		}

		/// <summary>
		/// The HTTPS port.
		/// </summary>
		internal int G4Bq4Shhjqn()
		{
			return siteRow.PortHTTPS;
		}
	}
}
