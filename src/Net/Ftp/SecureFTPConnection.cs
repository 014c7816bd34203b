using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Socks;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ftp.Ssl;
using EnterpriseDT.Net.Ftp.Ssh;
using EnterpriseDT.Net.Ssh;
using EnterpriseDT.Net.Proxy;

namespace EnterpriseDT.Net.Ftp
{
	/// <summary>
	/// Provides FTP/FTPS/SFTP/SCP file transfer capability to an application.
	/// </summary>
	[Serializable()]
	public partial class SecureFTPConnection : ExFTPConnection, ISerializable
	{
		private System.ComponentModel.Container components;
		
		private static Logger log;
		
		private SSLFTPClient sslFTPClient;
		
		private SSHFTPClient sshFTPClient;
		
		private SSHSCPClient sshSCPClient;
		
		private static ArrayList simpleXmlProperties;
		
		/// <summary>
		/// Initializes static variables of SecureFTPConnection.
		/// </summary>
		static SecureFTPConnection() {			
			log = Logger.GetLogger("SecureFTPConnection");
			simpleXmlProperties = new ArrayList();
			try {
				simpleXmlProperties.Add("AuthenticationMethod");
				simpleXmlProperties.Add("AutoSecure");
				simpleXmlProperties.Add("CipherSuites");
				simpleXmlProperties.Add("ClientPrivateKeyFile");
				simpleXmlProperties.Add("ClientPrivateKeyPassphrase");
				simpleXmlProperties.Add("DefaultPermissions");
				simpleXmlProperties.Add("PreferredCipherAlgorithms");
				simpleXmlProperties.Add("PreferredHostKeyAlgorithms");
				simpleXmlProperties.Add("PreferredKeyExchangeMethods");
				simpleXmlProperties.Add("RetryAuthentication");
				simpleXmlProperties.Add("ServerCommonName");
				simpleXmlProperties.Add("ServerCompatibility");
				simpleXmlProperties.Add("SSHWindowSize");
				simpleXmlProperties.Add("SSHMaxPacketSize");
				simpleXmlProperties.Add("SSHMaxQueuedReadRequests");
				simpleXmlProperties.Add("MaxSSLVersion");
				simpleXmlProperties.Add("MinSSLVersion");
				simpleXmlProperties.Add("SSLVersion");
				simpleXmlProperties.Add("SendInitialWindowAdjust");
				simpleXmlProperties.Add("ParallelTransferMode");				
				simpleXmlProperties.Add("ServerValidation");
				simpleXmlProperties.Add("UMask");
				simpleXmlProperties.Add("UseSessionResumption");
				simpleXmlProperties.Add("SessionResumptionRequiresExtendedMasterSecret");
				simpleXmlProperties.Add("UseClientHelloExtension");
				simpleXmlProperties.Add("UseUnencryptedCommands");
				simpleXmlProperties.Add("UseUnencryptedData");
				
				System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
				
				log.Debug("Running .NET standard version");
			}
			catch (Exception e) {
				log.Error("Type initializer failed: ", null, e);
			}
		}
	
		/// <summary>
		/// Initializes a new instance of the SecureFTPConnection class. 
		/// </summary>
		/// <param name="container"></param>
		public SecureFTPConnection(System.ComponentModel.IContainer container) : this()
		{
			container.Add(this);
		}
		
		SSLFTPSSLVersion minSslVersion = SSLFTPSSLVersion.TLS12;
		
		SSLFTPSSLVersion maxSslVersion = SSLFTPSSLVersion.TLS13;
		
		/// <summary>
		/// Constructor
		/// </summary>
		private SecureFTPConnection(SSLFTPClient sslFTPClient) : base(sslFTPClient)
		{
			this.sslFTPClient = sslFTPClient;
			sshFTPClient = new SSHFTPClient();
			sshSCPClient = new SSHSCPClient();
			sshSCPClient.KnownHosts = sshFTPClient.KnownHosts;
			
			// synchronize log tags
			this.LogTag = this.LogTag;
			
			// synchronize proxies
			sshFTPClient.ProxySettings = sslFTPClient.ProxySettings;
			sshSCPClient.ProxySettings = sslFTPClient.ProxySettings;
					
			// add event handler to all clients
			sshFTPClient.CommandSent += new FTPMessageHandler(ftpClient_CommandSent);
			sshSCPClient.CommandSent += new FTPMessageHandler(ftpClient_CommandSent);
			sshFTPClient.ReplyReceived += new FTPMessageHandler(ftpClient_ReplyReceived);
			sshSCPClient.ReplyReceived += new FTPMessageHandler(ftpClient_ReplyReceived);
			sshFTPClient.ValidatingServer += new ServerValidationHandler(OnValidateServer);
			sshSCPClient.ValidatingServer += new ServerValidationHandler(OnValidateServer);
			this.sslFTPClient.ValidatingServer += new ServerValidationHandler(OnValidateServer);
			
			// translate events
			sshFTPClient.BytesTransferred += new BytesTransferredHandler(ftpClient_BytesTransferred);
			sshSCPClient.BytesTransferred += new BytesTransferredHandler(ftpClient_BytesTransferred);
			
			// Set permitted SSL/TLS versions
			SetDotNETSSLVersion(minSslVersion, maxSslVersion);
		}
		
		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		public SecureFTPConnection(SerializationInfo information, StreamingContext context) :
			base(information, context)
		{
			// Set permitted SSL/TLS versions
			SetDotNETSSLVersion(minSslVersion, maxSslVersion);
		}
		
		/// <summary>
		/// Universal Resource Locator specifying host-name or IP address of the FTP server.  
		/// </summary>
		/// <remarks>
		/// If the URL ends with a port-number in a valid format, this value is also assigned to
		/// the <c>ServerPort</c> property.
		/// </remarks>
		/// <value>The domain-name or IP address of the FTP server</value>
		[DefaultValue(null)]
		[Category("Connection")]
		[Description("The domain-name or IP address of the FTP server.")]
		[PropertyOrder(1)]
		public override string ServerAddress {
			set {
				bool changed = ServerAddress != value;
				sslFTPClient.RemoteHost = value;
				sshFTPClient.RemoteHost = value;
				sshSCPClient.RemoteHost = value;
				httpClient.RemoteHost = value;
				if (changed)
					OnPropertyChanged("ServerAddress");
			}
			get { 
				return base.ServerAddress;
			}
		}
		/// <summary>
		/// Port on the server to which to connect the control-channel.
		/// </summary>
		/// <value>Port on the server to which to connect the control-channel.</value>
		[DefaultValue(21)]
		[Category("Connection")]
		[Description("Port on the server to which to connect the control-channel.")]
		[PropertyOrder(2)]
		public override int ServerPort {
			set {			
				bool changed = !ServerPort.Equals(value);
				sslFTPClient.ControlPort = value;
				sshFTPClient.ControlPort = value;
				sshSCPClient.ControlPort = value;
				httpClient.ControlPort = value;
				if (changed)
					OnPropertyChanged("ServerPort");
			}
			get { 
				return base.ServerPort;
			}
		}
		/// <summary>
		/// User-name of account on the server.
		/// </summary>
		/// <value>User-name of account on the server.</value>
		[DefaultValue(null)]
		[Category("Connection")]
		[Description("User-name of account on the server.")]
		[PropertyOrder(3)]
		public override string UserName {
			set {						
				bool changed = UserName != value;
				sshFTPClient.UserName = value;
				sshSCPClient.UserName = value;
				httpClient.UserName = value;
				base.UserName = value;
				if (changed)
					OnPropertyChanged("UserName");
			}
			get { 
				return base.UserName;
			}
		}
		/// <summary>
		/// Password of account on the server.
		/// </summary>
		/// <value>Password of account on the server.</value>
		[DefaultValue(null)]
		[Category("Connection")]
		[Description("Password of account on the server.")]
		[PasswordPropertyText(true)]
		[PropertyOrder(4)]
		public override string Password {
			set {			
				bool changed = Password != value;
				sshFTPClient.Password = value;
				sshSCPClient.Password = value;
				httpClient.Password = value;
				base.Password = value;
				if (changed)
					OnPropertyChanged("Password");
			}
			get { 
				return base.Password;
			}
		}
		/// <summary>
		/// File transfer protocol to use.
		/// </summary>
		/// <value>File transfer protocol</value>
		[DefaultValue(FileTransferProtocol.FTP)]
		[Description("File transfer protocol to use.")]
		[Category("Connection")]
		[PropertyOrder(0)]
		[RefreshProperties(RefreshProperties.All)]
		public override FileTransferProtocol Protocol { 
			set {
				// explicitly disallow switching protocols while logged in				
				CheckConnection(false);
				
				bool changed = !(ftpType.Equals(value));
				if (value == FileTransferProtocol.SFTP) {
					// disable sleep in parallel data transfers - does not work with SFTP
					MultiTransferSleepEnabled = false;
					ActiveClient = sshFTPClient;
				} else if (value == FileTransferProtocol.SCP) {
					// disable sleep in parallel data transfers - does not work with SCP
					MultiTransferSleepEnabled = false;
					ActiveClient = sshSCPClient;
				} else if (value == FileTransferProtocol.HTTP) {
					ActiveClient = httpClient;
				} else {
					ActiveClient = sslFTPClient;
				}
				// if default port set, change it to new port
				if (ServerPort == GetDefaultServerPort(ftpType))
					ServerPort = GetDefaultServerPort(value);
				
				ftpType = value; 
				
				if (changed)
					OnPropertyChanged("Protocol");
			}
			get { return ftpType; }
		}
		/// <summary>
		/// Controls maximum transfer rate in bytes/sec.
		/// </summary>
		/// <value>Maximum transfer rate in bytes/sec.</value>
		[DefaultValue(-1)]
		[Category("Transfer")]
		[Description("Controls maximum transfer rate in bytes/sec.")]
		public override int MaxTransferRate {
			set {
				log.Debug("Setting transfer limit of {0} bytes/sec", value);
				bool changed = !(base.MaxTransferRate.Equals(value));
				sslFTPClient.MaxTransferRate = value;
				sshFTPClient.MaxTransferRate = value;
				sshSCPClient.MaxTransferRate = value;
				httpClient.MaxTransferRate = value;
				if (changed)
					OnPropertyChanged("MaxTransferRate");
			}
			get { 
				return base.MaxTransferRate; 
			}
		}
		/// <summary>
		/// Enable/disable compression for transfers.
		/// </summary>
		/// <value>Whether to use compression or not.</value>
		[DefaultValue(false)]
		[Category("Transfer")]
		[Description("Enable/disable compression for transfers.")]
		public override bool CompressionPreferred {
			get {
				return compressionPreferred_;
			}
			set {
				bool changed = !(compressionPreferred_.Equals(value));
				compressionPreferred_ = value;
				if (changed) {					
					if (compressionPreferred_) {
						if (ftpType == FileTransferProtocol.SFTP || ftpType == FileTransferProtocol.SCP) {
							EnableSFTPCompression();
						} else {
							if (ftpType != FileTransferProtocol.HTTP) {
								if (IsConnected) {
									try {
										sslFTPClient.EnableModeZCompression();
									} catch (Exception e) {
										log.Warn("Failed to enable MODE Z compression: " + e.Message);
									}
								}
							}
						}
					} else {						
						if (ftpType == FileTransferProtocol.SFTP || ftpType == FileTransferProtocol.SCP) {
							DisableSFTPCompression();
						}
					}						
					OnPropertyChanged("CompressionPreferred");
				}
			}
		}		

