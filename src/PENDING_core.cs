// Placeholders for types owned by other helpers (deleted at merge).
using System;
using System.Data;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public class Site : IObjectProvider, IDisposable
	{
		internal Site(EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.SiteRow row, Server server) { }
		public Guid SiteID { get { throw new NotImplementedException(); } }
		public string Name { get { throw new NotImplementedException(); } }
		public object GetObject(string name) { throw new NotImplementedException(); }
		internal Server Server { get { throw new NotImplementedException(); } }
		internal bool Restricted { get { throw new NotImplementedException(); } }
		internal int SessionCount { get { throw new NotImplementedException(); } }
		internal void Quiesce() { throw new NotImplementedException(); }
		internal void Start() { throw new NotImplementedException(); }
		internal void Stop() { throw new NotImplementedException(); }
		public void Dispose() { throw new NotImplementedException(); }
		internal void UpdateListeners() { throw new NotImplementedException(); }
		internal bool IsPortListening(int port) { throw new NotImplementedException(); }
		internal System.Collections.Generic.Dictionary<object, ProtocolStatus> ProtocolStatuses { get { throw new NotImplementedException(); } }
	}
	public interface IAutoNotifyConfiguration
	{
		string SmtpHost { get; }
		int SmtpPort { get; }
		bool SmtpEnableSSL { get; }
		string SmtpUserName { get; }
		string SmtpPassword { get; }
		event EventHandler OnEmailConfigurationChanged;
	}
}

namespace EnterpriseDT.Net.FtpServer.Core
{
	public enum MonitorProtocol { FTP, FTPSImplicit, HTTP, SSH, Any, COUNT }
	public enum MonitorCounter { Logins, FilesDownloaded, FilesUploaded, BytesDownloaded, BytesUploaded, COUNT }
	public enum MonitorUnit { None, Bytes }
}

