using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// The typed-DataSet frame of <see cref="ConfigDataSet"/> (constructor, cloning, event wiring) and the
	/// change-set exchange used between cluster members.
	/// </summary>
	public partial class ConfigDataSet
	{
		private static readonly Logger log = Logger.GetLogger("ConfigDataSet");
		private static readonly Logger configLog = Logger.GetLogger("ConfigChanges");

		private bool isInitialized;
		private bool isFilled;
		private Globals globalConfig;
		private Dictionary<DataTable, byte> tableIDs;
		private Dictionary<byte, DataTable> tableMap;
		private bool timestampingEnabled;
		private bool overrideSystemProtection;
		private SecureFTPConnection adminConnection;
		private string adminPassword;
		private readonly List<Thread> changeEventThreads = new List<Thread>();

		public ConfigDataSet()
		{
			this.BeginInit();
			this.InitClass();
			this.EndInit();
		}

		public override DataSet Clone()
		{
			ConfigDataSet cln = (ConfigDataSet)base.Clone();
			cln.InitVars();
			return cln;
		}

		internal void InitVars()
		{
			this.InitVars(true);
		}

		/// <summary>
		/// Connects the row handlers that keep timestamps, names, system rows and the trash heap up to
		/// date. Called once, after construction or on a copy handed to the admin API.
		/// </summary>
		public void Initialize()
		{
			if (isInitialized)
				return;
			foreach (DataTable table in this.Tables)
			{
				table.RowChanging += OnAnyRowChanging;
				table.RowChanged += OnAnyRowChanged;
				table.RowDeleting += OnAnyRowDeleting;
				table.RowDeleted += OnAnyRowDeleted;
				if (table != RuntimeVariable)
					table.TableNewRow += OnAnyNewRow;
			}
			User.TableNewRow += OnNewUserRow;
			User.RowChanging += OnUserRowChanging;
			User.RowChanged += OnUserRowChanged;
			SiteUser.RowChanging += OnSiteUserRowChanging;
			SiteUser.RowChanged += OnSiteUserRowChanged;
			Site.TableNewRow += OnNewSiteRow;
			Site.RowChanged += OnSiteRowChanged;
			Server.TableNewRow += OnNewServerRow;
			Server.RowChanged += OnServerRowChanged;
			WebApp.TableNewRow += OnNewWebAppRow;
			WebApp.RowChanged += OnWebAppRowChanged;
			PlugIn.TableNewRow += OnNewPlugInRow;
			NodeType.TableNewRow += OnNewNodeTypeRow;
			Node.RowChanging += OnNodeRowChanging;
			Node.RowChanged += OnNodeRowChanged;
			GroupPlugInPermission.RowChanging += OnGroupPlugInPermissionRowChanging;
			Global.RowChanged += Global_RowChanged;
			isInitialized = true;
		}

		/// <summary>
		/// Sets the in-memory variables of this running server: its server ID and whether it is deactivated.
		/// </summary>
		public void SetRuntimeVariables(Guid serverID, bool deactivated)
		{
			RuntimeVariable.Clear();
			RuntimeVariableRow row = RuntimeVariable.NewRuntimeVariableRow();
			row.ServerID = serverID;
			row.Deactivated = deactivated;
			RuntimeVariable.AddRuntimeVariableRow(row);
			row.AcceptChanges();
		}

		/// <summary>
		/// Deletes the change-sets, other than the latest one, that no row and no server's sync-info refers to.
		/// </summary>
		public void DeleteOldUnusedChangeSets()
		{
			if (ChangeSet.Count == 0)
				return;
			ChangeSetRow latest = LatestChangeSetRow;
			HashSet<Guid> synced = new HashSet<Guid>();
			foreach (SyncInfoRow syncInfo in SyncInfo)
			{
				if (syncInfo.RowState != DataRowState.Deleted)
					synced.Add(syncInfo.ChangeSetID);
			}
			foreach (ChangeSetRow changeSet in ChangeSet.ToArray())
			{
				if (changeSet.RowState == DataRowState.Deleted || changeSet == latest || synced.Contains(changeSet.ChangeSetID))
					continue;
				if (!changeSet.HasChildRows)
				{
					log.Debug("Deleting unused change-set {0} (seq={1})", changeSet.ChangeSetID, changeSet.Sequence);
					changeSet.Delete();
				}
			}
		}

		/// <summary>
		/// Reads the addresses of this machine's network interfaces, stores them in this server's row
		/// (when they differ) and returns them.
		/// </summary>
		public List<string> UpdateLocalIPAddresses()
		{
			List<string> addresses = GetLocalIPAddresses();
			ServerRow server = MachineServerRow;
			if (server != null)
			{
				string value = CommaSeparatedList.ToString(addresses);
				if (server.IsIPAddressesNull() || server.IPAddresses != value)
					server.IPAddresses = value;
			}
			return addresses;
		}

		/// <summary>
		/// Returns the unicast addresses of the interfaces that are up.
		/// </summary>
		internal static List<string> GetLocalIPAddresses()
		{
			List<string> addresses = new List<string>();
			try
			{
				foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (ni.OperationalStatus != OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
						continue;
					foreach (UnicastIPAddressInformation info in ni.GetIPProperties().UnicastAddresses)
					{
						IPAddress address = info.Address;
						if (address.AddressFamily == AddressFamily.InterNetworkV6 && address.IsIPv6LinkLocal)
							continue;
						string text = address.ToString();
						if (!addresses.Contains(text))
							addresses.Add(text);
					}
				}
			}
			catch (NetworkInformationException e)
			{
				log.Warn("Could not list network interfaces: {0}", e.Message);
			}
			return addresses;
		}

		/// <summary>
		/// Returns the IDs of the rows of the given table that the trash heap records as deleted.
		/// </summary>
		public IEnumerable<Guid> FindTrashedRowIDs(DataTable table)
		{
			byte tableID;
			if (!TableIDs.TryGetValue(Tables[table.TableName], out tableID))
				yield break;
			foreach (TrashHeap1Row row in TrashHeap1)
			{
				if (row.RowState != DataRowState.Deleted && row.TableID == tableID)
					yield return row.RowID;
			}
		}

		/// <summary>
		/// True if changes were made after the given change-set (or if that change-set is unknown).
		/// </summary>
		public bool HasChangedSince(Guid changeSetID)
		{
			ChangeSetRow since = ChangeSet.FindByChangeSetID(changeSetID);
			return since == null || GetMaxSequence() > since.Sequence;
		}

		/// <summary>
		/// Returns a copy holding the rows changed in change-sets after the given one, plus the rows of
		/// the tables that carry no change-set, or null if nothing changed since.
		/// </summary>
		public ConfigDataSet GetChangesSince(Guid changeSetID)
		{
			if (!HasChangedSince(changeSetID))
				return null;
			ChangeSetRow since = ChangeSet.FindByChangeSetID(changeSetID);
			int sequence = since != null ? since.Sequence : int.MinValue;
			HashSet<Guid> newer = new HashSet<Guid>();
			foreach (ChangeSetRow cs in ChangeSet)
			{
				if (cs.RowState != DataRowState.Deleted && cs.Sequence > sequence)
					newer.Add(cs.ChangeSetID);
			}
			ConfigDataSet result = (ConfigDataSet)Clone();
			result.EnforceConstraints = false;
			foreach (DataTable table in Tables)
			{
				if (table == RuntimeVariable)
					continue;
				DataTable target = result.Tables[table.TableName];
				int csIndex = table.Columns.IndexOf("ChangeSetID");
				foreach (DataRow row in table.Rows)
				{
					if (row.RowState == DataRowState.Deleted)
						continue;
					if (csIndex < 0 || (!row.IsNull(csIndex) && newer.Contains((Guid)row[csIndex])))
						target.ImportRow(row);
				}
			}
			return result;
		}

		/// <summary>
		/// Merges changes (as made by <see cref="GetChangesSince"/> or an admin client) into this
		/// configuration, and deletes the rows that the changes' trash heap records as deleted.
		/// </summary>
		public void MergeAndTrash(ConfigDataSet changes, Guid basedOnChangeSetID)
		{
			log.Debug("Merging changes based on change-set {0}", basedOnChangeSetID);
			bool enforce = EnforceConstraints;
			EnforceConstraints = false;
			try
			{
				List<DataTable> tables = new List<DataTable>();
				foreach (DataTable t in changes.Tables)
				{
					if (t.TableName != RuntimeVariable.TableName)
						tables.Add(t);
				}
				tables = OrderTables(tables);
				tables.Reverse();
				foreach (DataTable t in tables)
					Tables[t.TableName].Merge(t, false, MissingSchemaAction.Ignore);

				foreach (TrashHeap1Row trash in changes.TrashHeap1)
				{
					if (trash.RowState == DataRowState.Deleted)
						continue;
					DataTable table;
					if (TableMap.TryGetValue(trash.TableID, out table))
						DeleteIfPresent(table.Rows.Find(trash.RowID));
				}
				foreach (TrashHeap2Row trash in changes.TrashHeap2)
				{
					if (trash.RowState == DataRowState.Deleted)
						continue;
					DataTable table;
					if (TableMap.TryGetValue(trash.TableID, out table))
						DeleteIfPresent(table.Rows.Find(new object[] { trash.RowID1, trash.RowID2 }));
				}
			}
			finally
			{
				EnforceConstraints = enforce;
			}
		}

		private void DeleteIfPresent(DataRow row)
		{
			if (row == null || row.RowState == DataRowState.Deleted)
				return;
			bool saved = overrideSystemProtection;
			overrideSystemProtection = true;
			try
			{
				row.Delete();
			}
			finally
			{
				overrideSystemProtection = saved;
			}
		}

		/// <summary>
		/// Compares a search string with a column value, ignoring case.
		/// </summary>
		public static bool AreEqual(string s, object value)
		{
			if (s == null || value == null || value is DBNull)
				return false;
			return string.Equals(s, value.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// True if the two rows have the same table layout and equal values in the given versions.
		/// </summary>
		public static bool AreRowsSame(DataRow row1, DataRowVersion version1, DataRow row2, DataRowVersion version2)
		{
			if (row1.Table.Columns.Count != row2.Table.Columns.Count)
				return false;
			foreach (DataColumn column in row1.Table.Columns)
			{
				DataColumn other = row2.Table.Columns[column.ColumnName];
				if (other == null)
					return false;
				object v1 = row1[column, version1];
				object v2 = row2[other, version2];
				if (v1 is byte[] b1 && v2 is byte[] b2)
				{
					if (!b1.SequenceEqual(b2))
						return false;
				}
				else if (!Equals(v1, v2))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Lists the columns of a modified row whose value changed, as "Column: old -> new".
		/// </summary>
		public static string GetRowChanges(DataRow row, string delimiter)
		{
			if (!row.HasVersion(DataRowVersion.Original) || !row.HasVersion(DataRowVersion.Current))
				return "";
			VersionedRow original = new VersionedRow { row = row, version = DataRowVersion.Original };
			VersionedRow current = new VersionedRow { row = row, version = DataRowVersion.Current };
			List<string> changes = new List<string>();
			foreach (DataColumn column in row.Table.Columns)
			{
				string before = GetValue(column, ref original);
				string after = GetValue(column, ref current);
				if (before != after)
					changes.Add(column.ColumnName + ": " + before + " -> " + after);
			}
			return string.Join(delimiter, changes);
		}

		/// <summary>
		/// A row together with the version of it to read.
		/// </summary>
		private struct VersionedRow
		{
			public DataRow row;
			public DataRowVersion version;
		}

		/// <summary>
		/// A table in the graph of relations that <see cref="OrderTables(List{DataTable})"/> sorts.
		/// </summary>
		public class GraphNode
		{
			public GraphNode(DataTable table)
			{
				Table = table;
				Parents = new List<GraphNode>();
				Children = new List<GraphNode>();
			}

			public DataTable Table { get; private set; }

			public List<GraphNode> Parents { get; private set; }

			public List<GraphNode> Children { get; private set; }

			/// <summary>
			/// True if every relation from the parent to this table has nullable child columns.
			/// </summary>
			public bool IsParentRelationNullable(GraphNode parent)
			{
				foreach (DataRelation relation in Table.ParentRelations)
				{
					if (relation.ParentTable != parent.Table)
						continue;
					foreach (DataColumn column in relation.ChildColumns)
					{
						if (!column.AllowDBNull)
							return false;
					}
				}
				return true;
			}
		}
	}
}
