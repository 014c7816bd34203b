namespace EnterpriseDT.Net.Ssh
{
	using System;

	/// <summary>
	/// SSH user authentication methods a user or site allows (stored as flags).
	/// </summary>
	[Flags]
	public enum SSHAuthenticationType
	{
		Password = 1,
		PublicKey = 2,
		KeyboardInteractive = 4,
		All = Password | PublicKey | KeyboardInteractive
	}

	/// <summary>
	/// SSH client authentication method.
	/// </summary>
	public enum AuthenticationType
	{
		Password,
		PublicKey,
		PublicKeyAndPassword,
		KeyboardInteractive
	}

	/// <summary>
	/// SSH ciphers (stored as flags).
	/// </summary>
	[Flags]
	public enum SSHCipherAlgorithm
	{
		TripleDES = 1,
		Blowfish = 2,
		AES128 = 4,
		AES192 = 8,
		AES256 = 16,
		AES128CTR = 32,
		AES192CTR = 64,
		AES256CTR = 128,
		AES128GCM = 256,
		AES256GCM = 512,
		All = TripleDES | Blowfish | AES128 | AES192 | AES256 | AES128CTR | AES192CTR | AES256CTR | AES128GCM | AES256GCM
	}

	/// <summary>
	/// SSH compression algorithms (stored as flags). AllPreferZlib allows both and offers zlib first.
	/// </summary>
	[Flags]
	public enum SSHCompressionAlgorithm
	{
		None = 1,
		Zlib = 2,
		All = None | Zlib,
		AllPreferZlib = All | 4
	}

	/// <summary>
	/// SSH message authentication codes (stored as flags).
	/// </summary>
	[Flags]
	public enum SSHMACAlgorithm
	{
		HMACSHA1 = 1,
		HMACSHA196 = 2,
		HMACMD5 = 4,
		HMACMD596 = 8,
		HMACSHA256 = 16,
		HMACSHA512 = 32,
		HMACSHA256ETM = 64,
		HMACSHA512ETM = 128,
		All = HMACSHA1 | HMACSHA196 | HMACMD5 | HMACMD596 | HMACSHA256 | HMACSHA512 | HMACSHA256ETM | HMACSHA512ETM
	}

	/// <summary>
	/// SSH host key algorithms (stored as flags).
	/// </summary>
	[Flags]
	public enum SSHPublicKeyAlgorithm
	{
		DSA = 1,
		RSA = 2,
		ECDSA = 4,
		Ed25519 = 8,
		RSA_SHA2_256 = 16,
		RSA_SHA2_512 = 32,
		ALL = DSA | RSA | ECDSA | Ed25519 | RSA_SHA2_256 | RSA_SHA2_512
	}

	/// <summary>
	/// SSH key exchange methods (stored as flags).
	/// </summary>
	[Flags]
	public enum SSHKeyExchangeMethod
	{
		DiffieHellmanGroup1SHA1 = 1,
		DiffieHellmanGroup14SHA1 = 2,
		DiffieHellmanGroupExchangeSHA1 = 4,
		DiffieHellmanGroupExchangeSHA256 = 8,
		DiffieHellmanGroup14SHA256 = 16,
		DiffieHellmanGroup16SHA512 = 32,
		ECDHSHA2Nistp256 = 64,
		ECDHSHA2Nistp384 = 128,
		ECDHSHA2Nistp521 = 256,
		Curve25519SHA256 = 512,
		All = DiffieHellmanGroup1SHA1 | DiffieHellmanGroup14SHA1 | DiffieHellmanGroupExchangeSHA1 |
			DiffieHellmanGroupExchangeSHA256 | DiffieHellmanGroup14SHA256 | DiffieHellmanGroup16SHA512 |
			ECDHSHA2Nistp256 | ECDHSHA2Nistp384 | ECDHSHA2Nistp521 | Curve25519SHA256
	}
}
