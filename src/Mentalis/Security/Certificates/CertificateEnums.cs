using System;

namespace EnterpriseDT.Mentalis.Security.Certificates
{
	/// <summary>
	/// Side for which a certificate is used.
	/// </summary>
	internal enum AuthType
	{
		Client = 1,
		Server = 2,
	}

	/// <summary>
	/// Options for building and checking a certificate chain.
	/// </summary>
	internal enum CertificateChainOptions
	{
		Default = 0,
		RevocationCheckEndCert = 0x10000000,
		RevocationCheckChain = 0x20000000,
		RevocationCheckChainExcludeRoot = 0x40000000,
		RevocationCacheEndCert = 1,
		/// <summary>
		/// 0x80000000 exceeds int.MaxValue, so the unchecked cast stores it as -2147483648. It
		/// still combines with the other bits through OR.
		/// </summary>
		RevocationCheckCacheOnly = unchecked((int)0x80000000),
		CacheOnlyUrlRetrieval = 4,
		DisablePass1QualityFiltering = 0x40,
		ReturnLowerQualityContexts = 0x80,
		DisableAuthRootAutoUpdate = 0x100,
	}

	/// <summary>
	/// Format of a certificate store.
	/// </summary>
	internal enum CertificateStoreType
	{
		SerializedStore = 1,
		Pkcs7Message = 2,
	}

	/// <summary>
	/// Hash algorithm used with certificates.
	/// </summary>
	internal enum HashType
	{
		SHA1 = 3,
		MD5 = 4,
		/// <summary>
		/// Default shares value 3 with SHA1, so converting the value back to text may give either
		/// name.
		/// </summary>
		Default = 3,
	}

	/// <summary>
	/// Permitted uses of a certificate's key.
	/// </summary>
	[Flags]
	internal enum KeyUsage
	{
		/// <summary>
		/// These are single bits and combine freely. Example: DigitalSignature | KeyEncipherment =
		/// 160.
		/// </summary>
		DataEncipherment = 16,
		DigitalSignature = 128,
		KeyAgreement = 8,
		KeyCertSign = 4,
		KeyEncipherment = 32,
		NonRepudiation = 64,
		CrlSign = 2,
	}

	/// <summary>
	/// Location of a key set.
	/// </summary>
	internal enum KeysetLocation
	{
		Default = 0,
		LocalMachine = 32,
		CurrentUser = 4096,
	}
}
