using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Gives plug-ins access to the server's objects by name, e.g. "server", "filesystem",
	/// "resolver", "site", "session", "user" or "connection".
	/// </summary>
	public interface IObjectProvider
	{
		/// <summary>
		/// Returns the object known by the given name, or null if this provider has none.
		/// </summary>
		object GetObject(string name);
	}
}
