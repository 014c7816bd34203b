using System;
using System.Collections.Generic;
using System.Linq;

namespace EnterpriseDT.Util
{
	/// <summary>
	/// Joins values into, and splits them out of, delimited lists such as "a, b, c".
	/// </summary>
	public static class CommaSeparatedList
	{
		/// <summary>The order the values are listed in.</summary>
		public enum SortOrder
		{
			None,
			Ascending,
			Descending
		}

		/// <summary>Joins the values with ", ".</summary>
		public static string ToString(IEnumerable<string> values)
		{
			return ToString(values, ", ");
		}

		/// <summary>Joins the objects' string forms with ", ".</summary>
		public static string ToString(System.Collections.IEnumerable values)
		{
			return ToString(values, ", ");
		}

		/// <summary>Joins the objects' string forms with the given separator.</summary>
		public static string ToString(System.Collections.IEnumerable values, string separator)
		{
			var list = new List<string>();
			foreach (object value in values)
				list.Add(Convert.ToString(value));
			return ToString(list, separator);
		}

		/// <summary>Joins the values with the given separator.</summary>
		public static string ToString(IEnumerable<string> values, string separator)
		{
			return values == null ? "" : string.Join(separator, values);
		}

		/// <summary>Joins the values, sorted as asked, each written by the given function.</summary>
		public static string ToString<T>(IEnumerable<T> values, string separator, SortOrder order, Func<T, string> toString)
		{
			if (values == null)
				return "";
			IEnumerable<T> sorted = values;
			if (order == SortOrder.Ascending)
				sorted = values.OrderBy(v => v);
			else if (order == SortOrder.Descending)
				sorted = values.OrderByDescending(v => v);
			return string.Join(separator, sorted.Select(toString));
		}

		/// <summary>Splits a comma-separated list, trimming the items and dropping empty ones.</summary>
		public static List<string> FromString(string list)
		{
			return new List<string>(FromString(list, ","));
		}

		/// <summary>Splits a list at the given separator, trimming the items and dropping empty ones.</summary>
		public static string[] FromString(string list, string separator)
		{
			if (string.IsNullOrEmpty(list))
				return new string[0];
			return list.Split(new string[] { separator }, StringSplitOptions.None)
				.Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
		}
	}
}
