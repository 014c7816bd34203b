/*
 * Authenticates FTP password logins against an LDAP directory. Initialize parses the site's JSON
 * into an LDAPAuthConfig. Authenticate then binds once with the configured account, or without
 * explicit credentials, and binds again as the user whose DN is the query with the login name
 * substituted. A successful second bind marks name and password valid, and any exception marks
 * both invalid. TestAuthentication repeats the same binds for a given config and returns an error
 * message or null.
 */
using System;
using System.DirectoryServices.Protocols;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util.Debug;
using AuthenticationException = EnterpriseDT.Net.FtpServer.Core.AuthenticationException;

namespace EnterpriseDT.Net.FtpServer.Extensions.LDAP
{
	public class LDAPAuthenticator : Authenticator
	{
		private Logger log;

		/// <summary>
		/// Set by Initialize; Authenticate reads it without a null check, so Initialize must run
		/// first.
		/// </summary>
		private LDAPAuthConfig _config;

		public LDAPAuthenticator()
		{
			log = Logger.GetLogger("LDAPAuthenticator");
		}

		public override void Initialize(IAuthInitInfo info)
		{
			base.Initialize(info);

			log.Debug("Initializing LDAP authenticator for site {0}", info.SiteName);

			if (string.IsNullOrWhiteSpace(info.Configuration))
			{
				throw new ConfigException("No LDAP configuration found");

			}

			_config = LDAPAuthConfig.Deserialize(info.Configuration);
		}

		public override string Name
		{
			get
			{
				return "LDAP";
			}
		}

		public override void CheckUserName(IUserInfo userInfo)
		{
			userInfo.IsValidUserName = true;
		}

		/// <summary>
		/// Builds a chain for the server certificate with revocation checking off and no
		/// error-ignoring flags, so any chain error makes it return false.
		/// </summary>
		internal static bool ValidateCertificate(X509Certificate cert)
		{
			using (var ch = new X509Chain())
			{
				ch.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
				ch.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;

				if (!ch.Build(new X509Certificate2(cert)))
				{
					return false;
				}

				return true;
			}
		}

		private static LdapConnection CreateConnection(LDAPAuthConfig config)
		{
			var ldapIdentity = new LdapDirectoryIdentifier(config.Server, config.Port, fullyQualifiedDnsHostName: false, connectionless: false);

			// Blank account settings count as absent. With no user name the connection gets no
			// explicit credentials; a user name with a blank password is sent with a null password
			// under Basic auth.
			var username = !String.IsNullOrWhiteSpace(config.UserName) ? config.UserName : null;
			var password = !String.IsNullOrWhiteSpace(config.Password) ? config.Password : null;

			return username == null
				? new LdapConnection(ldapIdentity)
				: new LdapConnection(ldapIdentity, new NetworkCredential(username, password), AuthType.Basic);
		}
		
		public override void Authenticate(IAuthenticationInfo authInfo)
		{
			
			// Other login methods throw instead of just marking the attempt failed.
			if (authInfo.AuthenticationMethod != AuthenticationMethod.Password)
			{
				log.Warn("Attempted authentication with unsupported method: {0}", authInfo.AuthenticationMethod);
				throw new AuthenticationException("LDAP authentication requires a password");
			}

			// Throws ArgumentException for prohibited characters before the name is put into the
			// DN.
			ValidateUserName(authInfo.UserName);

			// An LDAP simple bind with a DN and an empty password is an unauthenticated bind that
			// servers may accept, so it is refused before binding.
			if (string.IsNullOrEmpty(authInfo.Password))
			{
				log.Warn("LDAP Authentication failed for user {0}. Reason: no password provided", authInfo.UserName);
				authInfo.IsValidUserName = authInfo.IsCorrectPassword = false;
				return;
			}

			log.Debug("Connecting to LDAP server {0} {1}", _config.Server, _config.SSL ? "SSL" : "unencrypted", _config.SSL && _config.Validate ? " with certificate validation" : "");

		    if (String.IsNullOrWhiteSpace(_config.UserName))
		    {
                log.Debug("No authentication used");
            }
		    else
		    {
                log.Debug("Authenticating with user-name {0}", _config.UserName);
            }
			
			using (var cxn = CreateConnection(_config))
			{
				try
				{
					cxn.SessionOptions.ProtocolVersion = _config.Version;
					cxn.SessionOptions.SecureSocketLayer = _config.SSL;

					// The callback is set only on Windows. It accepts any certificate unless
					// Validate is on, in which case it defers to ValidateCertificate.
					if (OperatingSystem.IsWindows())
					cxn.SessionOptions.VerifyServerCertificate = (LdapConnection cxn, X509Certificate cert) =>
					{
						if (!_config.Validate)
						{
							return true;
						}

						if (!ValidateCertificate(cert))
						{
							log.Warn("Certificate validation failed.");
							return false;
						}

						return true;
					};

					// This bind uses the connection's own credentials; a failure throws
					// LdapException and ends in the catch below.
					cxn.Bind();
					log.Debug("Connected to LDAP server successfully.");

					// Example: query uid=%UserName%,ou=people and login alice give DN
					// uid=alice,ou=people.
					string dn = _config.Query.Replace("%UserName%", authInfo.UserName);

					var cred = new NetworkCredential(dn, authInfo.Password);

					log.Debug("Authenticating user with DN {0}", dn);
					// Throws if the directory rejects the user's password, so the next line runs
					// only on success.
					cxn.Bind(cred);

					authInfo.IsValidUserName = authInfo.IsCorrectPassword = true;

                    log.Info("LDAP authentication successful for user {0}", authInfo.UserName);

                    // For login bob this looks up local user ldap-bob on the site; if none exists,
                    // logInAsUserName is null and LogInAsUserName falls back to the base value.
                    if (_config.UserMatching)
                    {
                        logInAsUserName = LookupMatchingUser("ldap-" + authInfo.UserName);
                        if (logInAsUserName != null)
                        {
                            log.Debug("Found matching user {0}", logInAsUserName);
                        }
                        else
                        {
                            log.Debug("No matching user found - using {0}", LogInAsUserName);
                        }
                    }
                }
				catch (LdapException lex)
				{
					log.Error("LDAP Authentication failed for user {0}. Reason: {1}", lex, authInfo.UserName, lex.Message);
					if (lex.PartialResults != null && lex.PartialResults.Count > 0)
					{
						log.Debug("Partial results were returned before the error: {0}", string.Join(", ", lex.PartialResults));
					}
					authInfo.IsValidUserName = authInfo.IsCorrectPassword = false;
				}
				catch (Exception ex)
				{
					log.Error("An unexpected exception occurred during LDAP Authentication for user {0}. Exception: {1}", ex, authInfo.UserName, ex.ToString());
					authInfo.IsValidUserName = authInfo.IsCorrectPassword = false;
				}
			}
		}

