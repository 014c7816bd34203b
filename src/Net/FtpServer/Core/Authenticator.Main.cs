using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net;
using EnterpriseDT.Net.Ssh;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Net.Ssh.Tallelio.PKI;
using EnterpriseDT.Net.Ftp.Ssh;
using System.Reflection;
namespace EnterpriseDT.Net.FtpServer.Core
{
	/// A base authenticator implementation that handles generic authenticator
	/// configuration (ie. SiteID and PlugInID)
	public partial class Authenticator : Extension, IAuthenticatorPlugIn
	{
		private static Logger log = Logger.GetLogger("Authenticator");

		protected IAuthInitInfo authenticatorInfo;
		protected LoadedUserInfo loadedUserInfo;
		protected PublicKeyFactory keyFactory; // SSH Public Key Factory
		bool autoCreateHomeOverrides;

		public Authenticator()
		{
			keyFactory = new PublicKeyFactory();
			autoCreateHomeOverrides = true;
		}
		
		/// Obsolete: The template username, if supported by this authenticator.
		[Obsolete("Use LogInAsUserName")]
		public virtual string TemplateUserName
		{
			get
			{
				return null;
			}
		}

		/// The aSiteID that has been configured for this authenticator instance.
		/// You can use this ID to load site specific configuration details from
		/// your configuration system.
		public Guid SiteID
		{
			get
			{
				return authenticatorInfo.SiteID;
			}
		}
		/// The site name that has been configured for this authenticator instance.
		public string SiteName
		{
			get
			{
				return authenticatorInfo.SiteName;
			}
		}

		/// The UserID that has been configured for this authenticator instance.
		/// This property is for this instance of the authenticator only. You should
		/// not set this, it is only provided as a helper variable to load this instances
		/// configuration data from the configuration store.
		/// Use AutoCreateHomeOverrides to force the creation of the this users per client
		/// home folder overrides.
		public virtual Guid LogInAsUserID
		{
			get
			{
				return authenticatorInfo.LogInAsUserID;
			}
		}
		/// The username that has been configured for this authenticator instance.
		/// This property is for this instance of the authenticator only. You should
		/// not set this, it is only provided as a helper variable to load this instances
		/// configuration data from the configuration store.
		public virtual string LogInAsUserName
		{
			get
			{
				return authenticatorInfo.LogInAsUserName;
			}
		}

		/// Returns the help text for this authenticator - the base implementation
		/// returns the full name of the class, prefixed with '@'.
		public string HelpText
		{
			get
			{
				return "@" + this.GetType().FullName;
			}
		}

		/// The loaded information for the current event (if any).
		public LoadedUserInfo LoadedUserInfo
		{
			get
			{
				return loadedUserInfo;
			}
			set
			{
				loadedUserInfo = value;
			}
		}

		/// If the authenticator supports overriding the home folder, should this
		/// cause the client's home folder to be created. Defaults to true.
		public bool AutoCreateHomeOverrides {
			get {
				return autoCreateHomeOverrides;
			}
			set {
				autoCreateHomeOverrides = value;
			}
		}

		/// The plugin name (eg. Local Windows Accounts).
		public virtual string Name
		{
			get
			{
				return null;
			}
		}

		/// Does this plugin support the change of password functionality?
		public virtual bool SupportsChangePassword
		{
			get
			{
				return this.GetType().GetMethod("SetPassword",
					System.Reflection.BindingFlags.DeclaredOnly 
					| System.Reflection.BindingFlags.Public
					| System.Reflection.BindingFlags.Instance
					) != null;
			}
		}



		/// Initialize this plugin.
		/// The initialization information.
		/// This can be overridden to provide plugin level initialization, for example:
		/// public override void Initialize(IAuthInitInfo info)
		/// {
		///		//Load some configuration settings, etc, at plugin instance scope.
		///		string someConfigurationSetting = info.Configuration;
		///	
		///		//Load authenticator instance scope configuration settings at
		///		//authenticator instance scope
		///		base.Initialize(info);
		/// }
		/// Plugin instance scope initialization allows, time consumming
		/// initializations to be performed once, and shared amongst all instances that
		/// use this plugin.
		public virtual void Initialize(IAuthInitInfo info)
		{
			this.authenticatorInfo = info;
		}

		/// The loaded user information - use this in the authenticator to get
		/// information about the user as it was loaded.
		public LoadedUserInfo LoadedUserInformation
		{
			get
			{
				return loadedUserInfo;
			}
			set
			{
				loadedUserInfo = value;
			}
		}

		/// Performs username verification and optionally may pre load the user information.
		/// Information about the user
		/// THis method is able to validate the user name and set 
		/// loader.IsValidUserName to true if it is valid.
		/// Some authenticators (in particular our own Access based
		/// authenticator) will load information about the user where
		/// practical.
		/// This allows the user username to be validated in the first step
		/// of the login process along with any templating operations which
		/// need to take place.
		public virtual void CheckUserName(IUserInfo suppliedUserInfo)
		{
			loadedUserInfo = LoadUserInfo(suppliedUserInfo);
			if(loadedUserInfo != null)
			{
				suppliedUserInfo.IsValidUserName = true;
			}
		}

