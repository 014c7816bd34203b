// Stand-in for Devart.Data.SQLite.SQLiteProviderFactory (commercial dotConnect for SQLite provider).

using System.Data.Common;

namespace Devart.Data.SQLite
{
	/// <summary>
	/// Creates the provider's connections, commands, parameters and adapters.
	/// </summary>
	public sealed class SQLiteProviderFactory : DbProviderFactory
	{
		public static readonly SQLiteProviderFactory Instance = new SQLiteProviderFactory();

		private SQLiteProviderFactory()
		{
		}

		public override DbConnection CreateConnection()
		{
			return new SQLiteConnection();
		}

		public override DbCommand CreateCommand()
		{
			return new SQLiteCommand();
		}

		public override DbParameter CreateParameter()
		{
			return new SQLiteParameter();
		}

		public override DbDataAdapter CreateDataAdapter()
		{
			return new SQLiteDataAdapter();
		}
	}
}