        /// <summary>
        /// Matches backslash, slash, asterisk, parentheses, NUL, plus, ampersand, pipe, equals,
        /// exclamation mark, angle brackets, tilde, comma, hyphen, semicolon and both quote
        /// characters. Also used by TestAuthentication.
        /// </summary>
        public static void ValidateUserName(string userName)
        {
            // First check we have a valid user name - i.e. check for prohibited characters.
            string regex = @"[\\\/*()\0\/+&|=!><~,\-;'""`]";
            if (Regex.IsMatch(userName, regex))
            {
                throw new ArgumentException("Invalid user-name. User-name contains prohibited characters.");
            }
        }

		/// <summary>
		/// Performs the same checks and two binds as Authenticate against the supplied config,
		/// without logging or session state. Returns null on success or a failure message; an
		/// invalid user name still throws.
		/// </summary>
		public static string TestAuthentication(LDAPAuthConfig config, string username, string password)
		{
			ValidateUserName(username);

			if (string.IsNullOrEmpty(password))
			{
				return "LDAP Authentication failed for user " + username + ". Reason: no password provided";
			}

			try
			{
				using (var cxn = CreateConnection(config))
				{
					cxn.SessionOptions.ProtocolVersion = config.Version;
					cxn.SessionOptions.SecureSocketLayer = config.SSL;

					if (OperatingSystem.IsWindows())
					cxn.SessionOptions.VerifyServerCertificate = (LdapConnection cxn, X509Certificate cert) =>
					{
						if (!config.Validate)
						{
							return true;
						}

						return ValidateCertificate(cert);
					};


					cxn.Bind();

					string dn = config.Query.Replace("%UserName%", username);

					var cred = new NetworkCredential(dn, password);
					cxn.Bind(cred);

				}
			}
			catch (LdapException lex)
			{
				return "LDAP Authentication failed for user " + username + ". Reason: " + lex.Message;
			}
			catch (Exception ex)
			{
				return "An unexpected exception occurred during LDAP Authentication for user " + username + ". Exception: " + ex.Message;
			}
			return null;
		}

		/// <summary>
		/// Exposes the editable properties of a new default LDAPAuthConfig, grouped by type, and
		/// serializes them through that instance's Serialize; conf is not read.
		/// </summary>
		protected override AuthenticatorConfiguration NewConfigurationObject(String conf)
		{
			var c = new LDAPAuthConfig();

			var acf = new AuthenticatorConfiguration(c.Serialize)
				.AddProperties<string>(c, "Server", "UserName", "Password", "Query")
                .AddProperties<bool>(c, "SSL", "Validate", "UserMatching")
                .AddProperties<int>(c, "Port", "Version");
			
			return acf;
		}
        private String logInAsUserName;
        public override string LogInAsUserName
        {
            get { return logInAsUserName ?? base.LogInAsUserName; }
        }
        

        /// <summary>
        /// Casts Session to FtpSession, which throws for any other session type. Returns null when
        /// GetUser finds no user.
        /// </summary>
        private String LookupMatchingUser(string userName) {
            var session = (FtpSession)Session;
            var userManager = session.UserManager;
            var user = userManager.GetUser(session.Site, userName);
            return user?.UserName;
        }
    }
}
