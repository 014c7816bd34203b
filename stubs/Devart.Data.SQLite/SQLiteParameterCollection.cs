// Stand-in for Devart.Data.SQLite.SQLiteParameterCollection (commercial dotConnect for SQLite provider).

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Devart.Data.SQLite
{
	/// <summary>
	/// The parameters of a <see cref="SQLiteCommand"/>.
	/// </summary>
	public class SQLiteParameterCollection : DbParameterCollection
	{
		private readonly List<SQLiteParameter> list = new List<SQLiteParameter>();
		private readonly object syncRoot = new object();

		public new SQLiteParameter this[int index]
		{
			get { return list[index]; }
			set { list[index] = value; }
		}

		public new SQLiteParameter this[string name]
		{
			get { return (SQLiteParameter)GetParameter(name); }
			set { SetParameter(name, value); }
		}

		public SQLiteParameter Add(SQLiteParameter parameter)
		{
			list.Add(parameter);
			return parameter;
		}

		public SQLiteParameter Add(string name, SQLiteType type)
		{
			return Add(new SQLiteParameter(name, type));
		}

		public SQLiteParameter AddWithValue(string name, object value)
		{
			return Add(new SQLiteParameter(name, value));
		}

		public override int Add(object value)
		{
			list.Add((SQLiteParameter)value);
			return list.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (object value in values)
				Add(value);
		}

		public override void Clear()
		{
			list.Clear();
		}

		public override bool Contains(object value)
		{
			return list.Contains(value as SQLiteParameter);
		}

		public override bool Contains(string value)
		{
			return IndexOf(value) >= 0;
		}

		public override void CopyTo(Array array, int index)
		{
			((ICollection)list).CopyTo(array, index);
		}

		public override int Count
		{
			get { return list.Count; }
		}

		public override IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

		protected override DbParameter GetParameter(int index)
		{
			return list[index];
		}

		protected override DbParameter GetParameter(string parameterName)
		{
			int i = IndexOf(parameterName);
			if (i < 0)
				throw new IndexOutOfRangeException("No parameter named " + parameterName);
			return list[i];
		}

		public override int IndexOf(object value)
		{
			return list.IndexOf(value as SQLiteParameter);
		}

		public override int IndexOf(string parameterName)
		{
			string name = Strip(parameterName);
			return list.FindIndex(p => string.Equals(Strip(p.ParameterName), name, StringComparison.OrdinalIgnoreCase));
		}

		private static string Strip(string name)
		{
			return name != null && name.Length > 0 && (name[0] == ':' || name[0] == '@' || name[0] == '$') ? name.Substring(1) : name;
		}

		public override void Insert(int index, object value)
		{
			list.Insert(index, (SQLiteParameter)value);
		}

		public override void Remove(object value)
		{
			list.Remove((SQLiteParameter)value);
		}

		public override void RemoveAt(int index)
		{
			list.RemoveAt(index);
		}

		public override void RemoveAt(string parameterName)
		{
			list.RemoveAt(IndexOf(parameterName));
		}

		protected override void SetParameter(int index, DbParameter value)
		{
			list[index] = (SQLiteParameter)value;
		}

		protected override void SetParameter(string parameterName, DbParameter value)
		{
			int i = IndexOf(parameterName);
			if (i < 0)
				list.Add((SQLiteParameter)value);
			else
				list[i] = (SQLiteParameter)value;
		}

		public override object SyncRoot
		{
			get { return syncRoot; }
		}
	}
}
