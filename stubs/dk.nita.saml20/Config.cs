// Stand-in for the configuration classes of the dk.nita.saml20 SAML 2.0 library (OIOSAML.NET,
// ported without System.Web; not available as a package): the Federation and SAML20Federation
// sections (namespace urn:dk.nita.saml20.configuration) that the server hands over as XML, read
// far enough for sign-on, metadata and log-out, and the certificate check switch.

using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using dk.nita.saml20.config;

namespace dk.nita.saml20.config
{
	/// <summary>
	/// A configuration section read from its XML element.
	/// </summary>
	public abstract class ConfigurationElement
	{
		/// <summary>Reads the section from its element.</summary>
		protected internal abstract void Load(XmlElement element);

		/// <summary>The first child element of the local name (in any namespace), or null.</summary>
		internal static XmlElement Child(XmlElement element, string name)
		{
			foreach (XmlNode node in element.ChildNodes)
				if (node is XmlElement && node.LocalName == name)
					return (XmlElement)node;
			return null;
		}

		/// <summary>The text of the named child element, or null.</summary>
		internal static string ChildText(XmlElement element, string name)
		{
			XmlElement child = Child(element, name);
			return child != null ? child.InnerText.Trim() : null;
		}
	}

	/// <summary>
	/// The current section of a type: made from <see cref="_configXML"/> on first use.
	/// </summary>
	public static class ConfigurationInstance<T> where T : ConfigurationElement, new()
	{
		/// <summary>The XML of the section.</summary>
		public static string _configXML;

		/// <summary>The section read from <see cref="_configXML"/>, or null until it is read.</summary>
		public static T _config;

		/// <summary>The section, read from <see cref="_configXML"/> if not yet read.</summary>
		public static T GetConfig()
		{
			if (_config == null)
			{
				if (_configXML == null)
					throw new SamlException("The " + typeof(T).Name + " configuration is not set");
				XmlDocument document = new XmlDocument();
				document.XmlResolver = null;
				document.LoadXml(_configXML);
				T config = new T();
				config.Load(document.DocumentElement);
				_config = config;
			}
			return _config;
		}
	}

	/// <summary>
	/// A certificate of the configuration.
	/// </summary>
	public class Certificate
	{
		private X509Certificate2 certificate;

		/// <summary>Sets the certificate (with its private key, to sign with it).</summary>
		public void SetCertificate(X509Certificate2 certificate)
		{
			this.certificate = certificate;
		}

		/// <summary>The certificate, or null.</summary>
		public X509Certificate2 GetCertificate()
		{
			return certificate;
		}
	}

	/// <summary>
	/// The Federation section: the service provider's signing certificate, the audiences
	/// assertions may name and how long a sign-on request waits for its answer.
	/// </summary>
	public class FederationConfig : ConfigurationElement
	{
		private readonly Certificate signingCertificate = new Certificate();
		private readonly List<string> allowedAudienceUris = new List<string>();
		private int sessionTimeout;

		/// <summary>The service provider's signing certificate.</summary>
		public Certificate SigningCertificate
		{
			get { return signingCertificate; }
		}

		/// <summary>The audiences an assertion may be meant for.</summary>
		public List<string> AllowedAudienceUris
		{
			get { return allowedAudienceUris; }
		}

		/// <summary>Minutes a sign-on request waits for its answer.</summary>
		public int SessionTimeout
		{
			get { return sessionTimeout; }
		}

		/// <inheritdoc/>
		protected internal override void Load(XmlElement element)
		{
			int.TryParse(ChildText(element, "SessionTimeout"), out sessionTimeout);
			XmlElement audiences = Child(element, "AllowedAudienceUris");
			if (audiences != null)
				foreach (XmlNode audience in audiences.ChildNodes)
					if (audience.LocalName == "Audience")
						allowedAudienceUris.Add(audience.InnerText.Trim());
		}
	}

	/// <summary>
	/// An endpoint of the service provider: its path on the server and its type (signon,
	/// logout, soaplogout, metadata).
	/// </summary>
	public class Saml20ServiceEndpoint
	{
		/// <summary>Path of the endpoint on the server.</summary>
		public string localPath;

