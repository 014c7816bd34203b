using System;

namespace EnterpriseDT.Net.FtpServer.SecurityServices
{
	public sealed partial class AuthenticationTypeID
	{
		/// <summary>The name shown to administrators (the same as the ID).</summary>
		public string Name
		{
			get { return ID; }
		}

		/// <summary>
		/// The type with the given ID (case-insensitive).
		/// </summary>
		/// <exception cref="ArgumentException">There is no such type.</exception>
		public static AuthenticationTypeID FromID(string id)
		{
			foreach (AuthenticationTypeID t in new[] { SERVER, WINDOWS })
				if (string.Equals(t.ID, id, StringComparison.OrdinalIgnoreCase))
					return t;
			throw new ArgumentException("Unknown authentication type: " + id);
		}
	}

	public sealed partial class AuthorizationTypeID
	{
		/// <summary>The operating system's file permissions of the logged-in account.</summary>
		public static readonly AuthorizationTypeID WINDOWS = new AuthorizationTypeID("WINDOWS");

		/// <summary>The name shown to administrators (the same as the ID).</summary>
		public string Name
		{
			get { return ID; }
		}

		/// <summary>
		/// The type with the given ID or name (case-insensitive).
		/// </summary>
		/// <exception cref="ArgumentException">There is no such type.</exception>
		public static AuthorizationTypeID FromID(string id)
		{
			foreach (AuthorizationTypeID t in new[] { SERVER, WINDOWS })
				if (string.Equals(t.ID, id, StringComparison.OrdinalIgnoreCase))
					return t;
			throw new ArgumentException("Unknown authorization type: " + id);
		}
	}
}
