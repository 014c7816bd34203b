// Placeholders for types owned by other helpers (deleted at merge). Only the members the
// file-system region uses.
using System;
using System.Collections.Generic;
using System.Data;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public interface ISession
	{
		Guid SiteID { get; }
		string UserName { get; }
		string DomainName { get; }
		string ExtHomePath { get; }
		string DefaultHomePath { get; }
		bool IsWindowsUser { get; }
		string EncryptionPassword { get; }
		IDictionary<string, object> Tags { get; }
		void LoadWindowsUserProfile();
	}

	public interface IObjectProvider
	{
		object GetObject(string objectName);
	}

	public interface IPlugInInfo
	{
		IObjectProvider ObjectProvider { get; }
		Guid PlugInIdentifier { get; }
		string PlugInName { get; }
		bool IsSystemPlugIn { get; }
		string PlugInConfiguration { get; }
		string PlugInConfigurationPath { get; }
	}

	public interface IPlugIn : IDisposable
	{
		void Initialize(IPlugInInfo info);
		Guid PlugInIdentifier { get; set; }
		void OnLoggedIn(ISession session);
	}

	public abstract class PlugIn : IPlugIn
	{
		public abstract void Initialize(IPlugInInfo info);
		public abstract void Dispose();
		public Guid PlugInIdentifier { get; set; }
		public virtual void OnLoggedIn(ISession session) { }
	}

	internal interface IPlugInProvider
	{
		IPlugIn GetPlugIn(string name);
		void AddPlugIn(string name, IPlugIn plugIn);
		IPlugIn GetPlugInEditor(string name);
		void AddPlugInEditor(string name, IPlugIn plugIn);
	}

	internal class ServerSession
	{
		public object GetLockObject() { return this; }
	}

	internal class PlugInManager
	{
		public IPlugIn GetPlugIn(IObjectProvider objectProvider, string name, bool editor) { throw new NotImplementedException(); }
	}

	public class Site
	{
		internal woXNYeI0d4vaRAubuPIO.bTmWEyI0yfJqPU8mlV9O Configuration { get { throw new NotImplementedException(); } }
	}

	[Serializable]
	public class ServerException : Exception
	{
		public ServerException(string messageFormat, params object[] messageArgs) : this(null, messageFormat, messageArgs) { }
		public ServerException(Exception innerException, string messageFormat, params object[] messageArgs)
			: base(messageArgs == null || messageArgs.Length == 0 ? messageFormat : string.Format(messageFormat, messageArgs), innerException) { }
	}

	public class ServerErrorException : ServerException
	{
		public ServerErrorException(string messageFormat, params object[] messageArguments) : base(messageFormat, messageArguments) { }
		public ServerErrorException(Exception innerException, string messageFormat, params object[] messageArgs) : base(innerException, messageFormat, messageArgs) { }
	}
}

namespace woXNYeI0d4vaRAubuPIO
{
	internal class bTmWEyI0yfJqPU8mlV9O
	{
		internal bool ArchiveNavEnabled { get; set; }
		internal string ArchiveNavSuffix { get; set; }
	}
}

namespace EnterpriseDT.Net.FtpServer.Security
{
	public interface IUserSession : EnterpriseDT.Net.FtpServer.Core.ISession
	{
		IUserPlaceholder User { get; }
		IDisposable Personate(bool personate);
	}

	public interface IUserPlaceholder
	{
		int GetUserNameHash();
		int GetUserIdHash();
		void LoadProfile();
	}
}

namespace EnterpriseDT.Util.License
{
	public enum Edition { Client, Express, Standard, Professional, Enterprise }
}

namespace ConfigStorage
{
	internal class ConfigStore
	{
		public EnterpriseDT.Net.FtpServer.Config.ConfigDataSet ConfigData { get { throw new NotImplementedException(); } }
	}
}

namespace EnterpriseDT.Net.FtpServer.Config
{
	public class ConfigException : Exception
	{
		public ConfigException(string messageFormat, params object[] args) : base(string.Format(messageFormat, args)) { }
	}

	public class ConfigDataSet
	{
		internal EnterpriseDT.Util.License.Edition ConfigEdition { get { throw new NotImplementedException(); } }
		public NodeDataTable Node { get { throw new NotImplementedException(); } }
		public NodeTypeDataTable NodeType { get { throw new NotImplementedException(); } }
		public UserDataTable User { get { throw new NotImplementedException(); } }
		public GroupDataTable Group { get { throw new NotImplementedException(); } }

		public class NodeDataTable : List<NodeRow>
		{
			public NodeRow FindByNodeID(Guid id) { throw new NotImplementedException(); }
			public NodeRow NewNodeRow() { throw new NotImplementedException(); }
			public void AddNodeRow(NodeRow row) { throw new NotImplementedException(); }
		}
		public class NodeTypeDataTable
		{
			public NodeTypeRow FindByNodeTypeID(Guid id) { throw new NotImplementedException(); }
		}
		public class UserDataTable
		{
			public UserRow FindByUserID(Guid id) { throw new NotImplementedException(); }
		}
		public class GroupDataTable
		{
			public GroupRow FindByGroupID(Guid id) { throw new NotImplementedException(); }
		}
		public class NodeRow
		{
			public Guid NodeID { get; set; }
			public Guid NodeTypeID { get; set; }
			public NodeTypeRow NodeTypeRow { get; set; }
			public Guid ParentNodeID { get; set; }
			public string Name { get; set; }
			public string Configuration { get; set; }
			public string Permissions { get; set; }
			public Guid OwnerID { get; set; }
			public Guid GroupID { get; set; }
			public bool System { get; set; }
			public bool Hidden { get; set; }
			public bool ShowRecursiveListing { get; set; }
			public DataRowState RowState { get { throw new NotImplementedException(); } }
			public bool IsParentNodeIDNull() { throw new NotImplementedException(); }
			public bool IsConfigurationNull() { throw new NotImplementedException(); }
			public bool IsPermissionsNull() { throw new NotImplementedException(); }
			public bool IsOwnerIDNull() { throw new NotImplementedException(); }
			public bool IsGroupIDNull() { throw new NotImplementedException(); }
			public void Delete() { throw new NotImplementedException(); }
		}
		public class NodeTypeRow
		{
			public Guid NodeTypeID { get; set; }
			public string Name { get; set; }
			public PlugInRow PlugInRow { get; set; }
		}
		public class PlugInRow
		{
			public string Name { get; set; }
		}
		public class UserRow
		{
			public string UserName { get; set; }
		}
		public class GroupRow
		{
			public string Name { get; set; }
		}
	}
}

namespace EnterpriseDT.Net.FtpServer.Utility
{
	public delegate void PropertyValueChangedEventHandler(object sender, PropertyValueChangedEventArgs e);

	public class PropertyValueChangedEventArgs : EventArgs
	{
		public string PropertyName { get; set; }
		public object NewValue { get; set; }
	}

	public class DynamoBase<T> where T : DynamoBase<T>
	{
		public event PropertyValueChangedEventHandler PropertyChanged;
		public T AddField(string name, object value) { throw new NotImplementedException(); }
		public T AddProperty<TProperty>(string name, Func<TProperty> getter, Action<TProperty> setter) { throw new NotImplementedException(); }
	}

	public class Dynamo : DynamoBase<Dynamo>
	{
	}
}
