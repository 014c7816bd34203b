/*
 * Loads a FileZilla Server XML configuration into plain values, lists of users and groups, and a
 * directory map keyed by path. The constructor only stores the file path, and nothing is read
 * until ParseConfigFile runs. ParseConfigFile checks the root element and passes the Settings,
 * Groups and Users sections to ReadSettings, ReadGroups and ReadUsers. It then builds the
 * directory map from the users' and groups' permission paths. FilezillaUser and FilezillaGroup
 * each read their own fields from their XML node, and FilezillaDirectory turns a path into a name
 * that is valid as a file name.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.CodeDom.Compiler;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// Summary description for FilezillaServerConfig.
	/// </summary>
	public class FilezillaServerConfig
	{
		/// <summary>
		/// The FileZillaServer configuration file name.
		/// </summary>
		public const string CONFIG_FILENAME = "FileZilla Server.xml";

		#region Private Variables
		string configFile;

		/// <summary>
		/// Each AddWarning call adds one line, and Warnings returns the whole text, which is empty
		/// if no warning was added.
		/// </summary>
		StringBuilder warnings = new StringBuilder();

		/// <summary>
		/// Until ParseConfigFile finds the matching settings, the numeric values stay 0, and
		/// customPassiveIP and welcomeMessage stay null.
		/// </summary>
		int timeout;
		int loginTimeout;
		int minPassivePort;
		int maxPassivePort;
		bool useCustomPassivePorts;
		string customPassiveIP; 
		string welcomeMessage;
		/// <summary>
		/// The three protocol flags start true, and settings can only switch them off; implicitPort
		/// keeps 990 unless a port setting that parses is found.
		/// </summary>
		bool allowExplicitFTPS = true;
		bool allowImplicitFTPS = true;
		bool allowFTP = true;
		int implicitPort = 990;
		List<FilezillaUser> users;
		List<FilezillaGroup> groups;
		/// <summary>
		/// Keyed by the trimmed permission path as written in the config, so a path that several
		/// users or groups list has a single entry.
		/// </summary>
		Dictionary<string, FilezillaDirectory> directories;
		#endregion

        #region Property Accessors
        public string Warnings { get { return warnings.ToString(); } }
        public int Timeout { get { return timeout; } }
		public int LoginTimeout { get { return loginTimeout; } }
		public int MinPassivePort { get { return minPassivePort; } }
		public int MaxPassivePort { get { return maxPassivePort; } }
		public bool UseCustomPassivePorts { get { return useCustomPassivePorts; } }
		public string ExternalPassiveIP { get { return customPassiveIP; } }
		public string WelcomeMessage { get { return welcomeMessage; } }
		public bool EnableFTPSExplicit { get { return allowExplicitFTPS; } }
		public bool EnableFTPSImplicit { get  {return allowImplicitFTPS;}  }
		public bool EnableFTP { get { return allowFTP; } }
		public int ImplicitPort { get  {return implicitPort;}  }
	
		/// <summary>
		/// These getters return the live collections, so changes a caller makes show up in this
		/// instance.
		/// </summary>
		public List<FilezillaUser> Users { get { return users; } }
		public List<FilezillaGroup> Groups { get { return groups; } }
		public Dictionary<string, FilezillaDirectory> Directories { get { return directories; } }
		#endregion

		public FilezillaServerConfig(string configFile)
		{
			this.configFile = configFile;
			users = new List<FilezillaUser>();
			groups = new List<FilezillaGroup>();
			directories = new Dictionary<string, FilezillaDirectory>();
		}

		public void AddWarning(string warning)
		{
			warnings.Append(warning).AppendLine();
		}

		/// <summary>
		/// Parses the configuration settings from the FileZilla server configuration file.
		/// </summary>
		public void ParseConfigFile()
		{
			XmlDocument doc = new XmlDocument();
			// XmlDocument.Load throws if the file cannot be read or is not well-formed XML; the
			// root check below then rejects well-formed XML of another kind.
			doc.Load(configFile);

			if (doc.DocumentElement == null || doc.DocumentElement.LocalName != "FileZillaServer")
			{
				throw new Exception("Not a Filezilla configuration file");
			}

			// Only direct children of the root are inspected and other section names are ignored;
			// a repeated Groups or Users section is read again and adds to the lists.
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				if (node.LocalName == "Settings")
				{
					ReadSettings(node);
				}
				else if (node.LocalName == "Groups") 
				{
					ReadGroups(node);
				}
				else if (node.LocalName == "Users")
				{
					ReadUsers(node);
				}
			}

			// Users are processed before groups so that the group pass can find and amend the
			// directory entries that users created.
			foreach (FilezillaUser user in users)
			{
				foreach (string dir in user.Directories)
				{
					FilezillaDirectory directory;
					// A user's home path gets that user as owner and is marked as home; any other
					// path gets owner admin, and at this stage every entry gets group users.
					if (dir == user.HomeDir)
					{
						directory = new FilezillaDirectory(dir, user.Name, "users", true);
					}
					else
					{
						directory = new FilezillaDirectory(dir, "admin", "users", false);
					}

					// Indexer assignment rather than Add: when two users list the same path, the
					// later user's entry replaces the earlier one instead of throwing.
					directories[dir] = directory;
				}
			}

			foreach (FilezillaGroup group in groups)
			{
				foreach (string dir in group.Directories)
				{
					FilezillaDirectory directory;
					// A path already created from a user keeps its owner but takes the group's
					// name and loses IsOnlyHomeDir, so a user's home path that a group also lists
					// ends with that user as owner, IsHomeDir true and IsOnlyHomeDir false; when
					// several groups list one path, the last group's name wins.
					if (directories.ContainsKey(dir))
					{ // update directory permissions
						directory = directories[dir];
						directory.Group = group.Name;
						directory.IsOnlyHomeDir = false;
					}
					else
					{
						directory = new FilezillaDirectory(dir, "admin", group.Name, false);
						directories[dir] = directory;
					}
				}
			}
		}

		#region Read Settings
		internal void ReadSettings(XmlNode settings)
		{
			foreach (XmlNode node in settings.SelectNodes("//Settings/Item"))
			{
				// Each Item is matched on its name attribute and unknown names are ignored;
				// numeric settings are stored only when Int32.TryParse succeeds, so a blank or
				// non-numeric value keeps the earlier value.
				if (node.Attributes["name"].InnerText == "Timeout")
				{
					int to = 0;
					if (Int32.TryParse(node.InnerText, out to))
					{
						this.timeout = to;
					}
				}
				else if (node.Attributes["name"].InnerText == "Login Timeout")
				{
					int lto = 0;
					if (Int32.TryParse(node.InnerText, out lto))
					{
						this.loginTimeout = lto;
					}
				}
				else if (node.Attributes["name"].InnerText == "Custom PASV IP")
				{
					this.customPassiveIP = node.InnerText;
				}
				else if (node.Attributes["name"].InnerText == "Custom PASV min port")
				{
					int mnp = 0;
					if (Int32.TryParse(node.InnerText, out mnp))
					{
						this.minPassivePort = mnp;
					}
				}
				else if (node.Attributes["name"].InnerText == "Custom PASV max port")
				{
					int mxp = 0;
					if (Int32.TryParse(node.InnerText, out mxp))
					{
						this.maxPassivePort = mxp;
					}
				}
				else if (node.Attributes["name"].InnerText == "Initial Welcome Message")
				{
					this.welcomeMessage = node.InnerText;
				}
				else if (node.Attributes["name"].InnerText == "Use custom PASV ports")
				{
					// Only exactly 1 after trimming turns custom passive ports on; any other value
					// leaves the flag as it was, which is false by default.
					if (node.InnerText.Trim() == "1")
						this.useCustomPassivePorts = true;
				}
                else if (node.Attributes["name"].InnerText == "Allow explicit SSL")
                {
                    // Only 0 switches explicit FTPS off; any other value keeps it enabled.
                    if (node.InnerText.Trim() == "0")
                        this.allowExplicitFTPS = false;
                }
                else if (node.Attributes["name"].InnerText == "Implicit SSL ports")
                {
                    // The whole text must parse as one integer, so a text such as 990,991 fails
                    // TryParse and the port keeps its earlier value.
                    int imp = 0;
                    if (Int32.TryParse(node.InnerText, out imp))
                    {
						this.implicitPort = imp;
                    }
                }
                else if (node.Attributes["name"].InnerText == "Force explicit SSL")
                { //this is weird logic but should work - if the force setting isn't set, we still want to be able to use SSL
                    // A value of 1 turns plain FTP off and leaves both FTPS flags unchanged.
                    if (node.InnerText.Trim() == "1")
						this.allowFTP = false;
                }
			}
		}
		#endregion

		#region Read Groups
		internal void ReadGroups(XmlNode groups)
		{
			foreach (XmlNode node in groups.ChildNodes)
			{
				if (node.LocalName == "Group")
				{
					string groupname = node.Attributes["Name"].InnerText;
					// Groups are added in document order, and the FilezillaGroup constructor reads
					// the name, options and permission paths from the same node.
					this.groups.Add(new FilezillaGroup(node));
				}
			}
		}
		#endregion

		#region Read Users
		internal void ReadUsers(XmlNode users)
		{
			foreach (XmlNode node in users.ChildNodes)
			{
				if (node.LocalName == "User")
				{
					string username = node.Attributes["Name"].InnerText;
					this.users.Add(new FilezillaUser(node));
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Legacy
	/// </summary>
	public class FilezillaDirectory
	{
		string directoryPath;
		string directoryName;
		string directoryOwner;
		string directoryGroup;
		bool isHomeDir;
		bool isOnlyDir;

		/// <summary>
		/// A new directory counts as only-home exactly when it is a home directory, and
		/// ParseConfigFile later clears IsOnlyHomeDir if a group also lists the path; Name is
		/// derived once from the path here and does not follow later changes.
		/// </summary>
		public FilezillaDirectory(string path, string owner, string group, bool isHomeDir)
		{
			this.directoryPath = path;
			this.directoryOwner = owner;
			this.directoryGroup = group;
			this.isHomeDir = isHomeDir;
			this.isOnlyDir = isHomeDir;

			this.directoryName = SanitizePath(path);
		}

		public string Path { get { return directoryPath; } }
		public string Name { get { return directoryName; } }
		public string Owner { get { return directoryOwner; } set { directoryOwner = value; } }
		public string Group { get { return directoryGroup; } set { directoryGroup = value; } }
		public bool IsHomeDir { get { return isHomeDir; } }
		public bool IsOnlyHomeDir { get { return isOnlyDir; } set { isOnlyDir = value; } }

		//Converts a FileZilla path to a something that can be turned into a filename
		private string SanitizePath(string path)
		{
			StringBuilder sanitized = new StringBuilder(path.Trim());
			// GetInvalidFileNameChars depends on the platform, so one path can give different
			// names; on Windows, C:\FTP\ becomes C__FTP_, then C_FTP_ after the double-underscore
			// pass, then C_FTP once the trailing underscore is dropped.
			foreach (char c in System.IO.Path.GetInvalidFileNameChars())
			{
				sanitized.Replace(c, '_');
			}
			// This is a single left-to-right pass over non-overlapping pairs, so three underscores
			// in a row become two, not one.
			sanitized.Replace("__", "_");
			if (sanitized[^1] == '_') { sanitized.Remove(sanitized.Length - 1, 1); }
			return sanitized.ToString();
		}
	}

    /// <summary>
    /// Legacy
    /// </summary>
    public class FilezillaGroup
	{
		string groupName;
		string description;
		bool enabled = true;
		string homeDir;
		List<string> dirs;

		public string Name { get { return groupName; } }
		public string Description { get { return description; } }
		public bool Enabled { get { return enabled; } }
		public string HomeDir { get { return homeDir; } }
		public List<string> Directories { get { return dirs; } }

		/// <summary>
		/// Only Option and Permissions children are read. Each Permission with a non-empty trimmed
		/// Dir adds its path in document order. If several paths are marked IsHome with value 1,
		/// the last one becomes HomeDir, and with none HomeDir stays null. Enabled turns false only
		/// for an Enabled option of 0.
		/// </summary>
		public FilezillaGroup(XmlNode group)
		{
			dirs = new List<string>();
			groupName = group.Attributes["Name"].InnerText;

			foreach (XmlNode node in group.ChildNodes)
			{
				if (node.LocalName == "Option")
				{
					if (node.Attributes["Name"].InnerText == "Comments")
					{
						description = node.InnerText;
					}
					else if (node.Attributes["Name"].InnerText == "Enabled")
					{
						if (node.InnerText.Trim() == "0")
							enabled = false;
					}
				}
				else if (node.LocalName == "Permissions")
				{
					foreach (XmlNode pernode in node.ChildNodes)
					{
						if (pernode.LocalName == "Permission")
						{
							string dir = pernode.Attributes["Dir"].InnerText.Trim();
							if ((dir != null) && (dir.Length > 0))
							{
								dirs.Add(dir);

								foreach (XmlNode optnode in pernode.ChildNodes)
								{
									if (optnode.LocalName == "Option" && optnode.Attributes["Name"].InnerText == "IsHome" && optnode.InnerText.Trim() == "1")
									{
										homeDir = dir;
									}
								}
							}
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Legacy
    /// </summary>
    public class FilezillaUser
	{
		string userName;
		string password;
		string description;
		string group;
		bool enabled = true;
		string homeDir;
		List<string> dirs;

		public string Name { get { return userName; } }
		public string Password { get { return password; } }
		public string Description { get { return description; } }
		public string Group { get { return group; } }
		public bool Enabled { get { return enabled; } }
		public string HomeDir { get { return homeDir; } }
		public List<string> Directories { get { return dirs; } }

		/// <summary>
		/// Reads the same permission layout as FilezillaGroup, plus the Pass and Group options;
		/// Password holds the option text unchanged, and Group stays null when no Group option
		/// appears.
		/// </summary>
		public FilezillaUser(XmlNode user)
		{
			dirs = new List<string>();
			userName = user.Attributes["Name"].InnerText;

			foreach (XmlNode node in user.ChildNodes)
			{
				if (node.LocalName == "Option")
				{
					if (node.Attributes["Name"].InnerText == "Pass")
					{
						password = node.InnerText;
					}
					else if (node.Attributes["Name"].InnerText == "Group")
					{
						group = node.InnerText;
					}
					else if (node.Attributes["Name"].InnerText == "Comments")
					{
						description = node.InnerText;
					}
					else if (node.Attributes["Name"].InnerText == "Enabled")
					{
						if (node.InnerText.Trim() == "0")
							enabled = false;
					}
				}
				else if (node.LocalName == "Permissions")
				{
					foreach (XmlNode pernode in node.ChildNodes)
					{
						if (pernode.LocalName == "Permission")
						{
							string dir = pernode.Attributes["Dir"].InnerText.Trim();
							if ((dir != null) && (dir.Length > 0))
							{
								// A Dir that appears twice is added twice, so Directories can
								// repeat a path; ParseConfigFile's indexer assignment stores such
								// a path only once in the directory map.
								dirs.Add(dir);

								foreach (XmlNode optnode in pernode.ChildNodes)
								{
									if (optnode.LocalName == "Option" && optnode.Attributes["Name"].InnerText == "IsHome")
									{
										if (optnode.InnerText.Trim() == "1")
										{
											homeDir = dir;
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

}
