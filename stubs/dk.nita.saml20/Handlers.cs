// Stand-in for the endpoint handlers of the dk.nita.saml20 SAML 2.0 library (OIOSAML.NET, ported
// without System.Web; not available as a package), doing their work with
// System.Security.Cryptography.Xml:
// - sign-on: sends an AuthnRequest to the identity provider by the HTTP-Redirect binding, and
//   takes the identity provider's Response by HTTP-POST: signature by a certificate of the
//   identity provider's metadata, status, destination, audience, validity window, bearer
//   recipient and the ID of a request it sent (each answered once); then runs the actions;
// - metadata: the service provider's signed EntityDescriptor;
// - log-out: runs the log-out actions, answering an identity provider's LogoutRequest with a
//   LogoutResponse by the HTTP-Redirect binding.

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Web;
using System.Xml;
using dk.nita.saml20.Actions;
using dk.nita.saml20.config;
using dk.nita.saml20.Schema.Metadata;
using dk.nita.saml20.Specification;
using dk.nita.saml20.Utils;
using Trace = dk.nita.saml20.Utils.Trace;

namespace dk.nita.saml20.protocol
{
	/// <summary>
	/// An endpoint of the service provider, and what its handlers share: choosing the identity
	/// provider, and sending and reading messages.
	/// </summary>
	public abstract class AbstractEndpointHandler
	{
		/// <summary>The SAML 2.0 protocol namespace.</summary>
		protected const string ProtocolNamespace = "urn:oasis:names:tc:SAML:2.0:protocol";

		/// <summary>The HTTP-Redirect binding.</summary>
		protected const string RedirectBinding = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Redirect";

		/// <summary>The HTTP-POST binding.</summary>
		protected const string PostBinding = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-POST";

		/// <summary>The status of a message that succeeded.</summary>
		protected const string StatusSuccess = "urn:oasis:names:tc:SAML:2.0:status:Success";

		/// <summary>Answers a request to the endpoint.</summary>
		public abstract void ProcessRequest(SamlHttpContext context);

		/// <summary>
		/// The identity provider the request names by "_saml_idp" (its entity ID as URL-encoded
		/// Base64 of UTF-8), else the only one configured.
		/// </summary>
		protected static IDPEndPoint SelectIdentityProvider(SamlHttpContext context, SAML20FederationConfig config)
		{
			string selected = context.Request.QueryString["_saml_idp"];
			if (selected != null)
			{
				string entityId = Encoding.UTF8.GetString(Convert.FromBase64String(HttpUtility.UrlDecode(selected)));
				IDPEndPoint endPoint = config.FindEndPoint(entityId);
				if (endPoint == null)
					throw new SamlException("No identity provider has the entity ID " + entityId);
				return endPoint;
			}
			if (config.IDPEndPoints.Count != 1)
				throw new SamlException("The identity provider must be chosen from " + config.IDPEndPoints.Count);
			return config.IDPEndPoints[0];
		}

		/// <summary>
		/// A new protocol message of the service provider: its ID, version, time, destination and
		/// issuer.
		/// </summary>
		protected static XmlDocument NewMessage(string name, string destination, SAML20FederationConfig config)
		{
			XmlDocument document = new XmlDocument();
			XmlElement message = document.CreateElement("samlp", name, ProtocolNamespace);
			message.SetAttribute("ID", "_" + Guid.NewGuid().ToString("N"));
			message.SetAttribute("Version", "2.0");
			message.SetAttribute("IssueInstant", XmlConvert.ToString(DateTime.UtcNow, "yyyy-MM-ddTHH:mm:ssZ"));
			message.SetAttribute("Destination", destination);
			XmlElement issuer = document.CreateElement("saml", "Issuer", Saml20Assertion.AssertionNamespace);
			issuer.InnerText = config.ServiceProvider.ID;
			message.AppendChild(issuer);
			document.AppendChild(message);
			return document;
		}

