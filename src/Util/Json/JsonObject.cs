using System.Collections.Generic;

namespace EnterpriseDT.Util.Json
{
	/// <summary>
	/// A JSON object: its members by name.
	/// </summary>
	public class JsonObject : Dictionary<string, object>
	{
		/// <summary>Creates an empty object.</summary>
		public JsonObject()
		{
		}

		/// <summary>Creates an object holding the given members.</summary>
		public JsonObject(IDictionary<string, object> members) : base(members)
		{
		}

		/// <summary>
		/// A deep copy: nested objects and arrays are copied too, other values are shared.
		/// </summary>
		public JsonObject Clone()
		{
			JsonObject copy = new JsonObject();
			foreach (KeyValuePair<string, object> pair in this)
				copy[pair.Key] = CloneValue(pair.Value);
			return copy;
		}

		internal static object CloneValue(object value)
		{
			if (value is JsonObject)
				return ((JsonObject)value).Clone();
			if (value is JsonArray)
				return ((JsonArray)value).Clone();
			return value;
		}
	}
}
