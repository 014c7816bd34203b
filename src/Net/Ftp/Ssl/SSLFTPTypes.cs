namespace EnterpriseDT.Net.Ftp.Ssl
{
	using System;
	using System.IO;
	using System.Security.Cryptography;
	using System.Security.Cryptography.X509Certificates;

	/// <summary>
	/// TLS versions, in increasing order. DETECT lets the platform choose.
	/// </summary>
	public enum SSLFTPSSLVersion
	{
		DETECT,
		TLS1,
		TLS11,
		TLS12,
		TLS13
	}

	/// <summary>
	/// Protection level of FTPS data connections (PROT P / PROT C).
	/// </summary>
	public enum SSLFTPDataProtectionType
	{
		Private,
		Clear
	}

	/// <summary>
	/// TLS cipher suites that may be negotiated (flags).
	/// </summary>
	[Flags]
	public enum SSLFTPCipherSuite
	{
		TLS_AES_128_GCM_SHA256 = 1,
		TLS_AES_256_GCM_SHA384 = 2,
		TLS_CHACHA20_POLY1305_SHA256 = 4,
		TLS_ECDHE_ECDSA_WITH_AES_128_GCM_SHA256 = 8,
		TLS_ECDHE_ECDSA_WITH_AES_256_GCM_SHA384 = 16,
		TLS_ECDHE_RSA_WITH_AES_128_GCM_SHA256 = 32,
		TLS_ECDHE_RSA_WITH_AES_256_GCM_SHA384 = 64,
		TLS_ECDHE_ECDSA_WITH_CHACHA20_POLY1305_SHA256 = 128,
		TLS_ECDHE_RSA_WITH_CHACHA20_POLY1305_SHA256 = 256,
		TLS_DHE_RSA_WITH_AES_128_GCM_SHA256 = 512,
		TLS_DHE_RSA_WITH_AES_256_GCM_SHA384 = 1024,
		TLS_ECDHE_RSA_WITH_AES_128_CBC_SHA256 = 2048,
		TLS_ECDHE_RSA_WITH_AES_256_CBC_SHA384 = 4096,
		SECURE_CIPHERS = TLS_AES_128_GCM_SHA256 | TLS_AES_256_GCM_SHA384 | TLS_CHACHA20_POLY1305_SHA256 |
			TLS_ECDHE_ECDSA_WITH_AES_128_GCM_SHA256 | TLS_ECDHE_ECDSA_WITH_AES_256_GCM_SHA384 |
			TLS_ECDHE_RSA_WITH_AES_128_GCM_SHA256 | TLS_ECDHE_RSA_WITH_AES_256_GCM_SHA384 |
			TLS_ECDHE_ECDSA_WITH_CHACHA20_POLY1305_SHA256 | TLS_ECDHE_RSA_WITH_CHACHA20_POLY1305_SHA256 |
			TLS_DHE_RSA_WITH_AES_128_GCM_SHA256 | TLS_DHE_RSA_WITH_AES_256_GCM_SHA384,
		ALL = SECURE_CIPHERS | TLS_ECDHE_RSA_WITH_AES_128_CBC_SHA256 | TLS_ECDHE_RSA_WITH_AES_256_CBC_SHA384
	}

	/// <summary>
	/// A TLS error of the FTPS client.
	/// </summary>
	[Serializable]
	public class SSLFTPException : FTPException
	{
		public SSLFTPException(string msg) : base(msg)
		{
		}

		public SSLFTPException(string format, params object[] args) : base(string.Format(format, args))
		{
		}
	}

	/// <summary>
	/// The connection is being (or has been) secured.
	/// </summary>
	public class SSLFTPSecureEventArgs : FTPEventArgs
	{
		private bool secured;

		public SSLFTPSecureEventArgs(bool secured)
		{
			this.secured = secured;
		}

		/// <summary>
		/// True when the control channel is secure.
		/// </summary>
		public bool Secured
		{
			get { return secured; }
		}
	}

	public delegate void SSLFTPSecureEventHandler(object sender, SSLFTPSecureEventArgs e);

	/// <summary>
	/// An X.509 certificate loaded from a file (PEM, DER or PKCS#12), optionally with a private key
	/// from a separate PEM key file.
	/// </summary>
	public class SSLFTPCertificate
	{
		private X509Certificate2 certificate;

		public SSLFTPCertificate(X509Certificate2 certificate)
		{
			this.certificate = certificate;
		}

		public X509Certificate2 Certificate
		{
			get { return certificate; }
		}

		public string CertFile { get; set; }
		public string CertFilePassword { get; set; }
		public string KeyFile { get; set; }
		public string KeyFilePassword { get; set; }

		public static SSLFTPCertificate CreateFromFile(string certFile)
		{
			return CreateFromFile(certFile, null);
		}

		/// <summary>
		/// Loads a certificate file; returns null when certFile is null.
		/// </summary>
		public static SSLFTPCertificate CreateFromFile(string certFile, string password)
		{
			if (certFile == null)
				return null;
			byte[] data = File.ReadAllBytes(certFile);
			X509Certificate2 cert;
			X509ContentType type = X509Certificate2.GetCertContentType(data);
			if (type == X509ContentType.Pkcs12)
				cert = X509CertificateLoader.LoadPkcs12(data, password);
			else
				cert = X509CertificateLoader.LoadCertificate(data);
			SSLFTPCertificate c = new SSLFTPCertificate(cert);
			c.CertFile = certFile;
			c.CertFilePassword = password;
			return c;
		}

		/// <summary>
		/// Attaches the private key in a PEM file (encrypted when password is given).
		/// </summary>
		public void AssociatePrivateKey(string keyFile, string password)
		{
			string pem = File.ReadAllText(keyFile);
			X509Certificate2 withKey = string.IsNullOrEmpty(password)
				? X509Certificate2.CreateFromPem(certificate.ExportCertificatePem(), pem)
				: X509Certificate2.CreateFromEncryptedPem(certificate.ExportCertificatePem(), pem, password);
			// Keys created from PEM are ephemeral; a PKCS#12 round trip makes them usable by TLS.
			certificate = X509CertificateLoader.LoadPkcs12(withKey.Export(X509ContentType.Pkcs12), null);
			KeyFile = keyFile;
			KeyFilePassword = password;
		}

		public override bool Equals(object obj)
		{
			SSLFTPCertificate other = obj as SSLFTPCertificate;
			return other != null && other.certificate.Thumbprint == certificate.Thumbprint;
		}

		public override int GetHashCode()
		{
			return certificate.Thumbprint.GetHashCode();
		}

		public override string ToString()
		{
			return certificate.Subject;
		}
	}
}
