/*
 * Builds a fresh SQLite configuration database in two steps. CreateStore makes the file and runs
 * CREATE TABLE statements that GenerateSchema derives from the typed ConfigDataSet.
 * InitializeServerSettings then writes the rows from CreateDefaultConfig through a
 * TableAdapterManager. CreateDefaultConfig fills a new data set in memory with one shared
 * timestamp and one change set, calling small Add helpers so that each referenced row exists
 * before the rows that point at it. ShutdownStore clears the provider's connection pools
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using Devart.Data.SQLite;
using EnterpriseDT.Net.FtpServer.Config.ADO;
using EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.SecurityServices;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.License;

namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// Creates a new configuration database: the schema, made from the typed <see cref="ConfigDataSet"/>
	/// (the User table is stored as Usr), and the rows a fresh server starts from.
	/// </summary>
	internal class SqliteConfigStore
	{
		private static readonly Logger log = Logger.GetLogger("SqliteConfigStore");

		/// <summary>Plug-in types (PlugInType.PlugInTypeID), numbered as RemoteAccess.GetPlugInBaseType numbers them.</summary>
		internal const int FileSystemPlugInType = 0;
		internal const int CustomCommandPlugInType = 1;
		internal const int EventPlugInType = 2;
		internal const int AuthenticationPlugInType = 3;
		internal const int WebAppPlugInType = 4;
		internal const int AdministrationPlugInType = 5;
		/// <summary>
		/// The IDs are not contiguous: none of these constants uses 6.
		/// </summary>
		internal const int IPFilterPlugInType = 7;

		private readonly string path;

		public SqliteConfigStore(string path)
		{
			// Resolved at construction, so a later change of working directory does not change
			// which file is meant.
			this.path = Path.GetFullPath(path);
		}

		/// <summary>The database name of a DataSet table.</summary>
		internal static string GetDbTableName(DataTable table)
		{
			// Only User is renamed, to Usr, and every other table keeps its DataSet name. This
			// name is used both for CREATE TABLE and for the PK_ constraint names.
			return table.TableName == "User" ? "Usr" : table.TableName;
		}

		/// <summary>Creates the database file with every table of the configuration.</summary>
		public void CreateStore(string path)
		{
			// The path is made absolute so that the existence check, the directory creation and
			// the file creation all refer to the same file.
			path = Path.GetFullPath(path);
			// An existing file is never reused or overwritten; it throws ConfigException.
			if (File.Exists(path))
				throw new ConfigException("The configuration file {0} already exists", path);
			string dir = Path.GetDirectoryName(path);
			// A bare file name has no directory part, so nothing is created. Otherwise missing
			// directories are created, and existing ones are left as they are.
			if (!string.IsNullOrEmpty(dir))
				Directory.CreateDirectory(dir);
			log.Info("Creating configuration database {0}", path);
			SQLiteConnection.CreateFile(path);
			using (IDbConnection connection = SQLiteConnectionFactory.CreateConnection(path))
			{
				connection.Open();
				// All CREATE TABLE statements commit together. If one throws, the transaction is
				// disposed without Commit and none of the tables is kept, although the empty file
				// made above remains.
				using (IDbTransaction transaction = connection.BeginTransaction())
				{
					foreach (string statement in GenerateSchema(new ConfigDataSet()))
					{
						using (IDbCommand command = connection.CreateCommand())
						{
							command.CommandText = statement;
							command.ExecuteNonQuery();
						}
					}
					transaction.Commit();
				}
			}
		}

		/// <summary>The CREATE TABLE statements of the data set's tables, parents first.</summary>
		internal static List<string> GenerateSchema(ConfigDataSet dataSet)
		{
			List<DataTable> tables = new List<DataTable>();
			foreach (DataTable table in dataSet.Tables)
			{
				// RuntimeVariable is left out, so it never gets a database table.
				if (table != dataSet.RuntimeVariable)
					tables.Add(table);
			}
			// The order from ConfigDataSet.OrderTables is reversed before the statements are
			// built. They run in this order, so a table named in a REFERENCES clause has to come
			// before the tables that reference it.
			tables = ConfigDataSet.OrderTables(tables);
			tables.Reverse();
			List<string> statements = new List<string>();
			foreach (DataTable table in tables)
			{
				List<string> lines = new List<string>();
				foreach (DataColumn column in table.Columns)
					lines.Add("[" + column.ColumnName + "] " + GetSQLType(column) + (column.AllowDBNull ? "" : " NOT NULL"));
				if (table.PrimaryKey.Length > 0)
				{
					List<string> keys = new List<string>();
					foreach (DataColumn column in table.PrimaryKey)
						keys.Add("[" + column.ColumnName + "]");
					// A composite key lists all of its columns, comma-separated, in
					// table.PrimaryKey order. For example, the User table's constraint is named
					// PK_Usr.
					lines.Add("CONSTRAINT [PK_" + GetDbTableName(table) + "] PRIMARY KEY (" + string.Join(",", keys) + ")");
				}
				foreach (DataRelation relation in table.ParentRelations)
				{
					// ChildKeyConstraint is null for a relation made without constraints. In that
					// case no ON DELETE clause is added.
					ForeignKeyConstraint fk = relation.ChildKeyConstraint;
					// Only the first column pair of each relation is written, so every foreign key
					// here is single-column. The constraint takes the relation's name.
					string line = "CONSTRAINT [" + relation.RelationName + "] FOREIGN KEY ([" + relation.ChildColumns[0].ColumnName + "]) REFERENCES ["
						+ GetDbTableName(relation.ParentTable) + "]([" + relation.ParentColumns[0].ColumnName + "])";
					// Cascade and SetNull map to SQL clauses; any other delete rule adds nothing,
					// leaving the database's default behaviour.
					if (fk != null && fk.DeleteRule == Rule.Cascade)
						line += " ON DELETE CASCADE";
					else if (fk != null && fk.DeleteRule == Rule.SetNull)
						line += " ON DELETE SET NULL";
					lines.Add(line);
				}
				// Columns and constraints go one per line, indented two spaces, inside a single
				// statement per table.
				statements.Add("CREATE TABLE [" + GetDbTableName(table) + "] (\n  " + string.Join(",\n  ", lines) + "\n)");
			}
			return statements;
		}

		private static string GetSQLType(DataColumn c)
		{
			Type t = c.DataType;
			if (t == typeof(string))
				return c.MaxLength > 0 ? "nvarchar(" + c.MaxLength + ")" : "ntext";
			if (t == typeof(bool))
				return "bit";
			if (t == typeof(byte))
				return "tinyint";
			if (t == typeof(short))
				return "smallint";
			if (t == typeof(int))
				return "int";
			if (t == typeof(long))
				return "bigint";
			if (t == typeof(DateTime))
				return "datetime";
			if (t == typeof(Guid))
				return "uniqueidentifier";
			if (t == typeof(byte[]))
				return "image";
			// GenerateSchema builds the whole list before CreateStore runs any statement. An
			// unmapped CLR type therefore stops the schema before any table is created.
			throw new NotSupportedException("Unsupported column type " + t.Name + " of " + c.Table.TableName + "." + c.ColumnName);
		}

		/// <summary>Writes the rows of a new server's configuration.</summary>
		public void InitializeServerSettings(string path)
		{
			// The rows are inserted into the tables that CreateStore made, so the file is expected
			// to hold that schema already.
			path = Path.GetFullPath(path);
			ConfigDataSet ds = CreateDefaultConfig();
			TableAdapterManager manager = new TableAdapterManager();
			manager.Initialize(ds, SQLiteConnectionFactory.CreateConnection(path));
			// Every row from CreateDefaultConfig is in the Added state, so UpdateAll inserts them
			// all. AcceptChanges then marks them unchanged in the data set.
			manager.UpdateAll(ds);
			ds.AcceptChanges();
			log.Info("Wrote default configuration to {0}", path);
		}

		/// <summary>Releases the database file.</summary>
		public void ShutdownStore()
		{
			// Clears every connection pool of the SQLite provider, so pooled connections stop
			// holding the file open.
			SQLiteConnection.ClearAllPools(true);
		}

		/// <summary>The configuration of a new server on this machine, as added rows.</summary>
		internal static ConfigDataSet CreateDefaultConfig()
		{
			ConfigDataSet ds = new ConfigDataSet();
			// One timestamp serves as CreatedTime and ModifiedTime of every row that takes a time.
			DateTime now = DateTime.Now;
			Version version = typeof(SqliteConfigStore).Assembly.GetName().Version;

			// Records this assembly's major, minor and build numbers; for example, version 12.3.4
			// stores 12, 3 and 4. The edition is always Enterprise.
			ds.Version.AddVersionRow(version.Major, version.Minor, version.Build, (int)Edition.Enterprise);
			// A single change set, numbered 1, is referenced by every row added after it, either
			// through ChangeSetID or by passing cs.
			ConfigDataSet.ChangeSetRow cs = ds.ChangeSet.AddChangeSetRow(Guid.NewGuid(), 1, now, now, true);

			ConfigDataSet.GlobalRow global = ds.Global.NewGlobalRow();
			global.GlobalID = Guid.NewGuid();
			// The encryption password starts as a new random GUID, stored in the form that
			// ConfigDataSet.EncryptEncryptionPassword returns.
			global.EncryptionPassword = ConfigDataSet.EncryptEncryptionPassword(Guid.NewGuid());
			global.StorePasswords = true;
			// Passwords need at least 8 characters, with no rule on case, digits or special
			// characters.
			global.PasswordMinLength = 8;
			global.PasswordMixedCase = false;
			global.PasswordDigit = false;
			global.PasswordSpecial = false;
			global.AllowChangePassword = true;
			global.ProcessKillOnExit = true;
			global.ProcessRunSequentially = false;
			global.CreatedTime = global.ModifiedTime = now;
			global.ChangeSetID = cs.ChangeSetID;
			ds.Global.AddGlobalRow(global);

			ConfigDataSet.ServerRow server = ds.Server.AddServerRow(Guid.NewGuid(), Environment.MachineName, Environment.MachineName, now, now,
				null, "INFO", null, cs, MachineIdentification.MachineIdProvider.GetMachineID(MachineIDType.MachineID, false),
				null, false, 60, true, 0, (int)MachineIDType.MachineID);
			// The server is named after this machine and carries its machine ID. These calls store
			// DBNull for the activation key, connection info, IP addresses and AKMachineIDType.
			server.SetActivationKeyNull();
			server.SetConnectionInfoNull();
			server.SetIPAddressesNull();
			server.SetAKMachineIDTypeNull();

			ConfigDataSet.LanguageRow english = ds.Language.AddLanguageRow("en", "English", now, now, cs);
			// Each Ftp.MessageID value gets a Message row named after the enum member, plus one
			// English LanguageMessage row with the text from Ftp.DefaultTextAttribute.
			foreach (Ftp.MessageID id in Enum.GetValues(typeof(Ftp.MessageID)))
			{
				ConfigDataSet.MessageRow message = ds.Message.AddMessageRow(id.ToString(), "FTP reply", now, now, cs);
				ds.LanguageMessage.AddLanguageMessageRow(message, english, Ftp.DefaultTextAttribute.GetText(id), now, now, cs);
			}

			AddPlugInTypes(ds, now, cs);
			// The map is keyed by plug-in name, so the lookups below must spell names exactly as
			// AddPlugIns does. A name that is not there throws KeyNotFoundException.
			Dictionary<string, Guid> plugIns = AddPlugIns(ds, now, cs);

			ConfigDataSet.NodeTypeRow virtualType = AddNodeType(ds, SystemGuids.VirtualFolder, plugIns["Virtual Folder"], "Virtual Folder", true, true, now, cs);
			ConfigDataSet.NodeTypeRow folderType = AddNodeType(ds, SystemGuids.WindowsFolder, plugIns["Windows Folder"], "Windows Folder", true, true, now, cs);
			AddNodeType(ds, SystemGuids.WindowsSpecialFolderType, plugIns["Windows Special Folder"], "Windows Special Folder", true, true, now, cs);
			// Network Macro Folder reuses the Windows Folder plug-in.
			AddNodeType(ds, SystemGuids.NetworkMacroFolder, plugIns["Windows Folder"], "Network Macro Folder", true, true, now, cs);
			// Admin Folder is the only node type that can have no children and is not visible.
			ConfigDataSet.NodeTypeRow adminType = AddNodeType(ds, SystemGuids.AdminFolderType, plugIns["Admin Folder"], "Admin Folder", false, false, now, cs);

			// Both groups get fixed IDs from SystemGuids. Only admins is granted the Admin API
			// plug-in.
			ConfigDataSet.GroupRow admins = ds.Group.AddGroupRow(SystemGuids.AdminsGroup, "admins", now, now, true, cs);
			ds.Group.AddGroupRow(SystemGuids.UsersGroup, "users", now, now, true, cs);
			ds.GroupPlugInPermission.AddGroupPlugInPermissionRow(admins, ds.PlugIn.FindByPlugInID(SystemGuids.AdminAPI), now, now, cs);

			// Of the four system users, only admin is enabled, and only admin joins a group.
			ConfigDataSet.UserRow admin = AddUser(ds, SystemGuids.AdminUser, "admin", "Administrator", true, now, cs);
			AddUser(ds, SystemGuids.WebUser, "web", "Web user", false, now, cs);
			AddUser(ds, SystemGuids.ExtensionUser, "extension", "Extension user", false, now, cs);
			ConfigDataSet.UserRow anonymous = AddUser(ds, SystemGuids.AnonymousUser, "anonymous", "Anonymous user", false, now, cs);
			ds.Membership.AddMembershipRow(admin, admins, now, now, cs);

			// The root "/" is not a row: top-level folders have no parent.
			ConfigDataSet.NodeRow home = AddNode(ds, Guid.NewGuid(), null, folderType, "Home", PathManager.GetPath(AppDir.HomeDirectories), false, now, cs);
			// The Admin folder is hidden and gets no configuration, so its Configuration column
			// stays unset.
			AddNode(ds, SystemGuids.AdminFolder, null, adminType, "Admin", null, true, now, cs);

			ConfigDataSet.SiteRow adminSite = AddSite(ds, SystemGuids.AdminSite, "Admin", true, now, cs, home, anonymous);
			adminSite.FTPEnabled = adminSite.FTPSEnabled = adminSite.FTPSImplicitEnabled = false;
			adminSite.HTTPEnabled = adminSite.HTTPSEnabled = false;
			adminSite.SFTPEnabled = true;
			// Only SFTP starts on for the Admin site. Its ports differ from the standard 21, 990,
			// 22, 80 and 443 that the default site keeps from AddSite, so the two sites do not
			// share ports.
			adminSite.PortFTP = 14021;
			adminSite.PortFTPSImplicit = 14990;
			adminSite.PortSFTP = 14983;
			adminSite.PortHTTP = 14080;
			adminSite.PortHTTPS = 14443;
			ConfigDataSet.SiteRow defaultSite = AddSite(ds, SystemGuids.DefaultSite, "Default Site", false, now, cs, home, anonymous);
			// The certificate is generated once, so both sites receive the same bytes.
			adminSite.SSLCertificate = defaultSite.SSLCertificate = CreateSiteCertificate();

			foreach (ConfigDataSet.SiteRow site in new[] { adminSite, defaultSite })
				ds.ServerSite.AddServerSiteRow(server, site, now, now, null, null, null, cs, true);
			// Only the admin user is attached to the Admin site.
			ConfigDataSet.SiteUserRow siteUser = ds.SiteUser.NewSiteUserRow();
			siteUser.SiteID = adminSite.SiteID;
			siteUser.UserID = admin.UserID;
			siteUser.Enabled = true;
			siteUser.CreatedTime = siteUser.ModifiedTime = now;
			siteUser.ChangeSetID = cs.ChangeSetID;
			ds.SiteUser.AddSiteUserRow(siteUser);

			// The log-in and log-out pages are the web apps' folders, installed under the web root.
			foreach (string name in new[] { "Login", "Logout" })
			{
				// Creates "Login Pages" and "Logout Pages" folders at WebRoot/Login and
				// WebRoot/Logout. Both are hidden and top-level.
				ConfigDataSet.NodeRow pages = AddNode(ds, Guid.NewGuid(), null, folderType, name + " Pages", Path.Combine(PathManager.GetPath(AppDir.WebRoot), name), true, now, cs);
				// everyone may read and run the pages, logged in or not
				pages.Permissions = "755";
				// With the admin user as owner and admins as group, mode 755 gives write access to
				// that owner only.
				pages.OwnerID = SystemGuids.AdminUser;
				pages.GroupID = SystemGuids.AdminsGroup;
				// Each app is mounted at /Login or /Logout on the default site only, using the
				// Login or Logout web-app plug-in from AddPlugIns.
				AddWebApp(ds, name == "Login" ? SystemGuids.LoginWebApp : SystemGuids.LogoutWebApp, plugIns[name], name, "/" + name, pages, defaultSite, now, cs);
			}

			foreach (ConfigDataSet.SiteRow site in new[] { adminSite, defaultSite })
			{
				AddMimeTypes(ds, site, now, cs);
				// Every site lists the authenticator plug-ins, switched off until they are configured.
				foreach (ConfigDataSet.PlugInRow plugIn in ds.PlugIn)
				{
					// Three plug-ins have the authentication type, so each site gets three
					// disabled Authenticator rows.
					if (plugIn.PlugInTypeID == AuthenticationPlugInType)
						ds.Authenticator.AddAuthenticatorRow(plugIn, site, null, false, null, now, now, cs);
				}
			}
			return ds;
		}

		/// <summary>
		/// Every plug-in in AddPlugIns uses one of these seven type IDs, so each PlugIn row has a
		/// matching PlugInType row.
		/// </summary>
		private static void AddPlugInTypes(ConfigDataSet ds, DateTime now, ConfigDataSet.ChangeSetRow cs)
		{
			ds.PlugInType.AddPlugInTypeRow(FileSystemPlugInType, "File System", now, now, cs);
			ds.PlugInType.AddPlugInTypeRow(AuthenticationPlugInType, "Authentication", now, now, cs);
			ds.PlugInType.AddPlugInTypeRow(AdministrationPlugInType, "Administration", now, now, cs);
			ds.PlugInType.AddPlugInTypeRow(EventPlugInType, "Event", now, now, cs);
			ds.PlugInType.AddPlugInTypeRow(CustomCommandPlugInType, "Custom Command", now, now, cs);
			ds.PlugInType.AddPlugInTypeRow(WebAppPlugInType, "Web App", now, now, cs);
			ds.PlugInType.AddPlugInTypeRow(IPFilterPlugInType, "IP Filter", now, now, cs);
		}

		/// <summary>The built-in plug-ins: the program's own classes. Returns their IDs by name.</summary>
		private static Dictionary<string, Guid> AddPlugIns(ConfigDataSet ds, DateTime now, ConfigDataSet.ChangeSetRow cs)
		{
			const string ns = "EnterpriseDT.Net.FtpServer.";
			// Each entry is ID, type, name and class name. Entries with a SystemGuids ID keep that
			// ID on every install. Guid.NewGuid entries get a new ID each time and are found by
			// name through the returned map.
			object[][] plugIns = new object[][]
			{
				new object[] { Guid.NewGuid(), FileSystemPlugInType, "Virtual Folder", ns + "FileSystem.VirtualFileSystemAdapter" },
				new object[] { Guid.NewGuid(), FileSystemPlugInType, "Windows Folder", ns + "FileSystem.Windows.FolderAdapter" },
				new object[] { SystemGuids.WindowsSpecialFolder, FileSystemPlugInType, "Windows Special Folder", ns + "FileSystem.Windows.SpecialFolderAdapter" },
				new object[] { Guid.NewGuid(), FileSystemPlugInType, "Admin Folder", ns + "Admin.AdminAdapter" },
				new object[] { SystemGuids.AdminAPI, AdministrationPlugInType, "Admin API", ns + "Extensions.AdminAPI.AdminAPIWebApp" },
				new object[] { SystemGuids.DBAuthPlugIn, AuthenticationPlugInType, "Database Authenticator", ns + "Extensions.DBAuth.DatabaseAuthenticator" },
				new object[] { SystemGuids.AWUAuthPlugIn, AuthenticationPlugInType, "Windows Users", ns + "Extensions.AWU.AWUAuthenticator" },
				new object[] { SystemGuids.SAMLAuthPlugIn, AuthenticationPlugInType, "SAML Authenticator", ns + "Extensions.Saml.SamlAuthenticator" },
				new object[] { SystemGuids.EmailPlugIn, EventPlugInType, "Email", ns + "Trigger.EmailTrigger" },
				new object[] { SystemGuids.AuditPlugIn, EventPlugInType, "Audit", ns + "Trigger.AuditTrigger" },
				new object[] { SystemGuids.ProcessPlugIn, EventPlugInType, "Process", ns + "Trigger.ProcessTrigger" },
				new object[] { SystemGuids.UsageRecorderPlugIn, EventPlugInType, "Usage Recorder", ns + "Trigger.EventRecorder" },
				new object[] { Guid.NewGuid(), CustomCommandPlugInType, "User Commands", ns + "Core.UserCustomCommands" },
				new object[] { SystemGuids.ScriptCommandPlugIn, CustomCommandPlugInType, "Script Command", ns + "Extensions.Javascript.CustomCommandScript" },
				new object[] { Guid.NewGuid(), WebAppPlugInType, "Login", ns + "Http.WebApps.LoginWebApp" },
				new object[] { Guid.NewGuid(), WebAppPlugInType, "Logout", ns + "Http.WebApps.LogoutWebApp" },
				new object[] { SystemGuids.IPFilterInbuilt, IPFilterPlugInType, "IP Filter", ns + "Core.IPFilter" },
				new object[] { Guid.NewGuid(), IPFilterPlugInType, "IP Filter Script", ns + "Extensions.Javascript.IPFilterScript" },
			};
			Dictionary<string, Guid> ids = new Dictionary<string, Guid>();
			foreach (object[] p in plugIns)
			{
				ConfigDataSet.PlugInRow row = ds.PlugIn.NewPlugInRow();
				// The casts follow the entry layout, so an element of the wrong type throws
				// InvalidCastException here.
				row.PlugInID = (Guid)p[0];
				row.PlugInTypeID = (int)p[1];
				row.Name = (string)p[2];
				row.ClassName = (string)p[3];
				row.System = true;
				row.CreatedTime = row.ModifiedTime = now;
				row.ChangeSetID = cs.ChangeSetID;
				ds.PlugIn.AddPlugInRow(row);
				// All names in the table differ. A repeated name would replace the earlier ID in
				// the map.
				ids[row.Name] = row.PlugInID;
			}
			return ids;
		}

		private static ConfigDataSet.NodeTypeRow AddNodeType(ConfigDataSet ds, Guid id, Guid plugInID, string name, bool canHaveChildren, bool visible, DateTime now, ConfigDataSet.ChangeSetRow cs)
		{
			// The plug-in row is found by ID, so the plug-in has to be added before any node type
			// that uses it.
			return ds.NodeType.AddNodeTypeRow(id, ds.PlugIn.FindByPlugInID(plugInID), name, canHaveChildren, true, visible, now, now, cs);
		}

		/// <summary>
		/// A self-signed certificate (PKCS#12, no password) for the FTPS and HTTPS of the default sites.
		/// </summary>
		private static byte[] CreateSiteCertificate()
		{
			using (System.Security.Cryptography.RSA rsa = System.Security.Cryptography.RSA.Create(2048))
			{
				// A 2048-bit RSA key signs a SHA-256 certificate whose subject is CN= followed by
				// the machine name.
				var request = new System.Security.Cryptography.X509Certificates.CertificateRequest("CN=" + Environment.MachineName, rsa,
					System.Security.Cryptography.HashAlgorithmName.SHA256, System.Security.Cryptography.RSASignaturePadding.Pkcs1);
				// Validity starts one day back, so a clock running slightly behind still accepts
				// the certificate, and lasts ten years. The PKCS#12 export carries the private key
				// together with the certificate.
				using (var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(10)))
					return certificate.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Pkcs12);
			}
		}

		private static ConfigDataSet.UserRow AddUser(ConfigDataSet ds, Guid id, string name, string fullName, bool enabled, DateTime now, ConfigDataSet.ChangeSetRow cs)
		{
			ConfigDataSet.UserRow user = ds.User.NewUserRow();
			user.UserID = id;
			user.UserName = name;
			user.FullName = fullName;
			user.AuthenticationTypeID = AuthenticationTypeID.DEFAULT.ID;
			user.AuthorizationTypeID = AuthorizationTypeID.DEFAULT.ID;
			user.Enabled = enabled;
			user.System = true;
			// Each system user starts with every file-transfer and HTTP protocol on, and with SSH
			// terminal, forwarding, sharing and two-factor off. Only the enabled flag differs
			// between them.
			user.FTPEnabled = user.FTPSEnabled = user.SFTPEnabled = user.SCPEnabled = true;
			user.HTTPEnabled = user.HTTPSEnabled = true;
			user.SSHTerminalEnabled = user.SSHForwardingEnabled = false;
			user.JSSEnabled = false;
			user.SharingEnabled = false;
			user.FileEncryptionMode = (int)FileEncryptionMode.Inherit;
			user.HomeDirIsRoot = false;
			user.ReportDecryptedSize = false;
			user.TwoFactorAuthEnabled = false;
			user.LanguageID = "en";
			user.CreatedTime = user.ModifiedTime = now;
			user.ChangeSetID = cs.ChangeSetID;
			ds.User.AddUserRow(user);
			return user;
		}

		private static ConfigDataSet.NodeRow AddNode(ConfigDataSet ds, Guid id, ConfigDataSet.NodeRow parent, ConfigDataSet.NodeTypeRow type, string name, string configuration, bool hidden, DateTime now, ConfigDataSet.ChangeSetRow cs)
		{
			ConfigDataSet.NodeRow node = ds.Node.NewNodeRow();
			node.NodeID = id;
			// A null parent leaves ParentNodeID as DBNull, which makes a top-level node.
			if (parent != null)
				node.ParentNodeID = parent.NodeID;
			node.NodeTypeID = type.NodeTypeID;
			node.Name = name;
			// A null configuration likewise leaves Configuration unset rather than storing an
			// empty string.
			if (configuration != null)
				node.Configuration = configuration;
			node.Hidden = hidden;
			node.ShowRecursiveListing = false;
			node.System = true;
			node.CreatedTime = node.ModifiedTime = now;
			node.ChangeSetID = cs.ChangeSetID;
			ds.Node.AddNodeRow(node);
			return node;
		}

		private static ConfigDataSet.SiteRow AddSite(ConfigDataSet ds, Guid id, string name, bool system, DateTime now, ConfigDataSet.ChangeSetRow cs,
			ConfigDataSet.NodeRow homeDir, ConfigDataSet.UserRow anonymous)
		{
			ConfigDataSet.SiteRow site = ds.Site.NewSiteRow();
			// Every bool column is set to false first, so any flag not assigned below ends up
			// false rather than DBNull.
			foreach (DataColumn column in ds.Site.Columns)
			{
				if (column.DataType == typeof(bool))
					site[column] = false;
			}
			site.SiteID = id;
			site.Name = name;
			site.Label = name;
			site.Enabled = true;
			site.System = system;
			site.FTPEnabled = site.FTPSEnabled = site.SFTPEnabled = site.SCPEnabled = true;
			site.HTTPEnabled = site.HTTPSEnabled = true;
			site.PortFTP = 21;
			site.PortFTPSImplicit = 990;
			site.PortSFTP = 22;
			site.PortHTTP = 80;
			site.PortHTTPS = 443;
			site.ListingFormatID = "UNIX";
			site.AutoBanTriggerCount = 10;
			site.AutoBanTriggerPeriod = 60;
			site.AutoBanDuration = 600;
			site.TimeoutHTTP = 1200;
			// timeouts in milliseconds, read as non-null by the protocols
			site.TimeoutStalled = 120000;
			site.TimeoutIdle = 600000;
			site.TimeoutLogin = 60000;
			site.TimeoutPassiveWait = 30000;
			// the culture SSH sessions start in (a language of the Language table)
			site.DefaultCulture = "en";
			site.MaxConnectionsHTTP = 100;
			site.ArchiveNavSuffix = "!";
			site.MinimumSSLVersion = 0;
			site.FileEncryptionMode = (int)FileEncryptionMode.None;
			// Home and anonymous are linked by ID, so both rows must already exist when the site
			// is added.
			site.DefaultHomeDirID = homeDir.NodeID;
			site.AnonymousUserID = anonymous.UserID;
			site.CreatedTime = site.ModifiedTime = now;
			site.ChangeSetID = cs.ChangeSetID;
			// each site has its own IP filter (its rules are the site's IP filter rules)
			site.IPFilterRow = ds.IPFilter.AddIPFilterRow(Guid.NewGuid(), name, false, now, now, cs);
			ds.Site.AddSiteRow(site);
			return site;
		}

		private static void AddWebApp(ConfigDataSet ds, Guid id, Guid plugInID, string name, string path, ConfigDataSet.NodeRow folder, ConfigDataSet.SiteRow site, DateTime now, ConfigDataSet.ChangeSetRow cs)
		{
			ConfigDataSet.WebAppRow webApp = ds.WebApp.NewWebAppRow();
			webApp.WebAppID = id;
			// The plug-in and folder are linked by ID. The SiteWebApp row below then mounts the
			// app at path on the given site, enabled.
			webApp.PlugInID = plugInID;
			webApp.NodeID = folder.NodeID;
			webApp.Name = name;
			webApp.System = true;
			webApp.CreatedTime = webApp.ModifiedTime = now;
			webApp.ChangeSetID = cs.ChangeSetID;
			ds.WebApp.AddWebAppRow(webApp);
			ds.SiteWebApp.AddSiteWebAppRow(site, webApp, path, true, now, now, cs);
		}

		/// <summary>
		/// Pairs of extension and MIME type: row i holds the extension at [i,0] and the type at
		/// [i,1].
		/// </summary>
		private static readonly string[,] MimeTypes =
		{
			{ ".htm", "text/html" }, { ".html", "text/html" }, { ".txt", "text/plain" }, { ".css", "text/css" },
			{ ".js", "application/javascript" }, { ".json", "application/json" }, { ".xml", "application/xml" },
			{ ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".gif", "image/gif" },
			{ ".svg", "image/svg+xml" }, { ".ico", "image/x-icon" }, { ".pdf", "application/pdf" }, { ".zip", "application/zip" },
		};

		private static void AddMimeTypes(ConfigDataSet ds, ConfigDataSet.SiteRow site, DateTime now, ConfigDataSet.ChangeSetRow cs)
		{
			// GetLength(0) is the number of pairs, 15, so each site gets 15 MimeType rows, each
			// with a new ID.
			for (int i = 0; i < MimeTypes.GetLength(0); i++)
				ds.MimeType.AddMimeTypeRow(Guid.NewGuid(), site, MimeTypes[i, 0], MimeTypes[i, 1], true, now, now, cs);
		}
	}
}
