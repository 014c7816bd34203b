using System;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Certificate information.
	/// </summary>
	[Serializable]
	public class CertificateInfo
	{
		private string commonName;
		private string organization;
		private string organizationalUnit;
		private string street;
		private string locality;
		private string state;
		private string country;
		/// <summary>
		/// NotBefore and NotAfter are not checked against each other, so a window that ends before
		/// it starts is accepted.
		/// </summary>
		private DateTime dateFrom;
		private DateTime dateTo;
		/// <summary>
		/// Key size is stored as given with no range check.
		/// </summary>
		private int keySize;



		#region public constructors

		/// <summary>
		/// Construct.
		/// </summary>
		public CertificateInfo()
		{
		}

		#endregion


		#region public properties
		
		/// <summary>
		/// Get default for new certificate.
		/// </summary>
		public static CertificateInfo Default
		{
			get { 
				// Each read builds a fresh instance, so the validity window starts two days back
				// from the current time and runs five years ahead.
				return new CertificateInfo{CommonName = "localhost", Organization = "Company", OrganizationalUnit = "Department", Street="Street", Locality="Locality", State="State", Country="AU", NotBefore= DateTime.Now.AddDays(-2), NotAfter= DateTime.Now.AddYears(5), KeySize=2048} ;
			}
		}
		
	    /// <summary>
		/// Get/set common name.
		/// </summary>
		public string CommonName {
			get { 
				return commonName;
			}
			set { 
				commonName = value;
			}
		}

		/// <summary>
		/// Get/set organization.
		/// </summary>
		public string Organization {
			get { 
				return organization;
			}
			set { 
				organization = value;
			}
		}

		/// <summary>
		/// Get/set organizational unit.
		/// </summary>
		public string OrganizationalUnit {
			get { 
				return organizationalUnit; 
			}
			set { 
				organizationalUnit = value;
			}
		}

		/// <summary>
		/// Get/set street.
		/// </summary>
		public string Street
		{
			get { 
				return street; 
			}
			set { 
				street = value;
			}
		}

		/// <summary>
		/// Get/set locality.
		/// </summary>
		public string Locality {
			get { 
				return locality; 
			}
			set { 
				locality = value;
			}
		}

		/// <summary>
		/// Get/set state of residence.
		/// </summary>
		public string State {
			get { 
				return state; 
			}
			set { 
				state = value;
			}
		}
		
		/// <summary>
		/// Get/set country of residence.
		/// </summary>
		public string Country {
			get { 
				return country; 
			}
			set { 
				country = value;
			}
		}

		/// <summary>
		/// Get/set date valid from.
		/// </summary>
		public DateTime NotBefore {
			get { 
				return dateFrom; 
			}
			set { 
				dateFrom = value;
			}
		}

		/// <summary>
		/// Get/set date valid to.
		/// </summary>
		public DateTime NotAfter {
			get { 
				return dateTo;
			}
			set { 
				dateTo = value;
			}
		}
		
		/// <summary>
		/// Get/set key size.
		/// </summary>
		public int KeySize {
			get
			{
				return keySize;
			}
			set
			{
				keySize = value;
			}
		}
		
		#endregion
	}
}