		/// <summary>Type of the endpoint.</summary>
		public string type;

		/// <summary>Where the client goes after the endpoint's work, or null.</summary>
		public string redirectUrl;
	}

	/// <summary>
	/// The service provider: its entity ID, the base URL of its endpoints and the endpoints.
	/// </summary>
	public class ServiceProviderConfig
	{
		/// <summary>Entity ID of the service provider.</summary>
		public string ID;

		/// <summary>Base URL of the endpoints (scheme, host, port).</summary>
		public string Server;

		/// <summary>The endpoints.</summary>
		public List<Saml20ServiceEndpoint> serviceEndpoints = new List<Saml20ServiceEndpoint>();

		/// <summary>The contact people of the metadata (md:ContactPerson elements).</summary>
		public List<XmlElement> ContactPersons = new List<XmlElement>();

		/// <summary>The endpoint of a type, or null.</summary>
		public Saml20ServiceEndpoint GetEndpoint(string type)
		{
			return serviceEndpoints.Find(e => string.Equals(e.type, type, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The full URL of the endpoint of a type ("/./" segments resolved).</summary>
		public string GetEndpointUrl(string type)
		{
			Saml20ServiceEndpoint endpoint = GetEndpoint(type);
			if (endpoint == null)
				throw new SamlException("The service provider has no " + type + " endpoint");
			return new Uri(new Uri(Server.TrimEnd('/') + "/"), endpoint.localPath.TrimStart('/')).AbsoluteUri;
		}
	}

	/// <summary>
	/// The SAML20Federation section: the service provider and the identity providers.
	/// </summary>
	public class SAML20FederationConfig : ConfigurationElement
	{
		private readonly ServiceProviderConfig serviceProvider = new ServiceProviderConfig();
		private readonly List<IDPEndPoint> idpEndPoints = new List<IDPEndPoint>();

		/// <summary>The service provider.</summary>
		public ServiceProviderConfig ServiceProvider
		{
			get { return serviceProvider; }
		}

		/// <summary>The identity providers.</summary>
		public List<IDPEndPoint> IDPEndPoints
		{
			get { return idpEndPoints; }
		}

		/// <summary>The identity provider of an entity ID, or null.</summary>
		public IDPEndPoint FindEndPoint(string entityId)
		{
			return idpEndPoints.Find(e => e.metadata.EntityId == entityId);
		}

		/// <inheritdoc/>
		protected internal override void Load(XmlElement element)
		{
			XmlElement sp = Child(element, "ServiceProvider");
			if (sp == null)
				throw new SamlException("The configuration has no ServiceProvider");
			serviceProvider.ID = sp.GetAttribute("id");
			serviceProvider.Server = sp.GetAttribute("server");
			foreach (XmlNode node in sp.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null)
					continue;
				if (child.LocalName == "ServiceEndpoint")
					serviceProvider.serviceEndpoints.Add(new Saml20ServiceEndpoint
					{
						localPath = child.GetAttribute("localpath"),
						type = child.GetAttribute("type"),
						redirectUrl = child.HasAttribute("redirectUrl") ? child.GetAttribute("redirectUrl") : null
					});
				else if (child.LocalName == "ContactPerson" && child.NamespaceURI == Saml20MetadataDocument.MetadataNamespace)
					serviceProvider.ContactPersons.Add(child);
			}
		}
	}
}

namespace dk.nita.saml20.Specification
{
	/// <summary>
	/// Which identity provider certificates are trusted: those of the metadata, and with
	/// <see cref="ChainValidation"/> only if their chain also builds to a trusted root.
	/// </summary>
	public static class DefaultCertificateSpecification
	{
		/// <summary>True to check certificate chains.</summary>
		public static bool ChainValidation;

		/// <summary>True if the metadata certificate may be used.</summary>
		internal static bool IsSatisfiedBy(X509Certificate2 certificate)
		{
			if (!ChainValidation)
				return true;
			using (X509Chain chain = new X509Chain())
				return chain.Build(certificate);
		}
	}
}
