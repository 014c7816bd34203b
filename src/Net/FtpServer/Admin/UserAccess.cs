namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Class UserAccess.
	/// </summary>
	public class UserAccess
	{
		private string path;
		private string username;

		/// <summary>
		/// Sets or gets the path.
		/// </summary>
		/// <value>The path.</value>
		public string Path
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}

		/// <summary>
		/// Sets or gets the username.
		/// </summary>
		/// <value>The username.</value>
		public string Username
		{
			get
			{
				return username;
			}
			set
			{
				username = value;
			}
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="UserAccess"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="username">The username.</param>
        public UserAccess(string path, string username)
		{
			// Both values are stored exactly as given. Nothing here checks them, so a null path or
			// username is kept as is.
			this.Path = path;
			this.Username = username;
		}
	}
}
