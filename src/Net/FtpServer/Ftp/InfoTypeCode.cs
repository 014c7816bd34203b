using System;

namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// The system type a site reports in reply to SYST, which tells clients how to read its
	/// directory listings.
	/// </summary>
	internal class InfoTypeCode
	{
		internal static readonly InfoTypeCode UNIX = new InfoTypeCode("UNIX Type: L8");

		internal static readonly InfoTypeCode Windows = new InfoTypeCode("Windows_NT");

		private string code;

		private InfoTypeCode(string code)
		{
			this.code = code;
		}

		/// <summary>
		/// The text of the SYST reply.
		/// </summary>
		internal string Code
		{
			get { return code; }
		}

		/// <summary>
		/// The system type matching a site's listing format: Windows for a Windows/DOS format,
		/// UNIX otherwise.
		/// </summary>
		internal static InfoTypeCode FromListingFormat(string listingFormatID)
		{
			if (listingFormatID != null
				&& (listingFormatID.IndexOf("win", StringComparison.OrdinalIgnoreCase) >= 0
					|| listingFormatID.IndexOf("dos", StringComparison.OrdinalIgnoreCase) >= 0))
				return Windows;
			return UNIX;
		}

		public override string ToString()
		{
			return code;
		}
	}
}
