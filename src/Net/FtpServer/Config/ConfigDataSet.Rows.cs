using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using EnterpriseDT.Net.FtpServer.SecurityServices;
using EnterpriseDT.Util;
using EnterpriseDT.Util.License;

namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// Members of the typed tables and rows that are computed rather than stored.
	/// </summary>
	public partial class ConfigDataSet
	{
		private static string[] SplitList(string list)
		{
			if (list == null)
				return null;
			return list.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
		}

		public partial class SiteDataTable
		{
			/// <summary>The site with the given ID, or null.</summary>
			public SiteRow this[Guid siteID]
			{
				get { return FindBySiteID(siteID); }
			}
		}

		public partial class SiteRow
		{
			/// <summary>
			/// Position of the site in lists. Sites store no order of their own, so every site has the
			/// same rank and lists fall back to creation time.
			/// </summary>
			public int Order
			{
				get { return System ? 0 : 1; }
			}

			/// <summary>The ServerSite row joining this site to the given server, or null.</summary>
			public ServerSiteRow this[Guid serverID]
			{
				get { return ((ConfigDataSet)Table.DataSet).ServerSite.FindByServerIDSiteID(serverID, SiteID); }
			}

			private ServerSiteRow MachineServerSiteRow
			{
				get
				{
					ConfigDataSet ds = (ConfigDataSet)Table.DataSet;
					if (ds == null || ds.RuntimeVariable.Count == 0)
						return null;
					return this[ds.ServerID];
				}
			}

			/// <summary>The FTP/FTPS interfaces this server listens on for the site (null: all).</summary>
			public string[] FTPInterfaces
			{
				get
				{
					ServerSiteRow row = MachineServerSiteRow;
					return row == null ? null : SplitList(row.FTPInterfaces);
				}
			}

			/// <summary>The SFTP/SCP interfaces this server listens on for the site (null: all).</summary>
			public string[] SFTPInterfaces
			{
				get
				{
					ServerSiteRow row = MachineServerSiteRow;
					return row == null ? null : SplitList(row.SFTPInterfaces);
				}
			}

			/// <summary>The HTTP/HTTPS interfaces this server listens on for the site (null: all).</summary>
			public string[] HTTPInterfaces
			{
				get
				{
					ServerSiteRow row = MachineServerSiteRow;
					return row == null ? null : SplitList(row.HTTPInterfaces);
				}
			}

			/// <summary>The folder that is the default home folder of the site's users, or null.</summary>
			public NodeRow DefaultHomeDirRow
			{
				get
				{
					if (IsDefaultHomeDirIDNull())
						return null;
					return ((ConfigDataSet)Table.DataSet).Node.FindByNodeID(DefaultHomeDirID);
				}
			}
		}

		public partial class ServerDataTable
		{
			/// <summary>The server with the given ID, or null.</summary>
			public ServerRow this[Guid serverID]
			{
				get { return FindByServerID(serverID); }
			}
		}

		public partial class ServerRow
		{
			private License license;
			private bool licenseRead;

			/// <summary>Raised when the row has been changed.</summary>
			public event EventHandler Changed;

			/// <summary>The addresses of the server's interfaces.</summary>
			public string[] IPAddressArray
			{
				get { return IsIPAddressesNull() ? new string[0] : SplitList(IPAddresses); }
			}

			/// <summary>Stores the addresses of this machine's interfaces.</summary>
			public void SetIPAddressesToLocal()
			{
				IPAddresses = CommaSeparatedList.ToString(GetLocalIPAddresses());
			}

			/// <summary>The kind of machine ID the activation key was made for, else the preferred kind.</summary>
			public MachineIDType CurrentMachineIDType
			{
				get { return (MachineIDType)(IsAKMachineIDTypeNull() ? PreferredMachineIDType : AKMachineIDType); }
			}

			/// <summary>A hash of the machine ID, quoted to the licensing service instead of the ID itself.</summary>
			public string MachineIDHash
			{
				get
				{
					string id = IsLatestMachineIDNull() ? "" : LatestMachineID;
					using (MD5 md5 = MD5.Create())
						return Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(id)));
				}
			}

			/// <summary>Stores a new activation key for the current kind of machine ID.</summary>
			public void SetActivationKey(string activationKey)
			{
				MachineIDType type = CurrentMachineIDType;
				if (activationKey == null)
					SetActivationKeyNull();
				else
					ActivationKey = activationKey;
				AKMachineIDType = (int)type;
			}

			/// <summary>The licence read from the activation key for the latest machine ID, or null.</summary>
			public License License
			{
				get
				{
					if (!licenseRead)
					{
						license = IsLatestMachineIDNull() ? null : GetLicense(LatestMachineID, CurrentMachineIDType);
						licenseRead = true;
					}
					return license;
				}
			}

			/// <summary>The licence the activation key gives for the machine ID, or null if there is no key.</summary>
			public License GetLicense(string machineID, MachineIDType machineIDType)
			{
				if (IsActivationKeyNull() || string.IsNullOrWhiteSpace(ActivationKey))
					return null;
				return ConfigDataSet.GetLicense(machineID, machineIDType, ActivationKey);
			}

			/// <summary>Called by the data set after the row changed: drops the cached licence and tells listeners.</summary>
			public void TriggerChanged(object sender, DataRowChangeEventArgs e)
			{
				licenseRead = false;
				license = null;
				if (Changed != null)
					Changed(sender, EventArgs.Empty);
			}
		}

		public partial class ServerSiteRow
		{
		}

		public partial class SyncInfoRow
		{
			/// <summary>The change-set the server is up to date with.</summary>
			public ChangeSetRow ChangeSetRow
			{
				get { return ((ConfigDataSet)Table.DataSet).ChangeSet.FindByChangeSetID(ChangeSetID); }
			}
		}

		public partial class ChangeSetRow
		{
			private IEnumerable<DataRow> ChildRows()
			{
				foreach (DataRelation relation in Table.ChildRelations)
				{
					foreach (DataRow row in GetChildRows(relation))
						yield return row;
				}
			}

			/// <summary>True if any row refers to this change-set.</summary>
			public bool HasChildRows
			{
				get { return ChildRows().Any(); }
			}

			/// <summary>The rows that refer to this change-set, one per line.</summary>
			public string GetChildrenAsText(string delimiter)
			{
				StringBuilder sb = new StringBuilder();
				foreach (DataRow row in ChildRows())
					sb.Append(delimiter).Append(row.Table.TableName).Append(' ').Append(GetRowAsText(row));
				return sb.ToString();
			}
		}

		public partial class UserDataTable
		{
			/// <summary>The user with the given ID, or null.</summary>
			public UserRow this[Guid userID]
			{
				get { return FindByUserID(userID); }
			}

			/// <summary>The user with the given name (case ignored), or null.</summary>
			public UserRow this[string userName]
			{
				get { return this.FirstOrDefault(u => u.RowState != DataRowState.Deleted && string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase)); }
			}
		}

		public partial class UserRow
		{
			/// <summary>
			/// The password, kept encrypted with the configuration's encryption password while the
			/// password policy stores passwords; setting it also sets the salted hash that log-ins are
			/// checked against.
			/// </summary>
			public string Password
			{
				get
				{
					if (IsPasswordEncryptedNull())
						return null;
					return ((ConfigDataSet)Table.DataSet).Decrypt(PasswordEncrypted);
				}
				set
				{
					if (value == null)
					{
						SetPasswordEncryptedNull();
						SetPasswordHashNull();
					}
					else
					{
						ConfigDataSet config = (ConfigDataSet)Table.DataSet;
						if (config.Globals.StorePasswords)
							PasswordEncrypted = config.Encrypt(value);
						else
							SetPasswordEncryptedNull();
						PasswordHash = Core.PasswordHelper.GetPasswordHash(UserID.ToString(), value);
					}
				}
			}

			/// <summary>True if the user is authenticated by the operating system.</summary>
			public bool IsWindowsUser
			{
				get { return AuthenticationTypeID == SecurityServices.AuthenticationTypeID.WINDOWS.ID; }
			}

			/// <summary>True for the users the server is installed with.</summary>
			public bool Inbuilt
			{
				get { return System; }
			}

			/// <summary>The folders this user owns.</summary>
			public NodeRow[] OwnedNodeRows
			{
				get { return GetNodeRows(); }
			}

			/// <summary>Checks a change before it is made.</summary>
			public void OnRowChanging(object sender, DataRowChangeEventArgs e)
			{
				if (e.Action == DataRowAction.Change && string.IsNullOrWhiteSpace(UserName))
					throw new ConfigException("User names may not be empty.");
			}

			/// <summary>Records when the password was changed.</summary>
			public void OnRowChanged(object sender, DataRowChangeEventArgs e)
			{
				if (e.Action != DataRowAction.Change || !HasVersion(DataRowVersion.Original))
					return;
				UserDataTable t = (UserDataTable)Table;
				bool passwordChanged = !Equals(this[t.PasswordHashColumn, DataRowVersion.Original], this[t.PasswordHashColumn])
					|| !AreRowsSameColumn(t.PasswordEncryptedColumn);
				bool timeChanged = !Equals(this[t.PasswordChangeTimeColumn, DataRowVersion.Original], this[t.PasswordChangeTimeColumn]);
				if (passwordChanged && !timeChanged)
					PasswordChangeTime = DateTime.Now;
			}

			private bool AreRowsSameColumn(DataColumn column)
			{
				object a = this[column, DataRowVersion.Original];
				object b = this[column];
				if (a is byte[] x && b is byte[] y)
					return x.SequenceEqual(y);
				return Equals(a, b);
			}
		}

		public partial class GroupDataTable
		{
			/// <summary>The group with the given ID, or null.</summary>
			public GroupRow this[Guid groupID]
			{
				get { return FindByGroupID(groupID); }
			}

			/// <summary>The group with the given name (normalized, case ignored), or null.</summary>
			public GroupRow this[string name]
			{
				get
				{
					string normalized = GroupRow.Normalize(name);
					return this.FirstOrDefault(g => g.RowState != DataRowState.Deleted && string.Equals(GroupRow.Normalize(g.Name), normalized, StringComparison.OrdinalIgnoreCase));
				}
			}
		}

		public partial class GroupRow
		{
			/// <summary>The form of a group name that names are compared in.</summary>
			public static string Normalize(string name)
			{
				return name == null ? null : name.Trim();
			}
		}

		public partial class NodeRow
		{
			/// <summary>The parent folder, or null for a root.</summary>
			public NodeRow ParentNodeRow
			{
				get
				{
					if (IsParentNodeIDNull())
						return null;
					return ((NodeDataTable)Table).FindByNodeID(ParentNodeID);
				}
			}

			/// <summary>True for the folders the server is installed with.</summary>
			public bool Inbuilt
			{
				get { return System; }
			}

			/// <summary>Refuses a move that would make a folder its own ancestor.</summary>
			public void OnRowChanged(object sender, DataRowChangeEventArgs e)
			{
				if (e.Action != DataRowAction.Change || RowState == DataRowState.Deleted)
					return;
				HashSet<Guid> seen = new HashSet<Guid> { NodeID };
				for (NodeRow parent = ParentNodeRow; parent != null; parent = parent.ParentNodeRow)
				{
					if (!seen.Add(parent.NodeID))
					{
						RejectChanges();
						throw new ConfigException("A folder cannot be moved into itself or one of its subfolders.");
					}
				}
			}
		}

		public partial class NodeTypeDataTable
		{
			/// <summary>Lower-case letters and digits of a type name, for lenient matching.</summary>
			public static string SanitizeString(string s)
			{
				if (s == null)
					return null;
				return new string(s.Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
			}

			/// <summary>
			/// The node type whose name or plug-in class name matches the given type name, or null.
			/// </summary>
			public NodeTypeRow FindMatchingNodeType(string typeName)
			{
				string wanted = SanitizeString(typeName);
				foreach (NodeTypeRow row in this)
				{
					if (row.RowState == DataRowState.Deleted)
						continue;
					if (SanitizeString(row.Name) == wanted)
						return row;
					PlugInRow plugIn = row.PlugInRow;
					if (plugIn != null && (plugIn.ClassName == typeName || SanitizeString(plugIn.ClassName) == wanted))
						return row;
				}
				return null;
			}
		}
	}
}
