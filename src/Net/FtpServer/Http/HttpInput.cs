using System;
using System.Collections;
using System.Collections.Generic;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// One argument of a query string or form. A name with brackets nests: "user[name]=x"
	/// gives the item "user" with the sub-item "name", and "targets[]=a&amp;targets[]=b" gives
	/// the item "targets" with one unnamed sub-item holding the values a and b.
	/// </summary>
	public class HttpInputItem : IEnumerable<HttpInputItem>
	{
		/// <summary>
		/// Returned for a name that is not present, so lookups can be chained.
		/// </summary>
		public static readonly HttpInputItem Empty = new HttpInputItem(string.Empty, (string)null);

		private readonly string name;
		private readonly List<string> values = new List<string>();
		private readonly OrderedDictionary<string, HttpInputItem> items = new OrderedDictionary<string, HttpInputItem>();

		/// <summary>
		/// Creates an item, with a first value unless value is null.
		/// </summary>
		public HttpInputItem(string name, string value)
		{
			this.name = name;
			if (value != null)
				values.Add(value);
		}

		/// <summary>
		/// Name of the item ("" for the unnamed sub-item of "a[]").
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// The first value, or null if the item has none.
		/// </summary>
		public string Value
		{
			get { return values.Count > 0 ? values[0] : null; }
		}

		/// <summary>
		/// All values given for the item, in order.
		/// </summary>
		public IList<string> Values
		{
			get { return values; }
		}

		/// <summary>
		/// The sub-item of the given name, or <see cref="Empty"/>.
		/// </summary>
		public HttpInputItem this[string subName]
		{
			get
			{
				HttpInputItem item;
				return items.TryGetValue(subName, out item) ? item : Empty;
			}
		}

		/// <summary>
		/// True if a sub-item of the given name exists.
		/// </summary>
		public bool Contains(string subName)
		{
			return items.ContainsKey(subName);
		}

		/// <summary>
		/// Adds a value to the item itself.
		/// </summary>
		public void Add(string value)
		{
			if (this == Empty)
				throw new InvalidOperationException("The empty item cannot be changed");
			values.Add(value);
		}

		/// <summary>
		/// Adds a value to a sub-item, where subName may nest further ("b[c]").
		/// </summary>
		public void Add(string subName, string value)
		{
			if (this == Empty)
				throw new InvalidOperationException("The empty item cannot be changed");
			AddNested(items, subName, value);
		}

		/// <summary>
		/// Adds a value under a possibly bracketed name to a set of items.
		/// </summary>
		internal static void AddNested(OrderedDictionary<string, HttpInputItem> items, string name, string value)
		{
			string head = name;
			string rest = null;
			int open = name.IndexOf('[');
			if (open >= 0)
			{
				int close = name.IndexOf(']', open);
				if (close > open)
				{
					head = name.Substring(0, open);
					// "a[b][c]" leaves "b[c]" for the sub-item; "a[]" leaves "".
					rest = name.Substring(open + 1, close - open - 1) + name.Substring(close + 1);
				}
			}
			HttpInputItem item;
			if (!items.TryGetValue(head, out item))
			{
				item = new HttpInputItem(head, (string)null);
				items[head] = item;
			}
			if (rest == null)
				item.values.Add(value);
			else
				AddNested(item.items, rest, value);
		}

		/// <inheritdoc/>
		public IEnumerator<HttpInputItem> GetEnumerator()
		{
			return items.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			return name + "=" + string.Join(",", values);
		}
	}

	/// <summary>
	/// The arguments of a query string or form body, by name in the order given.
	/// </summary>
	public class HttpInput : IEnumerable<HttpInputItem>
	{
		/// <summary>
		/// An input without arguments.
		/// </summary>
		public static readonly HttpInput Empty = new HttpInput("Empty", string.Empty).Lock();

		private readonly string name;
		private readonly string raw;
		private readonly OrderedDictionary<string, HttpInputItem> items = new OrderedDictionary<string, HttpInputItem>();
		private bool readOnly;

		/// <summary>
		/// Creates an empty input.
		/// </summary>
		/// <param name="name">what the input is ("QueryString", "form")</param>
		/// <param name="raw">the text it was parsed from</param>
		public HttpInput(string name, string raw)
		{
			this.name = name;
			this.raw = raw;
		}

		/// <summary>
		/// What the input is ("QueryString", "form").
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// The text the input was parsed from.
		/// </summary>
		public string Raw
		{
			get { return raw; }
		}

		/// <summary>
		/// Adds a value under a possibly bracketed name.
		/// </summary>
		public void Add(string itemName, string value)
		{
			if (itemName == null)
				throw new ArgumentNullException("itemName");
			if (readOnly)
				throw new InvalidOperationException("The shared empty input cannot be changed");
			HttpInputItem.AddNested(items, itemName, value);
		}

		/// <summary>
		/// Makes the input read-only (for the shared empty instances) and returns it.
		/// </summary>
		internal HttpInput Lock()
		{
			readOnly = true;
			return this;
		}

		/// <summary>
		/// True once the input is read-only.
		/// </summary>
		internal bool IsReadOnly
		{
			get { return readOnly; }
		}

		/// <summary>
		/// True if an argument of the given (top-level) name exists.
		/// </summary>
		public bool Contains(string itemName)
		{
			return items.ContainsKey(itemName);
		}

		/// <summary>
		/// The argument of the given name, or <see cref="HttpInputItem.Empty"/>.
		/// </summary>
		public HttpInputItem this[string itemName]
		{
			get
			{
				HttpInputItem item;
				return items.TryGetValue(itemName, out item) ? item : HttpInputItem.Empty;
			}
		}

		/// <summary>
		/// Number of top-level arguments.
		/// </summary>
		public int Count
		{
			get { return items.Count; }
		}

		/// <inheritdoc/>
		public IEnumerator<HttpInputItem> GetEnumerator()
		{
			return items.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
