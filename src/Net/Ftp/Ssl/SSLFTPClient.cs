namespace EnterpriseDT.Net.Ftp.Ssl
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.IO.Compression;
	using System.Net.Security;
	using System.Net.Sockets;
	using System.Security.Authentication;
	using System.Security.Cryptography.X509Certificates;
	using EnterpriseDT.Util.Debug;

	/// <summary>
	/// FTPS client: explicit (AUTH TLS) and implicit TLS on the control channel, PBSZ/PROT
	/// protection of data channels, CCC and MODE Z, over SslStream.
	/// </summary>
	public class SSLFTPClient : FTPClient
	{
		private static readonly Logger log = Logger.GetLogger("SSLFTPClient");

		private bool isImplicitFTPS;
		private SSLFTPSSLVersion minSSLVersion = SSLFTPSSLVersion.TLS12;
		private SSLFTPSSLVersion maxSSLVersion = SSLFTPSSLVersion.TLS13;
		private SSLFTPCipherSuite cipherSuites = SSLFTPCipherSuite.SECURE_CIPHERS;
		private SSLFTPCertificate clientCertificate;
		private SSLFTPCertificate serverCertificate;
		private SSLFTPCertificate serverValidationCertificate;
		private string serverCommonName;
		private SSLFTPDataProtectionType dataProtection = SSLFTPDataProtectionType.Clear;
		private bool modeZ;
		private SslStream controlSsl;

		public SSLFTPClient()
		{
			logTag = new LogTag("SSLFTPClient");
		}

		/// <summary>
		/// True for implicit FTPS: TLS starts as soon as the control socket connects.
		/// </summary>
		public bool IsImplicitFTPS
		{
			get { return isImplicitFTPS; }
			set { CheckConnection(false); isImplicitFTPS = value; }
		}

		public SSLFTPSSLVersion MinSSLVersion
		{
			get { return minSSLVersion; }
			set { minSSLVersion = value; }
		}

		public SSLFTPSSLVersion MaxSSLVersion
		{
			get { return maxSSLVersion; }
			set { maxSSLVersion = value; }
		}

		public SSLFTPCipherSuite CipherSuites
		{
			get { return cipherSuites; }
			set { cipherSuites = value; }
		}

		public SSLFTPCertificate ClientCertificate
		{
			get { return clientCertificate; }
			set { clientCertificate = value; }
		}

		/// <summary>
		/// The certificate the server presented, once the control channel is secure.
		/// </summary>
		public SSLFTPCertificate ServerCertificate
		{
			get { return serverCertificate; }
		}

		/// <summary>
		/// When set, the server certificate is trusted if it is this certificate or is issued by it.
		/// </summary>
		public SSLFTPCertificate ServerValidationCertificate
		{
			get { return serverValidationCertificate; }
			set { serverValidationCertificate = value; }
		}

		/// <summary>
		/// Name checked against the server certificate (and sent as SNI); RemoteHost when null.
		/// </summary>
		public string ServerCommonName
		{
			get { return serverCommonName; }
			set { serverCommonName = value; }
		}

		/// <summary>
		/// Data connections reuse the control connection's TLS session when the server allows it
		/// (SslStream resumes sessions to the same host by itself).
		/// </summary>
		public bool UseSessionResumption { get; set; } = true;

		public bool SessionResumptionRequiresExtendedMasterSecret { get; set; }

		/// <summary>
		/// Send the server name indication (SNI) extension in the TLS ClientHello.
		/// </summary>
		public bool UseClientHelloExtension { get; set; } = true;

		public bool IsControlChannelSecure
		{
			get { return controlSsl != null; }
		}

		private SslProtocols GetProtocols()
		{
			SSLFTPSSLVersion min = minSSLVersion == SSLFTPSSLVersion.DETECT ? SSLFTPSSLVersion.TLS12 : minSSLVersion;
			SSLFTPSSLVersion max = maxSSLVersion == SSLFTPSSLVersion.DETECT ? SSLFTPSSLVersion.TLS13 : maxSSLVersion;
			if (minSSLVersion == SSLFTPSSLVersion.DETECT && maxSSLVersion == SSLFTPSSLVersion.DETECT)
				return SslProtocols.None;
			SslProtocols p = SslProtocols.None;
			if (min <= SSLFTPSSLVersion.TLS1 && max >= SSLFTPSSLVersion.TLS1) p |= SslProtocols.Tls;
			if (min <= SSLFTPSSLVersion.TLS11 && max >= SSLFTPSSLVersion.TLS11) p |= SslProtocols.Tls11;
			if (min <= SSLFTPSSLVersion.TLS12 && max >= SSLFTPSSLVersion.TLS12) p |= SslProtocols.Tls12;
			if (min <= SSLFTPSSLVersion.TLS13 && max >= SSLFTPSSLVersion.TLS13) p |= SslProtocols.Tls13;
			if (p == SslProtocols.None)
				throw new SSLFTPException("Minimum SSL version {0} cannot be greater than maximum version {1}.", minSSLVersion, maxSSLVersion);
			return p;
		}

		private CipherSuitesPolicy GetCipherPolicy()
		{
			if (cipherSuites == SSLFTPCipherSuite.ALL || !OperatingSystem.IsLinux())
				return null;
			List<TlsCipherSuite> suites = new List<TlsCipherSuite>();
			foreach (SSLFTPCipherSuite s in Enum.GetValues(typeof(SSLFTPCipherSuite)))
			{
				TlsCipherSuite t;
				if (s != SSLFTPCipherSuite.SECURE_CIPHERS && s != SSLFTPCipherSuite.ALL &&
					(cipherSuites & s) == s && Enum.TryParse(s.ToString(), out t))
					suites.Add(t);
			}
			return new CipherSuitesPolicy(suites);
		}

		private SslClientAuthenticationOptions GetOptions()
		{
			SslClientAuthenticationOptions o = new SslClientAuthenticationOptions();
			string name = serverCommonName ?? remoteHost;
			o.TargetHost = UseClientHelloExtension ? name : "";
			o.EnabledSslProtocols = GetProtocols();
			o.CipherSuitesPolicy = GetCipherPolicy();
			o.RemoteCertificateValidationCallback = ValidateServerCertificate;
			if (clientCertificate != null)
				o.ClientCertificates = new X509CertificateCollection(new X509Certificate[] { clientCertificate.Certificate });
			return o;
		}

		private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			X509Certificate2 cert = certificate as X509Certificate2 ??
				(certificate == null ? null : X509CertificateLoader.LoadCertificate(certificate.GetRawCertData()));
			if (controlSsl == null && cert != null)
				serverCertificate = new SSLFTPCertificate(cert);
			if (serverValidationCertificate != null && cert != null)
			{
				X509Certificate2 trusted = serverValidationCertificate.Certificate;
				if (trusted.Thumbprint == cert.Thumbprint)
					return true;
				X509Chain own = new X509Chain();
				own.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
				own.ChainPolicy.CustomTrustStore.Add(trusted);
				own.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
				if (own.Build(cert))
					errors &= ~SslPolicyErrors.RemoteCertificateChainErrors;
			}
			switch (serverValidation)
			{
				case SecureFTPServerValidationType.None:
					return true;
				case SecureFTPServerValidationType.AutomaticNoNameCheck:
					return (errors & ~SslPolicyErrors.RemoteCertificateNameMismatch) == SslPolicyErrors.None;
				case SecureFTPServerValidationType.Callback:
					ServerValidationEventArgs e = new ServerValidationEventArgs();
					e.ServerCertificate = cert;
					e.SslPolicyErrors = errors;
					e.IsValid = errors == SslPolicyErrors.None;
					RaiseValidatingServer(e);
					return e.IsValid;
				default:
					if (errors != SslPolicyErrors.None)
						log.Error("Server certificate rejected: " + errors);
					return errors == SslPolicyErrors.None;
			}
		}

		private void SecureControlStream()
		{
			SslStream ssl = new SslStream(controlStream, true);
			try
			{
				ssl.AuthenticateAsClient(GetOptions());
			}
			catch (AuthenticationException e)
			{
				ssl.Dispose();
				throw new SSLFTPException("TLS negotiation failed: " + e.Message);
			}
			controlSsl = ssl;
			controlStream = ssl;
			log.Debug("Control channel secured with " + ssl.SslProtocol + " " + ssl.NegotiatedCipherSuite);
		}

		protected override void OnControlConnected()
		{
			controlSsl = null;
			dataProtection = SSLFTPDataProtectionType.Clear;
			modeZ = false;
			if (isImplicitFTPS)
			{
				SecureControlStream();
				dataProtection = SSLFTPDataProtectionType.Private;
			}
		}

		/// <summary>
		/// Secures the data channel of an implicit FTPS connection (PBSZ 0, PROT P).
		/// </summary>
		public void Auth()
		{
			Pbsz(0);
			Prot(SSLFTPDataProtectionType.Private);
		}

		/// <summary>
		/// Secures the control channel with AUTH TLS and, when protectData is set, the data
		/// channel with PBSZ 0 and PROT P.
		/// </summary>
		public void Auth(SSLFTPSSLVersion min, SSLFTPSSLVersion max, bool protectData)
		{
			minSSLVersion = min;
			maxSSLVersion = max;
			if (!IsControlChannelSecure)
			{
				ValidateReply(SendCommand("AUTH TLS"), "234");
				SecureControlStream();
			}
			if (protectData)
			{
				Pbsz(0);
				Prot(SSLFTPDataProtectionType.Private);
			}
		}

		public void Pbsz(int size)
		{
			ValidateReply(SendCommand("PBSZ " + size), "200");
		}

		public void Prot(SSLFTPDataProtectionType type)
		{
			ValidateReply(SendCommand(type == SSLFTPDataProtectionType.Private ? "PROT P" : "PROT C"), "200");
			dataProtection = type;
		}

		/// <summary>
		/// Returns the control channel to clear text (CCC) after login.
		/// </summary>
		public void ClearControlChannel()
		{
			if (controlSsl == null)
				return;
			ValidateReply(SendCommand("CCC"), "200");
			if ((compatFlags & SecureFTPCompatibilityFlags.DisableControlSSLClosure) == 0)
			{
				try
				{
					controlSsl.ShutdownAsync().Wait(timeout);
				}
				catch (Exception e)
				{
					log.Warn("TLS shutdown of the control channel failed: " + e.Message);
				}
			}
			controlSsl = null;
			controlStream = new NetworkStream(controlSocket.Socket, false);
		}

		/// <summary>
		/// Switches data transfers to zlib compression (MODE Z).
		/// </summary>
		public void EnableModeZCompression()
		{
			ValidateReply(SendCommand("MODE Z"), "200");
			modeZ = true;
		}

		protected override Stream WrapDataStream(Stream stream, bool upload)
		{
			Stream s = stream;
			if (dataProtection == SSLFTPDataProtectionType.Private)
			{
				SslStream ssl = new SslStream(stream, false);
				ssl.AuthenticateAsClient(GetOptions());
				s = ssl;
			}
			if (modeZ)
				s = new ZLibStream(s, upload ? CompressionMode.Compress : CompressionMode.Decompress, false);
			return s;
		}

		public override void Quit()
		{
			try
			{
				base.Quit();
			}
			finally
			{
				controlSsl = null;
			}
		}

		public override void QuitImmediately()
		{
			base.QuitImmediately();
			controlSsl = null;
		}
	}
}
