// Stand-in for dk.nita.saml20.Utils.Trace (OIOSAML.NET SAML 2.0 library, ported without
// System.Web; not available as a package): the library's trace source, which the server points
// at its log (Extensions/Saml/LogTrace.cs).

using System.Diagnostics;

namespace dk.nita.saml20.Utils
{
	/// <summary>
	/// Where the library's trace goes.
	/// </summary>
	public static class Trace
	{
		/// <summary>The trace sink, or null for no trace.</summary>
		public static ITrace _source;

		/// <summary>Writes a trace event if the sink wants its type.</summary>
		internal static void TraceData(TraceEventType eventType, string message)
		{
			ITrace source = _source;
			if (source != null && source.ShouldTrace(eventType))
				source.TraceData(eventType, new string[] { message });
		}
	}
}
