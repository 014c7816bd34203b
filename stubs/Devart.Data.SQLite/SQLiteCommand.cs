// Stand-in for Devart.Data.SQLite.SQLiteCommand (commercial dotConnect for SQLite provider).
// Each execution builds a System.Data.SQLite command with copies of this command's parameters.

using System;
using System.Data;
using System.Data.Common;
using Inner = System.Data.SQLite;

namespace Devart.Data.SQLite
{
	/// <summary>
	/// A SQL statement run on a <see cref="SQLiteConnection"/>.
	/// </summary>
	public class SQLiteCommand : DbCommand
	{
		private readonly SQLiteParameterCollection parameters = new SQLiteParameterCollection();
		private SQLiteConnection connection;
		private DbTransaction transaction;
		private string commandText = "";

		public SQLiteCommand()
		{
			CommandType = CommandType.Text;
			UpdatedRowSource = UpdateRowSource.None;
			DesignTimeVisible = true;
		}

		public SQLiteCommand(string commandText) : this()
		{
			CommandText = commandText;
		}

		public SQLiteCommand(string commandText, SQLiteConnection connection) : this(commandText)
		{
			Connection = connection;
		}

		public override string CommandText
		{
			get { return commandText; }
			set { commandText = value ?? ""; }
		}

		public override int CommandTimeout { get; set; } = 30;

		public override CommandType CommandType { get; set; }

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource { get; set; }

		public new SQLiteConnection Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (SQLiteConnection)value; }
		}

		public new SQLiteParameterCollection Parameters
		{
			get { return parameters; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return parameters; }
		}

		public new SQLiteTransaction Transaction
		{
			get { return transaction as SQLiteTransaction; }
			set { transaction = value; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return transaction; }
			set { transaction = value; }
		}

		public override void Cancel()
		{
		}

		public override void Prepare()
		{
		}

		protected override DbParameter CreateDbParameter()
		{
			return new SQLiteParameter();
		}

		public new SQLiteParameter CreateParameter()
		{
			return new SQLiteParameter();
		}

		/// <summary>Builds the System.Data.SQLite command to run.</summary>
		private Inner.SQLiteCommand CreateInner()
		{
			if (connection == null)
				throw new InvalidOperationException("The command has no connection");
			Inner.SQLiteCommand cmd = connection.InnerConnection.CreateCommand();
			cmd.CommandText = commandText;
			cmd.CommandType = CommandType;
			cmd.CommandTimeout = CommandTimeout;
			SQLiteTransaction tx = transaction as SQLiteTransaction;
			if (tx != null)
				cmd.Transaction = tx.InnerTransaction;
			foreach (SQLiteParameter p in parameters)
				cmd.Parameters.Add(p.ToInner());
			return cmd;
		}

		public override int ExecuteNonQuery()
		{
			using (Inner.SQLiteCommand cmd = CreateInner())
				return cmd.ExecuteNonQuery();
		}

		public override object ExecuteScalar()
		{
			using (Inner.SQLiteCommand cmd = CreateInner())
				return cmd.ExecuteScalar();
		}

		public new SQLiteDataReader ExecuteReader()
		{
			return (SQLiteDataReader)ExecuteDbDataReader(CommandBehavior.Default);
		}

		public new SQLiteDataReader ExecuteReader(CommandBehavior behavior)
		{
			return (SQLiteDataReader)ExecuteDbDataReader(behavior);
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			Inner.SQLiteCommand cmd = CreateInner();
			return new SQLiteDataReader(cmd, cmd.ExecuteReader(behavior));
		}
	}
}
