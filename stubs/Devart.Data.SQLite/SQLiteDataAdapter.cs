// Stand-in for Devart.Data.SQLite.SQLiteDataAdapter (commercial dotConnect for SQLite provider).
// The provider-neutral DbDataAdapter does the work; the commands are the stand-in's SQLiteCommand.

using System.Data.Common;

namespace Devart.Data.SQLite
{
	/// <summary>
	/// Fills DataTables from, and writes their changes to, a SQLite database.
	/// </summary>
	public class SQLiteDataAdapter : DbDataAdapter
	{
		public SQLiteDataAdapter()
		{
		}

		public SQLiteDataAdapter(SQLiteCommand selectCommand)
		{
			SelectCommand = selectCommand;
		}

		public new SQLiteCommand SelectCommand
		{
			get { return (SQLiteCommand)base.SelectCommand; }
			set { base.SelectCommand = value; }
		}

		public new SQLiteCommand InsertCommand
		{
			get { return (SQLiteCommand)base.InsertCommand; }
			set { base.InsertCommand = value; }
		}

		public new SQLiteCommand UpdateCommand
		{
			get { return (SQLiteCommand)base.UpdateCommand; }
			set { base.UpdateCommand = value; }
		}

		public new SQLiteCommand DeleteCommand
		{
			get { return (SQLiteCommand)base.DeleteCommand; }
			set { base.DeleteCommand = value; }
		}
	}
}
