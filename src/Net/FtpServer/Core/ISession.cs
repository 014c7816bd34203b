using System;
using System.Collections.Generic;
using System.Net;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// A client session as plug-ins and file-system adapters see it. Parts of it are declared
	/// by the protocol and file-system code in other files.
	/// </summary>
	public partial interface ISession
	{
		/// <summary>Number of the session, unique in the process.</summary>
		int Id { get; }

		/// <summary>Name of the logged-in user, or null before log-in.</summary>
		string UserName { get; }

		/// <summary>Password the user logged in with.</summary>
		string Password { get; set; }

		/// <summary>Windows domain of the user, or null.</summary>
		string DomainName { get; }

		/// <summary>The site the session belongs to.</summary>
		Site Site { get; }

		/// <summary>ID of the site the session belongs to.</summary>
		Guid SiteID { get; }

		/// <summary>The client's end point.</summary>
		IPEndPoint RemoteEndPoint { get; }

		/// <summary>An object an authenticator or adapter attaches to the session (e.g. a connection).</summary>
		object SessionToken { get; set; }

		/// <summary>Named values attached to the session.</summary>
		IDictionary<string, object> Tags { get; }

		/// <summary>Full (native) path of the user's home folder.</summary>
		string FullHomePath { get; }

		/// <summary>Home folder given by an authenticator, or null.</summary>
		string ExtHomePath { get; }

		/// <summary>Default home folder of the site, or null.</summary>
		string DefaultHomePath { get; }

		/// <summary>True if the user is an operating-system user.</summary>
		bool IsWindowsUser { get; }

		/// <summary>Loads the operating-system profile of the user.</summary>
		void LoadWindowsUserProfile();

		/// <summary>Password used to encrypt the user's files, or null.</summary>
		string EncryptionPassword { get; }

		/// <summary>True if the user's files are encrypted.</summary>
		bool IsFileEncryptionEnabled { get; }

		/// <summary>Closes the session.</summary>
		void Close();
	}
}
