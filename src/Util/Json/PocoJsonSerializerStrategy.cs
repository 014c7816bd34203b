namespace EnterpriseDT.Util.Json
{
	/// <summary>
	/// How <see cref="JsonSerializer"/> maps the public properties of plain objects to JSON keys.
	/// </summary>
	public class PocoJsonSerializerStrategy
	{
		/// <summary>
		/// If true, JSON keys are the property names with their first letter in lower case.
		/// </summary>
		public bool LowerCamelCase { get; set; }
	}
}
