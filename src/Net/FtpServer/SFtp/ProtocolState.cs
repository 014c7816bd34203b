namespace EnterpriseDT.Net.FtpServer.SFtp
{
	/// <summary>
	/// The states an SSH session passes through.
	/// </summary>
	internal enum ProtocolState
	{
		/// <summary>Connected; versions and keys are being exchanged.</summary>
		Connected,
		/// <summary>The client has begun to authenticate.</summary>
		Authenticating,
		/// <summary>A user has logged in; channels may be opened.</summary>
		Authenticated,
		/// <summary>The session has ended.</summary>
		Closed
	}
}
