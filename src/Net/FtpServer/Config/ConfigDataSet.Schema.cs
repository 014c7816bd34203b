using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace EnterpriseDT.Net.FtpServer.Config
{
	public partial class ConfigDataSet
	{
		/// <summary>
		/// The XML schema type of the data set, named by its XmlSchemaProvider attribute; the
		/// data-contract serializer needs it to carry a configuration in a cluster message.
		/// </summary>
		public static XmlSchemaComplexType GetTypedDataSetSchema(XmlSchemaSet xs)
		{
			ConfigDataSet ds = new ConfigDataSet();
			XmlSchemaComplexType type = new XmlSchemaComplexType();
			XmlSchemaSequence sequence = new XmlSchemaSequence();
			XmlSchemaAny any = new XmlSchemaAny();
			any.Namespace = ds.Namespace;
			sequence.Items.Add(any);
			type.Particle = sequence;
			XmlSchema dsSchema;
			using (StringReader reader = new StringReader(ds.GetXmlSchema()))
			{
				dsSchema = XmlSchema.Read(reader, null);
			}
			if (!xs.Contains(dsSchema.TargetNamespace))
				xs.Add(dsSchema);
			return type;
		}

		/// <summary>
		/// Reads a data set written by its IXmlSerializable side (schema, then diffgram) into
		/// this typed data set: the inline schema is this class's own, so it is skipped.
		/// </summary>
		protected override void ReadXmlSerializable(XmlReader reader)
		{
			const string diffgramNamespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
			reader.MoveToContent();
			bool wrapped = reader.NamespaceURI != XmlSchema.Namespace && reader.NamespaceURI != diffgramNamespace;
			if (wrapped)
			{
				if (reader.IsEmptyElement)
				{
					reader.Read();
					return;
				}
				reader.ReadStartElement();
				reader.MoveToContent();
			}
			if (reader.LocalName == "schema" && reader.NamespaceURI == XmlSchema.Namespace)
			{
				reader.Skip();
				reader.MoveToContent();
			}
			if (reader.NamespaceURI == diffgramNamespace)
			{
				ReadXml(reader, System.Data.XmlReadMode.DiffGram);
				reader.MoveToContent();
			}
			if (wrapped && reader.NodeType == XmlNodeType.EndElement)
				reader.ReadEndElement();
		}
	}
}
