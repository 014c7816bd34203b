namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// What file-sharing needs to know of a user.
	/// </summary>
	public partial class ServerUser
	{
		/// <summary>True if the user may share files (the user's SharingEnabled setting).</summary>
		public bool SharingEnabled { get; set; }

		/// <summary>True if the user is an account of the operating system (authenticated by it).</summary>
		public bool OSUser { get; set; }

		/// <summary>
		/// True if the user is an operating-system account on a Unix-like system, so its folders can be
		/// given to it on disk.
		/// </summary>
		public bool IsUnixUser()
		{
			return OSUser && !System.OperatingSystem.IsWindows();
		}

		/// <summary>
		/// The 32-bit number identifying the user in share URLs and share folder names: the user ID's hash
		/// code, as the share folder adapter looks users up by it.
		/// </summary>
		public uint GetSshUserId()
		{
			return (uint)UserID.GetHashCode();
		}

		/// <summary>
		/// The share number of a guest (<see cref="IIAccount"/>) user; guests are numbered like other users.
		/// </summary>
		public uint GetIISGuestUserId()
		{
			return GetSshUserId();
		}
	}

	/// <summary>
	/// Marks a user standing for the anonymous guests of the web server.
	/// </summary>
	public interface IIAccount
	{
	}
}