namespace EnterpriseDT.Net.FtpServer.Config
{
	public partial class ConfigDataSet : DataSet
	{
		public class PlugInRow : DataRow
		{
			protected PlugInRow(DataRowBuilder b) : base(b) { }
			public Guid PlugInID { get; set; }
			public string Name { get; set; }
			public string Configuration { get; set; }
			public string ConfigurationPath { get; set; }
			public string AssemblyPath { get; set; }
			public bool System { get; set; }
			public string ClassName { get; set; }
			public string EditorClassName { get; set; }
			public int MinimumEdition { get; set; }
			public bool IsMinimumEditionNull() { throw new NotImplementedException(); }
			public bool IsEditorClassNameNull() { throw new NotImplementedException(); }
			public PlugInTypeRow PlugInTypeRow { get; set; }
			public bool IsConfigurationNull() { throw new NotImplementedException(); }
			public bool IsConfigurationPathNull() { throw new NotImplementedException(); }
			public bool IsAssemblyPathNull() { throw new NotImplementedException(); }
		}
		public EnterpriseDT.Util.License.Edition ConfigEdition { get { throw new NotImplementedException(); } }
		public SiteDataTable Site { get { throw new NotImplementedException(); } }
		public class SiteDataTable : TypedTableBase<SiteRow> { public SiteRow this[Guid siteID] { get { throw new NotImplementedException(); } } }
		public ServerRow MachineServerRow { get { throw new NotImplementedException(); } }
		public ServerDataTable Server { get { throw new NotImplementedException(); } }
		public IPFilterRuleDataTable IPFilterRule { get { throw new NotImplementedException(); } }
		public UserDataTable User { get { throw new NotImplementedException(); } }
		public Globals Globals { get { throw new NotImplementedException(); } }
		public int VersionMajor { get { throw new NotImplementedException(); } }
		public int VersionMiddle { get { throw new NotImplementedException(); } }
		public int VersionMinor { get { throw new NotImplementedException(); } }
		public string MachineID { get { throw new NotImplementedException(); } }
		public EnterpriseDT.Util.License.MachineIDType MachineIDType { get { throw new NotImplementedException(); } }
		public Guid ServerID { get { throw new NotImplementedException(); } }
		public void ClearServerMessages() { throw new NotImplementedException(); }
		public void AddServerMessage(string message) { throw new NotImplementedException(); }
		public System.Collections.Generic.List<string> UpdateLocalIPAddresses() { throw new NotImplementedException(); }
		public class ServerDataTable : TypedTableBase<ServerRow> { public int Count { get { throw new NotImplementedException(); } } public ServerRow PrimaryServerRow { get { throw new NotImplementedException(); } } }
		public class IPFilterRuleDataTable : TypedTableBase<IPFilterRuleRow> { }
		public class UserDataTable : TypedTableBase<UserRow> { public UserRow FindByUserID(Guid id) { throw new NotImplementedException(); } }
		public class ServerRow : DataRow
		{
			protected ServerRow(DataRowBuilder b) : base(b) { }
			public Guid ServerID { get; set; }
			public string Name { get; set; }
			public bool IsPrimary { get; set; }
			public bool SyncEnabled { get; set; }
			public int SyncPeriod { get; set; }
			public string LogLevel { get; set; }
			public string ConnectionInfo { get; set; }
			public ServerSiteRow[] GetServerSiteRows() { throw new NotImplementedException(); }
			public EnterpriseDT.Util.License.License GetLicense(string machineID, EnterpriseDT.Util.License.MachineIDType type) { throw new NotImplementedException(); }
		}
		public class ServerSiteRow : DataRow
		{
			protected ServerSiteRow(DataRowBuilder b) : base(b) { }
			public bool Enabled { get; set; }
			public Guid SiteID { get; set; }
			public SiteRow SiteRow { get; set; }
			public ServerRow ServerRow { get; set; }
		}
		public class SiteUserRow : DataRow
		{
			protected SiteUserRow(DataRowBuilder b) : base(b) { }
			public Guid SiteID { get; set; }
		}
		public PlugInDataTable PlugIn { get { throw new NotImplementedException(); } }
		public AuthenticatorDataTable Authenticator { get { throw new NotImplementedException(); } }
		public class PlugInDataTable : TypedTableBase<PlugInRow>
		{
			public PlugInRow FindByPlugInID(Guid id) { throw new NotImplementedException(); }
		}
		public class AuthenticatorDataTable : TypedTableBase<AuthenticatorRow>
		{
			public AuthenticatorRow FindByPlugInIDSiteID(Guid plugInID, Guid siteID) { throw new NotImplementedException(); }
		}
		public class PlugInTypeRow : DataRow
		{
			protected PlugInTypeRow(DataRowBuilder b) : base(b) { }
			public int PlugInTypeID { get; set; }
		}
		public TypedTableBase<EmailNotificationRow> EmailNotification { get { throw new NotImplementedException(); } }
		public class EmailNotificationRow : DataRow
		{
			protected EmailNotificationRow(DataRowBuilder b) : base(b) { }
			public bool Enabled { get; set; }
			public string Name { get; set; }
			public int RowOrder { get; set; }
			public string From { get; set; }
			public string To { get; set; }
			public string Subject { get; set; }
			public string Message { get; set; }
			public string PathFilter { get; set; }
			public bool PathFilterInverse { get; set; }
			public bool UserFilterInverse { get; set; }
			public bool SiteFilterInverse { get; set; }
			public bool OnError { get; set; }
			public bool OnSuccess { get; set; }
			public bool IsFromNull() { throw new NotImplementedException(); }
			public bool IsToNull() { throw new NotImplementedException(); }
			public bool IsSubjectNull() { throw new NotImplementedException(); }
			public bool IsMessageNull() { throw new NotImplementedException(); }
			public bool IsPathFilterNull() { throw new NotImplementedException(); }
			public EmailNotificationEventRow[] GetEmailNotificationEventRows() { throw new NotImplementedException(); }
			public EmailNotificationUserRow[] GetEmailNotificationUserRows() { throw new NotImplementedException(); }
			public EmailNotificationSiteRow[] GetEmailNotificationSiteRows() { throw new NotImplementedException(); }
		}
		public class EmailNotificationEventRow : DataRow { protected EmailNotificationEventRow(DataRowBuilder b) : base(b) { } public string EventType { get; set; } }
		public class EmailNotificationUserRow : DataRow { protected EmailNotificationUserRow(DataRowBuilder b) : base(b) { } public Guid UserID { get; set; } }
		public class EmailNotificationSiteRow : DataRow { protected EmailNotificationSiteRow(DataRowBuilder b) : base(b) { } public Guid SiteID { get; set; } }
		public class AuthenticatorRow : DataRow
		{
			protected AuthenticatorRow(DataRowBuilder b) : base(b) { }
			public Guid SiteID { get; set; }
			public Guid PlugInID { get; set; }
			public Guid UserID { get; set; }
			public string Configuration { get; set; }
			public bool Enabled { get; set; }
			public bool IsConfigurationNull() { throw new NotImplementedException(); }
			public SiteRow SiteRow { get; set; }
			public PlugInRow PlugInRow { get; set; }
			public UserRow UserRow { get; set; }
		}
		public class SiteRow : DataRow
		{
			protected SiteRow(DataRowBuilder b) : base(b) { }
			public Guid SiteID { get; set; }
			public string Name { get; set; }
			public bool Enabled { get; set; }
			public bool System { get; set; }
			public ServerSiteRow this[Guid serverID] { get { throw new NotImplementedException(); } }
			public IPFilterRow IPFilterRow { get; set; }
		}
		public class UserRow : DataRow
		{
			protected UserRow(DataRowBuilder b) : base(b) { }
			public Guid UserID { get; set; }
			public string UserName { get; set; }
			public string FullName { get; set; }
			public bool IsFullNameNull() { throw new NotImplementedException(); }
			public bool Enabled { get; set; }
			public SiteUserRow[] GetSiteUserRows() { throw new NotImplementedException(); }
		}
		public class IPFilterRow : DataRow
		{
			protected IPFilterRow(DataRowBuilder b) : base(b) { }
			public bool IsDenyBeforeAllow { get; set; }
			public IPFilterRuleRow[] GetIPFilterRuleRows() { throw new NotImplementedException(); }
		}
		public class IPFilterRuleRow : DataRow
		{
			public int Action { get; set; }
			public bool System { get; set; }
			public Guid UserID { get; set; }
			public bool IsUserIDNull() { throw new NotImplementedException(); }
			protected IPFilterRuleRow(DataRowBuilder b) : base(b) { }
			public string Mask { get; set; }
		}
	}
	public class Globals : EnterpriseDT.Net.FtpServer.Core.IAutoNotifyConfiguration, EnterpriseDT.Net.FtpServer.Core.IServerConfig
	{
		public string SmtpHost { get { throw new NotImplementedException(); } }
		public int SmtpPort { get { throw new NotImplementedException(); } }
		public bool SmtpEnableSSL { get { throw new NotImplementedException(); } }
		public string SmtpUserName { get { throw new NotImplementedException(); } }
		public string SmtpPassword { get { throw new NotImplementedException(); } }
		public event EventHandler OnEmailConfigurationChanged;
		public bool AllowChangePassword { get { throw new NotImplementedException(); } }
		public int? PasswordExpirySoftDays { get { throw new NotImplementedException(); } }
		public bool AuditEnabled { get { throw new NotImplementedException(); } }
		public bool AuditUseRollingFiles { get { throw new NotImplementedException(); } }
		public int AuditMaxRollingFiles { get { throw new NotImplementedException(); } }
	}
}

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHC
{
	public enum PublicKeyAlgorithm { RSA, RSA_SHA2_256, RSA_SHA2_512, DSA, Ed25519, ECDSA_SHA2_NISTP256, ECDSA_SHA2_NISTP384, ECDSA_SHA2_NISTP521 }
}

