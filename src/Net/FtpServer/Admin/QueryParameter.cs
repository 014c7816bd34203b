using System;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Query parameter.
	/// </summary>
	[Serializable]
	public class QueryParameter
	{
		private readonly String name;
		private readonly object value;

		/// <summary>
		/// Construct.
		/// </summary>
		/// <param name="name">Name of parameter</param>
		/// <param name="value">Parameter value</param>
		public QueryParameter(String name, object value)
		{
			this.name = name;
			this.value = value;
		}

		/// <summary>
		/// Gets the name of the paramater.
		/// </summary>
		public String Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets the value of the paramater.
		/// </summary>
		public Object Value
		{
			get { return this.value; }
		}

		/// <summary>
		/// Render to string
		/// </summary>
		public override String ToString() 
		{
			// A null value prints as "name=".
			return $"{this.Name}={this.Value}";
		}
	}
}
