namespace EnterpriseDT.Net.FtpServer.SecurityServices
{
	/// <summary>
	/// Who checks a user's credentials (stored in User.AuthenticationTypeID).
	/// </summary>
	public sealed partial class AuthenticationTypeID
	{
		/// <summary>The server's own user database.</summary>
		public static readonly AuthenticationTypeID SERVER = new AuthenticationTypeID("SERVER");

		/// <summary>The operating system's accounts.</summary>
		public static readonly AuthenticationTypeID WINDOWS = new AuthenticationTypeID("WINDOWS");

		/// <summary>The type new users get.</summary>
		public static readonly AuthenticationTypeID DEFAULT = SERVER;

		private AuthenticationTypeID(string id)
		{
			ID = id;
		}

		/// <summary>The value stored in the configuration.</summary>
		public string ID { get; private set; }
	}

	/// <summary>
	/// Who decides what a user may do (stored in User.AuthorizationTypeID).
	/// </summary>
	public sealed partial class AuthorizationTypeID
	{
		/// <summary>The permissions in the server's configuration.</summary>
		public static readonly AuthorizationTypeID SERVER = new AuthorizationTypeID("SERVER");

		/// <summary>The type new users get.</summary>
		public static readonly AuthorizationTypeID DEFAULT = SERVER;

		private AuthorizationTypeID(string id)
		{
			ID = id;
		}

		/// <summary>The value stored in the configuration.</summary>
		public string ID { get; private set; }
	}
}
