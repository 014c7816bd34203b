namespace EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters
{
	/// <summary>Reads and saves the Authenticator table.</summary>
	public class AuthenticatorTableAdapter : ConfigTableAdapter<ConfigDataSet.AuthenticatorDataTable>
	{
		public AuthenticatorTableAdapter() : base("Authenticator")
		{
		}
	}

	/// <summary>Reads and saves the WebApp table.</summary>
	public class WebAppTableAdapter : ConfigTableAdapter<ConfigDataSet.WebAppDataTable>
	{
		public WebAppTableAdapter() : base("WebApp")
		{
		}
	}

	/// <summary>Reads and saves the ChangeSet table.</summary>
	public class ChangeSetTableAdapter : ConfigTableAdapter<ConfigDataSet.ChangeSetDataTable>
	{
		public ChangeSetTableAdapter() : base("ChangeSet")
		{
		}
	}

	/// <summary>Reads and saves the Global table.</summary>
	public class GlobalTableAdapter : ConfigTableAdapter<ConfigDataSet.GlobalDataTable>
	{
		public GlobalTableAdapter() : base("Global")
		{
		}
	}

	/// <summary>Reads and saves the Group table.</summary>
	public class GroupTableAdapter : ConfigTableAdapter<ConfigDataSet.GroupDataTable>
	{
		public GroupTableAdapter() : base("Group")
		{
		}
	}

	/// <summary>Reads and saves the GroupPlugInPermission table.</summary>
	public class GroupPlugInPermissionTableAdapter : ConfigTableAdapter<ConfigDataSet.GroupPlugInPermissionDataTable>
	{
		public GroupPlugInPermissionTableAdapter() : base("GroupPlugInPermission")
		{
		}
	}

	/// <summary>Reads and saves the HttpHeader table.</summary>
	public class HttpHeaderTableAdapter : ConfigTableAdapter<ConfigDataSet.HttpHeaderDataTable>
	{
		public HttpHeaderTableAdapter() : base("HttpHeader")
		{
		}
	}

	/// <summary>Reads and saves the IPFilterRule table.</summary>
	public class IPFilterRuleTableAdapter : ConfigTableAdapter<ConfigDataSet.IPFilterRuleDataTable>
	{
		public IPFilterRuleTableAdapter() : base("IPFilterRule")
		{
		}
	}

	/// <summary>Reads and saves the Language table.</summary>
	public class LanguageTableAdapter : ConfigTableAdapter<ConfigDataSet.LanguageDataTable>
	{
		public LanguageTableAdapter() : base("Language")
		{
		}
	}

	/// <summary>Reads and saves the LanguageMessage table.</summary>
	public class LanguageMessageTableAdapter : ConfigTableAdapter<ConfigDataSet.LanguageMessageDataTable>
	{
		public LanguageMessageTableAdapter() : base("LanguageMessage")
		{
		}
	}

	/// <summary>Reads and saves the Membership table.</summary>
	public class MembershipTableAdapter : ConfigTableAdapter<ConfigDataSet.MembershipDataTable>
	{
		public MembershipTableAdapter() : base("Membership")
		{
		}
	}

	/// <summary>Reads and saves the Message table.</summary>
	public class MessageTableAdapter : ConfigTableAdapter<ConfigDataSet.MessageDataTable>
	{
		public MessageTableAdapter() : base("Message")
		{
		}
	}

	/// <summary>Reads and saves the MimeType table.</summary>
	public class MimeTypeTableAdapter : ConfigTableAdapter<ConfigDataSet.MimeTypeDataTable>
	{
		public MimeTypeTableAdapter() : base("MimeType")
		{
		}
	}

	/// <summary>Reads and saves the Node table.</summary>
	public class NodeTableAdapter : ConfigTableAdapter<ConfigDataSet.NodeDataTable>
	{
		public NodeTableAdapter() : base("Node")
		{
		}
	}

	/// <summary>Reads and saves the NodeType table.</summary>
	public class NodeTypeTableAdapter : ConfigTableAdapter<ConfigDataSet.NodeTypeDataTable>
	{
		public NodeTypeTableAdapter() : base("NodeType")
		{
		}
	}

	/// <summary>Reads and saves the PlugIn table.</summary>
	public class PlugInTableAdapter : ConfigTableAdapter<ConfigDataSet.PlugInDataTable>
	{
		public PlugInTableAdapter() : base("PlugIn")
		{
		}
	}

	/// <summary>Reads and saves the PlugInType table.</summary>
	public class PlugInTypeTableAdapter : ConfigTableAdapter<ConfigDataSet.PlugInTypeDataTable>
	{
		public PlugInTypeTableAdapter() : base("PlugInType")
		{
		}
	}

	/// <summary>Reads and saves the Server table.</summary>
	public class ServerTableAdapter : ConfigTableAdapter<ConfigDataSet.ServerDataTable>
	{
		public ServerTableAdapter() : base("Server")
		{
		}
	}

	/// <summary>Reads and saves the ServerSite table.</summary>
	public class ServerSiteTableAdapter : ConfigTableAdapter<ConfigDataSet.ServerSiteDataTable>
	{
		public ServerSiteTableAdapter() : base("ServerSite")
		{
		}
	}

	/// <summary>Reads and saves the SiteUser table.</summary>
	public class SiteUserTableAdapter : ConfigTableAdapter<ConfigDataSet.SiteUserDataTable>
	{
		public SiteUserTableAdapter() : base("SiteUser")
		{
		}
	}

	/// <summary>Reads and saves the SiteWebApp table.</summary>
	public class SiteWebAppTableAdapter : ConfigTableAdapter<ConfigDataSet.SiteWebAppDataTable>
	{
		public SiteWebAppTableAdapter() : base("SiteWebApp")
		{
		}
	}

	/// <summary>Reads and saves the SyncInfo table.</summary>
	public class SyncInfoTableAdapter : ConfigTableAdapter<ConfigDataSet.SyncInfoDataTable>
	{
		public SyncInfoTableAdapter() : base("SyncInfo")
		{
		}
	}

	/// <summary>Reads and saves the TrashHeap1 table.</summary>
	public class TrashHeap1TableAdapter : ConfigTableAdapter<ConfigDataSet.TrashHeap1DataTable>
	{
		public TrashHeap1TableAdapter() : base("TrashHeap1")
		{
		}
	}

	/// <summary>Reads and saves the TrashHeap2 table.</summary>
	public class TrashHeap2TableAdapter : ConfigTableAdapter<ConfigDataSet.TrashHeap2DataTable>
	{
		public TrashHeap2TableAdapter() : base("TrashHeap2")
		{
		}
	}

	/// <summary>Reads and saves the UniqueUser table.</summary>
	public class UniqueUserTableAdapter : ConfigTableAdapter<ConfigDataSet.UniqueUserDataTable>
	{
		public UniqueUserTableAdapter() : base("UniqueUser")
		{
		}
	}

	/// <summary>Reads and saves the UserPlugInPermission table.</summary>
	public class UserPlugInPermissionTableAdapter : ConfigTableAdapter<ConfigDataSet.UserPlugInPermissionDataTable>
	{
		public UserPlugInPermissionTableAdapter() : base("UserPlugInPermission")
		{
		}
	}

	/// <summary>Reads and saves the Version table.</summary>
	public class VersionTableAdapter : ConfigTableAdapter<ConfigDataSet.VersionDataTable>
	{
		public VersionTableAdapter() : base("Version")
		{
		}
	}

	/// <summary>Reads and saves the EmailNotificationUser table.</summary>
	public class EmailNotificationUserTableAdapter : ConfigTableAdapter<ConfigDataSet.EmailNotificationUserDataTable>
	{
		public EmailNotificationUserTableAdapter() : base("EmailNotificationUser")
		{
		}
	}

	/// <summary>Reads and saves the EmailNotification table.</summary>
	public class EmailNotificationTableAdapter : ConfigTableAdapter<ConfigDataSet.EmailNotificationDataTable>
	{
		public EmailNotificationTableAdapter() : base("EmailNotification")
		{
		}
	}

	/// <summary>Reads and saves the EmailNotificationEvent table.</summary>
	public class EmailNotificationEventTableAdapter : ConfigTableAdapter<ConfigDataSet.EmailNotificationEventDataTable>
	{
		public EmailNotificationEventTableAdapter() : base("EmailNotificationEvent")
		{
		}
	}

	/// <summary>Reads and saves the EmailNotificationSite table.</summary>
	public class EmailNotificationSiteTableAdapter : ConfigTableAdapter<ConfigDataSet.EmailNotificationSiteDataTable>
	{
		public EmailNotificationSiteTableAdapter() : base("EmailNotificationSite")
		{
		}
	}

	/// <summary>Reads and saves the ProcessRule table.</summary>
	public class ProcessRuleTableAdapter : ConfigTableAdapter<ConfigDataSet.ProcessRuleDataTable>
	{
		public ProcessRuleTableAdapter() : base("ProcessRule")
		{
		}
	}

	/// <summary>Reads and saves the ProcessRuleUser table.</summary>
	public class ProcessRuleUserTableAdapter : ConfigTableAdapter<ConfigDataSet.ProcessRuleUserDataTable>
	{
		public ProcessRuleUserTableAdapter() : base("ProcessRuleUser")
		{
		}
	}

	/// <summary>Reads and saves the ProcessRuleEvent table.</summary>
	public class ProcessRuleEventTableAdapter : ConfigTableAdapter<ConfigDataSet.ProcessRuleEventDataTable>
	{
		public ProcessRuleEventTableAdapter() : base("ProcessRuleEvent")
		{
		}
	}

	/// <summary>Reads and saves the ProcessRuleSite table.</summary>
	public class ProcessRuleSiteTableAdapter : ConfigTableAdapter<ConfigDataSet.ProcessRuleSiteDataTable>
	{
		public ProcessRuleSiteTableAdapter() : base("ProcessRuleSite")
		{
		}
	}
}
