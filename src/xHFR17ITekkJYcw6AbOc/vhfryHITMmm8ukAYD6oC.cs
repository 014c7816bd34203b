using System;

namespace xHFR17ITekkJYcw6AbOc
{
	/// <summary>
	/// A directory-listing format of the FTP LIST command: its ID as stored in the site's
	/// ListingFormatID and its name.
	/// </summary>
	internal class vhfryHITMmm8ukAYD6oC
	{
		private static readonly vhfryHITMmm8ukAYD6oC[] formats = {
			new vhfryHITMmm8ukAYD6oC("UNIX", "Unix"),
			new vhfryHITMmm8ukAYD6oC("WINDOWS", "Windows") };

		private vhfryHITMmm8ukAYD6oC(string id, string name)
		{
			ID = id;
			Name = name;
		}

		internal string ID { get; private set; }

		internal string Name { get; private set; }

		/// <summary>
		/// The format with the given ID or name (case-insensitive); Unix for an unset ID.
		/// </summary>
		/// <exception cref="ArgumentException">There is no such format.</exception>
		internal static vhfryHITMmm8ukAYD6oC HSsIT5uX56x(string idOrName)
		{
			if (string.IsNullOrEmpty(idOrName))
				return formats[0];
			foreach (vhfryHITMmm8ukAYD6oC f in formats)
				if (string.Equals(f.ID, idOrName, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(f.Name, idOrName, StringComparison.OrdinalIgnoreCase))
					return f;
			throw new ArgumentException("Unknown listing format: " + idOrName);
		}
	}
}