		/// This method loads information about the user - username and
		/// password.
		/// The information about the user that the client is trying to
		/// login as.
		/// If you for example choose to implement this method and return null, then
		/// you can pass the user information to the caller of the login.
		/// Some authenticators will actually mark the user as being valid
		/// for this authenticator at this step, but the actual password
		/// validation doesn't occur until later.
		public virtual LoadedUserInfo LoadUserInfo(IUserInfo suppliedUserInfo)
		{
			return null;
		}

		/// Set a new password for this account.
		/// The information about the user
		/// The old password
		/// The new password.
		/// To override this method in .NET:
		/// [C#]
		/// public override void SetPassword(IUserInfo suppliedUserInfo, string oldPassword, string newPassword)
		public virtual void SetPassword(IUserInfo suppliedUserInfo, string oldPassword, string newPassword)
		{
		}

		
		/// Authenticate a login attempt per the parameters in the specified IAuthenticationInfo object.
		/// The authentication information, specifies the Password / Key to authenticate.
		/// This sets the authenticationRequest.IsValidPassword to true if the password
		/// is correct, or authenticationRequest.IsValidKey to true if the key is valid for the user.
		public virtual void Authenticate(IAuthenticationInfo authInfo)
		{
			if(loadedUserInfo == null)
			{
				return;
			}

			if(authInfo.AuthenticationMethod == AuthenticationMethod.Password)
			{
				authInfo.IsCorrectPassword = PasswordHelper.VerifyPassword(
					loadedUserInfo.PasswordHash,
					loadedUserInfo.PasswordSalt,
					authInfo.Password);

				if(loadedUserInfo.MustChangePassword == true)
				{
					authInfo.MustChangePassword = true;
					return;
				}
			}
			else
			{
				VerifyPublicKey(authInfo);
				authInfo.IsValidKey = true;
			}
		}

		/// Verifies an RSA/DSA key (if valid) for a user.
        protected void VerifyPublicKey(IAuthenticationInfo authInfo)
        {
			if (authInfo.KeyAlgorithm == PublicKeyAlgorithm.RSA
				|| authInfo.KeyAlgorithm == PublicKeyAlgorithm.RSA_SHA2_256
				|| authInfo.KeyAlgorithm == PublicKeyAlgorithm.RSA_SHA2_512)
			{
				List<RSAPublicKey> publicKeys = new List<RSAPublicKey>();

				foreach (byte[] loadedKeyBytes in loadedUserInfo.RSAPublicKeys)
				{
					try
					{
						RSAPublicKey loadedKey = (RSAPublicKey)keyFactory.GeneratePublicKey(loadedKeyBytes);
						loadedKey.KeyAlgorithm = authInfo.KeyAlgorithm;

						publicKeys.Add(loadedKey);
					}
					catch (Exception t)
					{
						log.Debug(t.Message);
					}
				}

				SSHUtils.VerifyRSASignature(publicKeys.ToArray(), authInfo.KeyCheckData, authInfo.SignatureBlob, authInfo.KeyAlgorithm);
			}
			if (authInfo.KeyAlgorithm == PublicKeyAlgorithm.Ed25519)
			{
				List<Ed25519PublicKey> publicKeys = new List<Ed25519PublicKey>();

				foreach (byte[] loadedKeyBytes in loadedUserInfo.Ed25519PublicKeys)
				{
					try
					{
						Ed25519PublicKey loadedKey = (Ed25519PublicKey)keyFactory.GeneratePublicKey(loadedKeyBytes);
						loadedKey.KeyAlgorithm = authInfo.KeyAlgorithm;

						publicKeys.Add(loadedKey);
					}
					catch (Exception t)
					{
						log.Debug(t.Message);
					}
				}

				SSHUtils.VerifyEd25519(publicKeys.ToArray(), authInfo.KeyCheckData, authInfo.SignatureBlob);
			}
			else if (authInfo.KeyAlgorithm >= PublicKeyAlgorithm.ECDSA_SHA2_NISTP256 && authInfo.KeyAlgorithm <= PublicKeyAlgorithm.ECDSA_SHA2_NISTP521)
			{
				List<ECDSAPublicKey> publicKeys = new List<ECDSAPublicKey>();

				foreach (byte[] loadedKeyBytes in loadedUserInfo.ECDSAPublicKeys)
				{
					try
					{
						ECDSAPublicKey loadedKey = (ECDSAPublicKey)keyFactory.GeneratePublicKey(loadedKeyBytes);

						publicKeys.Add(loadedKey);
					}
					catch (Exception t)
					{
						log.Debug(t.Message);
					}
				}

				SSHUtils.VerifyECDSA(publicKeys.ToArray(), authInfo.KeyCheckData, authInfo.SignatureBlob);
			}
			else if (authInfo.KeyAlgorithm == PublicKeyAlgorithm.DSA)
			{
				List<DSAPublicKey> publicKeys = new List<DSAPublicKey>();

				foreach (byte[] loadedKeyBytes in loadedUserInfo.DSAPublicKeys)
				{
					try
					{
						DSAPublicKey loadedKey = (DSAPublicKey)keyFactory.GeneratePublicKey(loadedKeyBytes);

						publicKeys.Add(loadedKey);
					}
					catch (Exception t)
					{
						log.Debug(t.Message);
					}
				}

				SSHUtils.VerifyDSA(publicKeys.ToArray(), authInfo.KeyCheckData, authInfo.SignatureBlob);
			}
        }

