namespace EnterpriseDT.Net.Ftp
{
	using System;

	/// <summary>
	/// A connection is being opened or closed, or has been.
	/// </summary>
	public class FTPConnectionEventArgs : FTPEventArgs
	{
		public FTPConnectionEventArgs(string serverAddress, int serverPort, bool isConnected, Exception error)
		{
			ServerAddress = serverAddress;
			ServerPort = serverPort;
			IsConnected = isConnected;
			Exception = error;
		}

		public string ServerAddress { get; private set; }
		public int ServerPort { get; private set; }
		public bool IsConnected { get; private set; }

		/// <summary>
		/// The error that made the connection fail, or null.
		/// </summary>
		public Exception Exception { get; private set; }
	}

	public delegate void FTPConnectionEventHandler(object sender, FTPConnectionEventArgs e);

	/// <summary>
	/// A user is logging in, or has logged in.
	/// </summary>
	public class FTPLogInEventArgs : FTPEventArgs
	{
		public FTPLogInEventArgs(string userName, string password, bool hasLoggedIn)
		{
			UserName = userName;
			Password = password;
			HasLoggedIn = hasLoggedIn;
		}

		public string UserName { get; private set; }
		public string Password { get; private set; }
		public bool HasLoggedIn { get; private set; }
	}

	public delegate void FTPLogInEventHandler(object sender, FTPLogInEventArgs e);
}
