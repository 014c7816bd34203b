// Stand-in for dk.nita.saml20.config.IDPEndpoints / IDPEndPoint and dk.nita.saml20.Saml20MetadataDocument
// (OIOSAML.NET SAML 2.0 library, not available as a package). Reads an identity provider's SAML 2.0
// metadata document far enough to give its entity ID.

using System;
using System.IO;
using System.Xml;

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

		/// <summary>Reads the document; throws if it holds no entity descriptor with an entityID.</summary>
		public Saml20MetadataDocument(XmlDocument document)
		{
			XmlElement root = document.DocumentElement;
			XmlElement entity = null;
			if (root != null && root.NamespaceURI == MetadataNamespace)
			{
				if (root.LocalName == "EntityDescriptor")
					entity = root;
				else if (root.LocalName == "EntitiesDescriptor")
					entity = root.GetElementsByTagName("EntityDescriptor", MetadataNamespace)[0] as XmlElement;
			}
			if (entity == null)
				throw new FormatException("The metadata contains no SAML 2.0 EntityDescriptor element");
			entityId = entity.GetAttribute("entityID");
			if (string.IsNullOrEmpty(entityId))
				throw new FormatException("The metadata's EntityDescriptor has no entityID attribute");
		}

		/// <summary>The entityID of the described entity.</summary>
		public string EntityId
		{
			get { return entityId; }
		}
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
