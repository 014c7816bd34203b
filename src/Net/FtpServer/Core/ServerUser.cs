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

		/// <summary>
		/// Loads the user's operating-system profile before its environment is read. On Linux the
		/// environment is the server process's own, so there is nothing to load.
		/// </summary>
		public void LoadProfile()
		{
		}

		/// <summary>Full name of the user, or null.</summary>
		public string FullName { get; set; }

		/// <summary>E-mail address of the user, or null.</summary>
		public string Email { get; set; }

		/// <summary>True if the user has a home folder of its own.</summary>
		public bool EnableHomeFolder { get; set; }

		/// <summary>
		/// A stable number derived from the user name (case-insensitive), used in folder
		/// macros (%UserNameHash%) to spread home folders over sub-folders.
		/// </summary>
		public int GetUserNameHash()
		{
			return StableHash((userName ?? "").ToLowerInvariant());
		}

		/// <summary>
		/// A stable number derived from the user ID, used in folder macros (%UserIDHash%): the
		/// user's share number (<see cref="GetSshUserId"/>), which share links and share
		/// folder names carry.
		/// </summary>
		public uint GetUserIdHash()
		{
			return (uint)userID.GetHashCode();
		}

		/// <summary>
		/// Non-negative 31-bit FNV-1a hash of the UTF-8 bytes: the same in every process, unlike
		/// string.GetHashCode.
		/// </summary>
		private static int StableHash(string text)
		{
			uint hash = 2166136261;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(text))
			{
				hash ^= b;
				hash *= 16777619;
			}
			return (int) (hash & 0x7FFFFFFF);
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			return userName;
		}
	}
}
