/*
 * Holds the options for creating a certificate: a validity window that defaults to the local time
 * now through one year later, two flags that both default to true, and an extension collection.
 * GetCertificateOptions packs the two flags into a bitmask of CertificateProperties options.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace EnterpriseDT.Mentalis.Security.Tools
{
	public class CertificateSettings
	{
		private	bool						bRefPrivKey;
		private	DateTime					dtStartDate;
		private	DateTime					dtEndDate;
		private	bool						bSignCert;
		private X509ExtensionCollection		mExtensions;
		
		public CertificateSettings()
		{
			dtStartDate	= DateTime.Now;
			dtEndDate	= DateTime.Now.AddYears(1);
			bSignCert	= true;
			bRefPrivKey	= true;
			mExtensions	= new X509ExtensionCollection();
		}
		
		public DateTime StartDate
		{
			get{return dtStartDate;}
			set{dtStartDate = value;}
		}
	
		public DateTime EndDate
		{
			get{return dtEndDate;}
			set{dtEndDate = value;}
		}
	
		public bool SignCertificate
		{
			get{return bSignCert;}
			set{bSignCert = value;}
		}
	
		public bool ReferencePrivateKey
		{
			get{return bRefPrivKey;}
			set{bRefPrivKey = value;}
		}
		
		/// <summary>
		/// There is no setter, so extensions are added to the one collection made in the
		/// constructor.
		/// </summary>
		public X509ExtensionCollection 	Extensions
		{
			get{return mExtensions;}
		}
		
		/// <summary>
		/// A flag adds its bit only when it is false, so the true defaults give 0, and turning off
		/// only SignCertificate gives OPT_DISABLE_CA.
		/// </summary>
		internal uint GetCertificateOptions()
		{
			uint bitmask = 0;
			if (!this.SignCertificate)
				bitmask |= (uint)CertificateProperties.OPT_DISABLE_CA;
			if (!this.ReferencePrivateKey)
				bitmask |= (uint)CertificateProperties.OPT_ADD_PRIVATE_KEY;
			return bitmask;
		}
	}
}
