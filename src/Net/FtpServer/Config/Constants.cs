using System.Text;

namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// Fixed values of the configuration.
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// The encoding of a site whose Encoding is not set: UTF-8 without a byte-order mark.
		/// </summary>
		internal static readonly Encoding DefaultEncoding = new UTF8Encoding(false);
	}
}
