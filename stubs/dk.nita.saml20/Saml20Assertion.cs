// Stand-in for dk.nita.saml20.Saml20Assertion and dk.nita.saml20.Schema.Core.NameID (OIOSAML.NET
// SAML 2.0 library, ported without System.Web; not available as a package): a saml:Assertion
// whose signature has been checked, read into its issuer, subject, attributes, conditions and
// bearer confirmation.

using System;
using System.Collections.Generic;
using System.Xml;
using dk.nita.saml20.Schema.Core;

namespace dk.nita.saml20.Schema.Core
{
	/// <summary>
	/// The saml:NameID of a subject.
	/// </summary>
	public class NameID
	{
		/// <summary>The name.</summary>
		public string Value { get; set; }

		/// <summary>The Format attribute, or null.</summary>
		public string Format { get; set; }
	}
}

namespace dk.nita.saml20
{
	/// <summary>
	/// A signed SAML 2.0 assertion.
	/// </summary>
	public class Saml20Assertion
	{
		/// <summary>The SAML 2.0 assertion namespace.</summary>
		internal const string AssertionNamespace = "urn:oasis:names:tc:SAML:2.0:assertion";

		private const string BEARER = "urn:oasis:names:tc:SAML:2.0:cm:bearer";

		private readonly List<SamlAttribute> attributes = new List<SamlAttribute>();
		private readonly List<string> audiences = new List<string>();

		/// <summary>
		/// Reads an assertion element (whose signature the caller has checked).
		/// </summary>
		internal Saml20Assertion(XmlElement assertion)
		{
			ID = assertion.GetAttribute("ID");
			Issuer = Text(Child(assertion, "Issuer"));
			NotOnOrAfter = DateTime.MaxValue;
			XmlElement subject = Child(assertion, "Subject");
			if (subject != null)
			{
				XmlElement nameID = Child(subject, "NameID");
				if (nameID != null)
					Subject = new NameID { Value = Text(nameID), Format = Attribute(nameID, "Format") };
				foreach (XmlElement confirmation in Children(subject, "SubjectConfirmation"))
				{
					XmlElement data = Child(confirmation, "SubjectConfirmationData");
					if (confirmation.GetAttribute("Method") != BEARER || data == null)
						continue;
					Recipient = Attribute(data, "Recipient");
					InResponseTo = Attribute(data, "InResponseTo");
					if (data.HasAttribute("NotOnOrAfter"))
						NotOnOrAfter = Time(data.GetAttribute("NotOnOrAfter"));
					HasBearerConfirmation = true;
				}
			}
			XmlElement conditions = Child(assertion, "Conditions");
			ConditionsNotBefore = DateTime.MinValue;
			ConditionsNotOnOrAfter = DateTime.MaxValue;
			if (conditions != null)
			{
				if (conditions.HasAttribute("NotBefore"))
					ConditionsNotBefore = Time(conditions.GetAttribute("NotBefore"));
				if (conditions.HasAttribute("NotOnOrAfter"))
					ConditionsNotOnOrAfter = Time(conditions.GetAttribute("NotOnOrAfter"));
				foreach (XmlElement restriction in Children(conditions, "AudienceRestriction"))
					foreach (XmlElement audience in Children(restriction, "Audience"))
						audiences.Add(Text(audience));
			}
			foreach (XmlElement statement in Children(assertion, "AttributeStatement"))
			{
				foreach (XmlElement attribute in Children(statement, "Attribute"))
				{
					List<string> values = new List<string>();
					foreach (XmlElement value in Children(attribute, "AttributeValue"))
						values.Add(Text(value));
					attributes.Add(new SamlAttribute
					{
						Name = Attribute(attribute, "Name"),
						FriendlyName = Attribute(attribute, "FriendlyName"),
						AttributeValue = values.ToArray()
					});
				}
			}
		}

		/// <summary>The assertion's ID.</summary>
		public string ID { get; private set; }

		/// <summary>The entity ID of the identity provider that issued it.</summary>
		public string Issuer { get; private set; }

		/// <summary>The subject's name, or null.</summary>
		public NameID Subject { get; private set; }

		/// <summary>The attributes of the subject.</summary>
		public List<SamlAttribute> Attributes
		{
			get { return attributes; }
		}

		/// <summary>
		/// Local time after which the bearer may no longer use the assertion, or
		/// <see cref="DateTime.MaxValue"/> if it names none.
		/// </summary>
		public DateTime NotOnOrAfter { get; private set; }

		/// <summary>True if the subject is confirmed as bearer.</summary>
		internal bool HasBearerConfirmation { get; private set; }

		/// <summary>The URL the bearer confirmation names as recipient, or null.</summary>
		internal string Recipient { get; private set; }

		/// <summary>The ID of the request the assertion answers, or null.</summary>
		internal string InResponseTo { get; private set; }

		/// <summary>Local time from which the assertion is valid.</summary>
		internal DateTime ConditionsNotBefore { get; private set; }

		/// <summary>Local time from which the assertion is no longer valid.</summary>
		internal DateTime ConditionsNotOnOrAfter { get; private set; }

		/// <summary>The audiences the assertion is meant for.</summary>
		internal List<string> Audiences
		{
			get { return audiences; }
		}

		/// <summary>The first child element of the local name in the assertion namespace, or null.</summary>
		internal static XmlElement Child(XmlElement element, string name)
		{
			return element[name, AssertionNamespace];
		}

		private static IEnumerable<XmlElement> Children(XmlElement element, string name)
		{
			foreach (XmlNode node in element.ChildNodes)
				if (node is XmlElement && node.LocalName == name && node.NamespaceURI == AssertionNamespace)
					yield return (XmlElement)node;
		}

		private static string Text(XmlElement element)
		{
			return element != null ? element.InnerText.Trim() : null;
		}

		private static string Attribute(XmlElement element, string name)
		{
			return element.HasAttribute(name) ? element.GetAttribute(name) : null;
		}

		private static DateTime Time(string value)
		{
			return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Local);
		}
	}
}
