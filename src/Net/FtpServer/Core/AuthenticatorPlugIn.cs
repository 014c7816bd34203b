using System;
using System.Collections.Generic;
using System.Net;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// How a client is trying to authenticate.
	/// </summary>
	public enum AuthenticationMethod
	{
		/// <summary>User name and password</summary>
		Password,
		/// <summary>SSH public key</summary>
		PublicKey
	}

	/// <summary>
	/// A plug-in that authenticates users of a site.
	/// </summary>
	public interface IAuthenticatorPlugIn : IPlugIn
	{
		/// <summary>Initializes the authenticator with its per-site configuration.</summary>
		void Initialize(IAuthInitInfo info);

		/// <summary>Checks the user name, setting IsValidUserName if this authenticator knows the user.</summary>
		void CheckUserName(IUserInfo suppliedUserInfo);

		/// <summary>Loads what the authenticator knows about the user, or returns null.</summary>
		LoadedUserInfo LoadUserInfo(IUserInfo suppliedUserInfo);

		/// <summary>Changes the user's password.</summary>
		void SetPassword(IUserInfo suppliedUserInfo, string oldPassword, string newPassword);

		/// <summary>Authenticates a log-in attempt, setting IsCorrectPassword or IsValidKey.</summary>
		void Authenticate(IAuthenticationInfo authInfo);

		/// <summary>Name of the authenticator.</summary>
		string Name { get; }

		/// <summary>True if <see cref="SetPassword"/> is supported.</summary>
		bool SupportsChangePassword { get; }

		/// <summary>ID of the user whose settings authenticated users get.</summary>
		Guid LogInAsUserID { get; }

		/// <summary>Name of the user whose settings authenticated users get.</summary>
		string LogInAsUserName { get; }

		/// <summary>Help text shown to administrators.</summary>
		string HelpText { get; }
	}

	/// <summary>
	/// The configuration of one authenticator on one site.
	/// </summary>
	public interface IAuthInitInfo
	{
		/// <summary>ID of the site.</summary>
		Guid SiteID { get; }

		/// <summary>Name of the site.</summary>
		string SiteName { get; }

		/// <summary>ID of the plug-in.</summary>
		Guid PlugInID { get; }

		/// <summary>Name of the plug-in.</summary>
		string PlugInName { get; }

		/// <summary>ID of the user whose settings authenticated users get.</summary>
		Guid LogInAsUserID { get; }

		/// <summary>Name of the user whose settings authenticated users get.</summary>
		string LogInAsUserName { get; set; }

		/// <summary>The authenticator's configuration string.</summary>
		string Configuration { get; }
	}

	/// <summary>
	/// What is known about a user who is logging in, before authentication.
	/// </summary>
	public interface IUserInfo
	{
		/// <summary>The user name the client gave.</summary>
		string UserName { get; }

		/// <summary>Set by the authenticator if it knows the user.</summary>
		bool IsValidUserName { get; set; }

		/// <summary>The domain used when the user name has none.</summary>
		string DefaultDomain { get; }

		/// <summary>The user's home directory.</summary>
		string HomeDirectory { get; set; }

		/// <summary>The client's address.</summary>
		IPEndPoint RemoteEndPoint { get; }

		/// <summary>The session of the log-in.</summary>
		ISession Session { get; }

		/// <summary>Name of the site.</summary>
		string SiteName { get; }
	}

	/// <summary>
	/// A log-in attempt: what the client sent and what the authenticator decided.
	/// </summary>
	public interface IAuthenticationInfo : IUserInfo
	{
		/// <summary>Password or public key.</summary>
		AuthenticationMethod AuthenticationMethod { get; }

		/// <summary>The password the client sent.</summary>
		string Password { get; }

		/// <summary>Set by the authenticator if the password is correct.</summary>
		bool IsCorrectPassword { get; set; }

		/// <summary>Set by the authenticator if the password must be changed.</summary>
		bool MustChangePassword { get; set; }

		/// <summary>Set by the authenticator if the key is valid.</summary>
		bool IsValidKey { get; set; }

		/// <summary>The algorithm of the client's key.</summary>
		PublicKeyAlgorithm KeyAlgorithm { get; }

		/// <summary>The data the client signed.</summary>
		byte[] KeyCheckData { get; }

		/// <summary>The client's signature.</summary>
		byte[] SignatureBlob { get; }

		/// <summary>Groups the authenticator puts the user into.</summary>
		List<string> Groups { get; }

		/// <summary>Values the authenticator attaches to the session.</summary>
		Dictionary<string, object> Tags { get; }
	}
}
