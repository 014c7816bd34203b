/*
 * Wraps any IEnumerable assigned through DataSource so it can be enumerated directly. It also
 * reads a named value from a DataRowView column or, for any other object, from a public property
 * found by reflection.
 */
using System;
using System.Collections;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	public class BindingSource : IEnumerable
	{
		private IEnumerable dataSource;

		public BindingSource()
		{
		}

		public object DataSource
		{
			get { return dataSource; }
			set
			{
				var enumerable = value as IEnumerable;
				if (enumerable != null)
				{
					dataSource = enumerable;
				}
				else
				{
					throw new ArgumentException("DataSource must be an IEnumerable");
				}
			}
		}

		public IEnumerator GetEnumerator()
		{
			return dataSource?.GetEnumerator();
		}

		public static object GetValue(object source, string propertyName)
		{
			if (source is System.Data.DataRowView drv)
			{
				return drv[propertyName];
			}

			var property = source.GetType().GetProperty(propertyName);
			// Returns null when the object's type has no property of that name.
			return property?.GetValue(source, null);
		}
	}
}
