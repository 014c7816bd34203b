/*
 * Generates the SQL and parameters that load a typed DataTable from a SQLite table and save it
 * back, and wraps them in a generic table adapter. AdapterCommandBuilder walks the table's columns
 * in order and quotes each name in double quotes. Values are bound through parameters named after
 * the columns, with Original_ and IsNull_ prefixes for values taken from a row's original version.
 * ConfigTableAdapter builds its connection, adapter and single SELECT command lazily on first use,
 * and passes a new connection or transaction on to each of its commands. Fill and GetData install
 * that SELECT before each read, and the Update overloads let the adapter choose INSERT, UPDATE or
 * DELETE from each row's state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Text;
using Devart.Data.SQLite;

namespace EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters
{
	/// <summary>
	/// Builds the SQL commands of a table adapter from the columns of its typed table, in the form the
	/// designer generates them: SELECT of every column; INSERT of every column; UPDATE and DELETE that
	/// match every original value (binary columns excepted), so a row changed in the database since it
	/// was read is reported as a concurrency violation.
	/// </summary>
	internal static class AdapterCommandBuilder
	{
		/// <summary>The SELECT command of all the table's columns.</summary>
		public static SQLiteCommand BuildSelect(DataTable table, string dbTableName, SQLiteConnection connection)
		{
			SQLiteCommand command = new SQLiteCommand();
			command.Connection = connection;
			List<string> names = new List<string>();
			foreach (DataColumn column in table.Columns)
				names.Add(Quote(column.ColumnName));
			// For a table with columns Id and Name and dbTableName "Site", this yields SELECT
			// "Id", "Name" FROM "Site"; the column order is the DataTable's.
			command.CommandText = "SELECT " + string.Join(", ", names) + " FROM " + Quote(dbTableName);
			command.CommandType = CommandType.Text;
			return command;
		}

		/// <summary>An adapter with the table mapping and the INSERT, UPDATE and DELETE commands.</summary>
		public static SQLiteDataAdapter BuildAdapter(DataTable table, string dbTableName, SQLiteConnection connection)
		{
			SQLiteDataAdapter adapter = new SQLiteDataAdapter();
			// "Table" is the source name DbDataAdapter.Fill gives an unnamed result set, so this
			// mapping routes the query's columns, one to one by name, into the typed table.
			DataTableMapping mapping = new DataTableMapping("Table", table.TableName);
			foreach (DataColumn column in table.Columns)
				mapping.ColumnMappings.Add(column.ColumnName, column.ColumnName);
			adapter.TableMappings.Add(mapping);

			// Write commands name the table with the main schema, while the SELECT built by
			// BuildSelect does not.
			string target = "\"main\"." + Quote(dbTableName);
			List<string> names = new List<string>();
			List<string> values = new List<string>();
			List<string> sets = new List<string>();
			foreach (DataColumn column in table.Columns)
			{
				names.Add(Quote(column.ColumnName));
				// The SQL refers to current-value parameters as :Name, matching the parameter
				// names CreateParameter gives without the colon.
				values.Add(":" + column.ColumnName);
				sets.Add(Quote(column.ColumnName) + " = :" + column.ColumnName);
			}

			adapter.DeleteCommand = new SQLiteCommand();
			adapter.DeleteCommand.Connection = connection;
			// The WHERE clause is the same one UPDATE uses, so a row is deleted only if every
			// compared column still holds the value it had when read.
			adapter.DeleteCommand.CommandText = "DELETE FROM " + target + " WHERE " + BuildWhere(table);
			AddOriginalParameters(adapter.DeleteCommand, table);

			adapter.InsertCommand = new SQLiteCommand();
			adapter.InsertCommand.Connection = connection;
			adapter.InsertCommand.CommandText = "INSERT INTO " + target + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", values) + ")";
			// One parameter per column, taken from each row's current version, in the same order
			// as the column list.
			AddCurrentParameters(adapter.InsertCommand, table);

			adapter.UpdateCommand = new SQLiteCommand();
			adapter.UpdateCommand.Connection = connection;
			// SET writes every column, key columns included, and the WHERE clause matches the
			// original values.
			adapter.UpdateCommand.CommandText = "UPDATE " + target + " SET " + string.Join(", ", sets) + " WHERE " + BuildWhere(table);
			AddCurrentParameters(adapter.UpdateCommand, table);
			// Current-value parameters come first, for SET, then the original-value ones, for
			// WHERE, so both appear in the order the SQL text uses them.
			AddOriginalParameters(adapter.UpdateCommand, table);
			return adapter;
		}

		private static string Quote(string name)
		{
			// Only wraps the name in double quotes, SQLite's identifier quoting; the name itself
			// is not changed.
			return "\"" + name + "\"";
		}

		private static bool IsCompared(DataColumn column)
		{
			// Columns of type byte[] are left out of every WHERE clause and get no original-value
			// parameters; any other column type is compared.
			return column.DataType != typeof(byte[]);
		}

		private static string BuildWhere(DataTable table)
		{
			List<string> terms = new List<string>();
			foreach (DataColumn column in table.Columns)
			{
				if (!IsCompared(column))
					continue;
				string name = column.ColumnName;
				// A nullable column needs the IsNull_ test because "x = NULL" is never true in
				// SQL. For column Name this gives ((:IsNull_Name = 1 AND "Name" IS NULL) OR
				// ("Name" = :Original_Name)), and for a non-null Id it gives ("Id" =
				// :Original_Id).
				if (column.AllowDBNull)
					terms.Add("((:IsNull_" + name + " = 1 AND " + Quote(name) + " IS NULL) OR (" + Quote(name) + " = :Original_" + name + "))");
				else
					terms.Add("(" + Quote(name) + " = :Original_" + name + ")");
			}
			// The terms are joined with AND and wrapped once more, for example (("Id" =
			// :Original_Id) AND ((:IsNull_Name = 1 ...))).
			return "(" + string.Join(" AND ", terms) + ")";
		}

		private static void AddCurrentParameters(SQLiteCommand command, DataTable table)
		{
			// Binary columns are included here, so INSERT and SET still write them even though
			// WHERE never compares them.
			foreach (DataColumn column in table.Columns)
				command.Parameters.Add(CreateParameter(column.ColumnName, column, DataRowVersion.Current, false));
		}

		private static void AddOriginalParameters(SQLiteCommand command, DataTable table)
		{
			foreach (DataColumn column in table.Columns)
			{
				if (!IsCompared(column))
					continue;
				if (column.AllowDBNull)
				{
					// For each nullable column, IsNull_ is added just before Original_, in the
					// order the two appear in that column's WHERE term.
					SQLiteParameter isNull = CreateParameter("IsNull_" + column.ColumnName, column, DataRowVersion.Original, true);
					command.Parameters.Add(isNull);
				}
				command.Parameters.Add(CreateParameter("Original_" + column.ColumnName, column, DataRowVersion.Original, false));
			}
		}

		private static SQLiteParameter CreateParameter(string name, DataColumn column, DataRowVersion version, bool nullMapping)
		{
			// Each parameter is bound to a source column and row version, so the adapter fills it
			// from each row it writes rather than being given values by hand.
			SQLiteParameter parameter = new SQLiteParameter();
			parameter.ParameterName = name;
			if (nullMapping)
			{
				// With SourceColumnNullMapping, ADO.NET sets this parameter to 1 when the row's
				// original value is DBNull and to 0 otherwise, which drives the "= 1" test in the
				// WHERE term.
				parameter.DbType = DbType.Int32;
				parameter.SQLiteType = SQLiteType.Int32;
				parameter.SourceColumnNullMapping = true;
			}
			else
			{
				SetType(parameter, column.DataType);
			}
			// Every parameter accepts null, including those of columns that do not allow DBNull.
			parameter.IsNullable = true;
			parameter.SourceColumn = column.ColumnName;
			parameter.SourceVersion = version;
			return parameter;
		}

		private static void SetType(SQLiteParameter parameter, Type type)
		{
			if (type == typeof(Guid))
			{
				parameter.DbType = DbType.Guid;
				parameter.SQLiteType = SQLiteType.Guid;
			}
			else if (type == typeof(bool) || type == typeof(short) || type == typeof(byte))
			{
				// bool, short and byte all travel as 16-bit integers, so a true bool column value
				// is sent as a small integer and not as text.
				parameter.DbType = DbType.Int16;
				parameter.SQLiteType = SQLiteType.Int16;
			}
			else if (type == typeof(int))
			{
				parameter.DbType = DbType.Int32;
				parameter.SQLiteType = SQLiteType.Int32;
			}
			else if (type == typeof(long))
			{
				parameter.DbType = DbType.Int64;
				parameter.SQLiteType = SQLiteType.Int64;
			}
			else if (type == typeof(DateTime))
			{
				parameter.DbType = DbType.DateTime;
				parameter.SQLiteType = SQLiteType.DateTime;
			}
			else if (type == typeof(byte[]))
			{
				parameter.DbType = DbType.Binary;
				parameter.SQLiteType = SQLiteType.Blob;
			}
			else
			{
				// Strings and any type not listed above are sent as text. Only the SQLite type is
				// set here; DbType keeps the parameter's default.
				parameter.SQLiteType = SQLiteType.Text;
			}
		}
	}

	/// <summary>
	/// The connection and commands used to read and save one typed table of the configuration.
	/// </summary>
	[DesignerCategory("code")]
	public class ConfigTableAdapter<TTable> : Component where TTable : DataTable, new()
	{
		/// <summary>
		/// The table's name in the database, which can differ from the typed table's TableName; it
		/// is fixed at construction.
		/// </summary>
		private readonly string dbTableName;
		private SQLiteDataAdapter _adapter;
		private SQLiteConnection _connection;
		private DbTransaction _transaction;
		/// <summary>
		/// Holds the one SELECT command built for the table; Fill and GetData read its index 0.
		/// </summary>
		private SQLiteCommand[] _commandCollection;
		private bool _clearBeforeFill;

		/// <param name="dbTableName">The table's name in the database.</param>
		protected ConfigTableAdapter(string dbTableName)
		{
			this.dbTableName = dbTableName;
			// By default Fill empties the target table first, so it ends up with exactly the rows
			// the query returns.
			this.ClearBeforeFill = true;
		}

		protected internal SQLiteDataAdapter Adapter
		{
			get
			{
				// The adapter is built from the columns of an empty TTable instance, which serves
				// only as a schema template, and takes the connection current at that moment.
				if (this._adapter == null)
					this._adapter = AdapterCommandBuilder.BuildAdapter(new TTable(), dbTableName, this.Connection);
				return this._adapter;
			}
		}

		internal SQLiteConnection Connection
		{
			get
			{
				// Without an assigned connection, one is made from the configured connection
				// string; it is not opened here.
				if (this._connection == null)
					this._connection = new SQLiteConnection(global::EnterpriseDT.Net.FtpServer.Properties.Settings.Default.configConnectionString);
				return this._connection;
			}
			set
			{
				// The field is set first, so if the getter below builds the adapter lazily, it is
				// built on the new connection.
				this._connection = value;
				// The null checks cover commands removed from the adapter; BuildAdapter itself
				// sets all three.
				if (this.Adapter.InsertCommand != null)
					this.Adapter.InsertCommand.Connection = value;
				if (this.Adapter.DeleteCommand != null)
					this.Adapter.DeleteCommand.Connection = value;
				if (this.Adapter.UpdateCommand != null)
					this.Adapter.UpdateCommand.Connection = value;
				foreach (SQLiteCommand command in this.CommandCollection)
					command.Connection = value;
			}
		}

		internal DbTransaction Transaction
		{
			get { return this._transaction; }
			set
			{
				this._transaction = value;
				// Reading CommandCollection here can build the SELECT command for the first time,
				// so it too picks up the transaction.
				foreach (DbCommand command in this.CommandCollection)
					command.Transaction = value;
				if (this.Adapter.DeleteCommand != null)
					((DbCommand)this.Adapter.DeleteCommand).Transaction = value;
				if (this.Adapter.InsertCommand != null)
					((DbCommand)this.Adapter.InsertCommand).Transaction = value;
				if (this.Adapter.UpdateCommand != null)
					((DbCommand)this.Adapter.UpdateCommand).Transaction = value;
			}
		}

		protected SQLiteCommand[] CommandCollection
		{
			get
			{
				if (this._commandCollection == null)
					this._commandCollection = new SQLiteCommand[] { AdapterCommandBuilder.BuildSelect(new TTable(), dbTableName, this.Connection) };
				return this._commandCollection;
			}
		}

		public bool ClearBeforeFill
		{
			get { return this._clearBeforeFill; }
			set { this._clearBeforeFill = value; }
		}

		/// <summary>Reads the whole table into dataTable.</summary>
		public virtual int Fill(TTable dataTable)
		{
			// The SELECT is assigned to the adapter on every call, because the adapter built by
			// BuildAdapter has no select command of its own.
			this.Adapter.SelectCommand = this.CommandCollection[0];
			// With ClearBeforeFill set to false, Fill adds to the rows already present; where the
			// table has a primary key, rows with a matching key are refreshed instead of
			// duplicated.
			if (this.ClearBeforeFill)
				dataTable.Clear();
			// Returns the number of rows the adapter added or refreshed.
			return this.Adapter.Fill(dataTable);
		}

		/// <summary>Reads the whole table into a new DataTable.</summary>
		public virtual TTable GetData()
		{
			this.Adapter.SelectCommand = this.CommandCollection[0];
			// A fresh table is filled, so no clearing is needed and ClearBeforeFill has no effect
			// here.
			TTable dataTable = new TTable();
			this.Adapter.Fill(dataTable);
			return dataTable;
		}

		/// <summary>Writes the added, changed and deleted rows of the table.</summary>
		public virtual int Update(TTable dataTable)
		{
			// Throws a concurrency exception if an UPDATE or DELETE matches no row, that is, if
			// the database row changed since it was read.
			return this.Adapter.Update(dataTable);
		}

		/// <summary>Writes the given rows according to their state.</summary>
		public virtual int Update(DataRow[] dataRows)
		{
			return this.Adapter.Update(dataRows);
		}

		/// <summary>Writes the given row according to its state.</summary>
		public virtual int Update(DataRow dataRow)
		{
			// Wraps the single row in an array so the same adapter path as the array overload is
			// used.
			return this.Adapter.Update(new DataRow[] { dataRow });
		}
	}
}
