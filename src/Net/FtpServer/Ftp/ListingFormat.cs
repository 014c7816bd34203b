using System;

namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// A directory-listing format of the FTP LIST command: its ID as stored in the site's
	/// ListingFormatID and its name.
	/// </summary>
	internal class ListingFormat
	{
		private static readonly ListingFormat[] formats = {
			new ListingFormat("UNIX", "Unix"),
			new ListingFormat("WINDOWS", "Windows") };

		private ListingFormat(string id, string name)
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
		internal static ListingFormat Find(string idOrName)
		{
			if (string.IsNullOrEmpty(idOrName))
				return formats[0];
			foreach (ListingFormat f in formats)
				if (string.Equals(f.ID, idOrName, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(f.Name, idOrName, StringComparison.OrdinalIgnoreCase))
					return f;
			throw new ArgumentException("Unknown listing format: " + idOrName);
		}
	}
}
