using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// A user of the server as sessions and triggers see it.
	/// </summary>
	public partial class ServerUser
	{
		private Guid userID;
		private string userName;

		/// <summary>Creates a user with the given ID and name.</summary>
		public ServerUser(Guid userID, string userName)
		{
			this.userID = userID;
			this.userName = userName;
		}

		/// <summary>ID of the user.</summary>
		public Guid UserID { get { return userID; } }

		/// <summary>Log-in name of the user.</summary>
		public string UserName { get { return userName; } }

		/// <summary>Full name of the user, or null.</summary>
		public string FullName { get; set; }

		/// <summary>E-mail address of the user, or null.</summary>
		public string Email { get; set; }

		/// <summary>True if the user has a home folder of its own.</summary>
		public bool EnableHomeFolder { get; set; }

		/// <inheritdoc/>
		public override string ToString()
		{
			return userName;
		}
	}
}