		private void EnableSFTPCompression() {			
			SSHCompressionAlgorithm comp = sshFTPClient.PreferredCompressionAlgorithms;
			if ((comp & SSHCompressionAlgorithm.Zlib) != 0) {				
				// On client, none is always supported - so we must set AllPreferredZlib if it is not already
				if ((comp & SSHCompressionAlgorithm.None) != 0) {
					sshFTPClient.PreferredCompressionAlgorithms = SSHCompressionAlgorithm.AllPreferZlib;
					sshSCPClient.PreferredCompressionAlgorithms = SSHCompressionAlgorithm.AllPreferZlib;
				}
				log.Debug("zlib compression preferred");
			} else {
				// Always prefer zlib here
				sshFTPClient.PreferredCompressionAlgorithms = SSHCompressionAlgorithm.AllPreferZlib;
				sshSCPClient.PreferredCompressionAlgorithms = SSHCompressionAlgorithm.AllPreferZlib;
				log.Warn("PreferredCompressionAlgorithms changed to prefer zlib");
			}
		}
		
		private void DisableSFTPCompression() {			
			if ((sshFTPClient.PreferredCompressionAlgorithms & SSHCompressionAlgorithm.Zlib) != 0) {
				sshFTPClient.PreferredCompressionAlgorithms = SSHCompressionAlgorithm.All;
				sshSCPClient.PreferredCompressionAlgorithms = SSHCompressionAlgorithm.All;
				log.Info("none compression preferred");
			}
		}

