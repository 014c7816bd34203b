// Stand-in for Devart.Data.SQLite.SQLiteType (commercial dotConnect for SQLite provider), over System.Data.SQLite.

namespace Devart.Data.SQLite
{
	/// <summary>
	/// Column types of the SQLite provider. The numbers are the ones the generated table adapters
	/// cast to (3 text, 10 date/time, 20 integer, 30 small integer used for booleans, 40 GUID).
	/// </summary>
	public enum SQLiteType
	{
		Text = 3,
		DateTime = 10,
		Int32 = 20,
		Int16 = 30,
		Guid = 40,
		Int64 = 50,
		Double = 60,
		Blob = 70
	}
}
