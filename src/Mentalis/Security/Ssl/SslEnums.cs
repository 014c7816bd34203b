using System;

namespace EnterpriseDT.Mentalis.Security.Ssl
{
	/// <summary>
	/// End of the connection.
	/// </summary>
	internal enum ConnectionEnd
	{
		Server = 0,
		Client = 1,
	}

	/// <summary>
	/// Control operations on a secure connection.
	/// </summary>
	internal enum ControlType
	{
		ShutdownSSL = 0,
		Close = 1,
		Renegotiate = 2,
		ClientHello = 3,
	}

	/// <summary>
	/// How the remote credentials are verified.
	/// </summary>
	internal enum CredentialVerification
	{
		Manual = 0,
		Auto = 1,
		AutoWithoutCName = 2,
		None = 3,
	}

	/// <summary>
	/// Kind of data processed.
	/// </summary>
	internal enum DataType
	{
		ApplicationData = 0,
		ProtocolData = 1,
	}

	/// <summary>
	/// Hash algorithm.
	/// </summary>
	internal enum HashType
	{
		/// <summary>
		/// These numbers differ from the certificate HashType, where SHA1 is 3. Never cast one enum
		/// to the other.
		/// </summary>
		MD5 = 0,
		SHA1 = 1,
		SHA256 = 2,
	}

	/// <summary>
	/// Secure protocol versions.
	/// </summary>
	[Flags]
	public enum SecureProtocol
	{
		/// <summary>
		/// These are bits and combine freely. Example: Tls12 | Tls13 = 48.
		/// </summary>
		None = 0,
		Ssl3 = 2,
		Tls1 = 4,
		Tls11 = 8,
		Tls12 = 16,
		Tls13 = 32,
	}

	/// <summary>
	/// Security options of a connection.
	/// </summary>
	[Flags]
	internal enum SecurityFlags
	{
		/// <summary>
		/// Default is zero, so HasFlag(Default) is true for every value. Test the specific bits
		/// instead.
		/// </summary>
		Default = 0,
		MutualAuthentication = 1,
		DontSendEmptyRecord = 2,
		IgnoreMaxProtocol = 4,
		DisableSessionResumption = 8,
		DisableClientHelloExtension = 16,
		DisableExtendedMasterSecretSessionResumption = 32,
		AllowCustomDHGroups = 64,
	}

	/// <summary>
	/// Notifies that bytes were transferred on a socket.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="byteCount">Number of bytes transferred.</param>
	public delegate void SocketTransferEventDelegate(object sender, int byteCount);

	/// <summary>
	/// Result of processing SSL data.
	/// </summary>
	internal enum SslStatus
	{
		/// <summary>
		/// The values are distinct and are not flags, so compare with == only.
		/// </summary>
		OK = 0,
		ContinueNeeded = 1,
		MessageIncomplete = 2,
		ShutdownSSL = 3,
		Close = 4,
	}
}