		[Obsolete("Use ProxySettings")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SocksContext SocksProxySettings {
			set {
				sslFTPClient.SocksContext = value;
				sshFTPClient.SocksContext = value;
				sshSCPClient.SocksContext = value;
			}
			get { 
				return ExActiveClient.SocksContext;
			}
		}
		
		/// <summary>
		/// Settings for HTTP and SOCKS proxies.
		/// </summary>
		[Description("Settings for HTTP and SOCKS proxies.")]
		[Category("Connection")]
		[DefaultValue(null)]
		[PropertyOrder(9)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public override ProxySettings ProxySettings {
			set {
				bool changed = !(Equals(ProxySettings, value));
				sslFTPClient.ProxySettings = value;
				sshFTPClient.ProxySettings = value;
				sshSCPClient.ProxySettings = value;
				httpClient.ProxySettings = value;
				if (value != null)
					value.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnProxySettingsChanged);
				
				if (changed) {
					OnPropertyChanged("ProxySettings");
				}
			}
			get { 
				return ExActiveClient.ProxySettings;
			}
		}
		
		/// <summary>
		/// The character-encoding to use for commands.
		/// </summary>
		/// <value>The character-encoding to use for commands.</value>
		[Description("The character-encoding to use for commands.")]
		[Category("FTP/FTPS/SFTP")]
		[DefaultValue(null)]
		public override Encoding CommandEncoding { 
			set {
				bool changed = CommandEncoding!=value;
				sslFTPClient.ControlEncoding = value;
				sshFTPClient.FilenameEncoding = value;
				if (changed)
					OnPropertyChanged("CommandEncoding");
			}
			get { return base.CommandEncoding; }
		}
		
		/// <summary>
		/// The welcome message read from the server on initial connection.
		/// </summary>
		/// <value>The welcome message read from the server on initial connection.</value>
		[Browsable(false)]
		public override string[] WelcomeMessage  {
			get {				
				return ActiveClient.WelcomeMessage;
			}
		}
		
		/// <summary>
		/// Controls various server security compatibility features.
		/// </summary>
		/// <value>Server security compatibility mode.</value>
		[Description(" Controls various server security compatibility features.")]
		[DefaultValue(SecureFTPCompatibilityFlags.Standard)]
		[Category("FTPS/SFTP")]
		public SecureFTPCompatibilityFlags ServerCompatibility {
			set {
				bool changed = !(ServerCompatibility.Equals(value));
				sslFTPClient.ServerCompatibility = value;
				sshFTPClient.ServerCompatibility = value;
				sshSCPClient.ServerCompatibility = value;
				if (changed)
					OnPropertyChanged("ServerCompatibility");
			}
			get { 
				return sslFTPClient.ServerCompatibility;
			}
		}
		
		/// <summary>
		/// Method by which the server's certificate (FTPS) or public key (SFTP/SCP) is validated.
		/// </summary>
		/// <value>Type of validation during establishment of SSH server key or FTPS server certificate.</value>
		[Description("Method by which the server's certificate (FTPS) or public key (SFTP/SCP) is validated.")]
		[DefaultValue(SecureFTPServerValidationType.None)]
		[Category("FTPS/SFTP")]
		public SecureFTPServerValidationType ServerValidation {
			set {
				bool changed = !(ServerValidation.Equals(value));
				
				// explicitly disallow switching protocols while logged in
				CheckConnection(false);
				sslFTPClient.ServerValidation = value;
				sshFTPClient.ServerValidation = value;
				sshSCPClient.ServerValidation = value;
				httpClient.ServerValidation = value;
				if (changed)
					OnPropertyChanged("ServerValidation");
			}
			get { 
				return sslFTPClient.ServerValidation;
			}
		}
		
		/// <summary>
		/// The certificate used to validate the server's certificate (only if it is self-signed).
		/// </summary>
		/// <value>The certificate used to validate the server's certificate (only if it is self-signed).</value>
		[Description("The certificate used to validate the server's certificate (only if it is self-signed).")]
		[Category("FTP/FTPS")]
		[DefaultValue(null)]
		public SSLFTPCertificate ServerValidationCertificate {
			set {
				bool changed = !Equals(ServerValidationCertificate, value);
				sslFTPClient.ServerValidationCertificate = value;
				if (changed)
					OnPropertyChanged("ServerValidationCertificate");
			}
			get { 
				return sslFTPClient.ServerValidationCertificate;
			}
		}
		
		private bool autoSecure = true;
		
		/// <summary>
		/// Determines if the component will automatically switch to SSL/TLS in upon connection.
		/// </summary>
		/// <value>The value true if the component will automatically switch to SSL/TLS upon connection, false otherwise.</value>
		[Description(" Determines if the component will automatically switch to SSL/TLS in upon connection.")]
		[DefaultValue(true)]
		[Category("FTP/FTPS")]
		public bool AutoSecure {
			set {
				bool changed = !(AutoSecure.Equals(value));
				autoSecure = value;
				if (changed)
					OnPropertyChanged("AutoSecure");
			}
			get {
				return autoSecure;
			}
		}
		
		/// <summary>
		/// Determines whether secure connectivity is provided 
		/// before and/or after connecting to the server, or not at all.
		/// </summary>
		/// <value>Type of SSL connection (or none).</value>
		[Description("Determines whether secure connectivity is provided \nbefore and/or after connecting to the server, or not at all.")]
		[DefaultValue(FileTransferProtocol.FTP)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use FTPConnection.Protocol")]
		public FileTransferProtocol SecureFTPType {
			set {
				bool changed = !(SecureFTPType.Equals(value));
				
				// explicitly disallow switching protocols while logged in
				CheckConnection(false);
				Protocol = value;
				
				if (changed)
					OnPropertyChanged("SecureFTPType");
			}
			get { 
				return Protocol;
			}
		}
		/// <summary>
		/// Minimum SSL/TLS version to use.
		/// </summary>
		/// <value>Minimum SSL/TLS version to use.</value>
		[Description("Minimum SSL/TLS version to use.")]
		[DefaultValue(SSLFTPSSLVersion.DETECT)]
		[Obsolete("Use MinSSLVersion")]
		[Category("FTP/FTPS")]
		public SSLFTPSSLVersion SSLVersion {
			set {
				bool changed = !(SSLVersion.Equals(value));
				CheckConnection(false);
				minSslVersion = value;
				if (changed) {
					SetSSLVersion(minSslVersion, maxSslVersion);
					OnPropertyChanged("SSLVersion");
				}
			}
			get { 
				return minSslVersion;
			}
		}
		/// <summary>
		/// Minimum SSL/TLS version to use.
		/// </summary>
		/// <value>Minimum SSL/TLS version to use.</value>
		[Description("Minimum SSL/TLS version to use.")]
		[DefaultValue(SSLFTPSSLVersion.TLS12)]
		[Category("FTP/FTPS")]
		public SSLFTPSSLVersion MinSSLVersion {
			set {
				bool changed = !(MinSSLVersion.Equals(value));
				CheckConnection(false);
				minSslVersion = value;
				if (changed) {
					SetSSLVersion(minSslVersion, maxSslVersion);
					OnPropertyChanged("MinSSLVersion");
				}
			}
			get { 
				return minSslVersion;
			}
		}				
		/// <summary>
		/// Maximum SSL/TLS version to use.
		/// </summary>
		/// <value>Maximum SSL/TLS version to use.</value>
		[Description("Maximum SSL/TLS version to use.")]
		[DefaultValue(SSLFTPSSLVersion.TLS13)]
		[Category("FTP/FTPS")]
		public SSLFTPSSLVersion MaxSSLVersion {
			set {
				bool changed = !(MaxSSLVersion.Equals(value));
				CheckConnection(false);
				maxSslVersion = value;
				if (changed) {
					SetSSLVersion(minSslVersion, maxSslVersion);
					OnPropertyChanged("MaxSSLVersion");
				}
			}
			get { 
				return maxSslVersion;
			}
		}
		private void SetSSLVersion(SSLFTPSSLVersion min, SSLFTPSSLVersion max) {						
			sslFTPClient.MinSSLVersion = min;
			sslFTPClient.MaxSSLVersion = max;
			SetDotNETSSLVersion(min, max);
		}
		/// <summary>
		/// Check if desired SSLVersion is supported in SecurityProtocolType enum then assign to the 
		/// variable needed in ServicePointManager. If not valid then log it and use default SSLVersion 
		/// that supports the wider range of versions 
		/// </summary>
		/// <param name="min">Minimum TLS version</param>
		/// <param name="max">Maximum TLS version</param>
		private void SetDotNETSSLVersion(SSLFTPSSLVersion min, SSLFTPSSLVersion max)
		{
			SecurityProtocolType securityProtocol = (SecurityProtocolType)0; // none yet
			SSLFTPSSLVersion minVer = min;
			SSLFTPSSLVersion maxVer = max;
			if (min == SSLFTPSSLVersion.DETECT) {
				if (max >= SSLFTPSSLVersion.TLS1) {
					minVer = SSLFTPSSLVersion.TLS1;
				} else {
					minVer = max;
				}
			}			
			if (max == SSLFTPSSLVersion.DETECT) {
				maxVer = SSLFTPSSLVersion.TLS12;
			}
			if (minVer > maxVer) {
				throw new SSLFTPException("Minimum SSL version {0} cannot be greater than maximum version {1}.", min, max);
			}
			foreach (SSLFTPSSLVersion ver in Enum.GetValues(typeof(SSLFTPSSLVersion))) {
				if (ver >= minVer) {
					if (ver > maxVer) {
						break;
					}
					if (ver != SSLFTPSSLVersion.DETECT && ver >= minVer && ver <= maxVer) {
						switch (ver) {
							case SSLFTPSSLVersion.TLS1:
								securityProtocol |= SecurityProtocolType.Tls;
								break;
							case SSLFTPSSLVersion.TLS11:
								securityProtocol |= SecurityProtocolType.Tls11;
								break;
							case SSLFTPSSLVersion.TLS12:
								// Explicily check to ensure TLS1.2 is defined							
								if (Enum.IsDefined(typeof(SecurityProtocolType), SecurityProtocolType.Tls12))
									securityProtocol |= SecurityProtocolType.Tls12;
								else
									log.Info("TLS 1.2 is not recognized and cannot be enabled");
								break;								
							case SSLFTPSSLVersion.TLS13:
								// Explicily check to ensure TLS1.3 is defined							
								if (Enum.IsDefined(typeof(SecurityProtocolType), SecurityProtocolType.Tls13))
									securityProtocol |= SecurityProtocolType.Tls13;
								else
									log.Info("TLS 1.3 is not recognized and cannot be enabled");
								break;
							default:
								log.Warn("Unrecognized SSL version: " + ver.ToString());
								break;							
						}
					}
				}
			}
			log.Debug("SetSSLProtocol={0}", securityProtocol);
			// set available security version
			try {
				// NOTE: This potentially affects SSL/HTTPS connections outside this
				// component... unfortunately, there is no (easy) way to create
				// a secure-connection by supplying this directly to the HttpWebRequest
				ServicePointManager.SecurityProtocol = securityProtocol;
			} catch (Exception e) {
				log.Warn("Failed to set security protocol: " + e.Message);
			}
		}
		
		/// <summary>
		/// Get/set cipher-suites permissible during establishment of a secure connection.
		/// </summary>
		/// <value>Permitted cipher-suites.</value>
		[Description(" Get/sets the cipher-suites permissible during establishment of a secure connection.")]
		[DefaultValue(SSLFTPCipherSuite.SECURE_CIPHERS)]
		[Category("FTP/FTPS")]
		public SSLFTPCipherSuite CipherSuites {
			set {				
				bool changed = !(CipherSuites.Equals(value));
				sslFTPClient.CipherSuites = value;
				if (changed)
					OnPropertyChanged("CipherSuites");
			}
			get { 
				return sslFTPClient.CipherSuites;
			}
		}
		
		/// <summary>
		/// The common-name of the server to be used when performing a name-check during the validation of the server certificate.
		/// </summary>
		/// <value>Common-name of the server.</value>
		[Description(" The name to be used when performing a name-check during the validation of the server certificate.")]
		[DefaultValue(null)]
		[Category("FTP/FTPS")]
		public string ServerCommonName {
			set {
				bool changed = ServerCommonName != value;
				sslFTPClient.ServerCommonName = value;
				if (changed)
					OnPropertyChanged("ServerCommonName");
			}
			get { 
				return sslFTPClient.ServerCommonName;
			}
		}
		
		/// <summary>
		/// Switch SSL session resumption on or off.  Defaults to on.
		/// </summary>
		/// <value>true to perform an SSL/TLS handshake on the data-channel only if it was established on the control-channel, false to always perform a full SSL/TLS handshake</value>
		[Description(" Switches SSL session resumption on or off")]
		[DefaultValue(true)]
		[Category("FTP/FTPS")]
		public bool UseSessionResumption {
			set {
				bool changed = !(UseSessionResumption.Equals(value));
				sslFTPClient.UseSessionResumption = value;
				if (changed)
					OnPropertyChanged("UseSessionResumption");
			}
			get {
				return sslFTPClient.UseSessionResumption;
			}
		}
		
		/// <summary>
		/// Sets whether session resumption requires extended master secret.
		/// If this property is true, sessions are resumed only if they were established using extended master secret otherwise sessions are resumed in any case. 
		/// </summary>
		/// <value>True if session resumption requires extended master secret, otherwise false </value>
		[Category("FTP/FTPS")]
		[Description(" Switches SSL session resumption on or off")]
		[DefaultValue(true)]
		public bool SessionResumptionRequiresExtendedMasterSecret {
			set {
				bool changed = !(SessionResumptionRequiresExtendedMasterSecret.Equals(value));
				sslFTPClient.SessionResumptionRequiresExtendedMasterSecret = value;
				if (changed)
					OnPropertyChanged("SessionResumptionRequiresExtendedMasterSecret");
			}
			get {
				return sslFTPClient.SessionResumptionRequiresExtendedMasterSecret;
			}
		}
		
		/// <summary>
		/// Controls whether or not the TACK extension is sent to the server during an SSL/TLS handshake. 
		/// </summary>
		/// <value>Whether to include the client-hello extension.</value>
		[Description(" Switches SSL session resumption on or off")]
		[DefaultValue(true)]
		[Category("FTP/FTPS")]
		public bool UseClientHelloExtension {
			get {
				return sslFTPClient.UseClientHelloExtension;
			}
			set {
				bool changed = !(sslFTPClient.UseClientHelloExtension.Equals(value));
				sslFTPClient.UseClientHelloExtension = value;
				if (changed) {
					OnPropertyChanged("UseClientHelloExtension");
				}
			}
		}
		
		bool useUnencryptedCommands = false;
		
		/// <summary>
		/// Switch to unencrypted command channel.
		/// </summary>
		/// <value>true to switch to unencrypted command channel</value>
		[Description(" Switches to an unencrypted command channel")]
		[DefaultValue(false)]
		[Category("FTP/FTPS")]
		public bool UseUnencryptedCommands {
			set {
				bool changed = !(useUnencryptedCommands.Equals(value));
				if (!IsConnected) {
					// allow set without connection
					log.Debug("Setting useUnencryptedCommands=" + value);
					useUnencryptedCommands = value;
				} else {
					if (!value) {
						// switching back
						string msg = "Cannot switch back to encrypted commands";
						log.Error(msg);
						throw new SSLFTPException(msg);
					} else {
						if (ftpType != FileTransferProtocol.FTPSExplicit) {
							string msg = "Already connected with an incompatible protocol. FTPSExplicit is required";
							log.Error(msg);
							throw new SSLFTPException(msg);
						} else {
							// while connected - switch to unencrypted
							log.Debug("Switching command channel to unencrypted");
							sslFTPClient.ClearControlChannel();
							log.Debug("Setting UseUnencryptedCommands=" + value);
							useUnencryptedCommands = value;
						}
					}
				}
				if (changed) {
					OnPropertyChanged("UseUnencryptedCommands");
				}
			}
			get { 
				return useUnencryptedCommands;
			}
		}
		
		bool useUnencryptedData = false;
		
		/// <summary>
		/// Switch to unencrypted data channel.
		/// </summary>
		/// <value>true to switch to unencrypted data channel</value>
		[Description(" Switches to an unencrypted data channel")]
		[DefaultValue(false)]
		[Category("FTP/FTPS")]
		public bool UseUnencryptedData {
			set {
				bool changed = !(useUnencryptedData.Equals(value));
				if (!IsConnected) {
					// allow set without connection
					log.Debug("Setting UseUnencryptedData=" + value);
					useUnencryptedData = value;
				} else {
					if (ftpType != FileTransferProtocol.FTPSExplicit) {
						string msg = "Already connected with an incompatible protocol. FTPSExplicit is required";
						log.Error(msg);
						throw new SSLFTPException(msg);
					} else {
						log.Debug("Setting UseUnencryptedData=" + value);
						useUnencryptedData = value;
						if (!useUnencryptedData) {
							// turn back on
							log.Debug("Switching data channel to encrypted");
							sslFTPClient.Pbsz(0);
							sslFTPClient.Prot(SSLFTPDataProtectionType.Private);
							log.Debug("Data channel now encrypted");
						} else {
							// turn off
							log.Debug("Switching data channel to clear");
							sslFTPClient.Pbsz(0);
							sslFTPClient.Prot(SSLFTPDataProtectionType.Clear);
							log.Debug("Data channel now clear");
						}
					}
				}
				if (changed) {
					OnPropertyChanged("UseUnencryptedData");
				}
			}
			get { 
				return useUnencryptedData;
			}
		}
		
		/// <summary>
		/// The client-certificate which is presented to the server (optional).
		/// </summary>
		/// <value> Client-certificate presented to the server.</value>
		[Description(" The certificate to be presented to the server.")]
		[Category("FTP/FTPS")]
		[DefaultValue(null)]
		public SSLFTPCertificate ClientCertificate {
			set {
				bool changed = !Equals(ClientCertificate, value);
				sslFTPClient.ClientCertificate = value;
				if (changed)
					OnPropertyChanged("ClientCertificate");
			}
			get { 
				return sslFTPClient.ClientCertificate;
			}
		}		
		
		/// <summary>
		/// The server-certificate received during SSL handshake.  Not valid in SCP/SFTP connections.
		/// </summary>
		/// <value>Server-certificate received during SSL handshake.</value>
		[Browsable(false)]
		public SSLFTPCertificate ServerCertificate {
			get {
				return sslFTPClient.ServerCertificate;				
			}
		}
			
		/// <summary>
		/// Determines whether the control channel is encrypted.
		/// </summary>
		/// <value>true if the control channel is encrypted, false otherwise</value>
		[Browsable(false)]
		internal override bool IsControlChannelSecure {
			get {
				return sslFTPClient.IsControlChannelSecure;
			}
		}
		
		/// <summary>
		/// File creation mode mask applied to the <c>DefaultPermissions</c> to create the final permission set.
		/// <seealso cref="EnterpriseDT.Net.Ftp.SecureFTPConnection.DefaultPermissions" />
		/// </summary>
		/// <value>File creation mode mask.</value>
		[Description("File creation mode mask applied to the default permissions to create the final permission set.")]
		[DefaultValue("0022")]
		[Category("SFTP")]
		public string UMask {
			set {
				bool changed = UMask != value;
				sshFTPClient.UMask = value;
				if (changed)
					OnPropertyChanged("UMask");
			}
			get { 
				return sshFTPClient.UMask;
			}
		}
		
		/// <summary>
		/// Default file permission set applied to a file being uploaded.
		/// <seealso cref="EnterpriseDT.Net.Ftp.SecureFTPConnection.UMask" />
		/// </summary>
		/// <value>Default file permissions.</value>
		[Browsable(false)]
		[DefaultValue("0777")]
		public string DefaultPermissions {
			get { 
				return sshFTPClient.DefaultPermissions;
			}
		}
		
		/// <summary>
		/// Current authentication type being used.
		/// </summary>
		/// <value>Authentication type.</value>
		[DefaultValue(AuthenticationType.Password)]
		[Description("Current authentication type being used")]
		[Category("SFTP")]
		public AuthenticationType AuthenticationMethod {
			set
            {
                bool changed = !(AuthenticationMethod.Equals(value));
                sshFTPClient.AuthenticationMethod = value;
				sshSCPClient.AuthenticationMethod = value;
                if (changed)
                    OnPropertyChanged("AuthenticationMethod");
            }
			get {
				return sshFTPClient.AuthenticationMethod;
			}
		}
		
		/// <summary>
		/// Path of the private key file used to authenticate the client.
		/// </summary>
		/// <value>Path of the private key file.</value>
		[DefaultValue(null)]
		[Description("Path of the private key file used to authenticate the client.")]
		[Category("SFTP")]
		public string ClientPrivateKeyFile {
			set {
				bool changed = ClientPrivateKeyFile != value;
				sshFTPClient.ClientPrivateKeyFile = value;
				sshSCPClient.ClientPrivateKeyFile = value;
				if (changed)
					OnPropertyChanged("ClientPrivateKeyFile");
			}
			get { 
				return sshFTPClient.ClientPrivateKeyFile;
			}
		}
		
		/// <summary>
		/// Bytes of the private key file used to authenticate the client.
		/// </summary>
		/// <value>Bytes of the private key file.</value>
		[Description("Bytes of the private key file used to authenticate the client.")]
		[DefaultValue(null)]
		[Category("SFTP")]
		public byte[] ClientPrivateKeyBytes {
			set {
				bool changed = ! ArrayWrapper.ArrayEquals(ClientPrivateKeyBytes, value);
				sshFTPClient.ClientPrivateKeyBytes = value;
				sshSCPClient.ClientPrivateKeyBytes = value;
				if (changed)
					OnPropertyChanged("ClientPrivateKeyBytes");
			}
			get { 
				return sshFTPClient.ClientPrivateKeyBytes;
			}
		}
			
		/// <summary>
		/// Passphrase of the private key file used to authenticate the client.
		/// </summary>
		/// <value>Passphrase of the private key file.</value>
		[Description("Passphrase of the private key file used to authenticate the client.")]
		[DefaultValue(null)]
		[Category("SFTP")]
		public string ClientPrivateKeyPassphrase {
			set {
				bool changed = ClientPrivateKeyPassphrase != value;
				sshFTPClient.ClientPrivateKeyPassphrase = value;
				sshSCPClient.ClientPrivateKeyPassphrase = value;
				if (changed)
					OnPropertyChanged("ClientPrivateKeyPassphrase");
			}
			get { 
				return sshFTPClient.ClientPrivateKeyPassphrase;
			}
		}	
		
		/// <summary>
		/// List of prompts used for keyboard interactive authentication
		/// </summary>
		/// <value>List of prompts</value>
		[DefaultValue(null)]
		[Description("List of prompts used for keyboard interactive authentication")]
		[Category("SFTP")]
		public SSHAuthPrompt[] KBIPrompts {
			set {
				bool changed = !AreEqual(KBIPrompts, value);
				sshFTPClient.KBIPrompts = value;
				sshSCPClient.KBIPrompts = value;
				if (changed) {
					OnPropertyChanged("KBIPrompts");
				}
			}
			get {
				return sshFTPClient.KBIPrompts;
			}
		}
		private bool AreEqual(SSHAuthPrompt[] p1, SSHAuthPrompt[] p2) {
			if (p1 == null && p2 == null) {
				return true;
			}
			if (p1 == null || p2 == null) {
				return false;
			}
			if (p1.Length != p2.Length) {
				return false;
			}
			for (int i=0; i < p1.Length; i++) {
				if (p1[i] != null || p2[i] != null) {
					if (p1[i] == null || p2[i] == null) {
						return false;
					}
					if (! p1[i].Equals(p2[i])) {
						return false;
					}
				}
			}
			return true;
		}
			
		/// <summary>
		/// Manager of the list of known hosts used to authenticate the server.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("Manager of the list of known hosts used to authenticate the server.")]
		[Category("SFTP")]
		public KnownHostsManager KnownHosts {
			get {
				return sshFTPClient.KnownHosts;			
			}
		}

		/// <summary>
		/// Whether or not retries are made on failed authentication
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(true)]
		[Description("Preferred key exchange methods to use")]
		[Category("SFTP")]		
		public bool RetryAuthentication {
			set {
				bool changed = ! (RetryAuthentication.Equals(value));
				sshFTPClient.RetryAuth = value;
				sshSCPClient.RetryAuth = value;
				if (changed)
					OnPropertyChanged("RetryAuthentication");
			}
			get {
				return sshFTPClient.RetryAuth;
			}
		}
		
		/// <summary>
		/// Preferred key exchange methods to use
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Preferred key exchange methods to use")]
		[Category("SFTP")]		
		public SSHKeyExchangeMethod PreferredKeyExchangeMethods {
			set {
				bool changed = ! (PreferredKeyExchangeMethods.Equals(value));
				sshFTPClient.PreferredKeyExchangeMethods = value;
				sshSCPClient.PreferredKeyExchangeMethods = value;
				if (changed)
					OnPropertyChanged("PreferredKeyExchangeMethods");
			}
			get {
				return sshFTPClient.PreferredKeyExchangeMethods;
			}
		}
		
		/// <summary>
		/// Preferred algorithms to use for server authentication via public key
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(SSHPublicKeyAlgorithm.ALL)]
		[Description("Preferred algorithms to use for server authentication via public key")]
		[Category("SFTP")]		
		public SSHPublicKeyAlgorithm PreferredHostKeyAlgorithms {
			set {
				bool changed = ! (PreferredHostKeyAlgorithms.Equals(value));
				sshFTPClient.PreferredHostKeyAlgorithms = value;
				sshSCPClient.PreferredHostKeyAlgorithms = value;
				if (changed)
					OnPropertyChanged("PreferredHostKeyAlgorithms");
			}
			get {
				return sshFTPClient.PreferredHostKeyAlgorithms;
			}
		}
		
