// Stand-in for dk.nita.saml20.Schema.Core.SamlAttribute (OIOSAML.NET SAML 2.0 library, ported
// without System.Web; not available as a package). An <Attribute> of a SAML assertion.

namespace dk.nita.saml20.Schema.Core
{
	/// <summary>
	/// An attribute of a SAML assertion: its name, friendly name and values.
	/// </summary>
	public class SamlAttribute
	{
		/// <summary>The Name of the attribute (often a URI).</summary>
		public string Name { get; set; }

		/// <summary>The FriendlyName of the attribute, or null.</summary>
		public string FriendlyName { get; set; }

		/// <summary>The text of each AttributeValue.</summary>
		public string[] AttributeValue { get; set; }
	}
}
