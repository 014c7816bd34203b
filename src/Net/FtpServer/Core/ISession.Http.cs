namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The part of a session the web apps use.
	/// </summary>
	public partial interface ISession
	{
		/// <summary>
		/// The URL path of the user's home folder (with a trailing '/'), where a web app sends
		/// the browser after log-in.
		/// </summary>
		string UriHome { get; }
	}
}
