/*
 * Loads and saves the Site table of a SQLite configuration store through one lazily built data
 * adapter. The connection comes from the configConnectionString setting on first use, and the
 * adapter and the single select command are then built against it. Fill and GetData point the
 * adapter at that select command before reading. The Update overloads send changed rows back
 * through the adapter. Setting Connection or Transaction copies the value onto every command.
 */
using System.Data;
using System.Data.Common;
using Devart.Data.SQLite;

namespace EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters
{
	/// <summary>
	/// Reads and saves the Site table: the connection, transaction, adapter, Fill and batch Update.
	/// </summary>
	public partial class SiteTableAdapter
	{
		private SQLiteDataAdapter _adapter;
		private SQLiteConnection _connection;
		private DbTransaction _transaction;
		private SQLiteCommand[] _commandCollection;
		/// <summary>
		/// The constructor sets this to true, so by default Fill empties the target table before
		/// reading and replaces its rows rather than appending to them.
		/// </summary>
		private bool _clearBeforeFill;

		public SiteTableAdapter()
		{
			this.ClearBeforeFill = true;
		}

		protected internal SQLiteDataAdapter Adapter
		{
			get
			{
				if (this._adapter == null)
					this.InitAdapter();
				return this._adapter;
			}
		}

		internal SQLiteConnection Connection
		{
			get
			{
				if (this._connection == null)
					this.InitConnection();
				return this._connection;
			}
			set
			{
				// The field is stored before Adapter is read, so an adapter that is still null
				// gets built against this new connection rather than one from settings.
				this._connection = value;
				this.Adapter.InsertCommand.Connection = value;
				this.Adapter.DeleteCommand.Connection = value;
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
				// Reading CommandCollection and Adapter builds them if they are still null, so
				// every command gets the transaction even when it is set before any read.
				foreach (DbCommand command in this.CommandCollection)
					command.Transaction = value;
				((DbCommand)this.Adapter.DeleteCommand).Transaction = value;
				((DbCommand)this.Adapter.InsertCommand).Transaction = value;
				((DbCommand)this.Adapter.UpdateCommand).Transaction = value;
			}
		}

		protected SQLiteCommand[] CommandCollection
		{
			get
			{
				if (this._commandCollection == null)
					this.InitCommandCollection();
				return this._commandCollection;
			}
		}

		public bool ClearBeforeFill
		{
			get { return this._clearBeforeFill; }
			set { this._clearBeforeFill = value; }
		}

		private void InitAdapter()
		{
			this._adapter = AdapterCommandBuilder.BuildAdapter(new ConfigDataSet.SiteDataTable(), "Site", this.Connection);
		}

		private void InitConnection()
		{
			this._connection = new SQLiteConnection(global::EnterpriseDT.Net.FtpServer.Properties.Settings.Default.configConnectionString);
		}

		private void InitCommandCollection()
		{
			this._commandCollection = new SQLiteCommand[] { AdapterCommandBuilder.BuildSelect(new ConfigDataSet.SiteDataTable(), "Site", this.Connection) };
		}

		/// <summary>Reads the whole table into dataTable.</summary>
		public virtual int Fill(ConfigDataSet.SiteDataTable dataTable)
		{
			// The select command is reassigned on each call and is element 0, the only command in
			// the collection.
			this.Adapter.SelectCommand = this.CommandCollection[0];
			if (this.ClearBeforeFill)
				dataTable.Clear();
			return this.Adapter.Fill(dataTable);
		}

		/// <summary>Reads the whole table into a new DataTable.</summary>
		public virtual ConfigDataSet.SiteDataTable GetData()
		{
			// ClearBeforeFill is not checked because the table is newly created and already empty.
			this.Adapter.SelectCommand = this.CommandCollection[0];
			ConfigDataSet.SiteDataTable dataTable = new ConfigDataSet.SiteDataTable();
			this.Adapter.Fill(dataTable);
			return dataTable;
		}

		public virtual int Update(ConfigDataSet.SiteDataTable dataTable)
		{
			return this.Adapter.Update(dataTable);
		}

		public virtual int Update(ConfigDataSet dataSet)
		{
			return this.Adapter.Update(dataSet, "Site");
		}

		public virtual int Update(DataRow dataRow)
		{
			// A single row is wrapped in a one-element array so it goes through the same batch
			// Update.
			return this.Adapter.Update(new DataRow[] { dataRow });
		}

		public virtual int Update(DataRow[] dataRows)
		{
			return this.Adapter.Update(dataRows);
		}
	}
}
