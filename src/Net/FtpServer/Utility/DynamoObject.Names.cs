using System.Collections.Generic;
using System.Linq;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// The part of a dynamic object that tells which members it has, for code that applies
	/// values by name (e.g. JSON sent to the admin API).
	/// </summary>
	public abstract partial class DynamoObject
	{
		/// <summary>
		/// Names of the properties and fields (not the methods).
		/// </summary>
		public IEnumerable<string> PropertyNames
		{
			get { return properties.Keys.Concat(fields.Keys).ToList(); }
		}

		/// <summary>
		/// True if the named member is a property holding an array of values.
		/// </summary>
		public bool IsArrayProperty(string key)
		{
			ObjectProperty prop;
			if (!properties.TryGetValue(key, out prop))
				return false;
			System.Type type = prop.GetType();
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ArrayProperty<>);
		}
	}
}
