namespace EnterpriseDT.Net.FtpServer.Http.Authentication {
	
	using System;
	using System.Text;

	/// <summary>
	/// Basic authentication handler.
	/// </summary>
	internal class BasicAuthenticationHandler : LoginAuthenticationHandler {

		/// <summary>
		/// Creates a new instance of BasicAuthenticationHandler.
		/// </summary>
		/// <param name="authenticationHandler">Authentication handler.</param>
		/// <param name="loginHandler">Login handler.</param>
		public BasicAuthenticationHandler(AuthenticationHandler authenticationHandler, LoginHandler loginHandler) : base(authenticationHandler, loginHandler) {
		}

		/// <summary>
		/// Creates a new instance of BasicAuthenticationHandler.
		/// </summary>
		/// <param name="authenticationHandler">Authentication handler.</param>
		public BasicAuthenticationHandler(AuthenticationHandler authenticationHandler) : base(authenticationHandler) {
		}

		/// <summary>
		/// Return the WWW-Authenticate header.
		/// </summary>
		/// <param name="realm">Realm.</param>
		/// <param name="options">Options.</param>
		public override string GetWWWAuthenticateValue(string realm, params object[] options) {
			// An empty realm is rejected the same way as a null one.
			if (string.IsNullOrEmpty(realm)) {
				throw new ArgumentNullException(nameof(realm));
			}
			return $"Basic realm=\"{realm}\"";
		}

		/// <summary>
		/// Authenticate a user.
		/// </summary>
		/// <param name="authorization">Authorization header.</param>
		/// <param name="realm">Realm.</param>
		/// <param name="httpVerb">Http Verb.</param>
		/// <param name="options">Options</param>
		public override object Authenticate(string authorization, string realm, string httpVerb, params object[] options) {
			if (string.IsNullOrEmpty(authorization)) {
				throw new ArgumentNullException(nameof(authorization));
			}
			if (string.IsNullOrEmpty(realm)) {
				throw new ArgumentNullException(nameof(realm));
			}
			if (string.IsNullOrEmpty(httpVerb)) {
				throw new ArgumentNullException(nameof(httpVerb));
			}

			// The first six characters are taken to be the scheme prefix "Basic " and dropped.
			// Invalid Base64 makes Convert throw FormatException.
			authorization = authorization.Remove(0, 6);
			string credential = Encoding.UTF8.GetString(Convert.FromBase64String(authorization));

			// The split is at the first colon, so the user name cannot contain ':' but the
			// password can. For example, "user:pa:ss" gives user "user" and password "pa:ss".
			int split = credential.IndexOf(':');
			if (split == -1) {
				return null;
			}
			string password = credential.Substring(split + 1, credential.Length - split - 1);
			// Authenticate gets this copy by ref, and the login is returned only if the copy still
			// equals the decoded password afterwards.
			string recPassword = password;

			Authenticate(realm, credential.Substring(0, split), ref recPassword, out object login);
			
			if (password != recPassword) {
				return null;
			}
			return login;
		}

		/// <summary>
		/// Authentication name.
		/// </summary>
		public override string Name => "basic";
	}
}
