// Placeholders for types owned by other helpers (configdb, core, fs). Deleted at merge.
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;

namespace EnterpriseDT.Util.License
{
	public enum Edition { Free = 0, Client = 10, Trial = 20, Professional = 30, Enterprise = 50 }
}

namespace EnterpriseDT.Net.FtpServer.Licensing
{
	public enum ConfigEdition { Free = 0, Client = 10, Trial = 20, Professional = 30, Enterprise = 50 }
}

namespace EnterpriseDT.Net.FtpServer.Config
{
	public partial class ConfigDataSet : DataSet
	{
		public EnterpriseDT.Util.License.Edition ConfigEdition { get { throw new NotImplementedException(); } }
		public ServerRow MachineServerRow { get { throw new NotImplementedException(); } }

		public class ServerRow : DataRow
		{
			internal ServerRow(DataRowBuilder rb) : base(rb) { }
			public string[] IPAddressArray { get { throw new NotImplementedException(); } }
		}

		public class IPFilterRow : DataRow
		{
			internal IPFilterRow(DataRowBuilder rb) : base(rb) { }
		}

		public class GroupRow : DataRow
		{
			internal GroupRow(DataRowBuilder rb) : base(rb) { }
			public Guid GroupID { get { throw new NotImplementedException(); } }
			public string Name { get { throw new NotImplementedException(); } set { } }
		}

		public class MembershipRow : DataRow
		{
			internal MembershipRow(DataRowBuilder rb) : base(rb) { }
			public Guid GroupID { get { throw new NotImplementedException(); } }
		}

		public class UserRow : DataRow
		{
			internal UserRow(DataRowBuilder rb) : base(rb) { }
			public Guid UserID { get { throw new NotImplementedException(); } }
			public string UserName { get { throw new NotImplementedException(); } }
			public MembershipRow[] GetMembershipRows() { throw new NotImplementedException(); }
		}

		public class SiteRow : DataRow
		{
			internal SiteRow(DataRowBuilder rb) : base(rb) { }
			public Guid SiteID { get { throw new NotImplementedException(); } }
			public string Name { get { throw new NotImplementedException(); } }
			public string Label { get { throw new NotImplementedException(); } }
			public bool Enabled { get { throw new NotImplementedException(); } }
			public bool System { get { throw new NotImplementedException(); } }
			public string[] FTPInterfaces { get { throw new NotImplementedException(); } }
			public string[] SFTPInterfaces { get { throw new NotImplementedException(); } }
			public string[] HTTPInterfaces { get { throw new NotImplementedException(); } }
			public int MinimumSSLVersion { get { throw new NotImplementedException(); } }
			public int FileEncryptionMode { get { throw new NotImplementedException(); } }
			public Guid DefaultHomeDirID { get { throw new NotImplementedException(); } }
			public bool FTPEnabled { get { throw new NotImplementedException(); } }
			public bool FTPSEnabled { get { throw new NotImplementedException(); } }
			public bool FTPSImplicitEnabled { get { throw new NotImplementedException(); } }
			public bool SFTPEnabled { get { throw new NotImplementedException(); } }
			public bool SCPEnabled { get { throw new NotImplementedException(); } }
			public bool SSHTerminalEnabled { get { throw new NotImplementedException(); } }
			public bool HTTPEnabled { get { throw new NotImplementedException(); } }
			public bool HTTPSEnabled { get { throw new NotImplementedException(); } }
			public int PortFTP { get { throw new NotImplementedException(); } }
			public int PortFTPSImplicit { get { throw new NotImplementedException(); } }
			public int PortSFTP { get { throw new NotImplementedException(); } }
			public int PortHTTP { get { throw new NotImplementedException(); } }
			public int PortHTTPS { get { throw new NotImplementedException(); } }
			public byte[] SSLCertificate { get { throw new NotImplementedException(); } }
			public string SSLCertificatePassword { get { throw new NotImplementedException(); } }
			public bool IsSSLCertificateNull() { throw new NotImplementedException(); }
			public bool IsSSLCertificatePasswordNull() { throw new NotImplementedException(); }
			public int AutoBanTriggerCount { get { throw new NotImplementedException(); } }
			public int AutoBanTriggerPeriod { get { throw new NotImplementedException(); } }
			public int AutoBanDuration { get { throw new NotImplementedException(); } }
			public string Permissions { get { throw new NotImplementedException(); } }
			public bool IsPermissionsNull() { throw new NotImplementedException(); }
			public bool ArchiveNavEnabled { get { throw new NotImplementedException(); } }
			public string ArchiveNavSuffix { get { throw new NotImplementedException(); } }
			public int TimeoutStalled { get { throw new NotImplementedException(); } }
			public int TimeoutLogin { get { throw new NotImplementedException(); } }
			public long TimeoutHTTP { get { throw new NotImplementedException(); } }
			public string DefaultCulture { get { throw new NotImplementedException(); } }
			public bool SharingEnabled { get { throw new NotImplementedException(); } }
			public bool AnonymousHTTPEnabled { get { throw new NotImplementedException(); } }
			public bool HTTPBasicAuth { get { throw new NotImplementedException(); } }
		}
	}
}

