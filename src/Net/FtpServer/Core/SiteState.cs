using System.Collections.Generic;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Named values that a running site keeps between sessions. Safe for use from several
	/// threads; a name never set reads as null.
	/// </summary>
	internal class SiteState
	{
		private Dictionary<string, object> values = new Dictionary<string, object>();

		internal object this[string name]
		{
			get
			{
				lock (values)
				{
					object value;
					return values.TryGetValue(name, out value) ? value : null;
				}
			}
			set
			{
				lock (values)
				{
					if (value == null)
						values.Remove(name);
					else
						values[name] = value;
				}
			}
		}
	}
}