		/// <summary>
		/// Sends a message to the URL by the HTTP-Redirect binding (deflated, Base64, in the
		/// query), signed with the service provider's certificate if it has its private key.
		/// </summary>
		protected static void SendRedirect(SamlHttpContext context, string location, string parameter, XmlDocument message)
		{
			MemoryStream deflated = new MemoryStream();
			using (DeflateStream deflate = new DeflateStream(deflated, CompressionLevel.Optimal, true))
			{
				byte[] xml = Encoding.UTF8.GetBytes(message.OuterXml);
				deflate.Write(xml, 0, xml.Length);
			}
			string query = parameter + "=" + Uri.EscapeDataString(Convert.ToBase64String(deflated.ToArray()));
			X509Certificate2 certificate = ConfigurationInstance<FederationConfig>.GetConfig().SigningCertificate.GetCertificate();
			using (RSA key = certificate != null ? certificate.GetRSAPrivateKey() : null)
			{
				if (key != null)
				{
					query += "&SigAlg=" + Uri.EscapeDataString(SignedXml.XmlDsigRSASHA256Url);
					byte[] signature = key.SignData(Encoding.UTF8.GetBytes(query), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
					query += "&Signature=" + Uri.EscapeDataString(Convert.ToBase64String(signature));
				}
			}
			Trace.TraceData(System.Diagnostics.TraceEventType.Information, "Sending " + message.DocumentElement.LocalName + " to " + location);
			context.Response.Redirect(location + (location.Contains("?") ? "&" : "?") + query);
		}

		/// <summary>
		/// The message of a request parameter: Base64 of the XML by HTTP-POST, deflated as well by
		/// HTTP-Redirect (a GET).
		/// </summary>
		protected static XmlDocument ReadMessage(SamlHttpContext context, string parameter)
		{
			byte[] data;
			try
			{
				data = Convert.FromBase64String(context.Request.Params[parameter]);
			}
			catch (FormatException)
			{
				throw new SamlException("The " + parameter + " is not Base64");
			}
			if (context.Request.RequestType == "GET")
			{
				MemoryStream inflated = new MemoryStream();
				using (DeflateStream inflate = new DeflateStream(new MemoryStream(data), CompressionMode.Decompress))
					inflate.CopyTo(inflated);
				data = inflated.ToArray();
			}
			try
			{
				return XmlSignatureUtils.Load(data);
			}
			catch (XmlException e)
			{
				throw new SamlException("The " + parameter + " is not XML: " + e.Message);
			}
		}

		/// <summary>The text of the first child element of the name in the namespace, or null.</summary>
		protected static string ChildText(XmlElement element, string name, string ns)
		{
			XmlElement child = element[name, ns];
			return child != null ? child.InnerText.Trim() : null;
		}

		/// <summary>True if the URLs are the same once normalised.</summary>
		protected static bool SameUrl(string a, string b)
		{
			return Uri.TryCreate(a, UriKind.Absolute, out Uri ua) && Uri.TryCreate(b, UriKind.Absolute, out Uri ub)
				&& Uri.Compare(ua, ub, UriComponents.AbsoluteUri, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
		}
	}

	/// <summary>
	/// The sign-on endpoint (assertion consumer service).
	/// </summary>
	public class Saml20SignonHandler : AbstractEndpointHandler
	{
		/// <summary>How far the identity provider's clock may be off.</summary>
		private static readonly TimeSpan ClockSkew = TimeSpan.FromMinutes(5);

		/// <summary>How long a sign-on request waits for its answer.</summary>
		private static readonly TimeSpan RequestLifetime = TimeSpan.FromHours(1);

		/// <summary>IDs of the sent requests that wait for an answer, with their expiry.</summary>
		private static readonly Dictionary<string, DateTime> pendingRequests = new Dictionary<string, DateTime>();

		/// <summary>
		/// Takes the identity provider's answer (a POSTed SAMLResponse) if there is one, else
		/// sends a sign-on request to the identity provider.
		/// </summary>
		public override void ProcessRequest(SamlHttpContext context)
		{
			SAML20FederationConfig config = ConfigurationInstance<SAML20FederationConfig>.GetConfig();
			if (context.Request.Params["SAMLResponse"] == null)
			{
				SendRequest(context, config);
				return;
			}
			Saml20Assertion assertion = ReadResponse(context, config);
			Trace.TraceData(System.Diagnostics.TraceEventType.Information,
				"Assertion " + assertion.ID + " of " + assertion.Issuer + " accepted for " + (assertion.Subject != null ? assertion.Subject.Value : "(no name)"));
			foreach (IAction action in Actions.Actions.GetDefaultActions())
				action.LoginAction(this, context, assertion);
		}

		private static void SendRequest(SamlHttpContext context, SAML20FederationConfig config)
		{
			IDPEndPoint idp = SelectIdentityProvider(context, config);
			Endpoint sso = idp.metadata.SSOEndpoints.Find(e => e.Binding == RedirectBinding);
			if (sso == null)
				throw new SamlException("The identity provider " + idp.metadata.EntityId + " has no HTTP-Redirect sign-on service");
			XmlDocument request = NewMessage("AuthnRequest", sso.Location, config);
			XmlElement root = request.DocumentElement;
			root.SetAttribute("AssertionConsumerServiceURL", config.ServiceProvider.GetEndpointUrl("signon"));
			root.SetAttribute("ProtocolBinding", PostBinding);
			XmlElement policy = request.CreateElement("samlp", "NameIDPolicy", ProtocolNamespace);
			policy.SetAttribute("AllowCreate", "true");
			root.AppendChild(policy);
			DateTime now = DateTime.UtcNow;
			lock (pendingRequests)
			{
				List<string> expired = new List<string>();
				foreach (KeyValuePair<string, DateTime> pending in pendingRequests)
					if (pending.Value < now)
						expired.Add(pending.Key);
				expired.ForEach(id => pendingRequests.Remove(id));
				pendingRequests[root.GetAttribute("ID")] = now + RequestLifetime;
			}
			SendRedirect(context, sso.Location, "SAMLRequest", request);
		}

		/// <summary>
		/// The assertion of the POSTed response, once every check has passed; else throws
		/// <see cref="SamlException"/>.
		/// </summary>
		private static Saml20Assertion ReadResponse(SamlHttpContext context, SAML20FederationConfig config)
		{
			XmlElement response = ReadMessage(context, "SAMLResponse").DocumentElement;
			if (response.LocalName != "Response" || response.NamespaceURI != ProtocolNamespace)
				throw new SamlException("The SAMLResponse is not a SAML 2.0 Response");
			string acs = config.ServiceProvider.GetEndpointUrl("signon");
			if (response.HasAttribute("Destination") && !SameUrl(response.GetAttribute("Destination"), acs))
				throw new SamlException("The response is meant for " + response.GetAttribute("Destination"));
			XmlElement status = response["Status", ProtocolNamespace];
			XmlElement code = status != null ? status["StatusCode", ProtocolNamespace] : null;
			if (code == null || code.GetAttribute("Value") != StatusSuccess)
				throw new SamlException("The identity provider refused the sign-on: " + (code != null ? code.GetAttribute("Value") : "no status"));
			XmlNodeList assertions = response.GetElementsByTagName("Assertion", Saml20Assertion.AssertionNamespace);
			if (assertions.Count != 1 || assertions[0].ParentNode != response)
				throw new SamlException("The response must hold one assertion");
			XmlElement element = (XmlElement)assertions[0];

			string issuer = ChildText(element, "Issuer", Saml20Assertion.AssertionNamespace);
			IDPEndPoint idp = issuer != null ? config.FindEndPoint(issuer) : null;
			if (idp == null)
				throw new SamlException("The assertion's issuer " + issuer + " is not a configured identity provider");
			List<X509Certificate2> certificates = idp.metadata.SigningCertificates.FindAll(DefaultCertificateSpecification.IsSatisfiedBy);
			if (!XmlSignatureUtils.CheckSignature(element, certificates) && !XmlSignatureUtils.CheckSignature(response, certificates))
				throw new SamlException("The assertion is not signed by the identity provider " + issuer);

			Saml20Assertion assertion = new Saml20Assertion(element);
			DateTime now = DateTime.Now;
			if (now + ClockSkew < assertion.ConditionsNotBefore || now - ClockSkew >= assertion.ConditionsNotOnOrAfter)
				throw new SamlException("The assertion is valid from " + assertion.ConditionsNotBefore + " until " + assertion.ConditionsNotOnOrAfter);
			List<string> allowed = ConfigurationInstance<FederationConfig>.GetConfig().AllowedAudienceUris;
			if (!assertion.Audiences.Exists(a => allowed.Contains(a)))
				throw new SamlException("The assertion is meant for " + string.Join(", ", assertion.Audiences));
			if (!assertion.HasBearerConfirmation)
				throw new SamlException("The assertion's subject is not confirmed as bearer");
			if (assertion.Recipient != null && !SameUrl(assertion.Recipient, acs))
				throw new SamlException("The assertion is meant for the recipient " + assertion.Recipient);
			if (now - ClockSkew >= assertion.NotOnOrAfter)
				throw new SamlException("The assertion expired at " + assertion.NotOnOrAfter);
			lock (pendingRequests)
			{
				DateTime expiry;
				if (assertion.InResponseTo == null || !pendingRequests.TryGetValue(assertion.InResponseTo, out expiry) || expiry < DateTime.UtcNow)
					throw new SamlException("The assertion answers no waiting sign-on request (" + assertion.InResponseTo + ")");
				pendingRequests.Remove(assertion.InResponseTo);
			}
			return assertion;
		}
	}

	/// <summary>
	/// The metadata endpoint: the service provider's EntityDescriptor, signed with its
	/// certificate.
	/// </summary>
	public class Saml20MetadataHandler : AbstractEndpointHandler
	{
		private const string MetadataNamespace = Saml20MetadataDocument.MetadataNamespace;

		/// <inheritdoc/>
		public override void ProcessRequest(SamlHttpContext context)
		{
			SAML20FederationConfig config = ConfigurationInstance<SAML20FederationConfig>.GetConfig();
			X509Certificate2 certificate = ConfigurationInstance<FederationConfig>.GetConfig().SigningCertificate.GetCertificate();
			XmlDocument document = new XmlDocument();
			XmlElement entity = document.CreateElement("md", "EntityDescriptor", MetadataNamespace);
			entity.SetAttribute("ID", "_" + Guid.NewGuid().ToString("N"));
			entity.SetAttribute("entityID", config.ServiceProvider.ID);
			document.AppendChild(entity);
			XmlElement sp = Add(entity, "SPSSODescriptor");
			sp.SetAttribute("protocolSupportEnumeration", ProtocolNamespace);
			sp.SetAttribute("AuthnRequestsSigned", "true");
			sp.SetAttribute("WantAssertionsSigned", "true");
			if (certificate != null)
			{
				XmlElement key = Add(sp, "KeyDescriptor");
				key.SetAttribute("use", "signing");
				KeyInfo keyInfo = new KeyInfo();
				keyInfo.AddClause(new KeyInfoX509Data(certificate));
				key.AppendChild(document.ImportNode(keyInfo.GetXml(), true));
			}
			if (config.ServiceProvider.GetEndpoint("logout") != null)
			{
				XmlElement slo = Add(sp, "SingleLogoutService");
				slo.SetAttribute("Binding", RedirectBinding);
				slo.SetAttribute("Location", config.ServiceProvider.GetEndpointUrl("logout"));
			}
			XmlElement acs = Add(sp, "AssertionConsumerService");
			acs.SetAttribute("Binding", PostBinding);
			acs.SetAttribute("Location", config.ServiceProvider.GetEndpointUrl("signon"));
			acs.SetAttribute("index", "0");
			acs.SetAttribute("isDefault", "true");
			foreach (XmlElement contact in config.ServiceProvider.ContactPersons)
			{
				XmlElement person = Add(entity, "ContactPerson");
				person.SetAttribute("contactType", contact.GetAttribute("contactType"));
				foreach (XmlNode detail in contact.ChildNodes)
					if (detail is XmlElement && detail.InnerText.Trim().Length > 0)
						Add(person, detail.LocalName).InnerText = detail.InnerText.Trim();
			}
			if (certificate != null && certificate.HasPrivateKey)
				XmlSignatureUtils.Sign(entity, certificate, null);
			context.Response.ContentType = "application/samlmetadata+xml";
			context.Response.Write(document.OuterXml);
		}

		private static XmlElement Add(XmlElement parent, string name)
		{
			return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement("md", name, MetadataNamespace));
		}
	}

