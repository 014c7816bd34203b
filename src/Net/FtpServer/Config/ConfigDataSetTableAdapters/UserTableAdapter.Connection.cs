/*
 * Holds the connection, transaction and data adapter that read and write the User table, whose
 * database table is Usr. Adapter, Connection and CommandCollection are each created lazily on
 * first read, and Adapter builds itself from Connection. Setting Connection or Transaction pushes
 * the new value onto the adapter's insert, delete and update commands and onto every command in
 * CommandCollection, so they all run on the same connection and transaction.
 */
using System.Data.Common;
using Devart.Data.SQLite;

namespace EnterpriseDT.Net.FtpServer.Config.ConfigDataSetTableAdapters
{
	/// <summary>
	/// Reads and saves the User table (stored as Usr): the connection, transaction and adapter.
	/// </summary>
	public partial class UserTableAdapter
	{
		private SQLiteDataAdapter _adapter;
		private SQLiteConnection _connection;
		private DbTransaction _transaction;
		private SQLiteCommand[] _commandCollection;
		private bool _clearBeforeFill;

		public UserTableAdapter()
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
				// This must come before the next line: if no adapter exists yet, reading Adapter
				// builds it through the Connection getter, which then already returns the new
				// value.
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
			// If no connection is set yet, reading Connection here creates one first.
			this._adapter = AdapterCommandBuilder.BuildAdapter(new ConfigDataSet.UserDataTable(), "Usr", this.Connection);
		}
	}
}
