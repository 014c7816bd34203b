/*
 * Keeps a process-wide key/value table loaded from an XML file; the static constructor points the
 * path at the running assembly's code base plus ".config" and loads it, and setting Path reloads
 * it.
 */
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Xml;

namespace EnterpriseDT.CF
{
	public class ConfigurationSettings
	{
		public static NameValueCollection	AppSettings	= new NameValueCollection();
		public static string	_filePath	= "";
	
		static ConfigurationSettings()
		{
			_filePath = ConfigurationFile;
			Read();
		}
		
		public static string Path
		{
			get{return _filePath;}
			set
			{
				_filePath = value;
				Read();
			}
		}

		private static void Read()
		{
			// Cleared first, so a missing file leaves the table empty instead of holding old
			// entries.
			AppSettings.Clear();	
			if (System.IO.File.Exists(_filePath))
			{
				XmlTextReader tr	= new XmlTextReader(_filePath);
				// With no resolver, the reader does not fetch external DTDs or entities that the
				// file references.
				tr.XmlResolver = null;
				while (tr.Read()) 
				{
					if (tr.NodeType == XmlNodeType.Element && tr.Name == "add") 
					{
						// A repeated key keeps the last value read, and a missing value attribute
						// stores null.
						AppSettings[tr.GetAttribute("key")] = tr.GetAttribute("value");
					}
				}
				tr.Close();
			}
		}
		
		private static string ConfigurationFile
		{
			get
			{              
				return System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase + ".config";
			}
		}
	}
}
