// Stand-in for Devart.Data.SQLite.SQLiteConnection (commercial dotConnect for SQLite provider).
// It hands every call on to a System.Data.SQLite connection, whose classes are sealed.

using System;
using System.Data;
using System.Data.Common;
using Inner = System.Data.SQLite;

namespace Devart.Data.SQLite
{
	/// <summary>
	/// A SQLite connection. Connection strings are those of System.Data.SQLite ("Data Source=path;...").
	/// </summary>
	public class SQLiteConnection : DbConnection
	{
		private readonly Inner.SQLiteConnection inner;

		private bool disposed;

		public SQLiteConnection()
		{
			inner = new Inner.SQLiteConnection();
		}

		public SQLiteConnection(string connectionString)
		{
			inner = new Inner.SQLiteConnection(connectionString);
		}

		/// <summary>The System.Data.SQLite connection this one hands on to.</summary>
		internal Inner.SQLiteConnection InnerConnection
		{
			get { return inner; }
		}

		public override string ConnectionString
		{
			get { return inner.ConnectionString; }
			set { inner.ConnectionString = value; }
		}

		public override string Database
		{
			get { return inner.Database; }
		}

		public override string DataSource
		{
			get { return inner.DataSource; }
		}

		public override string ServerVersion
		{
			get { return inner.ServerVersion; }
		}

		public override ConnectionState State
		{
			get { return inner.State; }
		}

		public override void ChangeDatabase(string databaseName)
		{
			inner.ChangeDatabase(databaseName);
		}

		public override void Open()
		{
			inner.Open();
		}

		/// <summary>Closes the connection; closing a disposed connection does nothing, as in the provider.</summary>
		public override void Close()
		{
			if (!disposed)
				inner.Close();
		}

		public new SQLiteTransaction BeginTransaction()
		{
			return (SQLiteTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return new SQLiteTransaction(this, inner.BeginTransaction(isolationLevel));
		}

		public new SQLiteCommand CreateCommand()
		{
			return new SQLiteCommand { Connection = this };
		}

		protected override DbCommand CreateDbCommand()
		{
			return CreateCommand();
		}

		protected override DbProviderFactory DbProviderFactory
		{
			get { return SQLiteProviderFactory.Instance; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner.Dispose();
			disposed = true;
			base.Dispose(disposing);
		}

		/// <summary>Creates an empty database file.</summary>
		public static void CreateFile(string path)
		{
			Inner.SQLiteConnection.CreateFile(path);
		}

		/// <summary>Empties the pool of the given connection's connection string.</summary>
		public static void ClearPool(SQLiteConnection connection)
		{
			Inner.SQLiteConnection.ClearPool(connection.inner);
		}

		/// <summary>Empties all connection pools. The flag (wait for busy connections) has no meaning here.</summary>
		public static void ClearAllPools(bool waitForBusy)
		{
			Inner.SQLiteConnection.ClearAllPools();
		}
	}
}
