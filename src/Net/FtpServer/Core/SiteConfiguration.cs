using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.FileSystem;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The general settings of a site, read from its configuration row at each access so that
	/// a reloaded configuration takes effect at once.
	/// </summary>
	internal class SiteConfiguration
	{
		private ConfigDataSet config;

		private ConfigDataSet.SiteRow siteRow;

		internal SiteConfiguration(ConfigDataSet config, ConfigDataSet.SiteRow siteRow)
		{
			this.config = config;
			this.siteRow = siteRow;
		}

		internal bool Enabled
		{
			get { return siteRow.Enabled; }
		}

		/// <summary>
		/// The site's default permissions, or null when the site sets none.
		/// </summary>
		internal UserPermissions Permissions
		{
			get { return siteRow.IsPermissionsNull() ? null : new UserPermissions(siteRow.Permissions); }
		}

		internal bool ArchiveNavEnabled
		{
			get { return siteRow.ArchiveNavEnabled; }
		}

		internal string ArchiveNavSuffix
		{
			get { return siteRow.ArchiveNavSuffix; }
		}

		internal int TimeoutStalled
		{
			get { return siteRow.TimeoutStalled; }
		}

		internal string DefaultCulture
		{
			get { return siteRow.DefaultCulture; }
		}

		/// <summary>
		/// True if the configuration has a language for the culture (by its name, e.g. "en-GB",
		/// or its language, e.g. "en").
		/// </summary>
		internal bool SupportsCulture(System.Globalization.CultureInfo culture)
		{
			lock (config)
			{
				return config.Language.FindByLanguageID(culture.Name) != null
					|| config.Language.FindByLanguageID(culture.TwoLetterISOLanguageName) != null;
			}
		}

		internal bool IsSharingEnabled()
		{
			return siteRow.SharingEnabled;
		}
	}
}
