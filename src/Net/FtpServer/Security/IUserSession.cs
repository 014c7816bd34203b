using System;
using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Security
{
	/// <summary>
	/// A session as the file-system adapters see it when they act for its user.
	/// </summary>
	public interface IUserSession
	{
		/// <summary>The logged-in user.</summary>
		ServerUser User { get; }

		/// <summary>Loads the operating-system profile of the user.</summary>
		void LoadProfile();

		/// <summary>
		/// Acts as the session's user until the result is disposed.
		/// </summary>
		/// <param name="elevate">true to act with the user's full rights</param>
		IDisposable Personate(bool elevate);
	}
}
