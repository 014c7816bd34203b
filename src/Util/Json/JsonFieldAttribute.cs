using System;

namespace EnterpriseDT.Util.Json
{
	/// <summary>
	/// Gives the JSON key a property or field is written under by <see cref="JsonSerializer"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class JsonFieldAttribute : Attribute
	{
		private readonly string name;

		/// <summary>Writes the member under the given key.</summary>
		public JsonFieldAttribute(string name)
		{
			this.name = name;
		}

		/// <summary>The JSON key.</summary>
		public string Name
		{
			get { return name; }
		}
	}
}
