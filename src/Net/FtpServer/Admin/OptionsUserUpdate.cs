namespace CommandLine
{
	/// <summary>
	/// The user settings a user-update command changes; null (or EnabledChanged false) leaves
	/// a setting as it is.
	/// </summary>
	internal class OptionsUserUpdate
	{
		/// <summary>Whether <see cref="Enabled"/> is to be applied.</summary>
		public bool EnabledChanged { get; set; }

		public bool Enabled { get; set; }

		public string FullName { get; set; }

		public string Description { get; set; }

		public string Password { get; set; }

		/// <summary>Whether <see cref="Password"/> is already a hash.</summary>
		public bool IsPasswordHashed { get; set; }

		public string PublicKey { get; set; }

		public string HomeDir { get; set; }

		/// <summary>An action (=, - or +) followed by a comma-separated list of protocols.</summary>
		public string Permissions { get; set; }
	}
}
