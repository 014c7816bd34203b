using System;
using System.Security.Cryptography.X509Certificates;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// A site's server certificate, as stored in the configuration.
	/// </summary>
	internal class SiteCertificate
	{
		private X509Certificate2 certificate;

		/// <summary>
		/// Reads a certificate stored as DER or as PKCS#12 (the password opens the latter).
		/// </summary>
		internal SiteCertificate(byte[] data, string password)
		{
			certificate = new X509Certificate2(data, password);
		}

		internal X509Certificate2 Certificate
		{
			get { return certificate; }
		}

		/// <summary>
		/// The local time after which the certificate is no longer valid.
		/// </summary>
		internal DateTime GetExpiryDate()
		{
			return certificate.NotAfter;
		}

		public override string ToString()
		{
			return certificate.Subject;
		}
	}
}
