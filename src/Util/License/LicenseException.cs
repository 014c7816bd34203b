using System;

namespace EnterpriseDT.Util.License
{
	/// <summary>
	/// A licensing error, with an optional error code from the licensing service.
	/// </summary>
	public class LicenseException : Exception
	{
		public LicenseException(string message) : base(message)
		{
		}

		public LicenseException(string code, string message) : base(message)
		{
			Code = code;
		}

		/// <summary>The error code, or null.</summary>
		public string Code { get; private set; }
	}

	/// <summary>
	/// A licence that is present but not acceptable.
	/// </summary>
	public class EDTLicenseException : LicenseException
	{
		public EDTLicenseException(string message) : base(message)
		{
		}
	}
}
