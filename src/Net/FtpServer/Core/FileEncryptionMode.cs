namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// How files are encrypted at rest (stored as int in the Site and User tables).
	/// </summary>
	public enum FileEncryptionMode
	{
		/// <summary>Files are stored as sent.</summary>
		None = 0,
		/// <summary>The user follows the site's setting.</summary>
		Inherit = 1,
		/// <summary>Files are encrypted.</summary>
		Encrypt = 2
	}
}