namespace EnterpriseDT.Net.FtpServer.FileSystem
{
	public class UserPermissions
	{
		public UserPermissions(string code) { throw new NotImplementedException(); }
	}

	public enum FileEncryptionMode { None }
}

namespace EnterpriseDT.Net.FtpServer.FileSystem.Virtual
{
	internal class VirtualFile { }

	internal class VirtualFileSystemProvider
	{
		public VirtualFile GetFile(EnterpriseDT.Net.FtpServer.Core.ISession session, Guid nodeID) { throw new NotImplementedException(); }
	}
}

namespace EnterpriseDT.Net.FtpServer.Utility
{
	public class LocalAddress
	{
		public static IPAddress[] Any => new IPAddress[] { IPAddress.Any, IPAddress.IPv6Any };
	}
}

namespace EnterpriseDT.Net.FtpServer.Triggers
{
	internal class TriggerManager
	{
		internal void DU7qzIRMwB3(string siteName, IPAddress address) { throw new NotImplementedException(); }
		internal void IP2qz7dG3wL(string siteName) { throw new NotImplementedException(); }
		internal void FERqzV8VDO6(string siteName) { throw new NotImplementedException(); }
		internal void Nqhqzfoq5jV(string siteName) { throw new NotImplementedException(); }
	}
}

namespace EROVuEId7TyfUsC4WWUK
{
	internal class PendingUser
	{
		internal string LWYIHBGZh00() { throw new NotImplementedException(); }
	}

	internal class ebGp4hIdEnxxsQFRRGat
	{
		internal int Id { get { throw new NotImplementedException(); } }
		internal PendingUser User { get { throw new NotImplementedException(); } }
		internal void Close() { throw new NotImplementedException(); }
		internal yQ4jSMIOOhwpcDRMsIVc.C7guYrIONql0QvQu9K0M k7qV7jaxtnZ() { throw new NotImplementedException(); }
	}
}

namespace EnterpriseDT.Net.FtpServer.Core
{
	public interface IObjectProvider
	{
		object GetObject(string name);
	}

	public interface ISession { }

	public interface IPlugIn { }

	public enum IPFilterAction { Allow, Deny, AlwaysAllow }

	public interface IIPFilter
	{
		string Reason { get; }
		IPFilterAction GetFilterAction(IPAddress address);
	}

	[Serializable]
	public class TemporaryBan
	{
		public TemporaryBan(string ipAddress, DateTime time) { throw new NotImplementedException(); }
		public string IPAddress { get { throw new NotImplementedException(); } }
		public DateTime Time { get { throw new NotImplementedException(); } }
		internal void IncrementRejectCount() { throw new NotImplementedException(); }
	}

	internal class UserManager { }

	internal class ServerMonitor
	{
		internal void ziWIALLZ4ci(Monitoring.SiteMonitor monitor) { throw new NotImplementedException(); }
		internal void VunIAiCVdRW(Monitoring.SiteMonitor monitor) { throw new NotImplementedException(); }
	}

	internal class PlugInManager
	{
		public IPlugIn GetPlugIn(IObjectProvider objectProvider, Guid plugInId, bool editor) { throw new NotImplementedException(); }
		public string[] GetPlugInNames(int plugInTypeId) { throw new NotImplementedException(); }
		public IPlugIn GetPlugIn(IObjectProvider objectProvider, string name, bool editor) { throw new NotImplementedException(); }
	}

	public class Server : IObjectProvider
	{
		internal EnterpriseDT.Net.FtpServer.Config.ConfigDataSet Config { get { throw new NotImplementedException(); } }
		internal EnterpriseDT.Net.FtpServer.FileSystem.Virtual.VirtualFileSystemProvider FileSystem { get { throw new NotImplementedException(); } }
		internal UserManager UserManager { get { throw new NotImplementedException(); } }
		internal PlugInManager PlugInManager { get { throw new NotImplementedException(); } }
		internal EnterpriseDT.Net.FtpServer.Triggers.TriggerManager TriggerManager { get { throw new NotImplementedException(); } }
		internal ServerMonitor ServerMonitor { get { throw new NotImplementedException(); } }
		public object GetObject(string name) { throw new NotImplementedException(); }
	}
}
