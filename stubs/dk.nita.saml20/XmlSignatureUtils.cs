// Stand-in for dk.nita.saml20.Utils.XmlSignatureUtils (OIOSAML.NET SAML 2.0 library, ported
// without System.Web; not available as a package): enveloped XML signatures of SAML messages
// (RSA-SHA256, exclusive canonicalisation) made and checked with System.Security.Cryptography.Xml,
// and the safe loading of received messages.

using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace dk.nita.saml20.Utils
{
	/// <summary>
	/// Signs and checks SAML elements.
	/// </summary>
	internal static class XmlSignatureUtils
	{
		/// <summary>
		/// Reads a received message: whitespace kept (signatures cover it), no DTD, nothing
		/// fetched from outside.
		/// </summary>
		internal static XmlDocument Load(byte[] xml)
		{
			XmlDocument document = new XmlDocument();
			document.PreserveWhitespace = true;
			document.XmlResolver = null;
			using (XmlReader reader = XmlReader.Create(new MemoryStream(xml),
				new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
			{
				document.Load(reader);
			}
			return document;
		}

		/// <summary>
		/// Signs an element by its ID attribute with an enveloped signature, put after the given
		/// child (or first if that is null), with the certificate in its key info.
		/// </summary>
		internal static void Sign(XmlElement element, X509Certificate2 certificate, XmlNode after)
		{
			SignedXml signedXml = new SignedXml(element);
			signedXml.SigningKey = certificate.GetRSAPrivateKey();
			signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
			signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
			Reference reference = new Reference("#" + element.GetAttribute("ID"));
			reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
			reference.AddTransform(new XmlDsigExcC14NTransform());
			reference.DigestMethod = SignedXml.XmlDsigSHA256Url;
			signedXml.AddReference(reference);
			KeyInfo keyInfo = new KeyInfo();
			keyInfo.AddClause(new KeyInfoX509Data(certificate));
			signedXml.KeyInfo = keyInfo;
			signedXml.ComputeSignature();
			XmlNode signature = element.OwnerDocument.ImportNode(signedXml.GetXml(), true);
			if (after != null)
				element.InsertAfter(signature, after);
			else
				element.PrependChild(signature);
		}

		/// <summary>
		/// True if the element carries, as a child, a signature by one of the certificates that
		/// covers exactly this element (its one reference is "#" + its ID; only the enveloped and
		/// exclusive canonicalisation transforms).
		/// </summary>
		internal static bool CheckSignature(XmlElement element, IEnumerable<X509Certificate2> certificates)
		{
			XmlElement signature = element["Signature", SignedXml.XmlDsigNamespaceUrl];
			string id = element.GetAttribute("ID");
			if (signature == null || id.Length == 0)
				return false;
			SignedXml signedXml = new SignedXml(element);
			signedXml.LoadXml(signature);
			if (signedXml.SignedInfo.References.Count != 1)
				return false;
			Reference reference = (Reference)signedXml.SignedInfo.References[0];
			if (reference.Uri != "#" + id)
				return false;
			foreach (Transform transform in reference.TransformChain)
				if (!(transform is XmlDsigEnvelopedSignatureTransform) && !(transform is XmlDsigExcC14NTransform))
					return false;
			foreach (X509Certificate2 certificate in certificates)
				if (signedXml.CheckSignature(certificate, true))
					return true;
			return false;
		}
	}
}
