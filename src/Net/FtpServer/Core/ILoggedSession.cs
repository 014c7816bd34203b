using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// A session that has its own log tag, set on the worker threads that serve it.
	/// </summary>
	internal interface ILoggedSession
	{
		/// <summary>The tag the session's log lines carry.</summary>
		ILogTag LogTag { get; }
	}
}