	/// <summary>
	/// The log-out endpoint. An identity provider's LogoutRequest logs the user out and is
	/// answered with a LogoutResponse to its log-out service; any other request (the user's own,
	/// or the identity provider's LogoutResponse) logs the user out and goes on to the
	/// endpoint's redirect URL.
	/// </summary>
	public class Saml20LogoutHandler : AbstractEndpointHandler
	{
		/// <inheritdoc/>
		public override void ProcessRequest(SamlHttpContext context)
		{
			SAML20FederationConfig config = ConfigurationInstance<SAML20FederationConfig>.GetConfig();
			if (context.Request.Params["SAMLRequest"] == null)
			{
				LogOut(context, false);
				string redirectUrl = config.ServiceProvider.GetEndpoint("logout")?.redirectUrl;
				if (!string.IsNullOrEmpty(redirectUrl))
					context.Response.Redirect(redirectUrl);
				return;
			}
			XmlElement request = ReadMessage(context, "SAMLRequest").DocumentElement;
			string issuer = ChildText(request, "Issuer", Saml20Assertion.AssertionNamespace);
			IDPEndPoint idp = request.LocalName == "LogoutRequest" && issuer != null ? config.FindEndPoint(issuer) : null;
			if (idp == null)
				throw new SamlException("The SAMLRequest is no LogoutRequest of a configured identity provider");
			LogOut(context, true);
			Endpoint slo = idp.metadata.SLOEndpoints.Find(e => e.Binding == RedirectBinding);
			if (slo == null)
				return;
			XmlDocument response = NewMessage("LogoutResponse", slo.Location, config);
			response.DocumentElement.SetAttribute("InResponseTo", request.GetAttribute("ID"));
			XmlElement status = response.CreateElement("samlp", "Status", ProtocolNamespace);
			XmlElement code = response.CreateElement("samlp", "StatusCode", ProtocolNamespace);
			code.SetAttribute("Value", StatusSuccess);
			response.DocumentElement.AppendChild(status).AppendChild(code);
			SendRedirect(context, slo.Location, "SAMLResponse", response);
		}

		private void LogOut(SamlHttpContext context, bool idpInitiated)
		{
			foreach (IAction action in Actions.Actions.GetDefaultActions())
				action.LogoutAction(this, context, idpInitiated);
			context.OnLoggedOut();
		}
	}
}