namespace EnterpriseDT.Util.License
{
	public enum MachineIDType { }
	public class License
	{
		public bool Eval() { throw new NotImplementedException(); }
		public bool Trial() { throw new NotImplementedException(); }
		public Edition Edition { get { throw new NotImplementedException(); } }
		public string Owner { get { throw new NotImplementedException(); } }
		public string GetErrorMessage() { throw new NotImplementedException(); }
		public DateTime ExpiryDate { get { throw new NotImplementedException(); } }
	}
	public enum Edition { Free = 0, COMMUNITY = 0, Client, Basic, Professional, PROFESSIONAL = Professional, Business, Enterprise, Trial }
}

namespace EnterpriseDT.Net.FtpServer.Config
{
	public class ConfigException : EnterpriseDT.Net.FtpServer.Core.ServerException
	{
		public ConfigException(string fmt, params object[] args) : base(fmt, args) { }
		public ConfigException(Exception ex, string fmt, params object[] args) : base(ex, fmt, args) { }
	}
}

namespace EnterpriseDT.Net.Ftp
{
	public class SecureFTPConnection : IDisposable
	{
		public void Dispose() { }
		public EnterpriseDT.Util.Debug.ILogTag LogTag { get; set; }
		public int Timeout { get; set; }
		public string ServerAddress { get; set; }
		public void ReadXml(string xml) { throw new NotImplementedException(); }
		public void Connect() { throw new NotImplementedException(); }
		public void Close(bool abort) { throw new NotImplementedException(); }
	}
}

