using System.Collections.Generic;
using System.Xml;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// The filename filter of a site: a list of wildcard patterns (or "regex:" expressions) and
	/// whether matching files are blocked (else only matching files are shown). Stored as
	/// &lt;FilenameFilter MatchingFilesBlocked="true"&gt;&lt;Filter&gt;*.exe&lt;/Filter&gt;&lt;/FilenameFilter&gt;.
	/// </summary>
	public class FilenameFilterSettings
	{
		/// <summary>
		/// Blocks nothing: no filters, matching files blocked.
		/// </summary>
		public FilenameFilterSettings()
		{
			MatchingFilesBlocked = true;
			Filters = new List<string>();
		}

		/// <summary>
		/// Settings read from their XML form (null or empty gives the defaults).
		/// </summary>
		public FilenameFilterSettings(string xml) : this()
		{
			if (!string.IsNullOrEmpty(xml))
				UnMarshallXML(xml);
		}

		/// <summary>Whether files matching a filter are blocked (true) or the only ones shown (false).</summary>
		public bool MatchingFilesBlocked { get; set; }

		/// <summary>The patterns.</summary>
		public List<string> Filters { get; set; }

		/// <summary>
		/// Reads the settings from their XML form.
		/// </summary>
		public void UnMarshallXML(string xml)
		{
			var doc = new XmlDocument();
			doc.LoadXml(xml);
			XmlElement root = doc.DocumentElement;
			string blocked = root.GetAttribute("MatchingFilesBlocked");
			MatchingFilesBlocked = blocked.Length == 0 || XmlConvert.ToBoolean(blocked);
			Filters = new List<string>();
			foreach (XmlNode node in root.SelectNodes("Filter"))
				Filters.Add(node.InnerText);
		}

		/// <summary>
		/// The settings in their XML form.
		/// </summary>
		public string MarshallXML()
		{
			var doc = new XmlDocument();
			XmlElement root = doc.CreateElement("FilenameFilter");
			root.SetAttribute("MatchingFilesBlocked", XmlConvert.ToString(MatchingFilesBlocked));
			foreach (string filter in Filters)
			{
				XmlElement e = doc.CreateElement("Filter");
				e.InnerText = filter;
				root.AppendChild(e);
			}
			doc.AppendChild(root);
			return doc.OuterXml;
		}
	}
}
