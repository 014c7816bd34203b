using System;
using System.Data;

namespace EnterpriseDT.Net.FtpServer.Extensions.Gateway
{
	/// <summary>
	/// Settings of the gateway plug-ins, stored as XML: the outside servers the gateway
	/// authenticator tries (Authenticator table) and the connection of a gateway folder (Node
	/// table).
	/// </summary>
	public class GatewayDataSet : DataSet
	{
		private readonly AuthenticatorDataTable tableAuthenticator;
		private readonly NodeDataTable tableNode;

		/// <summary>Creates the data set with its two empty tables.</summary>
		public GatewayDataSet()
		{
			DataSetName = "GatewayDataSet";
			tableAuthenticator = new AuthenticatorDataTable();
			tableNode = new NodeDataTable();
			Tables.Add(tableAuthenticator);
			Tables.Add(tableNode);
		}

		/// <summary>The outside servers of the gateway authenticator.</summary>
		public AuthenticatorDataTable Authenticator
		{
			get { return tableAuthenticator; }
		}

		/// <summary>The settings of gateway folders (one row per folder).</summary>
		public NodeDataTable Node
		{
			get { return tableNode; }
		}

		/// <summary>
		/// An outside server to log in to: its name, the order it is tried in and its connection
		/// settings (connection XML).
		/// </summary>
		public class AuthenticatorDataTable : TypedTableBase<AuthenticatorRow>
		{
			internal AuthenticatorDataTable() : base()
			{
				TableName = "Authenticator";
				DataColumn id = Columns.Add("AuthenticatorID", typeof(Guid));
				Columns.Add("Name", typeof(string));
				Columns.Add("Connection", typeof(string));
				Columns.Add("Order", typeof(int)).DefaultValue = 0;
				PrimaryKey = new DataColumn[] { id };
			}

			/// <summary>The number of rows.</summary>
			public int Count
			{
				get { return Rows.Count; }
			}

			/// <summary>The row at the index.</summary>
			public AuthenticatorRow this[int index]
			{
				get { return (AuthenticatorRow)Rows[index]; }
			}

			/// <summary>Adds a server with the given ID, name and connection XML.</summary>
			public AuthenticatorRow AddAuthenticatorRow(Guid authenticatorID, string name, string connection)
			{
				AuthenticatorRow row = (AuthenticatorRow)NewRow();
				row.ItemArray = new object[] { authenticatorID, name, connection, 0 };
				Rows.Add(row);
				return row;
			}

			protected override Type GetRowType()
			{
				return typeof(AuthenticatorRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new AuthenticatorRow(builder);
			}

			protected override DataTable CreateInstance()
			{
				return new AuthenticatorDataTable();
			}
		}

		/// <summary>An outside server of the gateway authenticator.</summary>
		public class AuthenticatorRow : DataRow
		{
			internal AuthenticatorRow(DataRowBuilder builder) : base(builder)
			{
			}

			public Guid AuthenticatorID
			{
				get { return (Guid)this["AuthenticatorID"]; }
				set { this["AuthenticatorID"] = value; }
			}

			public string Name
			{
				get { return (string)this["Name"]; }
				set { this["Name"] = value; }
			}

			/// <summary>The connection settings (connection XML).</summary>
			public string Connection
			{
				get { return (string)this["Connection"]; }
				set { this["Connection"] = value; }
			}

			/// <summary>Servers are tried in ascending order.</summary>
			public int Order
			{
				get { return (int)this["Order"]; }
				set { this["Order"] = value; }
			}
		}

		/// <summary>
		/// The settings of a gateway folder: whether it uses a connection of its own (else the
		/// user's gateway login) and whether it maps to a fixed directory.
		/// </summary>
		public class NodeDataTable : TypedTableBase<NodeRow>
		{
			internal NodeDataTable() : base()
			{
				TableName = "Node";
				DataColumn id = Columns.Add("NodeID", typeof(Guid));
				Columns.Add("UseSpecifiedConnection", typeof(bool)).DefaultValue = false;
				Columns.Add("SpecifiedConnection", typeof(string));
				Columns.Add("MapToSpecificDir", typeof(bool)).DefaultValue = false;
				Columns.Add("SpecifiedDir", typeof(string));
				PrimaryKey = new DataColumn[] { id };
			}

			/// <summary>The number of rows.</summary>
			public int Count
			{
				get { return Rows.Count; }
			}

			/// <summary>The row at the index.</summary>
			public NodeRow this[int index]
			{
				get { return (NodeRow)Rows[index]; }
			}

			/// <summary>A new detached row.</summary>
			public NodeRow NewNodeRow()
			{
				return (NodeRow)NewRow();
			}

			/// <summary>Adds the row to the table.</summary>
			public void AddNodeRow(NodeRow row)
			{
				Rows.Add(row);
			}

			protected override Type GetRowType()
			{
				return typeof(NodeRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new NodeRow(builder);
			}

			protected override DataTable CreateInstance()
			{
				return new NodeDataTable();
			}
		}

		/// <summary>The settings of a gateway folder.</summary>
		public class NodeRow : DataRow
		{
			internal NodeRow(DataRowBuilder builder) : base(builder)
			{
			}

			public Guid NodeID
			{
				get { return (Guid)this["NodeID"]; }
				set { this["NodeID"] = value; }
			}

			/// <summary>True if the folder uses its own connection, false for the user's login.</summary>
			public bool UseSpecifiedConnection
			{
				get { return (bool)this["UseSpecifiedConnection"]; }
				set { this["UseSpecifiedConnection"] = value; }
			}

			/// <summary>The folder's own connection (connection XML).</summary>
			public string SpecifiedConnection
			{
				get { return IsNull("SpecifiedConnection") ? null : (string)this["SpecifiedConnection"]; }
				set { this["SpecifiedConnection"] = value; }
			}

			/// <summary>True if the folder maps to SpecifiedDir on the server.</summary>
			public bool MapToSpecificDir
			{
				get { return (bool)this["MapToSpecificDir"]; }
				set { this["MapToSpecificDir"] = value; }
			}

			/// <summary>The server directory the folder maps to.</summary>
			public string SpecifiedDir
			{
				get { return (string)this["SpecifiedDir"]; }
				set { this["SpecifiedDir"] = value; }
			}

			public bool IsSpecifiedDirNull()
			{
				return IsNull("SpecifiedDir");
			}
		}
	}
}
