namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// The SameSite attribute of a cookie; the name is written into the Set-Cookie header.
	/// </summary>
	public enum SameSiteType
	{
		/// <summary>The cookie is sent with cross-site requests too.</summary>
		None,

		/// <summary>The cookie is sent with top-level cross-site navigation only.</summary>
		Lax,

		/// <summary>The cookie is sent with same-site requests only.</summary>
		Strict
	}
}