		/// <summary>
		/// Preferred algorithms to use for encryption
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(SSHCipherAlgorithm.All)]
		[Description("Preferred algorithms to use for encryption")]
		[Category("SFTP")]		
		public SSHCipherAlgorithm PreferredCipherAlgorithms {
			set {
				bool changed = ! (PreferredCipherAlgorithms.Equals(value));
				sshFTPClient.PreferredCipherAlgorithms = value;
				sshSCPClient.PreferredCipherAlgorithms = value;
				if (changed)
					OnPropertyChanged("PreferredCipherAlgorithms");
			}
			get {
				return sshFTPClient.PreferredCipherAlgorithms;
			}
		}
		
		/// <summary>
		/// Preferred algorithms to use for compression
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(SSHCompressionAlgorithm.All)]
		[Description("Preferred algorithms to use for compression")]
		[Category("SFTP")]		
		public SSHCompressionAlgorithm PreferredCompressionAlgorithms {
			set {
				bool changed = ! (PreferredCompressionAlgorithms.Equals(value));
				sshFTPClient.PreferredCompressionAlgorithms = value;
				sshSCPClient.PreferredCompressionAlgorithms = value;
				if (changed)
					OnPropertyChanged("PreferredCompressionAlgorithms");
			}
			get {
				return sshFTPClient.PreferredCompressionAlgorithms;
			}
		}
		
		/// <summary>
		/// SSH preferred MAC algorithms (ALL if not specified)
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(SSHMACAlgorithm.All)]
		[Description("Preferred MAC algorithms to use")]
		[Category("SFTP")]
		public SSHMACAlgorithm PreferredMACAlgorithms {
			set {
				bool changed = ! (PreferredMACAlgorithms.Equals(value));
				sshFTPClient.PreferredMACAlgorithms = value;
				sshSCPClient.PreferredMACAlgorithms = value;
				if (changed)
					OnPropertyChanged("PreferredMACAlgorithms");
			}
			get {
				return sshFTPClient.PreferredMACAlgorithms;
			}
		}

		/// <summary>
		/// Server line terminator type - needed to convert between client and server line terminators in ASCII mode on platforms which are not Unix-like
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(LineTerminatorType.Automatic)]
		[Description("Server line terminator to use")]
		[Category("SFTP")]		
		public LineTerminatorType ServerLineTerminator {
			set {
				bool changed = ! (ServerLineTerminator.Equals(value));
				sshFTPClient.ServerLineTerminator = value;
				if (changed) {
					OnPropertyChanged("ServerLineTerminator");
				}
			}
			get {
				return sshFTPClient.ServerLineTerminator;
			}
		}

		/// <summary>
		/// SSH window size
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(131071)]
		[Description("SSH window size")]
		[Category("SFTP")]		
		public int SSHWindowSize {
			set {
				bool changed = ! (SSHWindowSize.Equals(value));
				sshFTPClient.WindowSize = value;
				sshSCPClient.WindowSize = value;
				if (changed)
					OnPropertyChanged("SSHWindowSize");
			}		
			get {
				return sshFTPClient.WindowSize;
			}
		}
		
		/// <summary>
		/// SSH maximum packet size.
		/// </summary>		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(32700)]
		[Description("SSH maximum packet size.")]
		[Category("SFTP")]		
		public int SSHMaxPacketSize {
			set {			
				bool changed = ! (SSHMaxPacketSize.Equals(value));
				sshFTPClient.MaxPacketSize = value;
				sshSCPClient.MaxPacketSize = value;
				if (changed)
					OnPropertyChanged("SSHMaxPacketSize");
			}		
			get {
				return sshFTPClient.MaxPacketSize;
			}
		}
		
		/// <summary>
		/// SSH maximum size of read-request queue.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(32)]
		[Description("SSH maximum size of read-request queue.")]
		[Category("SFTP")]		
		public int SSHMaxQueuedReadRequests {
			set {	
				bool changed = ! (SSHMaxQueuedReadRequests.Equals(value));
				sshFTPClient.MaxQueuedReadRequests = value;
				if (changed)
					OnPropertyChanged("SSHMaxQueuedReadRequests");
			}
			get {
				return sshFTPClient.MaxQueuedReadRequests;
			}
		}

		/// <summary>
		/// Sets whether or not an initial WINDOW_ADJUST message is sent.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(true)]
		[Description("Sets whether or not an initial WINDOW_ADJUST message is sent.")]
		[Category("SFTP")]		
		public bool SendInitialWindowAdjust {
			set {	
				bool changed = ! (SendInitialWindowAdjust.Equals(value));
				sshFTPClient.SendInitialWindowAdjust = value;
				sshSCPClient.SendInitialWindowAdjust = value;
				if (changed)
					OnPropertyChanged("SendInitialWindowAdjust");
			}
			get {
				return sshFTPClient.SendInitialWindowAdjust;
			}
		}

		/// <summary>
		/// Whether or not parallel transfer is used (default is true) - experimental
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(true)]
		[Description("Parallel transfer mode")]
		[Category("SFTP")]		
		public bool ParallelTransferMode {
			set {	
				bool changed = ! (ParallelTransferMode.Equals(value));
				sshFTPClient.ParallelTransferMode = value;
				if (changed)
					OnPropertyChanged("ParallelTransferMode");
			}
			get {
				return sshFTPClient.ParallelTransferMode;
			}
		}

		/// <summary>
		/// Invoke an SSH command.
		/// </summary>
		/// <param name="command">Command to invoke</param>
		/// <param name="arguments">Arguments (if any)</param>
		/// <exception cref="EnterpriseDT.Net.Ftp.Ssh.SFTPException">If the protocol is not SFTP/SCP</exception>
		/// <exception cref="FTPException">If some other error occurs</exception>
		/// <returns>SSH command response</returns>
		[MethodIdentifier(MethodIdentifier.InvokeCommandSSH, typeof(string), typeof(string[]))]
		public virtual string InvokeCommandSSH(string command, params string[] arguments)
		{
			if (ftpType != FileTransferProtocol.SFTP && ftpType != FileTransferProtocol.SCP)
				throw new SFTPException("SFTP/SCP protocol required for InvokeCommandSSH");
				
			StringBuilder buf = new StringBuilder(command);
			if (arguments != null) {
				foreach (string arg in arguments) {
					buf.Append(" ");
					buf.Append(arg);
				}
			}
			lock(clientLock) {
				if (ftpType == FileTransferProtocol.SFTP) {
					return sshFTPClient.ExecuteCommand(buf.ToString());
				} else {
					return sshSCPClient.ExecuteCommand(buf.ToString());
				}
			}
		}
		
		/// <summary>
		/// Changes modification mode/file permissions
		/// </summary>
		/// <param name="permissions">Permissions to change to</param>
		/// <param name="path">Path of the file/directory to change permissions for</param>
		/// <exception cref="EnterpriseDT.Net.Ftp.Ssh.SFTPException">If the protocol is not SFTP</exception>
		/// <exception cref="FTPException">If some other error occurs</exception>
		[MethodIdentifier(MethodIdentifier.ChangeMode, typeof(string), typeof(string))]
		public void ChangeMode(string permissions, string path)
		{
			if (ftpType != FileTransferProtocol.SFTP)
				throw new SFTPException("SFTP protocol required for ChangeMode");

			lock(clientLock) {
				sshFTPClient.ChMod(Convert.ToInt32(permissions, 8), path);
			}
		}		
		
		/// <summary>
		/// Changes file/directory owner
		/// </summary>
		/// <param name="ownerID">ID of the new owner</param>
		/// <param name="path">Path of the file/directory to change owner for</param>
		/// <exception cref="EnterpriseDT.Net.Ftp.Ssh.SFTPException">If the protocol is not SFTP</exception>
		/// <exception cref="FTPException">If some other error occurs</exception>
		[MethodIdentifier(MethodIdentifier.ChangeOwner, typeof(int), typeof(string))]
		public void ChangeOwner(int ownerID, string path)
		{
			if (ftpType != FileTransferProtocol.SFTP)
				throw new SFTPException("SFTP protocol required for ChangeOwner");

			lock(clientLock) {
				sshFTPClient.ChangeOwner(ownerID, path);
			}
		}		
		
		/// <summary>
		/// Changes file/directory group
		/// </summary>
		/// <param name="groupID">ID of the new group</param>
		/// <param name="path">Path of the file/directory to change group for</param>
		/// <exception cref="EnterpriseDT.Net.Ftp.Ssh.SFTPException">If the protocol is not SFTP</exception>
		/// <exception cref="FTPException">If some other error occurs</exception>
		[MethodIdentifier(MethodIdentifier.ChangeGroup, typeof(int), typeof(string))]
		public void ChangeGroup(int groupID, string path)
		{
			if (ftpType != FileTransferProtocol.SFTP)
				throw new SFTPException("SFTP protocol required for ChangeGroup");

			lock(clientLock) {
				sshFTPClient.ChangeGroup(groupID, path);
			}
		}		

		/// <summary>
		/// Creates symbolic link
		/// </summary>
		/// <param name="linkPath">New link path</param>
		/// <param name="targetPath">Path of the file/directory to point to</param>
		/// <exception cref="EnterpriseDT.Net.Ftp.Ssh.SFTPException">If the protocol is not SFTP</exception>
		/// <exception cref="FTPException">If some other error occurs</exception>
		[MethodIdentifier(MethodIdentifier.CreateSymbolicLink, typeof(string), typeof(string))]
		public void CreateSymbolicLink(string linkPath, string targetPath)
		{
			if (ftpType != FileTransferProtocol.SFTP)
				throw new SFTPException("SFTP protocol required for CreateSymbolicLink");

			lock(clientLock) {
				sshFTPClient.CreateSymbolicLink(linkPath, targetPath);
			}
		}		
		
		/// <summary>
		/// <para> 
		/// Determines if transfers should close their streams upon completion
		/// </para><para>
		/// This has an effect on the following methods/properties:
		/// </para><para>
		///	<c>UploadStream()</c><br />
		///	<c>DownloadStream()</c><br />
		///	<c>AppendUploadStream()</c>
		/// </para><para>
		/// When set to true, any method call which specifies an output stream will automatically close the stream 
		/// when the transfer is completed (e.g. SFTPConnection.DownloadStream(System.IO.Stream, String))
		/// </para><para>
		/// When set to false, it is up to the user to close the stream 
		/// </para><para>(i.e. SFTPConnection.InputStream.Close() or SFTPConnection.OutputStream.Close())
		/// </para>
		/// </summary>
		/// <returns>The value true if target should be closed after transfer, false otherwise.</returns>
		[Description("Determines if stream-based transfer-methods should close the stream once the transfer is completed.")]
		[DefaultValue(true)]
		[Category("Transfer")]
		public override bool CloseStreamsAfterTransfer {
			get { 
				return base.CloseStreamsAfterTransfer;
			}
			set {
				bool changed = !(CloseStreamsAfterTransfer.Equals(value));
				sslFTPClient.CloseStreamsAfterTransfer = value;
				sshFTPClient.CloseStreamsAfterTransfer = value;
				sshSCPClient.CloseStreamsAfterTransfer = value;
				httpClient.CloseStreamsAfterTransfer = value;
				if (changed) {
					OnPropertyChanged("CloseStreamsAfterTransfer");
				}
			}
		}
		
		/// <summary>
		/// Controls whether or not a file is deleted when a failure occurs while it is transferred.		
		/// </summary>
		/// <value>true/false</value>
		[DefaultValue(true)]
		[Description("Controls whether or not a file is deleted when a failure occurs while it is transferred.")]
		[Category("Transfer")]
		public override bool DeleteOnFailure {
			set {
				bool changed = !(DeleteOnFailure.Equals(value));
				sslFTPClient.DeleteOnFailure = value;
				sshFTPClient.DeleteOnFailure = value;
				sshSCPClient.DeleteOnFailure = value;
				httpClient.DeleteOnFailure = value;
				if (changed)
					OnPropertyChanged("DeleteOnFailure");
			}			
			get { 
				return base.DeleteOnFailure;
			}
		}
		/// <summary>
		/// TCP timeout (in milliseconds) on the underlying sockets (default 120000).
		/// </summary>
		/// <value>TCP timeout in milliseconds.</value>
		[DefaultValue(120000)]
		[Description("TCP timeout (in milliseconds) on the underlying sockets (0 means none).")]
		[Category("Transfer")]
		public override int Timeout {
			set {
				bool changed = !(Timeout.Equals(value));
				sslFTPClient.Timeout = value;
				sshFTPClient.Timeout = value;
				sshSCPClient.Timeout = value;
				httpClient.Timeout = value;
				if (changed)
					OnPropertyChanged("Timeout");
			}
			get { 
				return base.Timeout; 
			}
		}
		/// <summary>
		/// TCP read/write buffer size on the underlying sockets.
		/// </summary>
		/// <value>TCP buffer size in bytes.</value>
		[DefaultValue(-1)]
		[Description("TCP read/write buffer size on the underlying sockets (-1 means use defaults).")]
		[Category("Transfer")]
		public override int TCPBufferSize {
			set {
				bool changed = !(TCPBufferSize.Equals(value));
				sslFTPClient.TCPBufferSize = value;
				sshFTPClient.TCPBufferSize = value;
				sshSCPClient.TCPBufferSize = value;
				if (changed)
					OnPropertyChanged("TCPBufferSize");
			}
			get {
				return base.TCPBufferSize;
			}
		}
		
		/// <summary>
		/// Include hidden files in operations that involve directory listings (FTP/FTPS only)
		/// </summary>
		/// <value>Whether or not to include hidden files in directory listings.</value>
		[DefaultValue(false)]
		[Description("Include hidden files in operations that involve directory listings.")]
		[Category("FTP/FTPS")]
		public override bool ShowHiddenFiles {
			set {
				bool changed = !(ShowHiddenFiles.Equals(value));
				sslFTPClient.ShowHiddenFiles = value;				
				if (changed)
					OnPropertyChanged("ShowHiddenFiles");
			}
			get { 
				return base.ShowHiddenFiles; 
			}
		}
		/// <summary>
		/// The size of the application buffers used in reading and writing data.
		/// </summary>
		/// <value>Buffer size in bytes.</value>
		[DefaultValue(32700)]
		[Description("The size of the application buffers used in reading and writing data.")]
		[Category("Transfer")]
		public override int TransferBufferSize {
			set {
				sslFTPClient.TransferBufferSize = sshFTPClient.TransferBufferSize = sshSCPClient.TransferBufferSize = httpClient.TransferBufferSize = value;
				OnPropertyChanged("TransferBufferSize");
			}
			get { 
				return base.TransferBufferSize;
			}
		}

		/// <summary>
		/// The number of bytes transferred between each notification of the BytesTransferred event
		/// </summary>
		/// <value>Number of bytes.</value>
		[DefaultValue(4096L)]
		[Description("The number of bytes transferred between each notification of the BytesTransferred event.")]
		[Category("Transfer")]
		public override long TransferNotifyInterval {
			set {
				bool changed = !(TransferNotifyInterval.Equals(value));
				sslFTPClient.TransferNotifyInterval = value;
				sshFTPClient.TransferNotifyInterval = value;
				sshSCPClient.TransferNotifyInterval = value;
				httpClient.TransferNotifyInterval = value;
				if (changed)
					OnPropertyChanged("TransferNotifyInterval");
			}
			get { 
				return base.TransferNotifyInterval;
			}
		}
				
		/// <summary>
		/// Controls if BytesTransferred event is triggered during directory listings.
		/// </summary>
		/// <value>true if BytesTransferred event will be triggered during directory listings.</value>				
		[Description("Controls if BytesTransferred event is triggered during directory listings.")]
		[DefaultValue(false)]
		[Category("Transfer")]
		public override bool TransferNotifyListings {
			set {
				bool changed = !(TransferNotifyListings.Equals(value));
				sslFTPClient.TransferNotifyListings = value;
				sshFTPClient.TransferNotifyListings = value;
				sshSCPClient.TransferNotifyListings = value;
				httpClient.TransferNotifyListings = value;
				if (changed)
					OnPropertyChanged("TransferNotifyListings");
			}
			get { 
				return base.TransferNotifyListings; 
			}
		}

		/// <summary>
		/// Starts asynchronous invocation of an SSH command.
		/// </summary>
		/// <param name="command">Command to invoke</param>
		/// <param name="arguments">Arguments (if any)</param>
		/// <param name="callback">Callback to invoke upon completion (optional)</param>
		/// <param name="state">State object to pass to the completion callback</param>
		/// <exception cref="FTPException">If the protocol is not SFTP</exception>
		/// <returns>Status object representing the progress of the command</returns>
		public virtual IAsyncResult BeginInvokeCommandSSH(string command, string[] arguments,
				AsyncCallback callback, Object state) {
			if (ftpType != FileTransferProtocol.SCP)
				CheckFTPType(false);
			return BeginTask(MethodIdentifier.InvokeCommandSSH, false, callback, state, new object[]{command, arguments});
		}
		/// <summary>
		/// Manages termination of an asynchronous call to InvokeCommandSSH().
		/// </summary>
		/// <param name="asyncResult">The object returned by invoking BeginInvokeCommandSSH().</param>
		/// <returns>Response received from the invoked command</returns>
		public virtual string EndInvokeCommandSSH(IAsyncResult asyncResult) {
			if (ftpType != FileTransferProtocol.SCP)
				CheckFTPType(false);
			CheckAsyncResult(asyncResult, MethodIdentifier.InvokeCommandSSH);
			((FTPTask)asyncResult).WaitForCompletion();
			return (string)((FTPTask)asyncResult).GetResult();
		}

		/// <summary>
		/// Starts asynchronous file-permission/modification-mode change.
		/// </summary>
		/// <param name="permissions">Permissions to change to</param>
		/// <param name="path">Path of the file/directory to change permissions for</param>
		/// <param name="callback">Callback to invoke upon completion (optional)</param>
		/// <param name="state">State object to pass to the completion callback</param>
		/// <exception cref="FTPException">If the protocol is not SFTP</exception>
		/// <returns>Status object representing the progress of the command</returns>
		public virtual IAsyncResult BeginChangeMode(string permissions, string path,
			AsyncCallback callback, Object state) {
			CheckFTPType(false);
			return BeginTask(MethodIdentifier.ChangeMode, false, callback, state, new object[]{permissions, path});
		}
		/// <summary>
		/// Manages termination of an asynchronous call to ChangeMode().
		/// </summary>
		/// <param name="asyncResult">The object returned by invoking BeginChangeMode().</param>
		/// <returns>Reply received from the invoked command</returns>
		public virtual FTPReply EndChangeMode(IAsyncResult asyncResult) {
			CheckFTPType(false);
			CheckAsyncResult(asyncResult, MethodIdentifier.ChangeMode);
			((FTPTask)asyncResult).WaitForCompletion();
			return (FTPReply)((FTPTask)asyncResult).GetResult();
		}
		
		/// <summary>
		/// Starts asynchronous file/directory owner change.
		/// </summary>
		/// <param name="ownerID">ID of the new owner</param>
		/// <param name="path">Path of the file/directory to change owner for</param>
		/// <param name="callback">Callback to invoke upon completion (optional)</param>
		/// <param name="state">State object to pass to the completion callback</param>
		/// <exception cref="FTPException">If the protocol is not SFTP</exception>
		/// <returns>Status object representing the progress of the command</returns>
		public virtual IAsyncResult BeginChangeOwner(int ownerID, string path,
			AsyncCallback callback, Object state) {
			CheckFTPType(false);
			return BeginTask(MethodIdentifier.ChangeOwner, false, callback, state, new object[]{ownerID, path});
		}
		/// <summary>
		/// Manages termination of an asynchronous call to ChangeOwner().
		/// </summary>
		/// <param name="asyncResult">The object returned by invoking BeginChangeOwner().</param>
		/// <returns>Reply received from the invoked command</returns>
		public virtual FTPReply EndChangeOwner(IAsyncResult asyncResult) {
			CheckFTPType(false);
			CheckAsyncResult(asyncResult, MethodIdentifier.ChangeOwner);
			((FTPTask)asyncResult).WaitForCompletion();
			return (FTPReply)((FTPTask)asyncResult).GetResult();
		}
		
		/// <summary>
		/// Begins asynchronous file/directory group change.
		/// </summary>
		/// <param name="groupID">ID of the new group</param>
		/// <param name="path">Path of the file/directory to change group for</param>
		/// <param name="callback">Callback to invoke upon completion (optional)</param>
		/// <param name="state">State object to pass to the completion callback</param>
		/// <exception cref="FTPException">If the protocol is not SFTP</exception>
		/// <returns>Status object representing the progress of the command</returns>
		public virtual IAsyncResult BeginChangeGroup(int groupID, string path,
			AsyncCallback callback, Object state) {
			CheckFTPType(false);
			return BeginTask(MethodIdentifier.ChangeGroup, false, callback, state, new object[]{groupID, path});
		}
		/// <summary>
		/// Manages termination of an asynchronous call to ChangeGroup().
		/// </summary>
		/// <param name="asyncResult">The object returned by invoking BeginChangeGroup().</param>
		/// <returns>Reply received from the invoked command</returns>
		public virtual FTPReply EndChangeGroup(IAsyncResult asyncResult) {
			CheckFTPType(false);
			CheckAsyncResult(asyncResult, MethodIdentifier.ChangeGroup);
			((FTPTask)asyncResult).WaitForCompletion();
			return (FTPReply)((FTPTask)asyncResult).GetResult();
		}
		
		/// <summary>
		/// Begins asynchronous creation of a symbolic link
		/// </summary>
		/// <param name="linkPath">New link path</param>
		/// <param name="targetPath">Path of the file/directory to point to</param>
		/// <param name="callback">Callback to invoke upon completion (optional)</param>
		/// <param name="state">State object to pass to the completion callback</param>
		/// <exception cref="FTPException">If the protocol is not SFTP</exception>
		/// <returns>Status object representing the progress of the command</returns>
		public virtual IAsyncResult BeginCreateSymbolicLink(string linkPath, string targetPath,
			AsyncCallback callback, Object state) {
			CheckFTPType(false);
			return BeginTask(MethodIdentifier.CreateSymbolicLink, false, callback, state, new object[]{linkPath, targetPath});
		}
		/// <summary>
		/// Manages termination of an asynchronous call to CreateSymbolicLink().
		/// </summary>
		/// <param name="asyncResult">The object returned by invoking BeginCreateSymbolicLink().</param>
		/// <returns>Reply received from the invoked command</returns>
		public virtual FTPReply EndCreateSymbolicLink(IAsyncResult asyncResult) {
			CheckFTPType(false);
			CheckAsyncResult(asyncResult, MethodIdentifier.CreateSymbolicLink);
			((FTPTask)asyncResult).WaitForCompletion();
			return (FTPReply)((FTPTask)asyncResult).GetResult();
		}
		
		/// <summary>
		/// Sets or retrieves the LogTag that is used
		/// to stamp each log message generated
		/// by this object.
		/// </summary>
		public override ILogTag LogTag {
			set {
				ILogTag tag;
				sshSCPClient.LogTag = tag = base.LogTag = value;
				sshFTPClient.LogTag = tag;
				sslFTPClient.LogTag = tag;
			}
			get { 
				return base.LogTag;
			}
		}
		
		/// <summary>
		/// Occurs when the component is securing the connection to the server.
		/// </summary>
		[Category("Security")]
		[Description("Occurs when the component is securing the connection to the server.")]
		public virtual event SSLFTPSecureEventHandler SecuringConnection;
		
		/// <summary>
		/// Occurs when the component has secured the connection to the server.
		/// </summary>
		[Description("Occurs when the component has secured the connection to the server.")]
		[Category("Security")]
		public virtual event SSLFTPSecureEventHandler SecuredConnection;
		
		/// <summary>
		/// Occurs when the server's identity needs to be validated if <c>ServerValidation</c> = <c>SecureFTPServerValidationType.CALLBACK</c>.
		/// </summary>
		[Category("Security")]
		[Description("Occurs when the server's identity needs to be validated if ServerValidation=Callback.")]
		public virtual event ServerValidationHandler ValidatingServer;
		private void OnValidateServer(object sender, ServerValidationEventArgs e) {
			RaiseValidatingServer(e);
		}
		
		/// <summary>
		/// Open a connection to the server.
		/// </summary>
		/// <exception cref="FTPException">If an error occurs establishing a connection.</exception>
		public override void Connect() {
			lock(clientLock) {
				bool loggedIn = false;
				try {			
					if (LocalDirectory == null || LocalDirectory.Trim().Equals("")) {
						LocalDirectory = Directory.GetCurrentDirectory();
						log.Debug("Set LocalDirectory to " + localDir);
					}

					if (ServerAddress == null || ServerAddress.Trim().Equals(""))
						throw new ArgumentNullException("ServerAddress");
										
					OnConnecting();
					
					sslFTPClient.IsImplicitFTPS = ftpType == FileTransferProtocol.FTPSImplicit;
					 
					if (ftpType != FileTransferProtocol.FTP 
						&& ftpType != FileTransferProtocol.HTTP
						&& ServerValidation == SecureFTPServerValidationType.Callback
						&& ValidatingServer == null) {
						throw new FTPException("ServerValidation is Callback but the ValidatingServer is not being handled.");
					}
					
					if (ftpType == FileTransferProtocol.SFTP 
						|| ftpType == FileTransferProtocol.SCP) {
						
						// Add check here for know hosts - required for SFTP server key validation
						if (KnownHosts.NumHosts == 0) {
							// no known hosts present								
							if (ftpType == FileTransferProtocol.SFTP
								&& sshFTPClient.ServerValidation != SecureFTPServerValidationType.None 
								&& sshFTPClient.ServerValidation != SecureFTPServerValidationType.Callback
								|| ftpType == FileTransferProtocol.SCP
								&& sshSCPClient.ServerValidation != SecureFTPServerValidationType.None 
								&& sshSCPClient.ServerValidation != SecureFTPServerValidationType.Callback) {
								
								log.Debug("ServerValidation=" + ServerValidation);
								throw new FTPException("No known hosts provided - use SecureFTPConnection.KnownHosts to add some (safe), or set ServerValidation to None (unsafe).");
							}
						}
					}
					
					if (ftpType == FileTransferProtocol.SFTP 
						|| ftpType == FileTransferProtocol.HTTP
						|| ftpType == FileTransferProtocol.SCP)
						OnLoggingIn(UserName, Password, false);
					
					try {
						ActiveClient.Connect();
					} catch (Exception) {						
						if (ftpType == FileTransferProtocol.SFTP
							|| ftpType == FileTransferProtocol.HTTP
							|| ftpType == FileTransferProtocol.SCP)
							OnLoggedIn(UserName, Password, false);
						throw;
					}
					
					// Secure connection before login?
					if (autoSecure && ftpType == FileTransferProtocol.FTPSImplicit) {
						try {
							sslFTPClient.Auth();
						} catch (FTPException e) {
							log.Warn("Implicit FTP server does not support PBSZ/PROT - ignoring error: " + e.Message);
						}
					} else if (autoSecure && ftpType == FileTransferProtocol.FTPSExplicit) {
						try {
							// Attempt to secure
							SecureConnection();
						} catch (FTPException e) {
							// Cannot secure before login - login first then attempt to secure
							if (e.ReplyCode == 530 && !useUnencryptedData) {
								// PLAIN requires a login first!
								log.Debug("Login required prior to PBSZ/PROT - logging in (" + e.Message + ")");
								loggedIn = PerformAutoLogin();
								// No exception - login succeeded
								sslFTPClient.Pbsz(0);
								sslFTPClient.Prot(SSLFTPDataProtectionType.Private);
							} else {
								throw;
							}
						}
					}
					
					if (ftpType == FileTransferProtocol.SFTP 
						|| ftpType == FileTransferProtocol.HTTP
						|| ftpType == FileTransferProtocol.SCP) {
						OnLoggedIn(UserName, Password, true);
						loggedIn = true;
					} else {
						if (!loggedIn) {
							// perform automatic login (if no exception occurred).
							loggedIn = PerformAutoLogin();
						}
					}
					
					OnConnected(null);
				}
				catch (Exception e) {				
					try {
						// close live connections
						if (ActiveClient.IsConnected)
							Close();
					}
					catch (Exception ee) {
						log.Error(ee.Message, ee);
					}
					OnConnected(e);
					throw;
				}
				// Switch off encryption of commands on secure connection connection
				if (loggedIn)
					PostLogin();
			}
		}
		
		/// <summary>
		/// Performs generic post-login tasks - e.g. initializing clients
		/// </summary>
		public override void PostLogin()
		{
			// Skip sending PWD/SYST to SCP as they otherwise cause the connection to hang
			if (ftpType != FileTransferProtocol.SCP)
				base.PostLogin();
			
			if (autoSecure && ftpType == FileTransferProtocol.FTPSExplicit && useUnencryptedCommands) {
				log.Debug("Switching command channel to unencrypted");
				sslFTPClient.ClearControlChannel();
			}
		}

		/// <summary>
		/// Requests identity from server corresponding to the client software provided.
		/// </summary>
		/// <param name="clientIdentity">Client software identity.</param>
		/// <returns>Server's software identity.</returns>
		public SoftwareIdentity GetServerIdentity(SoftwareIdentity clientIdentity) {
			if (ftpType != FileTransferProtocol.SFTP) 
				throw new NotSupportedException("GetServerIdentity is only supported by SFTP");

			return sshFTPClient.GetServerIdentity(clientIdentity);
		}

		/// <summary>
		/// Secure the connection to the FTP server using SSL/TLS.
		/// </summary>
		/// <exception cref="FTPException">If an error occurs when trying to secure connection.</exception>
		public void SecureConnection() {
				if (!IsControlChannelSecure) {
					lock(clientLock) {
						try {
							OnSecuringConnection();								
							sslFTPClient.Auth(minSslVersion, maxSslVersion, !useUnencryptedData);
						}
						finally {
						    OnSecuredConnection();
						}
					}
				}
		}
		
		/// <summary>
		/// Starts asynchronous site-specific command invocation (FTP/FTPS only<br/>).
		/// </summary>
		/// <param name="command">Command to invoke</param>
		/// <param name="arguments">Arguments (if any)</param>
		/// <param name="callback">Callback to invoke upon completion (optional)</param>
		/// <param name="state">State object to pass to the completion callback</param>
		/// <returns> Status object representing the progress of the command.</returns>		  
		public virtual IAsyncResult BeginInvokeAdminCommand(string command, string[] arguments,
				AsyncCallback callback, Object state) {
			return BeginTask(MethodIdentifier.InvokeAdminCommand, false, callback, state, new object[]{command, arguments});
		}
		/// <summary>
		/// Manages termination of an asynchronous call to InvokeAdminCommand().
		/// </summary>
		/// <param name="asyncResult">The object returned by invoking BeginInvokeAdminCommand().</param>
		/// <returns> The result of the site-specific command invocation.</returns>		  
		public virtual string EndInvokeAdminCommand(IAsyncResult asyncResult) {
			CheckAsyncResult(asyncResult, MethodIdentifier.InvokeAdminCommand);
			((FTPTask)asyncResult).WaitForCompletion();
			return (string)((FTPTask)asyncResult).GetResult();
		}
		
		/// <summary>
		/// Invoke site-specific (administrative) command (FTP/FTPS only)
		/// </summary>
		/// <param name="command">Command to invoke</param>
		/// <param name="arguments">Arguments (if any)</param>
		/// <exception cref="FTPException">If the protocol is not valid</exception>
		/// <returns>Response received from the invoked command</returns>
		[MethodIdentifier(MethodIdentifier.InvokeAdminCommand, typeof(string), typeof(string[]))]
		public string InvokeAdminCommand(string command, params string[] arguments)
		{		
			StringBuilder buf = new StringBuilder(command);
			if (arguments != null) {
				foreach (string arg in arguments) {
					buf.Append(" ");
					buf.Append(arg);
				}
			}		
			lock(clientLock) {
				if (ftpType == FileTransferProtocol.SFTP) {
					// SFTP
					return sshFTPClient.Site(buf.ToString());
				}
				else if (ftpType == FileTransferProtocol.FTP 
					|| ftpType == FileTransferProtocol.FTPSExplicit
					|| ftpType == FileTransferProtocol.FTPSImplicit) {
					// FTP/FTPS					
					sslFTPClient.Site(buf.ToString());
					return LastValidReply.ReplyData[0];
				}				
				throw new FTPException("Admin commands cannot be used with this protocol (" + ftpType + ")");
			}
		}
				
		/// <summary>
		/// Raises the <see cref="SecuringConnection"/> event.
		/// </summary>
		protected virtual void OnSecuringConnection() {
			if (areEventsEnabled && SecuringConnection != null) {			
				InvokeEventHandler(SecuringConnection, this, new SSLFTPSecureEventArgs(false)); // Not secured until the event completes
			}			
		}
		
		/// <summary>
		/// Raises the <see cref="SecuredConnection"/> event.
		/// </summary>
		protected virtual void OnSecuredConnection() {
			if (areEventsEnabled && SecuredConnection != null) {			
				InvokeEventHandler(SecuredConnection, this, new SSLFTPSecureEventArgs(IsControlChannelSecure));
			}			
		}
		
		internal override EventAggregator NewEventAggregator() {
			return new SecureFTPConnectionEventAggregator(this);
		}
		
		/// <summary>
		/// Raises the <see cref="SecuredConnection"/> event.
		/// </summary>
		protected internal void RaiseSecuredConnection(SSLFTPSecureEventArgs e) {
			if (areEventsEnabled && SecuredConnection != null) {			
				InvokeEventHandler(SecuredConnection, this, e);
			}			
		}
		/// <summary>
		/// Raises the <see cref="SecuringConnection"/> event.
		/// </summary>
		protected internal void RaiseSecuringConnection(SSLFTPSecureEventArgs e) {
			if (areEventsEnabled && SecuringConnection != null) {			
				InvokeEventHandler(SecuringConnection, this, e); // Not secured until the event completes
			}			
		}
		
		/// <summary>
		/// Raises the <see cref="ValidatingServer"/> event.
		/// </summary>
		protected internal void RaiseValidatingServer(ServerValidationEventArgs e) {
			if (areEventsEnabled && ValidatingServer != null) {
				InvokeEventHandler(true, false, ValidatingServer, this, e);
			}
		}
		
		/// <summary>
		/// Exports settings to XML
		/// </summary>
		/// <param name="writer">XML writer to write to</param>
		public override void WriteXml(XmlWriter writer) {

			base.WriteXml(writer);
			
			foreach (string name in simpleXmlProperties) {
				SerializeProperty(writer, name);
			}

			if (ClientCertificate != null) {
				writer.WriteStartElement("ClientCertificate");
				SerializeProperty(writer, "CertFile", ClientCertificate);
				SerializeProperty(writer, "CertFilePassword", ClientCertificate);
				SerializeProperty(writer, "KeyFile", ClientCertificate);
				SerializeProperty(writer, "KeyFilePassword", ClientCertificate);
				writer.WriteEndElement();
			}
			if (ServerValidationCertificate != null) {
				writer.WriteStartElement("ServerValidationCertificate");
				SerializeProperty(writer, "CertFile", ServerValidationCertificate);							
				writer.WriteEndElement();
			}
			if (ClientPrivateKeyBytes != null) {
				writer.WriteElementString("ClientPrivateKeyBytes", Encoding.ASCII.GetString(
					Base64.Base64Encoding.Encode(ClientPrivateKeyBytes)
				));
			}
			if (KBIPrompts != null) {
				writer.WriteStartElement("KBIPrompts");
				foreach (SSHAuthPrompt prompt in KBIPrompts) {
					writer.WriteStartElement("SSHAuthPrompt");
					writer.WriteElementString("Prompt", prompt.Prompt);
					writer.WriteElementString("Response", prompt.Response);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}	

			SerializeProperty(writer, "KnownHostsFile", KnownHosts);
		}
		
		/// <summary>
		/// Reads XML element and applies it to this object.
		/// </summary>
		/// <param name="element">Element to derive node properties from</param>
		protected override void ParseXml(XmlElement element) {

			base.ParseXml(element);
			
			loadingProperties = true;
			
			foreach (string name in simpleXmlProperties) {
				DeserializeProperty(element, name);
			}
			
			DeserializeClientCertificate(element);
			DeserializeServerValidationCertificate(element);
			DeserializeClientPrivateKeyBytes(element);
			DeserializeKBIPrompts(element);
			DeserializeProperty(element, "KnownHostsFile", KnownHosts);
			
			loadingProperties = false;
		}

		private void DeserializeClientCertificate(XmlElement element) {
			XmlElement certNode = (XmlElement) element.SelectSingleNode("ClientCertificate");
			if (certNode != null) {
				string certFile = null;
				string certPassword = null;
				if (certNode.SelectSingleNode("CertFile")!=null)
					certFile = certNode.SelectSingleNode("CertFile").InnerText;
				if (certNode.SelectSingleNode("CertFilePassword")!=null)
					certPassword = certNode.SelectSingleNode("CertFilePassword").InnerText;
				ClientCertificate = SSLFTPCertificate.CreateFromFile(certFile, certPassword);
				if (ClientCertificate != null) {
					string keyFile = null;
					string keyFilePassword = null;
					if (certNode.SelectSingleNode("KeyFile")!=null)
						keyFile = certNode.SelectSingleNode("KeyFile").InnerText;
					if (certNode.SelectSingleNode("KeyFilePassword")!=null)
						keyFilePassword = certNode.SelectSingleNode("KeyFilePassword").InnerText;
					if (keyFile != null) {
						ClientCertificate.AssociatePrivateKey(keyFile, keyFilePassword);
					}
				}
			} else {
				ClientCertificate = null;
			}
		}
		
		private void DeserializeServerValidationCertificate(XmlElement element) {
			XmlElement certNode = (XmlElement) element.SelectSingleNode("ServerValidationCertificate");
			if (certNode != null) {
				string certFile = null;			
				if (certNode.SelectSingleNode("CertFile")!=null)
					certFile = certNode.SelectSingleNode("CertFile").InnerText;			
				ServerValidationCertificate = SSLFTPCertificate.CreateFromFile(certFile);
			} else {
				ServerValidationCertificate = null;
			}
		}
		
		private void DeserializeClientPrivateKeyBytes(XmlElement element) {
			XmlElement pkeyNode = (XmlElement) element.SelectSingleNode("ClientPrivateKeyBytes");
			if (pkeyNode != null) {
				string pkeyStr = pkeyNode.InnerText;
				ClientPrivateKeyBytes = Base64.Base64Encoding.Decode(
					Encoding.ASCII.GetBytes(pkeyStr));
			} else {
				ClientPrivateKeyBytes = null;
			}			
		}
		
		private void DeserializeKBIPrompts(XmlElement element) {
			if (element.SelectSingleNode("KBIPrompts") != null) {
				ArrayList prompts = new ArrayList();
				XmlElement kbiNode = (XmlElement) element.SelectSingleNode("KBIPrompts");
				foreach (XmlElement pNode in kbiNode.SelectNodes("SSHAuthPrompt")) {
					string ps = null;
					string rs = null;
					if (pNode.SelectSingleNode("Prompt")!=null)
						ps = pNode.SelectSingleNode("Prompt").InnerText;
					if (pNode.SelectSingleNode("Response")!=null)
						rs = pNode.SelectSingleNode("Response").InnerText;
					if (ps != null && rs != null) {
						prompts.Add(new SSHAuthPrompt(ps, rs));
					} else {
						log.Warn("Incomplete SSHAuthPrompt");
					}
				}
				KBIPrompts = (SSHAuthPrompt[]) prompts.ToArray(typeof(SSHAuthPrompt));
			} else {
				KBIPrompts = null;
			}
		}
		
		/// <summary>
		/// Tests if current ftp type is appropriately restricted and throws exception if it is not.
		/// </summary>
		/// <exception cref="SSLFTPException">If ftp type is invalid.</exception>
		protected override void CheckFTPType(bool ftpOnly)
		{
			if (ftpOnly && (ftpType == FileTransferProtocol.SFTP || ftpType == FileTransferProtocol.SCP || ftpType == FileTransferProtocol.HTTP))
				throw new SSLFTPException("Method/property only valid for FTP and FTPS");
			if (! ftpOnly && ftpType != FileTransferProtocol.SFTP)
				throw new SSLFTPException("Method/property only valid for SFTP");
		}

		/// <summary>
		/// Gets default control port for specified protocol
		/// </summary>
		/// <param name="ftpType">Protocol for which default port is returned</param>
		/// <returns>Default port</returns>
		private int GetDefaultServerPort(FileTransferProtocol ftpType)
		{
			switch(ftpType){
				case FileTransferProtocol.FTPSImplicit: return 990;
				case FileTransferProtocol.SFTP:
				case FileTransferProtocol.SCP: return SSHSCPClient.defaultControlPort;
				case FileTransferProtocol.HTTP: return 80;
				default: return 21;
			}
		}

		/// <summary>
		/// <para>
		/// Returns a URL representing the server-directory and authentication information of the 
		/// connection.  This can be used to create a new connection by using the copy constructor 
		/// (e.g. <c>conn2 = new ExtFTPConnection(conn1);</c>)
		/// </para><para>
		/// NOTE: The output of this method is dependent upon the locale in which it is executed.
		/// </para>
		/// </summary>
		/// <returns>URI representing the server-directory and authentication information.</returns>
		public override string GetURL() {
			return GetURL(true, true, true);
		}
		public override string GetURL(bool includeDirectory, bool includeUserName, bool includePassword) {
			
			if (Protocol == FileTransferProtocol.HTTP)
				return ServerAddress;
			
			if (includePassword && !includeUserName)
				throw new ArgumentException("Cannot include password in URL without also including the user-name");

			StringBuilder url = new StringBuilder();
			switch (Protocol) {
				case FileTransferProtocol.FTP:
					url.Append("ftp");
					break;
				case FileTransferProtocol.FTPSExplicit:
					url.Append("ftps");
					break;
				case FileTransferProtocol.FTPSImplicit:
					url.Append("ftpsi");
					break;
				case FileTransferProtocol.SFTP:
					url.Append("sftp");
					break;
				case FileTransferProtocol.SCP:
					url.Append("scp");
					break;
			}			
			url.Append("://");
			if (includeUserName) {
				url.Append(UserName);
				if (includePassword) {
					url.Append(":" + Password);
				}
				url.Append("@");
			}			
			url.Append(ServerAddress);
			if (this.GetDefaultServerPort(Protocol) != ServerPort)
				url.Append(":" + ServerPort);
			if (includeDirectory) {
				if (!ServerDirectory.StartsWith("/"))
					url.Append("/");
				url.Append(ServerDirectory);
			}			
			return url.ToString();
		}
	}
}
