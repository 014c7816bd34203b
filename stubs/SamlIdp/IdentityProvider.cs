// Stand-in for a SAML 2.0 identity provider (a sign-in service), for tests and tries of the
// server's SAML single sign-on: it makes a test key and certificate, gives its metadata, reads
// the ID of the AuthnRequest the server redirects to it, and signs a Response for whatever user
// it is told, with no log-in of its own.

using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Web;
using System.Xml;

namespace SamlIdp
{
	/// <summary>
	/// A plain identity provider that signs SAML 2.0 Responses with a test certificate.
	/// </summary>
	public static class IdentityProvider
	{
		private const string Metadata = "urn:oasis:names:tc:SAML:2.0:metadata";
		private const string Protocol = "urn:oasis:names:tc:SAML:2.0:protocol";
		private const string Assertion = "urn:oasis:names:tc:SAML:2.0:assertion";
		private const string RedirectBinding = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Redirect";

		/// <summary>A new self-signed RSA certificate with its private key.</summary>
		public static X509Certificate2 CreateCertificate(string subject)
		{
			using (RSA rsa = RSA.Create(2048))
			{
				CertificateRequest request = new CertificateRequest("CN=" + subject, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				using (X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(5)))
					return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pkcs12), null);
			}
		}

		/// <summary>
		/// The identity provider's metadata: its entity ID, signing certificate and single
		/// sign-on service (HTTP-Redirect) at the URL.
		/// </summary>
		public static string GetMetadata(X509Certificate2 certificate, string entityId, string ssoUrl)
		{
			XmlDocument document = new XmlDocument();
			XmlElement entity = document.CreateElement("md", "EntityDescriptor", Metadata);
			entity.SetAttribute("entityID", entityId);
			document.AppendChild(entity);
			XmlElement idp = Add(entity, "md", "IDPSSODescriptor", Metadata);
			idp.SetAttribute("protocolSupportEnumeration", Protocol);
			XmlElement key = Add(idp, "md", "KeyDescriptor", Metadata);
			key.SetAttribute("use", "signing");
			KeyInfo keyInfo = new KeyInfo();
			keyInfo.AddClause(new KeyInfoX509Data(certificate));
			key.AppendChild(document.ImportNode(keyInfo.GetXml(), true));
			XmlElement sso = Add(idp, "md", "SingleSignOnService", Metadata);
			sso.SetAttribute("Binding", RedirectBinding);
			sso.SetAttribute("Location", ssoUrl);
			return document.OuterXml;
		}

		/// <summary>
		/// The ID of the AuthnRequest in the SAMLRequest of a URL the service provider redirected
		/// to (Base64 of the deflated XML).
		/// </summary>
		public static string GetRequestId(string redirectUrl)
		{
			string query = new Uri(redirectUrl).Query.TrimStart('?');
			foreach (string pair in query.Split('&'))
			{
				if (!pair.StartsWith("SAMLRequest="))
					continue;
				byte[] deflated = Convert.FromBase64String(HttpUtility.UrlDecode(pair.Substring("SAMLRequest=".Length)));
				using (StreamReader reader = new StreamReader(new DeflateStream(new MemoryStream(deflated), CompressionMode.Decompress)))
				{
					XmlDocument request = new XmlDocument();
					request.XmlResolver = null;
					request.LoadXml(reader.ReadToEnd());
					return request.DocumentElement.GetAttribute("ID");
				}
			}
			throw new ArgumentException("The URL has no SAMLRequest");
		}

		/// <summary>
		/// A Response (XML) to the request of the ID, for the user, sent to the assertion consumer
		/// service: an assertion for the audience, valid until the given time, signed in the
		/// assertion (enveloped, RSA-SHA256, exclusive canonicalisation).
		/// </summary>
		public static string GetResponse(X509Certificate2 certificate, string entityId, string user, string acsUrl,
			string audience, string inResponseTo, DateTime notOnOrAfter)
		{
			string now = Time(DateTime.UtcNow);
			XmlDocument document = new XmlDocument();
			XmlElement response = document.CreateElement("samlp", "Response", Protocol);
			Attributes(response, "ID", "_" + Guid.NewGuid().ToString("N"), "Version", "2.0", "IssueInstant", now,
				"Destination", acsUrl, "InResponseTo", inResponseTo);
			document.AppendChild(response);
			Add(response, "saml", "Issuer", Assertion).InnerText = entityId;
			Attributes(Add(Add(response, "samlp", "Status", Protocol), "samlp", "StatusCode", Protocol),
				"Value", "urn:oasis:names:tc:SAML:2.0:status:Success");

			XmlElement assertion = Add(response, "saml", "Assertion", Assertion);
			Attributes(assertion, "ID", "_" + Guid.NewGuid().ToString("N"), "Version", "2.0", "IssueInstant", now);
			XmlElement issuer = Add(assertion, "saml", "Issuer", Assertion);
			issuer.InnerText = entityId;
			XmlElement subject = Add(assertion, "saml", "Subject", Assertion);
			XmlElement nameID = Add(subject, "saml", "NameID", Assertion);
			nameID.SetAttribute("Format", "urn:oasis:names:tc:SAML:1.1:nameid-format:unspecified");
			nameID.InnerText = user;
			XmlElement confirmation = Add(subject, "saml", "SubjectConfirmation", Assertion);
			confirmation.SetAttribute("Method", "urn:oasis:names:tc:SAML:2.0:cm:bearer");
			Attributes(Add(confirmation, "saml", "SubjectConfirmationData", Assertion),
				"NotOnOrAfter", Time(notOnOrAfter.ToUniversalTime()), "Recipient", acsUrl, "InResponseTo", inResponseTo);
			XmlElement conditions = Add(assertion, "saml", "Conditions", Assertion);
			Attributes(conditions, "NotBefore", Time(DateTime.UtcNow.AddMinutes(-1)), "NotOnOrAfter", Time(notOnOrAfter.ToUniversalTime()));
			Add(Add(conditions, "saml", "AudienceRestriction", Assertion), "saml", "Audience", Assertion).InnerText = audience;
			XmlElement statement = Add(assertion, "saml", "AuthnStatement", Assertion);
			Attributes(statement, "AuthnInstant", now, "SessionIndex", assertion.GetAttribute("ID"));
			Add(Add(statement, "saml", "AuthnContext", Assertion), "saml", "AuthnContextClassRef", Assertion).InnerText =
				"urn:oasis:names:tc:SAML:2.0:ac:classes:Password";

			SignedXml signedXml = new SignedXml(assertion);
			signedXml.SigningKey = certificate.GetRSAPrivateKey();
			signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
			signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
			Reference reference = new Reference("#" + assertion.GetAttribute("ID"));
			reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
			reference.AddTransform(new XmlDsigExcC14NTransform());
			reference.DigestMethod = SignedXml.XmlDsigSHA256Url;
			signedXml.AddReference(reference);
			KeyInfo keyInfo = new KeyInfo();
			keyInfo.AddClause(new KeyInfoX509Data(certificate));
			signedXml.KeyInfo = keyInfo;
			signedXml.ComputeSignature();
			assertion.InsertAfter(document.ImportNode(signedXml.GetXml(), true), issuer);
			return document.OuterXml;
		}

		private static XmlElement Add(XmlElement parent, string prefix, string name, string ns)
		{
			return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(prefix, name, ns));
		}

		private static void Attributes(XmlElement element, params string[] namesAndValues)
		{
			for (int i = 0; i < namesAndValues.Length; i += 2)
				element.SetAttribute(namesAndValues[i], namesAndValues[i + 1]);
		}

		private static string Time(DateTime utc)
		{
			return utc.ToString("yyyy-MM-ddTHH:mm:ssZ");
		}
	}
}
