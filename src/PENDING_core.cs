// Placeholders for types owned by other helpers (deleted at merge).
using System;
using System.Data;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public class Site : IObjectProvider
	{
		public Guid SiteID { get { throw new NotImplementedException(); } }
		public string Name { get { throw new NotImplementedException(); } }
		public object GetObject(string name) { throw new NotImplementedException(); }
	}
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
		}
		public class UserRow : DataRow
		{
			protected UserRow(DataRowBuilder b) : base(b) { }
			public Guid UserID { get; set; }
			public string UserName { get; set; }
		}
		public class IPFilterRuleRow : DataRow
		{
			protected IPFilterRuleRow(DataRowBuilder b) : base(b) { }
		}
	}
}

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHC
{
	public enum PublicKeyAlgorithm { RSA, RSA_SHA2_256, RSA_SHA2_512, DSA, Ed25519, ECDSA_SHA2_NISTP256, ECDSA_SHA2_NISTP384, ECDSA_SHA2_NISTP521 }
}

namespace EnterpriseDT.Util.License
{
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
	}
}
