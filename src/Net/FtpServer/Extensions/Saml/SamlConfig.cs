/*
 * Holds the settings of a SAML service provider and a list of identity providers, and converts
 * them to and from an XML configuration string. Load validates the string on a throwaway instance,
 * then reads each setting with namespace-aware XPath through SelectNode, rebuilds the
 * identity-provider list from base64 IDPMetadata elements and raises PropertyChanged for every
 * public property. GetXml starts from the last loaded string, or from a default document built
 * with the nested Element and Attribute builders. It then overwrites the same nodes with current
 * values and serializes the result with indentation. The loadedXml field ties both directions
 * together: it is the template for output and the key that makes a repeated load of the same
 * string do nothing.
 */
using System.Reflection;
using System.Xml;
using System.Text;
using System.ComponentModel;
using System.Collections.Generic;
using System;

using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Extensions.Saml {
	/// <summary>
	/// Exposes each setting as a property so that it can be data-bound; notification is raised only
	/// by Load, not by the individual setters.
	/// </summary>
	public class SamlConfig : INotifyPropertyChanged {
		#region "Fields"
		/// <summary>
		/// Records identity-provider entries that fail to parse during Load, so that one bad entry
		/// does not abort the whole load.
		/// </summary>
		private Logger log;
		/// <summary>
		/// Created once in the constructor and never replaced, so any binding to IDPs keeps working
		/// across loads.
		/// </summary>
		private BindingList<IDP> idps;
		/// <summary>
		/// The XML string most recently loaded, or the generated default. GetXml edits a fresh
		/// parse of this string, so any elements this class does not model survive a round trip
		/// unchanged.
		/// </summary>
		private string loadedXml;
		private string siteUrl;
		private int minimumAssuranceLevel;
		private bool showError;
		private string loginRedirectURL;
		private string logoutRedirectURL;
		private string company;
		private string givenName;
		private string surName;
		private string emailAddress;
		private string telephoneNumber;
		private int sessionTimeout;
		private bool preventOpenRedirectAttack;
		private string userNamePrefix;
		private bool chainValidation;
		#endregion

		public event PropertyChangedEventHandler PropertyChanged;

		#region "Different XML Elements"
		/// <summary>
		/// The URL of the site that represents the service provider (this site)
		/// </summary>
		public string SiteUrl {
			get { return siteUrl; }
			set { siteUrl = value; }
		}
		/// <summary>
		/// Minimum assurance level used when logging in.
		/// </summary>
		public int MinimumAssuranceLevel {
			get { return minimumAssuranceLevel; }
			set { minimumAssuranceLevel = value; }
		}
		/// <summary>
		/// Tells whether nSAML should show errors returned from the IDP or just log and continue.
		/// </summary>
		public bool ShowError {
			get { return showError; }
			set { showError = value; }
		}
		/// <summary>
		/// The relative or absolute URL of a login endpoint that contains
		/// logic to redirect the client to the authenticating authority.
		/// </summary>
		public string LoginRedirectURL {
			get { return loginRedirectURL; }
			set { loginRedirectURL = value; }
		}
		/// <summary>
		/// The relative or absolute URL of an endpoint that should receive
		/// the client after a logout.
		/// </summary>
		public string LogoutRedirectURL {
			get { return logoutRedirectURL; }
			set { logoutRedirectURL = value; }
		}
		/// <summary>
		/// Company name of administrative contact for the service provider configuration
		/// </summary>
		public string Company {
			get { return company; }
			set { company = value; }
		}
		/// <summary>
		/// First name of administrative contact for the service provider configuration
		/// </summary>
		public string GivenName {
			get { return givenName; }
			set { givenName = value; }
		}
		/// <summary>
		/// Last name of administrative contact for the service provider configuration
		/// </summary>
		public string SurName {
			get { return surName; }
			set { surName = value; }
		}
		/// <summary>
		/// Email address of administrative contact for the service provider configuration
		/// </summary>
		public string EmailAddress {
			get { return emailAddress; }
			set { emailAddress = value; }
		}
		/// <summary>
		/// Contact number of administrative contact for the service provider configuration
		/// </summary>
		public string TelephoneNumber {
			get { return telephoneNumber; }
			set { telephoneNumber = value; }
		}
		/// <summary>
		/// Session timeout.
		/// </summary>
		public int SessionTimeout {
			get { return sessionTimeout; }
			set { sessionTimeout = value; }
		}
		/// <summary>
		/// Tells whether nSAML should prevent users from being redirected to
		/// unauthorized domains after successful login.
		/// </summary>
		public bool PreventOpenRedirectAttack {
			get { return preventOpenRedirectAttack; }
			set { preventOpenRedirectAttack = value; }
		}
		/// <summary>
		/// List of known and supported identity providers.
		/// </summary>
		public BindingList<IDP> IDPs {
			// Has no setter; Load clears and refills this same list rather than assigning a new
			// one.
			get { return idps; }
		}
		/// <summary>
		/// Tells whether nSAML should add any prefix to user names from identity
		/// providers to achive unique users.
		/// </summary>
		public string UserNamePrefix {
			get { return userNamePrefix; }
			set { userNamePrefix = value; }
		}
		/// <summary>
		/// Tells the SP if the certificates should be validated against the certificate chain or just against the root
		/// </summary>
		public bool ChainValidation {
			get { return chainValidation; }
			set { chainValidation = value; }
		}
		#endregion
		public SamlConfig() {
			log = Logger.GetLogger("SamlConfigEditor");
			idps = new BindingList<IDP>();
		}
		/// <summary>
		/// Checks that the XML can be loaded by loading it into a separate instance.
		/// </summary>
		private void Validate(string xml) {
			// Parses into a separate instance so that a malformed document, or a missing required
			// node or attribute, throws before this instance's fields or list change. Passing
			// false stops the copy from validating again and recursing.
			new SamlConfig().Load(xml, false);
		}
		/// <summary>
		/// Loads XML.  Note that settings saved from previous configuration files are overwritten.
		/// </summary>
		public void LoadXml(string xml) {
			Load(xml, true);
		}
		private void Load(string xml, bool validate) {
			// Uses ordinal string equality, so reloading identical text is a no-op and raises no
			// PropertyChanged events.
			if (xml == loadedXml) return;
			if (validate) Validate(xml);
			// Set only after Validate has succeeded. The parse below repeats what validation
			// already did, so it should not fail at this point.
			loadedXml = xml;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			var root = doc.DocumentElement;
			SelectNode(doc, "/s:SAMLConfig/s:SAML20Federation");
			SelectNode(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider");
			SelectNode(doc, @"/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/md:ContactPerson");

			// GetNodeValue returns the type's default when the node is absent. A missing
			// MinimumAssuranceLevel reads as 0 and a missing ShowError reads as false.
			MinimumAssuranceLevel = GetNodeValue<int>(doc, "/s:SAMLConfig/s:SAML20Federation/s:MinimumAssuranceLevel");
			ShowError = GetNodeValue<bool>(doc, "/s:SAMLConfig/s:SAML20Federation/s:ShowError");
			// GetNodeAttribute throws XmlException when the attribute is missing, and a missing
			// element fails on a null node. The ServiceProvider id and both endpoint redirectUrl
			// attributes are therefore required.
			SiteUrl = GetNodeAttribute<string>(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider", "id");
			LoginRedirectURL = GetNodeAttribute<string>(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/s:ServiceEndpoint[@type='signon']", "redirectUrl");
			LogoutRedirectURL = GetNodeAttribute<string>(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/s:ServiceEndpoint[@type='logout']", "redirectUrl");
			Company = GetNodeValue<string>(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/md:ContactPerson/md:Company");
			GivenName = GetNodeValue<string>(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/md:ContactPerson/md:GivenName");
			SurName = GetNodeValue<string>(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/md:ContactPerson/md:SurName");
			EmailAddress = GetNodeValue<string>(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/md:ContactPerson/md:EmailAddress");
			TelephoneNumber = GetNodeValue<string>(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/md:ContactPerson/md:TelephoneNumber");
			// These two settings live under Federation, not under SAML20Federation like the ones
			// above.
			SessionTimeout = GetNodeValue<int>(doc, "/s:SAMLConfig/s:Federation/s:SessionTimeout");
			PreventOpenRedirectAttack = GetNodeValue<bool>(doc, "/s:SAMLConfig/s:Federation/s:PreventOpenRedirectAttack");
			ChainValidation = GetNodeValue<bool>(doc, "/s:SAMLConfig/s:ChainValidation");

			// The IDPMetadatas element must exist, because SelectNodes is called on the result
			// without a null check.
			var idpMetadatas = SelectNode(doc, "/s:SAMLConfig/s:IDPMetadatas");
			// Clearing first makes a load replace the list instead of merging into it.
			IDPs.Clear();
			// Selects children by the bare name IDPMetadata with no namespace manager, unlike the
			// other lookups.
			foreach(XmlNode x in idpMetadatas.SelectNodes("IDPMetadata")) {
				// Each entry is handled on its own. Bad base64, or a missing id, name or
				// userNameAttribute, is logged and only that entry is skipped. userNamePrefix
				// defaults to an empty string, and userMatching is true only for text that
				// lowercases to "true".
				try {
					IDPs.Add(new IDP() {
						Metadata = Convert.FromBase64String(x.InnerText.Trim()),
						ID = x.Attributes["id"].InnerText,
						Name = x.Attributes["name"].InnerText,
						UserNameAttribute = x.Attributes["userNameAttribute"].InnerText,
						UserNamePrefix = x.Attributes["userNamePrefix"] != null ? x.Attributes["userNamePrefix"].InnerText : "",
						UserMatching = x.Attributes["userMatching"] != null && x.Attributes["userMatching"].InnerText.ToLower() == "true"
					});
				} catch(Exception ex) { log.Error(ex); }
			}
			// Raises one event per public instance property name found by reflection, including
			// IDPs, so every bound control refreshes after a load. Nothing is raised when there
			// are no subscribers.
			if (PropertyChanged != null) {
				foreach(PropertyInfo x in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
					PropertyChanged(this, new PropertyChangedEventArgs(x.Name));
				}
			}
		}
		/// <summary>
		/// Gets the XML.  If no input was loaded, default configuration is returned,
		/// for other current settings are returned.
		/// </summary>
		public string GetXml() {
			XmlDocument doc = new XmlDocument();
			// With nothing loaded, the default document is built from the current property values
			// and stored. A later LoadXml of that exact text will then be skipped by the equality
			// check in Load.
			if (loadedXml == null) {
				loadedXml = GetDefaultSamlConfig().OuterXml;
			}
			// Parses the stored text again, so each call edits a fresh copy and never changes
			// loadedXml itself.
			doc.LoadXml(loadedXml);
			var root = doc.DocumentElement;
			SelectNode(doc, "/s:SAMLConfig/s:SAML20Federation");
			SelectNode(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider");
			SelectNode(doc, @"/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/md:ContactPerson");

			SetNodeValue(doc, "/s:SAMLConfig/s:SAML20Federation/s:MinimumAssuranceLevel", MinimumAssuranceLevel);
			SetNodeValue(doc, "/s:SAMLConfig/s:SAML20Federation/s:ShowError", ShowError);
			// SiteUrl is written to three places: the ServiceProvider id, its server attribute and
			// the Audience element below.
			SetNodeAttribute(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider", "id", SiteUrl);
			SetNodeAttribute(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider", "server", SiteUrl);
			SetNodeAttribute(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/s:ServiceEndpoint[@type='signon']", "redirectUrl", LoginRedirectURL);
			SetNodeAttribute(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/s:ServiceEndpoint[@type='logout']", "redirectUrl", LogoutRedirectURL);
			SetNodeValue(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/md:ContactPerson/md:Company", Company);
			SetNodeValue(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/md:ContactPerson/md:GivenName", GivenName);
			SetNodeValue(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/md:ContactPerson/md:SurName", SurName);
			SetNodeValue(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/md:ContactPerson/md:EmailAddress", EmailAddress);
			SetNodeValue(doc, "/s:SAMLConfig/s:SAML20Federation/s:ServiceProvider/md:ContactPerson/md:TelephoneNumber", TelephoneNumber);
			SetNodeValue(doc, "/s:SAMLConfig/s:Federation/s:SessionTimeout", SessionTimeout);
			// This value is written only when the template already has the element; the other
			// SetNodeValue calls require their node and fail if it is missing.
			if (SelectNode(doc, "/s:SAMLConfig/s:Federation/s:PreventOpenRedirectAttack") != null)
				SetNodeValue(doc, "/s:SAMLConfig/s:Federation/s:PreventOpenRedirectAttack", PreventOpenRedirectAttack);
			SetNodeValue(doc, "/s:SAMLConfig/s:Federation/s:AllowedAudienceUris/s:Audience", SiteUrl);
			SetNodeValue(doc, "/s:SAMLConfig/s:ChainValidation", ChainValidation);

			var idpMetadatas = SelectNode(doc, "/s:SAMLConfig/s:IDPMetadatas");
			// RemoveAll drops the attributes of IDPMetadatas as well as its children, and the list
			// is then rewritten entirely from IDPs.
			idpMetadatas.RemoveAll();
			foreach(var idp in IDPs) {
				// Metadata bytes become base64 text through GetValue, and UserMatching is written
				// as lowercase "true" or "false", matching what Load accepts.
				idpMetadatas.AppendChild(
					new Element("IDPMetadata", idp.Metadata,
						new Attribute("id", idp.ID),
						new Attribute("name", idp.Name),
						new Attribute("userNameAttribute", idp.UserNameAttribute),
						new Attribute("userNamePrefix", idp.UserNamePrefix),
						new Attribute("userMatching", idp.UserMatching.ToString().ToLower())
					).Create(doc));
			}

			var sb = new StringBuilder();
			var settings = new XmlWriterSettings();
			settings.Indent = true;
			// Entitize writes newline characters inside text and attribute values as character
			// references, so they survive being read back.
			settings.NewLineHandling = NewLineHandling.Entitize;
			doc.Save(XmlWriter.Create(sb, settings));
			return sb.ToString();
		}
		/// <summary>
		/// Selects a node by path
		/// </summary>
		public XmlNode SelectNode(XmlDocument doc, string path) {
			// Builds a new manager on each call, mapping "md" to the SAML 2.0 metadata namespace
			// and "s" to the configuration namespace. Paths must use these prefixes, and the
			// method returns the first match or null.
			XmlNamespaceManager xmlns = new XmlNamespaceManager(doc.NameTable);
			xmlns.AddNamespace("md", "urn:oasis:names:tc:SAML:2.0:metadata");
			xmlns.AddNamespace("s", "urn:dk.nita.saml20.configuration");
			return doc.SelectSingleNode(path, xmlns);
		}
		/// <summary>
		/// Gets an attribute from a node by path
		/// </summary>
		public T GetNodeAttribute<T>(XmlDocument doc, string path, string attribute) {
			var attr = SelectNode(doc, path).Attributes[attribute];
			if(attr == null) throw new XmlException("Could not read SAML configuration.  No such attribute: " + path + "@" + attribute);
			// Converts the attribute text with Convert.ChangeType, so text that does not fit T
			// throws. For example, "1" cannot become a bool.
			return (T)Convert.ChangeType(attr.Value, typeof(T));
		}
		/// <summary>
		/// Sets an attribute from a node by path
		/// </summary>
		private void SetNodeAttribute<T>(XmlDocument doc, string path, string attribute, T value) {
			// Only updates an existing attribute and never creates one.
			var attr = SelectNode(doc, path).Attributes[attribute];
			if(attr == null) throw new XmlException("Could not read SAML configuration.  No such attribute: " + path + "@" + attribute);
			attr.Value = GetValue(value);
		}
		/// <summary>
		/// Gets the inner text of a node by path
		/// </summary>
		public T GetNodeValue<T>(XmlDocument doc, string path) {
			var attr = SelectNode(doc, path);
			// For example, an element containing "true" gives true for T = bool, and an absent
			// element gives false.
			if(attr != null) return (T)Convert.ChangeType(attr.InnerText, typeof(T));
			return default(T);
		}
		/// <summary>
		/// Sets the inner text of a node by path
		/// </summary>
		private void SetNodeValue(XmlDocument doc, string path, object value) {
			// The node must exist; null values are written as empty text.
			SelectNode(doc, path).InnerText = GetValue(value);
		}
		/// <summary>
		/// Gets a string representation of a value.  Special handling applies to bool.
		/// </summary>
		public static string GetValue(object value) {
			string str;
			// bool is lowercased because its ToString gives "True" or "False". For example, true
			// becomes "true", which Convert.ChangeType reads back as a bool.
			if (value is bool) str = value.ToString().ToLower();
			else if (value == null) str = "";
			else if (value is byte[]) str = Convert.ToBase64String((byte[])value);
			else str = value.ToString();
			return str;
		}
		/// <summary>
		/// Gets the default SAML config
		/// </summary>
		private XmlDocument GetDefaultSamlConfig() {
			XmlDocument doc = new XmlDocument();
			XmlDeclaration xmldecl;
			xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
			// DocumentElement is still null in a new document, so InsertBefore with a null
			// reference node places the declaration as the only child. The root is appended after
			// it at the end.
			XmlNode root = doc.DocumentElement;
			doc.InsertBefore(xmldecl, root);
			// The xmlns values here are added as ordinary attributes, while the elements
			// themselves are created without a namespace URI. The tree mirrors every path that
			// Load and GetXml address, with the current property values filled in.
			var e = new Element("SAMLConfig", new Attribute("xmlns", "urn:dk.nita.saml20.configuration"))
				.Add(
					new Element("SAML20Federation", new Attribute("xmlns", "urn:dk.nita.saml20.configuration"))
						.Add("MinimumAssuranceLevel", MinimumAssuranceLevel)
						.Add("ShowError", ShowError)
						.Add(
							new Element("ServiceProvider", new Attribute("id", SiteUrl), new Attribute("server", SiteUrl))
								.Add("ServiceEndpoint", new Attribute("localpath", "./Login"), new Attribute("type", "signon"), new Attribute("redirectUrl", LoginRedirectURL))
								.Add("ServiceEndpoint", new Attribute("localpath", "./Logout"), new Attribute("type", "logout"), new Attribute("redirectUrl", LogoutRedirectURL))
								.Add("ServiceEndpoint", new Attribute("localpath", "./SoapLogout"), new Attribute("type", "soaplogout"), new Attribute("errorBehaviour", "throwexception"))
								.Add("ServiceEndpoint", new Attribute("localpath", "./Metadata"), new Attribute("type", "metadata"))
								.Add(
									new Element("md", "ContactPerson", "urn:oasis:names:tc:SAML:2.0:metadata", new Attribute("contactType", "administrative"), new Attribute("md", "urn:oasis:names:tc:SAML:2.0:metadata"))
										.Add("md", "Company", "urn:oasis:names:tc:SAML:2.0:metadata", Company)
										.Add("md", "GivenName", "urn:oasis:names:tc:SAML:2.0:metadata", GivenName)
										.Add("md", "SurName", "urn:oasis:names:tc:SAML:2.0:metadata", SurName)
										.Add("md", "EmailAddress", "urn:oasis:names:tc:SAML:2.0:metadata", EmailAddress)
										.Add("md", "TelephoneNumber", "urn:oasis:names:tc:SAML:2.0:metadata", TelephoneNumber)
								)
						)
						.Add("RequestedAttributes") // keep empty
						.Add(
							new Element("IDPEndPoints", new Attribute("metadata", ""))
								.Add(
									new Element("add", new Attribute("id", SiteUrl))
										.Add(
											new Element("CertificateValidation")
												.Add("add", new Attribute("type", "dk.nita.saml20.Specification.DefaultCertificateSpecification, dk.nita.saml20"))
										)
								)
						)
				)
				.Add(
					new Element("Federation", new Attribute("xmlns", "urn:dk.nita.saml20.configuration"))
						.Add("SessionTimeout", SessionTimeout)
						.Add("PreventOpenRedirectAttack", PreventOpenRedirectAttack)
						.Add("SigningCertificate") // keep empty
						.Add(
							new Element("AllowedAudienceUris")
								.Add("Audience", SiteUrl)
						)
						.Add(
							new Element("Actions") // keep empty
						)
				)
				.Add("ChainValidation", ChainValidation);
			// Built separately because the number of entries depends on IDPs. It is added last, so
			// it follows ChainValidation in the output.
			var e2 = new Element("IDPMetadatas");
			foreach(var idp in IDPs) {
				e2.Add("IDPMetadata", idp.Metadata,
					new Attribute("id", idp.ID),
					new Attribute("name", idp.Name),
					new Attribute("userNameAttribute", idp.UserNameAttribute),
					new Attribute("userNamePrefix", idp.UserNamePrefix),
					new Attribute("userMatching", idp.UserMatching.ToString().ToLower())
				);
			}
			e.Add(e2);
			doc.AppendChild(e.Create(doc));
			return doc;
		}
		/// <summary>
		/// A small tree builder that holds a name, an optional prefix and namespace, an optional
		/// value, attributes and child builders. Nothing touches an XmlDocument until Create is
		/// called.
		/// </summary>
		class Element {
			private readonly string prefix;
			private readonly string name;
			private readonly string namespaceURI;
			private readonly object value;
			private Attribute[] attributes;
			private readonly List<Element> children;
			public Element(string name, params Attribute[] attributes)
				: this(name, null, attributes) { }
			public Element(string name, object value, params Attribute[] attributes)
				: this(null, name, null, value, attributes) { }
			public Element(string prefix, string name, string namespaceURI, params Attribute[] attributes)
				: this(prefix, name, namespaceURI, null, attributes) { }
			/// <summary>
			/// Every other constructor chains here. A null prefix later selects an element without
			/// a namespace, and a null value leaves the element without text.
			/// </summary>
			public Element(string prefix, string name, string namespaceURI, object value,
				params Attribute[] attributes) {
				children = new List<Element>();
				this.prefix = prefix;
				this.name = name;
				this.namespaceURI = namespaceURI;
				this.value = value;
				this.attributes = attributes;
			}
			public string Prefix {
				get { return prefix; }
			}
			public string Name {
				get { return name; }
			}
			public string NamespaceURI {
				get { return namespaceURI; }
			}
			//Returns this element, allowing for .Add("abc").Add("def") - LINQesque syntax
			public Element Add(Element child) {
				children.Add(child);
				return this;
			}
			public Element Add(string name, object value) {
				children.Add(new Element(name, value));
				return this;
			}
			public Element Add(string prefix, string name, string namespaceURI, object value) {
				children.Add(new Element(prefix, name, namespaceURI, value));
				return this;
			}
			public Element Add(string name, object value, params Attribute[] attributes) {
				children.Add(new Element(name, value, attributes));
				return this;
			}
			public Element Add(string prefix, string name, string namespaceURI, object value,
				params Attribute[] attributes) {
				children.Add(new Element(prefix, name, namespaceURI, value, attributes));
				return this;
			}
			public Element Add(string name) {
				children.Add(new Element(name));
				return this;
			}
			public Element Add(string name, params Attribute[] attributes) {
				children.Add(new Element(name, attributes));
				return this;
			}
			/// <summary>
			/// Works recursively from top to bottom: it sets the text first, then the attributes,
			/// then each child's Create result in the order the children were added.
			/// </summary>
			public XmlNode Create(XmlDocument doc) {
				XmlNode n;
				if (prefix != null) {
					n = doc.CreateElement(prefix, name, namespaceURI);
				} else {
					n = doc.CreateElement(name);
				}
				if (value != null) {
					n.InnerText = GetValue(value);
				}
				foreach (Attribute a in attributes) {
					n.Attributes.Append(a.Create(doc));
				}
				foreach (Element e in children) {
					n.AppendChild(e.Create(doc));
				}
				return n;
			}
		}
		/// <summary>
		/// Holds an attribute's name, optional prefix and namespace, and its value until Create is
		/// called.
		/// </summary>
		class Attribute {
			private readonly string prefix;
			private readonly string name;
			private readonly string namespaceURI;
			private readonly object value;
			public Attribute(string name, object value)
				: this(null, name, null, value) { }
			public Attribute(string prefix, string name, string namespaceURI, object value) {
				this.prefix = prefix;
				this.name = name;
				this.namespaceURI = namespaceURI;
				this.value = value;
			}
			public string Prefix {
				get { return prefix; }
			}
			public string Name {
				get { return name; }
			}
			public string NamespaceURI {
				get { return namespaceURI; }
			}
			public object Value {
				get { return value; }
			}
			public XmlAttribute Create(XmlDocument doc) {
				XmlAttribute a;
				if (prefix != null) {
					a = doc.CreateAttribute(prefix, name, namespaceURI);
				} else {
					a = doc.CreateAttribute(name);
				}
				// Goes through GetValue, so a null value becomes an empty attribute and a bool
				// becomes lowercase text, as in the default document's metadata="".
				a.Value = GetValue(value);
				return a;
			}
		}
	}
}