namespace ConfigStorage
{
	internal class ConfigStore
	{
		public ConfigStore(string path, string machineIDOverride, bool deactivated) { throw new NotImplementedException(); }
		public EnterpriseDT.Net.FtpServer.Config.ConfigDataSet ConfigData { get { throw new NotImplementedException(); } }
		public string FilePath { get { throw new NotImplementedException(); } }
		public void Save(EnterpriseDT.Net.FtpServer.Core.ISession session, bool backup, bool newChangeSet, bool logChanges) { throw new NotImplementedException(); }
	}
}

namespace Monitoring
{
	internal class SiteMonitor
	{
		public Guid SiteID { get { throw new NotImplementedException(); } }
		internal void Process(DateTime timeReference) { throw new NotImplementedException(); }
	}
}

namespace EnterpriseDT.Net.FtpServer.FileSystem.Virtual
{
	internal class VirtualFileSystemProvider : EnterpriseDT.Net.FtpServer.Core.IObjectProvider
	{
		internal VirtualFileSystemProvider(EnterpriseDT.Net.FtpServer.Core.PlugInManager plugIns, ConfigStorage.ConfigStore configStore) { throw new NotImplementedException(); }
		public object GetObject(string name) { throw new NotImplementedException(); }
		public VirtualFile GetFile(EnterpriseDT.Net.FtpServer.Core.ISession session, string fullPath) { throw new NotImplementedException(); }
	}
	public class VirtualFile
	{
		public Guid GetOwner(EnterpriseDT.Net.FtpServer.Core.ISession session) { throw new NotImplementedException(); }
		public static string GetName(string path) { throw new NotImplementedException(); }
		public static string GetParentPath(string path) { throw new NotImplementedException(); }
	}
}

namespace EnterpriseDT.Util
{
	public static class CommaSeparatedList
	{
		public static string ToString(System.Collections.IEnumerable list) { throw new NotImplementedException(); }
		public static string ToString(System.Collections.IEnumerable list, string separator) { throw new NotImplementedException(); }
		public enum SortOrder { None, Ascending, Descending }
		public static string ToString<T>(System.Collections.Generic.IEnumerable<T> list, string separator, SortOrder order, Func<T, string> toString) { throw new NotImplementedException(); }
		public static System.Collections.Generic.List<string> FromString(string s) { throw new NotImplementedException(); }
	}
}
