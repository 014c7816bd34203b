using System.Data;
using Devart.Data.SQLite;

namespace EnterpriseDT.Net.FtpServer.Config.ADO
{
	/// <summary>
	/// Opens connections to configuration databases.
	/// </summary>
	internal static class SQLiteConnectionFactory
	{
		/// <summary>
		/// The connection string for a database file. Date-times are written without a time-zone
		/// suffix, so a value read back and written again compares equal in the adapters' checks.
		/// </summary>
		public static string GetConnectionString(string path)
		{
			return "Data Source=" + path + ";DateTimeFormatString=yyyy-MM-dd HH:mm:ss.FFFFFFF;Pooling=True";
		}

		/// <summary>A new, closed connection to the database file.</summary>
		public static IDbConnection CreateConnection(string path)
		{
			return new SQLiteConnection(GetConnectionString(path));
		}
	}
}

namespace DatabaseAccess
{
	/// <summary>
	/// Opens connections to the configuration database.
	/// </summary>
	internal static class ConnectionFactory
	{
		/// <summary>A new, closed connection to the database file.</summary>
		public static IDbConnection CreateConnection(string path)
		{
			return EnterpriseDT.Net.FtpServer.Config.ADO.SQLiteConnectionFactory.CreateConnection(path);
		}
	}
}
