using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Trigger
{
	/// <summary>
	/// The objects a trigger script sees for one event, by name (e.g. "event").
	/// </summary>
	public class TriggerScriptEvent
	{
		private readonly Dictionary<string, Dynamo> objects = new Dictionary<string, Dynamo>();

		/// <summary>
		/// The object of the given name, created empty on first use.
		/// </summary>
		public Dynamo Dynamo(string name)
		{
			Dynamo d;
			if (!objects.TryGetValue(name, out d))
			{
				d = new Dynamo();
				objects[name] = d;
			}
			return d;
		}

		/// <summary>Names and objects, to be put into the script's scope.</summary>
		public IEnumerable<KeyValuePair<string, Dynamo>> Objects
		{
			get { return objects; }
		}
	}
}
