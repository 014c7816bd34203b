using EnterpriseDT.Util.Debug;

namespace rYy045qx58leXiIoIAXg
{
	/// <summary>
	/// A session that has its own log tag, set on the worker threads that serve it.
	/// </summary>
	internal interface hvpx22qxe2eaKVt3sSDI
	{
		/// <summary>The tag the session's log lines carry.</summary>
		ILogTag LogTag { get; }
	}
}
