namespace EnterpriseDT.Mentalis.Security.Tools
{
	/// <summary>
	/// Option bits for creating a certificate (see CertificateSettings.GetCertificateOptions).
	/// </summary>
	internal enum CertificateProperties : uint
	{
		/// <summary>
		/// The certificate is not marked as a certificate authority.
		/// </summary>
		OPT_DISABLE_CA = 1,
		/// <summary>
		/// The private key is stored with the certificate instead of being referenced.
		/// </summary>
		OPT_ADD_PRIVATE_KEY = 2
	}
}
