namespace EnterpriseDT.Net.FtpServer.Http.Authentication {

	using System;

	/// <summary>
	/// Checks a user's credentials for a realm. The handler may change the password it is
	/// given (e.g. to a stored one), which makes the check fail; login is the object that
	/// represents the logged-in user, or null if the credentials are refused.
	/// </summary>
	internal delegate void AuthenticationHandler(string realm, string userName, ref string password, out object login);

	/// <summary>
	/// Told of each successful login.
	/// </summary>
	internal delegate void LoginHandler(string realm, string userName, object login);

	/// <summary>
	/// Base of the handlers of HTTP authentication schemes (the Authorization and
	/// WWW-Authenticate headers).
	/// </summary>
	internal abstract class LoginAuthenticationHandler {

		private readonly AuthenticationHandler authenticationHandler;
		private readonly LoginHandler loginHandler;

		/// <summary>
		/// Creates a handler that checks credentials with the given delegate and reports logins
		/// to the other.
		/// </summary>
		protected LoginAuthenticationHandler(AuthenticationHandler authenticationHandler, LoginHandler loginHandler) {
			ArgumentNullException.ThrowIfNull(authenticationHandler);
			this.authenticationHandler = authenticationHandler;
			this.loginHandler = loginHandler;
		}

		/// <summary>
		/// Creates a handler that checks credentials with the given delegate.
		/// </summary>
		protected LoginAuthenticationHandler(AuthenticationHandler authenticationHandler) : this(authenticationHandler, null) {
		}

		/// <summary>
		/// Name of the scheme, lower case ("basic").
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// The value of the WWW-Authenticate header that asks for credentials.
		/// </summary>
		public abstract string GetWWWAuthenticateValue(string realm, params object[] options);

		/// <summary>
		/// Checks the value of an Authorization header; returns the login object, or null if
		/// the credentials are refused.
		/// </summary>
		public abstract object Authenticate(string authorization, string realm, string httpVerb, params object[] options);

		/// <summary>
		/// Passes decoded credentials to the authentication delegate and reports a login.
		/// </summary>
		protected void Authenticate(string realm, string userName, ref string password, out object login) {
			authenticationHandler(realm, userName, ref password, out login);
			if (login != null && loginHandler != null) {
				loginHandler(realm, userName, login);
			}
		}
	}
}
