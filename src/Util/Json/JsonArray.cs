using System.Collections.Generic;

namespace EnterpriseDT.Util.Json
{
	/// <summary>
	/// A JSON array.
	/// </summary>
	public class JsonArray : List<object>
	{
		/// <summary>Creates an empty array.</summary>
		public JsonArray()
		{
		}

		/// <summary>Creates an array holding the given values.</summary>
		public JsonArray(IEnumerable<object> values) : base(values)
		{
		}

		/// <summary>
		/// A deep copy: nested objects and arrays are copied too, other values are shared.
		/// </summary>
		public JsonArray Clone()
		{
			JsonArray copy = new JsonArray();
			foreach (object value in this)
				copy.Add(JsonObject.CloneValue(value));
			return copy;
		}
	}
}
