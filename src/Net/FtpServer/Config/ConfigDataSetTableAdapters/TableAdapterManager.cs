/*
 * Coordinates one table adapter per configuration table, so that every change in a ConfigDataSet
 * is written on a single SQLite connection within a single transaction. Initialize must be called
 * first: it checks that the connection is SQLite and hands it to every adapter. UpdateAll puts the
 * tables in dependency order and, before any rows are written, attaches the transaction to every
 * adapter. It writes added rows and then modified rows from parent tables down, and deleted rows
 * from child tables up. It commits only if every step succeeds, rolls back otherwise, and finally
 * detaches the transaction from every adapter. Each table is routed to its adapter by comparing it
 * against the typed tables of the data set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Devart.Data.SQLite;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters
{
	/// <summary>
	/// Holds one table adapter per configuration table on one connection, and writes all the changes
	/// of a ConfigDataSet in one transaction: inserts and updates parents first, deletes children first.
	/// </summary>
	[DesignerCategory("code")]
	public class TableAdapterManager : Component
	{
		private static readonly Logger log = Logger.GetLogger("TableAdapterManager");

		/// <summary>
		/// Set only by Initialize; UpdateAll refuses to run while it is null.
		/// </summary>
		private IDbConnection connection;

		public TableAdapterManager()
		{
			// Each adapter starts with its own default connection until Initialize replaces them
			// all with one shared connection.
			AuthenticatorTableAdapter = new AuthenticatorTableAdapter();
			WebAppTableAdapter = new WebAppTableAdapter();
			ChangeSetTableAdapter = new ChangeSetTableAdapter();
			GlobalTableAdapter = new GlobalTableAdapter();
			GroupTableAdapter = new GroupTableAdapter();
			GroupPlugInPermissionTableAdapter = new GroupPlugInPermissionTableAdapter();
			HttpHeaderTableAdapter = new HttpHeaderTableAdapter();
			IPFilterTableAdapter = new IPFilterTableAdapter();
			IPFilterRuleTableAdapter = new IPFilterRuleTableAdapter();
			LanguageTableAdapter = new LanguageTableAdapter();
			LanguageMessageTableAdapter = new LanguageMessageTableAdapter();
			MembershipTableAdapter = new MembershipTableAdapter();
			MessageTableAdapter = new MessageTableAdapter();
			MimeTypeTableAdapter = new MimeTypeTableAdapter();
			NodeTableAdapter = new NodeTableAdapter();
			NodeTypeTableAdapter = new NodeTypeTableAdapter();
			PlugInTableAdapter = new PlugInTableAdapter();
			PlugInTypeTableAdapter = new PlugInTypeTableAdapter();
			ServerTableAdapter = new ServerTableAdapter();
			ServerSiteTableAdapter = new ServerSiteTableAdapter();
			SiteTableAdapter = new SiteTableAdapter();
			SiteUserTableAdapter = new SiteUserTableAdapter();
			SiteWebAppTableAdapter = new SiteWebAppTableAdapter();
			SyncInfoTableAdapter = new SyncInfoTableAdapter();
			TrashHeap1TableAdapter = new TrashHeap1TableAdapter();
			TrashHeap2TableAdapter = new TrashHeap2TableAdapter();
			UniqueUserTableAdapter = new UniqueUserTableAdapter();
			UserPlugInPermissionTableAdapter = new UserPlugInPermissionTableAdapter();
			UserTableAdapter = new UserTableAdapter();
			VersionTableAdapter = new VersionTableAdapter();
			EmailNotificationUserTableAdapter = new EmailNotificationUserTableAdapter();
			EmailNotificationTableAdapter = new EmailNotificationTableAdapter();
			EmailNotificationEventTableAdapter = new EmailNotificationEventTableAdapter();
			EmailNotificationSiteTableAdapter = new EmailNotificationSiteTableAdapter();
			ProcessRuleTableAdapter = new ProcessRuleTableAdapter();
			ProcessRuleUserTableAdapter = new ProcessRuleUserTableAdapter();
			ProcessRuleEventTableAdapter = new ProcessRuleEventTableAdapter();
			ProcessRuleSiteTableAdapter = new ProcessRuleSiteTableAdapter();
		}

		public AuthenticatorTableAdapter AuthenticatorTableAdapter { get; private set; }

		public WebAppTableAdapter WebAppTableAdapter { get; private set; }

		public ChangeSetTableAdapter ChangeSetTableAdapter { get; private set; }

		public GlobalTableAdapter GlobalTableAdapter { get; private set; }

		public GroupTableAdapter GroupTableAdapter { get; private set; }

		public GroupPlugInPermissionTableAdapter GroupPlugInPermissionTableAdapter { get; private set; }

		public HttpHeaderTableAdapter HttpHeaderTableAdapter { get; private set; }

		public IPFilterTableAdapter IPFilterTableAdapter { get; private set; }

		public IPFilterRuleTableAdapter IPFilterRuleTableAdapter { get; private set; }

		public LanguageTableAdapter LanguageTableAdapter { get; private set; }

		public LanguageMessageTableAdapter LanguageMessageTableAdapter { get; private set; }

		public MembershipTableAdapter MembershipTableAdapter { get; private set; }

		public MessageTableAdapter MessageTableAdapter { get; private set; }

		public MimeTypeTableAdapter MimeTypeTableAdapter { get; private set; }

		public NodeTableAdapter NodeTableAdapter { get; private set; }

		public NodeTypeTableAdapter NodeTypeTableAdapter { get; private set; }

		public PlugInTableAdapter PlugInTableAdapter { get; private set; }

		public PlugInTypeTableAdapter PlugInTypeTableAdapter { get; private set; }

		public ServerTableAdapter ServerTableAdapter { get; private set; }

		public ServerSiteTableAdapter ServerSiteTableAdapter { get; private set; }

		public SiteTableAdapter SiteTableAdapter { get; private set; }

		public SiteUserTableAdapter SiteUserTableAdapter { get; private set; }

		public SiteWebAppTableAdapter SiteWebAppTableAdapter { get; private set; }

		public SyncInfoTableAdapter SyncInfoTableAdapter { get; private set; }

		public TrashHeap1TableAdapter TrashHeap1TableAdapter { get; private set; }

		public TrashHeap2TableAdapter TrashHeap2TableAdapter { get; private set; }

		public UniqueUserTableAdapter UniqueUserTableAdapter { get; private set; }

		public UserPlugInPermissionTableAdapter UserPlugInPermissionTableAdapter { get; private set; }

		public UserTableAdapter UserTableAdapter { get; private set; }

		public VersionTableAdapter VersionTableAdapter { get; private set; }

		public EmailNotificationUserTableAdapter EmailNotificationUserTableAdapter { get; private set; }

		public EmailNotificationTableAdapter EmailNotificationTableAdapter { get; private set; }

		public EmailNotificationEventTableAdapter EmailNotificationEventTableAdapter { get; private set; }

		public EmailNotificationSiteTableAdapter EmailNotificationSiteTableAdapter { get; private set; }

		public ProcessRuleTableAdapter ProcessRuleTableAdapter { get; private set; }

		public ProcessRuleUserTableAdapter ProcessRuleUserTableAdapter { get; private set; }

		public ProcessRuleEventTableAdapter ProcessRuleEventTableAdapter { get; private set; }

		public ProcessRuleSiteTableAdapter ProcessRuleSiteTableAdapter { get; private set; }

		/// <summary>The connection all the adapters use.</summary>
		public IDbConnection Connection
		{
			get { return connection; }
		}

		/// <summary>
		/// Gives every adapter the connection. The data set is the one that will be filled and saved.
		/// </summary>
		public void Initialize(ConfigDataSet dataSet, IDbConnection connection)
		{
			// A connection that is not SQLite is rejected before anything is assigned, so the
			// previous connection stays in place.
			SQLiteConnection sqlite = connection as SQLiteConnection;
			if (sqlite == null)
				throw new ArgumentException("The configuration needs a SQLite connection", "connection");
			this.connection = connection;
			// Setting Connection on an adapter can build its commands lazily, and they are then
			// built on the shared connection.
			AuthenticatorTableAdapter.Connection = sqlite;
			WebAppTableAdapter.Connection = sqlite;
			ChangeSetTableAdapter.Connection = sqlite;
			GlobalTableAdapter.Connection = sqlite;
			GroupTableAdapter.Connection = sqlite;
			GroupPlugInPermissionTableAdapter.Connection = sqlite;
			HttpHeaderTableAdapter.Connection = sqlite;
			IPFilterTableAdapter.Connection = sqlite;
			IPFilterRuleTableAdapter.Connection = sqlite;
			LanguageTableAdapter.Connection = sqlite;
			LanguageMessageTableAdapter.Connection = sqlite;
			MembershipTableAdapter.Connection = sqlite;
			MessageTableAdapter.Connection = sqlite;
			MimeTypeTableAdapter.Connection = sqlite;
			NodeTableAdapter.Connection = sqlite;
			NodeTypeTableAdapter.Connection = sqlite;
			PlugInTableAdapter.Connection = sqlite;
			PlugInTypeTableAdapter.Connection = sqlite;
			ServerTableAdapter.Connection = sqlite;
			ServerSiteTableAdapter.Connection = sqlite;
			SiteTableAdapter.Connection = sqlite;
			SiteUserTableAdapter.Connection = sqlite;
			SiteWebAppTableAdapter.Connection = sqlite;
			SyncInfoTableAdapter.Connection = sqlite;
			TrashHeap1TableAdapter.Connection = sqlite;
			TrashHeap2TableAdapter.Connection = sqlite;
			UniqueUserTableAdapter.Connection = sqlite;
			UserPlugInPermissionTableAdapter.Connection = sqlite;
			UserTableAdapter.Connection = sqlite;
			VersionTableAdapter.Connection = sqlite;
			EmailNotificationUserTableAdapter.Connection = sqlite;
			EmailNotificationTableAdapter.Connection = sqlite;
			EmailNotificationEventTableAdapter.Connection = sqlite;
			EmailNotificationSiteTableAdapter.Connection = sqlite;
			ProcessRuleTableAdapter.Connection = sqlite;
			ProcessRuleUserTableAdapter.Connection = sqlite;
			ProcessRuleEventTableAdapter.Connection = sqlite;
			ProcessRuleSiteTableAdapter.Connection = sqlite;
		}

		private void SetTransaction(DbTransaction transaction)
		{
			// Each adapter passes the transaction on to every one of its commands; UpdateAll later
			// passes null here to detach them all.
			AuthenticatorTableAdapter.Transaction = transaction;
			WebAppTableAdapter.Transaction = transaction;
			ChangeSetTableAdapter.Transaction = transaction;
			GlobalTableAdapter.Transaction = transaction;
			GroupTableAdapter.Transaction = transaction;
			GroupPlugInPermissionTableAdapter.Transaction = transaction;
			HttpHeaderTableAdapter.Transaction = transaction;
			IPFilterTableAdapter.Transaction = transaction;
			IPFilterRuleTableAdapter.Transaction = transaction;
			LanguageTableAdapter.Transaction = transaction;
			LanguageMessageTableAdapter.Transaction = transaction;
			MembershipTableAdapter.Transaction = transaction;
			MessageTableAdapter.Transaction = transaction;
			MimeTypeTableAdapter.Transaction = transaction;
			NodeTableAdapter.Transaction = transaction;
			NodeTypeTableAdapter.Transaction = transaction;
			PlugInTableAdapter.Transaction = transaction;
			PlugInTypeTableAdapter.Transaction = transaction;
			ServerTableAdapter.Transaction = transaction;
			ServerSiteTableAdapter.Transaction = transaction;
			SiteTableAdapter.Transaction = transaction;
			SiteUserTableAdapter.Transaction = transaction;
			SiteWebAppTableAdapter.Transaction = transaction;
			SyncInfoTableAdapter.Transaction = transaction;
			TrashHeap1TableAdapter.Transaction = transaction;
			TrashHeap2TableAdapter.Transaction = transaction;
			UniqueUserTableAdapter.Transaction = transaction;
			UserPlugInPermissionTableAdapter.Transaction = transaction;
			UserTableAdapter.Transaction = transaction;
			VersionTableAdapter.Transaction = transaction;
			EmailNotificationUserTableAdapter.Transaction = transaction;
			EmailNotificationTableAdapter.Transaction = transaction;
			EmailNotificationEventTableAdapter.Transaction = transaction;
			EmailNotificationSiteTableAdapter.Transaction = transaction;
			ProcessRuleTableAdapter.Transaction = transaction;
			ProcessRuleUserTableAdapter.Transaction = transaction;
			ProcessRuleEventTableAdapter.Transaction = transaction;
			ProcessRuleSiteTableAdapter.Transaction = transaction;
		}

		private int Update(ConfigDataSet dataSet, DataTable table, DataRow[] rows)
		{
			// Tables are matched by reference against the data set's typed table properties, so a
			// table from another data set instance matches none of them.
			if (table == dataSet.Authenticator)
				return AuthenticatorTableAdapter.Update(rows);
			if (table == dataSet.WebApp)
				return WebAppTableAdapter.Update(rows);
			if (table == dataSet.ChangeSet)
				return ChangeSetTableAdapter.Update(rows);
			if (table == dataSet.Global)
				return GlobalTableAdapter.Update(rows);
			if (table == dataSet.Group)
				return GroupTableAdapter.Update(rows);
			if (table == dataSet.GroupPlugInPermission)
				return GroupPlugInPermissionTableAdapter.Update(rows);
			if (table == dataSet.HttpHeader)
				return HttpHeaderTableAdapter.Update(rows);
			if (table == dataSet.IPFilter)
				return IPFilterTableAdapter.Update(rows);
			if (table == dataSet.IPFilterRule)
				return IPFilterRuleTableAdapter.Update(rows);
			if (table == dataSet.Language)
				return LanguageTableAdapter.Update(rows);
			if (table == dataSet.LanguageMessage)
				return LanguageMessageTableAdapter.Update(rows);
			if (table == dataSet.Membership)
				return MembershipTableAdapter.Update(rows);
			if (table == dataSet.Message)
				return MessageTableAdapter.Update(rows);
			if (table == dataSet.MimeType)
				return MimeTypeTableAdapter.Update(rows);
			if (table == dataSet.Node)
				return NodeTableAdapter.Update(rows);
			if (table == dataSet.NodeType)
				return NodeTypeTableAdapter.Update(rows);
			if (table == dataSet.PlugIn)
				return PlugInTableAdapter.Update(rows);
			if (table == dataSet.PlugInType)
				return PlugInTypeTableAdapter.Update(rows);
			if (table == dataSet.Server)
				return ServerTableAdapter.Update(rows);
			if (table == dataSet.ServerSite)
				return ServerSiteTableAdapter.Update(rows);
			if (table == dataSet.Site)
				return SiteTableAdapter.Update(rows);
			if (table == dataSet.SiteUser)
				return SiteUserTableAdapter.Update(rows);
			if (table == dataSet.SiteWebApp)
				return SiteWebAppTableAdapter.Update(rows);
			if (table == dataSet.SyncInfo)
				return SyncInfoTableAdapter.Update(rows);
			if (table == dataSet.TrashHeap1)
				return TrashHeap1TableAdapter.Update(rows);
			if (table == dataSet.TrashHeap2)
				return TrashHeap2TableAdapter.Update(rows);
			if (table == dataSet.UniqueUser)
				return UniqueUserTableAdapter.Update(rows);
			if (table == dataSet.UserPlugInPermission)
				return UserPlugInPermissionTableAdapter.Update(rows);
			if (table == dataSet.User)
				return UserTableAdapter.Update(rows);
			if (table == dataSet.Version)
				return VersionTableAdapter.Update(rows);
			if (table == dataSet.EmailNotificationUser)
				return EmailNotificationUserTableAdapter.Update(rows);
			if (table == dataSet.EmailNotification)
				return EmailNotificationTableAdapter.Update(rows);
			if (table == dataSet.EmailNotificationEvent)
				return EmailNotificationEventTableAdapter.Update(rows);
			if (table == dataSet.EmailNotificationSite)
				return EmailNotificationSiteTableAdapter.Update(rows);
			if (table == dataSet.ProcessRule)
				return ProcessRuleTableAdapter.Update(rows);
			if (table == dataSet.ProcessRuleUser)
				return ProcessRuleUserTableAdapter.Update(rows);
			if (table == dataSet.ProcessRuleEvent)
				return ProcessRuleEventTableAdapter.Update(rows);
			if (table == dataSet.ProcessRuleSite)
				return ProcessRuleSiteTableAdapter.Update(rows);
			// Reached for any table without a branch above. UpdateRows calls this only when the
			// table has rows in the requested state, so such a table without pending rows never
			// gets here.
			throw new ArgumentException("No table adapter for " + table.TableName);
		}

		/// <summary>
		/// Writes every added, changed and deleted row of the data set, in one transaction.
		/// Returns the number of rows written.
		/// </summary>
		public virtual int UpdateAll(ConfigDataSet dataSet)
		{
			if (dataSet == null)
				throw new ArgumentNullException("dataSet");
			// A data set without pending changes returns 0 before the connection is checked or
			// opened.
			if (!dataSet.HasChanges())
				return 0;
			if (connection == null)
				throw new InvalidOperationException("TableAdapterManager is not initialized");

			List<DataTable> tables = new List<DataTable>();
			foreach (DataTable table in dataSet.Tables)
			{
				// RuntimeVariable is left out of saving; it has no branch in the Update dispatch,
				// so including it with changed rows would make that dispatch throw.
				if (table != dataSet.RuntimeVariable)
					tables.Add(table);
			}
			// The list from OrderTables is used as the children-first order, and its reverse as
			// the parents-first one.
			List<DataTable> childrenFirst = ConfigDataSet.OrderTables(tables);
			List<DataTable> parentsFirst = new List<DataTable>(childrenFirst);
			parentsFirst.Reverse();

			bool opened = false;
			// Opens the connection only if it is not already open, and remembers that, so the
			// finally block closes only a connection it opened itself.
			if (connection.State != ConnectionState.Open)
			{
				connection.Open();
				opened = true;
			}
			DbTransaction transaction = (DbTransaction)connection.BeginTransaction();
			int count = 0;
			try
			{
				// The transaction is attached inside the try block, so a failure while attaching
				// it still leads to a rollback.
				SetTransaction(transaction);
				foreach (DataTable table in parentsFirst)
					count += UpdateRows(dataSet, table, DataViewRowState.Added);
				foreach (DataTable table in parentsFirst)
					count += UpdateRows(dataSet, table, DataViewRowState.ModifiedCurrent);
				foreach (DataTable table in childrenFirst)
					count += UpdateRows(dataSet, table, DataViewRowState.Deleted);
				transaction.Commit();
				log.Debug("Wrote {0} rows", count);
			}
			catch
			{
				// Any failure, including a concurrency exception from an adapter, undoes every row
				// written in this call and is then rethrown unchanged.
				transaction.Rollback();
				throw;
			}
			finally
			{
				// Detaches the transaction from every adapter, so later Fill or Update calls do
				// not run under a finished, disposed transaction.
				SetTransaction(null);
				transaction.Dispose();
				if (opened)
					connection.Close();
			}
			return count;
		}

		private int UpdateRows(ConfigDataSet dataSet, DataTable table, DataViewRowState state)
		{
			// Select with a null filter and sort returns every row in the given state, for example
			// all rows marked Deleted.
			DataRow[] rows = table.Select(null, null, state);
			if (rows.Length == 0)
				return 0;
			return Update(dataSet, table, rows);
		}
	}
}