		/// Returns whether the signature verifies against the provided public key
		/// The public key in binary form to check
		/// Whether the key is found to be matching
		public bool IsValidRSAKey(byte[] rsaKeyBlob, IAuthenticationInfo authInfo)
		{
			try
			{
				SSHUtils.VerifyRSASignature(
					(RSAPublicKey)keyFactory.GeneratePublicKey(rsaKeyBlob), authInfo.KeyCheckData, authInfo.SignatureBlob, authInfo.KeyAlgorithm);
				return true;
			}
			catch (Exception t)
			{
				log.Debug("IsValidKey: {0}", t.Message);
				return false;
			}
		}

		/// Returns whether the signature verifies against the provided public key
		/// The public key in base64 encoded form to check
		/// Whether the key is found to be matching
		public bool IsValidRSAKey(string formattedRSAKey, IAuthenticationInfo authInfo)
		{
            return IsValidRSAKey(Encoding.ASCII.GetBytes(formattedRSAKey), authInfo);
		}


		/// Returns whether the signature verifies against the provided public key
		/// The public key in binary form to check
		/// Whether the key is found to be matching
		public bool IsValidECDSAKey(byte[] ecdsaKeyBlob, IAuthenticationInfo authInfo)
		{
			try
			{
				SSHUtils.VerifyECDSA(
					(ECDSAPublicKey)keyFactory.GeneratePublicKey(ecdsaKeyBlob), authInfo.KeyCheckData, authInfo.SignatureBlob);
				return true;
			}
			catch (Exception t)
			{
				log.Debug("IsValidKey: {0}", t.Message);
				return false;
			}
		}

		/// Returns whether the signature verifies against the provided public key
		/// The public key in base64 encoded form to check
		/// Whether the key is found to be matching
		public bool IsValidECDSAKey(string formattedECDSAKey, IAuthenticationInfo authInfo)
		{
            return IsValidECDSAKey(Encoding.ASCII.GetBytes(formattedECDSAKey), authInfo);
		}

		/// Returns whether the signature verifies against the provided public key
		/// The public key in binary form to check
		/// Whether the key is found to be matching
		public bool IsValidDSAKey(byte[] dsaKeyBlob, IAuthenticationInfo authInfo)
		{
			try
			{
				SSHUtils.VerifyDSA(
					(DSAPublicKey)keyFactory.GeneratePublicKey(dsaKeyBlob), authInfo.KeyCheckData, authInfo.SignatureBlob);
				return true;
			}
			catch (Exception t)
			{
				log.Debug("IsValidKey: {0}", t.Message);
				return false;
			}
		}

		/// Returns whether the signature verifies against the provided public key
		/// The public key in base64 encoded form to check
		/// Whether the key is found to be matching
		public bool IsValidDSAKey(string formattedDSAKey, IAuthenticationInfo authInfo)
		{
            return IsValidDSAKey(Encoding.ASCII.GetBytes(formattedDSAKey), authInfo);
		}


		/// Perform an impersonation operation - the disposable object returned should
		/// revert the impersonation operation.
		/// The following example impersonates the currently loaded user, via the anonymous
		/// token for that user. If the current user logged in, via username / password details
		/// then the IIdentity for the user will be their anonymous token.
		/// [C#]
		/// return CurrentUser.GetCurrentIdentity().Impersonate();
		public virtual IDisposable Impersonate()
		{
			return null;
		}

		/// Gets the authenticator configuration stored in the configuration subsystem for your configured authenticator implementation.
		public string AuthenticatorConfiguration
		{
			get
			{
				return authenticatorInfo.Configuration;
			}
		}


		public AuthenticatorConfiguration NewConfigurationObject(string configuration, Action<string> changeHandler = null)
		{
			Action<string> localChangeHandler = changeHandler;
			AuthenticatorConfiguration config = NewConfigurationObject(configuration);
			if (config == null)
			{
				config = new AuthenticatorConfiguration(() => "");
			}
			config.PropertyChanged += (sender, e) =>
			{
				localChangeHandler?.Invoke(config.ToString());
			};
			return config;
		}
		
		protected virtual AuthenticatorConfiguration NewConfigurationObject(string configuration)
		{
			return null;
		}

	}
}
