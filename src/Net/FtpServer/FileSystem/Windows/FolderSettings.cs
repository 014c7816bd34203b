using System;
using System.Net;
using System.Text;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Windows
{
	/// <summary>
	/// The configuration of a folder node: the folder's path, optionally followed by the user
	/// name and password to access it with, one per line.
	/// </summary>
	public class FolderSettings : IDisposable
	{
		private static readonly Logger log = Logger.GetLogger("FolderSettings");

		private NetworkConnection networkConnection;

		/// <summary>
		/// Parse a node configuration
		/// </summary>
		public FolderSettings(string configuration)
		{
			string[] lines = (configuration ?? "").Replace("\r\n", "\n").Split('\n');
			Path = lines[0].Trim();
			if (lines.Length > 1 && lines[1].Length > 0)
				Credentials = new PersonationProvider(lines[1], lines.Length > 2 ? lines[2] : "");
		}

		/// <summary>
		/// The folder path (may contain macros and options)
		/// </summary>
		public string Path { get; set; }

		/// <summary>
		/// The credentials to access the folder with (or null)
		/// </summary>
		public PersonationProvider Credentials { get; set; }

		/// <summary>
		/// The syntax of the path
		/// </summary>
		public PathType GetPathType()
		{
			return StringCache.GetPathType(Path);
		}

		/// <summary>
		/// Access the folder with the credentials: a network share is connected with them,
		/// any other folder is accessed as their user. Dispose the result when done.
		/// </summary>
		public IDisposable Personate()
		{
			if (Credentials == null || string.IsNullOrEmpty(Credentials.UserName))
				return null;
			if (Path.StartsWith(@"\\"))
			{
				lock (this)
				{
					if (networkConnection == null)
					{
						string share = Path;
						int end = share.IndexOf('\\', 2);
						end = end < 0 ? -1 : share.IndexOf('\\', end + 1);
						if (end > 0)
							share = share.Substring(0, end);
						networkConnection = new NetworkConnection(share, new NetworkCredential(Credentials.UserName, Credentials.Password));
					}
				}
				return networkConnection.Activate();
			}
			return Credentials.Personate();
		}

		/// <summary>
		/// Disconnect a network share
		/// </summary>
		public void Dispose()
		{
			if (networkConnection != null)
			{
				try
				{
					networkConnection.Disconnect();
				}
				catch (Exception e)
				{
					log.Warn("Could not disconnect {0}: {1}", null, networkConnection, e.Message);
				}
				networkConnection = null;
			}
		}

		/// <summary>
		/// The configuration string
		/// </summary>
		public override string ToString()
		{
			if (Credentials == null || string.IsNullOrEmpty(Credentials.UserName))
				return Path;
			return Path + "\n" + Credentials.UserName + "\n" + (Credentials.Password ?? "");
		}
	}

	/// <summary>
	/// A user name and password that files are accessed as.
	/// </summary>
	public class PersonationProvider
	{
		private static readonly Logger log = Logger.GetLogger("PersonationProvider");

		/// <summary>
		/// Create
		/// </summary>
		public PersonationProvider(string userName, string password)
		{
			UserName = userName;
			Password = password;
		}

		/// <summary>
		/// The user name
		/// </summary>
		public string UserName { get; set; }

		/// <summary>
		/// The password
		/// </summary>
		public string Password { get; set; }

		/// <summary>
		/// Access files as the user. The server process can't change its identity for one
		/// thread on Linux, so the files are accessed as the server's own user.
		/// </summary>
		public IDisposable Personate()
		{
			log.Debug("Files are accessed as the server's user, not as {0}", UserName);
			return null;
		}
	}

	/// <summary>
	/// The identity the server accesses files with when a folder has no credentials.
	/// </summary>
	public class PersonationManager
	{
		private static readonly PersonationManager instance = new PersonationManager();

		/// <summary>
		/// The single instance
		/// </summary>
		public static PersonationManager GetInstance()
		{
			return instance;
		}

		/// <summary>
		/// Access files as the server's own user (nothing to change); returns null
		/// </summary>
		public IDisposable Personate()
		{
			return null;
		}
	}
}
