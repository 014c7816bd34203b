// Placeholders for types owned by other helpers (core, configdb, fs), used by the FTP session.
// Deleted at merge. Members are those the FTP code calls; where the placeholder of the type in
// PENDING_site.cs is closed (not partial), the members are extension methods here.
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHC
{
	public enum PublicKeyAlgorithm { RSA }
}

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>core: FtpSession : SessionInternal : ... : ServerSession (flattened here)</summary>
	public class FtpSession : ISession, IObjectProvider
	{
		public FtpSession(Site site, ILogTag logTag) { throw new NotImplementedException(); }
		public int Id { get { throw new NotImplementedException(); } }
		public Site Site { get { throw new NotImplementedException(); } }
		public Guid SiteID { get { throw new NotImplementedException(); } }
		public ServerUser User { get { throw new NotImplementedException(); } set { } }
		public virtual string UserName { get { throw new NotImplementedException(); } set { } }
		public string Password { get { throw new NotImplementedException(); } set { } }
		public IDictionary<string, object> Tags { get { throw new NotImplementedException(); } }
		public ILogTag LogTag { get { throw new NotImplementedException(); } }
		public bool IsUserLogged() { throw new NotImplementedException(); }
		public void IsUserLogged(bool value) { throw new NotImplementedException(); }
		public virtual string GetWorkingDirectory() { throw new NotImplementedException(); }
		protected void SetWorkingDirectory(string path) { throw new NotImplementedException(); }
		public virtual IPEndPoint RemoteEndPoint { get { throw new NotImplementedException(); } }
		public virtual IPEndPoint LocalEndPoint { get { throw new NotImplementedException(); } }
		public virtual string ProtocolName { get { throw new NotImplementedException(); } }
		public virtual string FullHomePath { get { throw new NotImplementedException(); } }
		public virtual void Close() { throw new NotImplementedException(); }
		protected void OnSessionClosed() { throw new NotImplementedException(); }
		public virtual object GetObject(string name) { throw new NotImplementedException(); }
	}

	public class ServerUser
	{
		public Guid UserID { get { throw new NotImplementedException(); } }
		public string UserName { get { throw new NotImplementedException(); } }
	}

	public class OleDbUser : ServerUser
	{
		public bool Enabled { get { throw new NotImplementedException(); } }
	}

	public static class PasswordHelper
	{
		public static bool VerifyPassword(string hash, string salt, string password) { throw new NotImplementedException(); }
	}

	public enum AuthenticationMethod { Password, PublicKey }

	public interface IUserInfo
	{
		string UserName { get; }
		bool IsValidUserName { get; set; }
		string DefaultDomain { get; }
		string HomeDirectory { get; set; }
		IPEndPoint RemoteEndPoint { get; }
		ISession Session { get; }
		string SiteName { get; }
	}

	public interface IAuthenticationInfo : IUserInfo
	{
		AuthenticationMethod AuthenticationMethod { get; }
		string Password { get; }
		bool IsCorrectPassword { get; set; }
		bool MustChangePassword { get; set; }
		bool IsValidKey { get; set; }
		PublicKeyAlgorithm KeyAlgorithm { get; }
		byte[] KeyCheckData { get; }
		byte[] SignatureBlob { get; }
		List<string> Groups { get; }
		Dictionary<string, object> Tags { get; }
	}

	public interface IAuthenticatorPlugIn : IPlugIn
	{
		void CheckUserName(IUserInfo suppliedUserInfo);
		void Authenticate(IAuthenticationInfo authInfo);
		Guid LogInAsUserID { get; }
	}

	public class AuthenticationException : Exception
	{
		public AuthenticationException(string messageFormat, params object[] messageArgs) { throw new NotImplementedException(); }
	}

	public class PasswordExpiredException : AuthenticationException
	{
		public PasswordExpiredException(string messageFormat, params object[] messageArgs) : base(messageFormat, messageArgs) { }
	}

	public class CustomCommands
	{
		public static ICollection<CustomCommandInfo> GetCustomCommandInfos(Type type) { throw new NotImplementedException(); }
		public static object Invoke(object plugIn, string methodName, object[] arguments) { throw new NotImplementedException(); }
	}

	public class CustomCommandInfo
	{
		public string CanonicalName { get { throw new NotImplementedException(); } }
		public List<string> Aliases { get { throw new NotImplementedException(); } }
		public List<CustomParameterInfo> Parameters { get { throw new NotImplementedException(); } }
		public bool HasVariableArgs { get { throw new NotImplementedException(); } }
		public string HelpText { get { throw new NotImplementedException(); } }
	}

	public class CustomParameterInfo
	{
		public Type ParameterType { get { throw new NotImplementedException(); } }
	}

	/// <summary>
	/// Members of types whose placeholders in PENDING_site.cs are closed.
	/// </summary>
	internal static class PendingFtpMembers
	{
		// PlugInManager (core, first commit PlugIns.cs)
		internal static IPlugIn GetPlugIn(this PlugInManager m, IObjectProvider objectProvider, Guid siteId, string name, bool editor) { throw new NotImplementedException(); }
		internal static EnterpriseDT.Net.FtpServer.Config.ConfigDataSet.PlugInRow FindPlugIn(this PlugInManager m, string name) { throw new NotImplementedException(); }
		// UserManager (core)
		internal static OleDbUser FindUserById(this UserManager m, Site site, Guid userID) { throw new NotImplementedException(); }
		// VirtualFileSystemProvider (fs, first commit)
		internal static VirtualFile GetFile(this VirtualFileSystemProvider p, ISession session, string fullPath) { throw new NotImplementedException(); }
		internal static VirtualNode GetNode(this VirtualFileSystemProvider p, ISession session, Guid nodeID) { throw new NotImplementedException(); }
		// VirtualFile (fs)
		internal static bool DirectoryExists(this VirtualFile f, ISession session) { throw new NotImplementedException(); }
		internal static void CreateDirectory(this VirtualFile f, ISession session) { throw new NotImplementedException(); }
	}
}

