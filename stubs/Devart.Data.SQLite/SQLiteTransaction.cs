// Stand-in for Devart.Data.SQLite.SQLiteTransaction (commercial dotConnect for SQLite provider), over System.Data.SQLite.

using System.Data;
using System.Data.Common;
using Inner = System.Data.SQLite;

namespace Devart.Data.SQLite
{
	/// <summary>
	/// A transaction on a <see cref="SQLiteConnection"/>.
	/// </summary>
	public class SQLiteTransaction : DbTransaction
	{
		private readonly SQLiteConnection connection;
		private readonly Inner.SQLiteTransaction inner;

		internal SQLiteTransaction(SQLiteConnection connection, Inner.SQLiteTransaction inner)
		{
			this.connection = connection;
			this.inner = inner;
		}

		internal Inner.SQLiteTransaction InnerTransaction
		{
			get { return inner; }
		}

		public new SQLiteConnection Connection
		{
			get { return connection; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
		}

		public override IsolationLevel IsolationLevel
		{
			get { return inner.IsolationLevel; }
		}

		public override void Commit()
		{
			inner.Commit();
		}

		public override void Rollback()
		{
			inner.Rollback();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
