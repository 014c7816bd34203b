// Stand-in for dk.nita.saml20.Utils.ITrace (OIOSAML.NET SAML 2.0 library, ported without
// System.Web; not available as a package). The sink the library writes its trace to; the
// server's LogTrace (Extensions/Saml/LogTrace.cs) implements it.

using System.Diagnostics;

namespace dk.nita.saml20.Utils
{
	/// <summary>
	/// Receives the SAML library's trace output.
	/// </summary>
	public interface ITrace
	{
		/// <summary>True if events of the type are to be traced.</summary>
		bool ShouldTrace(TraceEventType eventType);

		/// <summary>Writes one trace event made of the given parts.</summary>
		void TraceData(TraceEventType eventType, string[] messageParts);
	}
}