namespace EnterpriseDT.Net.FtpServer.Config
{
	public partial class ConfigDataSet
	{
		public string GetMessage(string languageID, string messageID) { throw new NotImplementedException(); }
		public UserDataTable User { get { throw new NotImplementedException(); } }

		public class UserDataTable
		{
			public PendingUserRow this[string userName] { get { throw new NotImplementedException(); } }
			public PendingUserRow FindByUserID(Guid userID) { throw new NotImplementedException(); }
		}

		/// <summary>configdb: UserRow (PENDING_site's UserRow is closed)</summary>
		public class PendingUserRow
		{
			public Guid UserID { get { throw new NotImplementedException(); } }
			public string PasswordHash { get { throw new NotImplementedException(); } }
			public bool IsPasswordHashNull() { throw new NotImplementedException(); }
			public bool Enabled { get { throw new NotImplementedException(); } }
			public DateTime ExpiryDate { get { throw new NotImplementedException(); } }
			public bool IsExpiryDateNull() { throw new NotImplementedException(); }
			public bool FTPEnabled { get { throw new NotImplementedException(); } }
			public bool FTPSEnabled { get { throw new NotImplementedException(); } }
			public string LanguageID { get { throw new NotImplementedException(); } }
			public bool IsLanguageIDNull() { throw new NotImplementedException(); }
			public bool IsWindowsUser { get { throw new NotImplementedException(); } }
			public SiteUserRow[] GetSiteUserRows() { throw new NotImplementedException(); }
		}

		public class SiteUserRow
		{
			public Guid SiteID { get { throw new NotImplementedException(); } }
			public bool Enabled { get { throw new NotImplementedException(); } }
			public Guid NodeID { get { throw new NotImplementedException(); } }
			public bool IsNodeIDNull() { throw new NotImplementedException(); }
		}

		public class PlugInRow
		{
			public Guid PlugInID { get { throw new NotImplementedException(); } }
		}
	}
}

namespace EnterpriseDT.Net.FtpServer.FileSystem
{
	public interface IVirtualDirectory
	{
		bool DirectoryExists(EnterpriseDT.Net.FtpServer.Core.ISession session);
		bool FileExists(EnterpriseDT.Net.FtpServer.Core.ISession session);
		string GetPhysicalFileName();
	}

	public class VirtualFileSystemException : Exception
	{
		public VirtualFileSystemException(string messageFormat, params object[] messageArgs) { throw new NotImplementedException(); }
	}

	public class InvalidVirtualPathException : VirtualFileSystemException
	{
		public InvalidVirtualPathException(string messageFormat, params object[] messageArgs) : base(messageFormat, messageArgs) { }
	}

	public class VirtualFilePermissionException : VirtualFileSystemException
	{
		public VirtualFilePermissionException(string messageFormat, params object[] messageArgs) : base(messageFormat, messageArgs) { }
	}

	public class VirtualNotFoundException : VirtualFileSystemException
	{
		public VirtualNotFoundException(string messageFormat, params object[] messageArgs) : base(messageFormat, messageArgs) { }
	}

	public class VirtualDirectoryNotFoundException : VirtualNotFoundException
	{
		public VirtualDirectoryNotFoundException(string path) : base(path) { }
	}

	public class UnsupportedOperationException : VirtualFileSystemException
	{
		public UnsupportedOperationException(string messageFormat, params object[] messageArgs) : base(messageFormat, messageArgs) { }
	}
}

namespace EnterpriseDT.Net.FtpServer.FileSystem.Virtual
{
	internal class VirtualNode
	{
		public string GetPath(EnterpriseDT.Net.FtpServer.Core.ISession session) { throw new NotImplementedException(); }
	}
}

namespace EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers
{
	/// <summary>
	/// Stands for the static members of Core.Server (PENDING_site's Server is closed); the
	/// processors' name lookup finds this first while it exists.
	/// </summary>
	internal static class Server
	{
		public static string ServerName { get { throw new NotImplementedException(); } }
		public static string ServerVersion { get { throw new NotImplementedException(); } }
	}
}
