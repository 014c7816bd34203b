// Stand-in for dk.nita.saml20.config.IDPEndpoints / IDPEndPoint and dk.nita.saml20.Saml20MetadataDocument
// (OIOSAML.NET SAML 2.0 library, not available as a package). Reads an identity provider's SAML 2.0
// metadata document far enough to give its entity (entity ID and ID), its single sign-on and
// single log-out services and its signing certificates.

using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using dk.nita.saml20.Schema.Metadata;

namespace dk.nita.saml20
{
	/// <summary>
	/// A SAML 2.0 metadata document (an md:EntityDescriptor, possibly inside md:EntitiesDescriptor).
	/// </summary>
	public class Saml20MetadataDocument
	{
		/// <summary>The SAML 2.0 metadata namespace.</summary>
		public const string MetadataNamespace = "urn:oasis:names:tc:SAML:2.0:metadata";

		private readonly string entityId;
		private readonly EntityDescriptor entity = new EntityDescriptor();
		private readonly List<Endpoint> ssoEndpoints = new List<Endpoint>();
		private readonly List<Endpoint> sloEndpoints = new List<Endpoint>();
		private readonly List<X509Certificate2> signingCertificates = new List<X509Certificate2>();

		/// <summary>Reads the document; throws if it holds no entity descriptor with an entityID.</summary>
		public Saml20MetadataDocument(XmlDocument document)
		{
			XmlElement root = document.DocumentElement;
			XmlElement element = null;
			if (root != null && root.NamespaceURI == MetadataNamespace)
			{
				if (root.LocalName == "EntityDescriptor")
					element = root;
				else if (root.LocalName == "EntitiesDescriptor")
					element = root.GetElementsByTagName("EntityDescriptor", MetadataNamespace)[0] as XmlElement;
			}
			if (element == null)
				throw new FormatException("The metadata contains no SAML 2.0 EntityDescriptor element");
			entityId = element.GetAttribute("entityID");
			if (string.IsNullOrEmpty(entityId))
				throw new FormatException("The metadata's EntityDescriptor has no entityID attribute");
			entity.entityID = entityId;
			entity.ID = element.HasAttribute("ID") ? element.GetAttribute("ID") : null;
			XmlElement idp = element["IDPSSODescriptor", MetadataNamespace];
			if (idp == null)
				return;
			foreach (XmlNode node in idp.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null || child.NamespaceURI != MetadataNamespace)
					continue;
				if (child.LocalName == "SingleSignOnService" || child.LocalName == "SingleLogoutService")
					(child.LocalName == "SingleSignOnService" ? ssoEndpoints : sloEndpoints).Add(
						new Endpoint { Binding = child.GetAttribute("Binding"), Location = child.GetAttribute("Location") });
				else if (child.LocalName == "KeyDescriptor" && (child.GetAttribute("use") == "" || child.GetAttribute("use") == "signing"))
					foreach (XmlElement data in child.GetElementsByTagName("X509Certificate", "http://www.w3.org/2000/09/xmldsig#"))
						signingCertificates.Add(X509CertificateLoader.LoadCertificate(Convert.FromBase64String(data.InnerText.Trim())));
			}
		}

		/// <summary>The entityID of the described entity.</summary>
		public string EntityId
		{
			get { return entityId; }
		}

		/// <summary>The described entity.</summary>
		public EntityDescriptor Entity
		{
			get { return entity; }
		}

		/// <summary>The identity provider's single sign-on services.</summary>
		public List<Endpoint> SSOEndpoints
		{
			get { return ssoEndpoints; }
		}

		/// <summary>The identity provider's single log-out services.</summary>
		public List<Endpoint> SLOEndpoints
		{
			get { return sloEndpoints; }
		}

		/// <summary>The certificates the identity provider signs with.</summary>
		public List<X509Certificate2> SigningCertificates
		{
			get { return signingCertificates; }
		}
	}
}

namespace dk.nita.saml20.Schema.Metadata
{
	/// <summary>
	/// An md:EntityDescriptor: its ID attribute and its entityID.
	/// </summary>
	public class EntityDescriptor
	{
		/// <summary>The ID attribute, or null.</summary>
		public string ID;

		/// <summary>The entityID attribute.</summary>
		public string entityID;
	}

	/// <summary>
	/// A service of a metadata document: its binding and its URL.
	/// </summary>
	public class Endpoint
	{
		/// <summary>The binding (e.g. urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Redirect).</summary>
		public string Binding;

		/// <summary>The URL.</summary>
		public string Location;
	}
}

namespace dk.nita.saml20.config
{
	/// <summary>
	/// An identity provider, as given by its metadata.
	/// </summary>
	public class IDPEndPoint
	{
		/// <summary>The identity provider's metadata.</summary>
		public Saml20MetadataDocument metadata;
	}

	/// <summary>
	/// The identity providers known to a service provider.
	/// </summary>
	public static class IDPEndpoints
	{
		/// <summary>The identity provider described by the given metadata XML.</summary>
		public static IDPEndPoint Parse(byte[] metadataXml)
		{
			if (metadataXml == null)
				throw new ArgumentNullException("metadataXml");
			XmlDocument document = new XmlDocument();
			document.PreserveWhitespace = true;
			document.XmlResolver = null;
			using (XmlReader reader = XmlReader.Create(new MemoryStream(metadataXml),
				new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
			{
				document.Load(reader);
			}
			IDPEndPoint endPoint = new IDPEndPoint();
			endPoint.metadata = new Saml20MetadataDocument(document);
			return endPoint;
		}
	}
}
