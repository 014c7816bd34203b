using System;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The FTP and FTPS settings of a site, read from its configuration row at each access.
	/// </summary>
	internal class FTPConfiguration
	{
		private static readonly Logger log = Logger.GetLogger("FTPConfiguration");

		private ConfigDataSet.SiteRow siteRow;

		internal FTPConfiguration(ConfigDataSet.SiteRow siteRow)
		{
			this.siteRow = siteRow;
		}

		internal bool FTPEnabled
		{
			get { return siteRow.FTPEnabled; }
		}

		/// <summary>
		/// Explicit TLS (AUTH TLS) on the FTP port.
		/// </summary>
		internal bool FTPSEnabled
		{
			get { return siteRow.FTPSEnabled; }
		}

		internal bool FTPSImplicitEnabled
		{
			get { return siteRow.FTPSImplicitEnabled; }
		}

		/// <summary>
		/// The site's welcome message, or null when none is set.
		/// </summary>
		internal string WelcomeMessage
		{
			get { return siteRow.IsWelcomeMessageNull() || siteRow.WelcomeMessage.Length == 0 ? null : siteRow.WelcomeMessage; }
		}

		/// <summary>
		/// The FTP port.
		/// </summary>
		internal int GetFTPPort()
		{
			return siteRow.PortFTP;
		}

		/// <summary>
		/// The implicit FTPS port.
		/// </summary>
		internal int GetFTPSImplicitPort()
		{
			return siteRow.PortFTPSImplicit;
		}

		/// <summary>
		/// The system type that SYST reports, from the site's listing format.
		/// </summary>
		internal EnterpriseDT.Net.FtpServer.Ftp.InfoTypeCode GetInfoTypeCode()
		{
			object listingFormatID = siteRow["ListingFormatID"];
			return EnterpriseDT.Net.FtpServer.Ftp.InfoTypeCode.FromListingFormat(listingFormatID as string);
		}

		/// <summary>
		/// The site's server certificate, or null when none is stored or it cannot be read.
		/// </summary>
		internal SiteCertificate GetCertificate()
		{
			if (siteRow.IsSSLCertificateNull())
				return null;
			string password = siteRow.IsSSLCertificatePasswordNull() ? null : siteRow.SSLCertificatePassword;
			try
			{
				return new SiteCertificate(siteRow.SSLCertificate, password);
			}
			catch (Exception e)
			{
				log.Error("Cannot read the certificate of site " + siteRow.Name, e);
				return null;
			}
		}
	}
}
