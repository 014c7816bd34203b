// Stand-in for Devart.Data.SQLite.SQLiteParameter (commercial dotConnect for SQLite provider), over System.Data.SQLite.

using System;
using System.Data;
using System.Data.Common;

namespace Devart.Data.SQLite
{
	/// <summary>
	/// A command parameter. Its value is copied into a System.Data.SQLite parameter when the command runs.
	/// </summary>
	public class SQLiteParameter : DbParameter
	{
		private DbType dbType = DbType.String;
		private bool dbTypeSet;
		private SQLiteType sqliteType = SQLiteType.Text;
		private string parameterName = "";
		private string sourceColumn = "";
		private object value;

		public SQLiteParameter()
		{
			SourceVersion = DataRowVersion.Current;
			Direction = ParameterDirection.Input;
		}

		public SQLiteParameter(string name, SQLiteType type) : this()
		{
			ParameterName = name;
			SQLiteType = type;
		}

		public SQLiteParameter(string name, object value) : this()
		{
			ParameterName = name;
			Value = value;
		}

		/// <summary>The provider type. Setting it also sets DbType unless DbType was given.</summary>
		public SQLiteType SQLiteType
		{
			get { return sqliteType; }
			set
			{
				sqliteType = value;
				if (!dbTypeSet)
					dbType = ToDbType(value);
			}
		}

		public override DbType DbType
		{
			get { return dbType; }
			set { dbType = value; dbTypeSet = true; }
		}

		public override ParameterDirection Direction { get; set; }

		public override bool IsNullable { get; set; }

		public override string ParameterName
		{
			get { return parameterName; }
			set { parameterName = value ?? ""; }
		}

		public override int Size { get; set; }

		public override string SourceColumn
		{
			get { return sourceColumn; }
			set { sourceColumn = value ?? ""; }
		}

		public override bool SourceColumnNullMapping { get; set; }

		public override DataRowVersion SourceVersion { get; set; }

		public override object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override void ResetDbType()
		{
			dbTypeSet = false;
			dbType = ToDbType(sqliteType);
		}

		internal static DbType ToDbType(SQLiteType type)
		{
			switch (type)
			{
				case SQLiteType.DateTime: return DbType.DateTime;
				case SQLiteType.Int32: return DbType.Int32;
				case SQLiteType.Int16: return DbType.Int16;
				case SQLiteType.Guid: return DbType.Guid;
				case SQLiteType.Int64: return DbType.Int64;
				case SQLiteType.Double: return DbType.Double;
				case SQLiteType.Blob: return DbType.Binary;
				default: return DbType.String;
			}
		}

		/// <summary>Builds the System.Data.SQLite parameter that carries this one's value.</summary>
		internal System.Data.SQLite.SQLiteParameter ToInner()
		{
			object v = value ?? DBNull.Value;
			DbType t = dbType;
			if (v is bool b && (t == DbType.Int16 || t == DbType.Int32 || t == DbType.Int64))
				v = b ? 1 : 0;
			System.Data.SQLite.SQLiteParameter p = new System.Data.SQLite.SQLiteParameter(parameterName, t);
			p.Direction = Direction;
			p.Value = v;
			return p;
		}
	}
}
