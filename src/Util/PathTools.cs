using System.Collections.Generic;

namespace EnterpriseDT.Util
{
	/// <summary>
	/// Helpers for virtual paths (separated by '/').
	/// </summary>
	public static class PathTools
	{
		/// <summary>
		/// The names in the path, outermost first, without empty elements; e.g. "/config/Site/"
		/// gives "config", "Site".
		/// </summary>
		public static List<string> GetPathElements(string path)
		{
			List<string> elements = new List<string>();
			if (path == null)
				return elements;
			foreach (string element in path.Split('/'))
			{
				if (element.Length > 0)
					elements.Add(element);
			}
			return elements;
		}
	}
}
