namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// FTP reply codes (RFC 959, RFC 2228, RFC 4217). The value of each member is the code sent
	/// to the client.
	/// </summary>
	internal enum FTPResponseCode
	{
		/// <summary>Command okay</summary>
		C_200_CommandOK = 200,

		/// <summary>Help message</summary>
		C_214_HelpMessage = 214,

		/// <summary>NAME system type</summary>
		C_215_SystemType = 215,

		/// <summary>Service ready for new user</summary>
		C_220_ServiceReady = 220,

		/// <summary>Service closing control connection</summary>
		C_221_ServiceClosing = 221,

		/// <summary>User logged in, proceed</summary>
		C_230_UserLoggedIn = 230,

		/// <summary>Security data exchange complete (AUTH accepted)</summary>
		C_234_SecurityExchangeOK = 234,

		/// <summary>Requested file action okay, completed</summary>
		C_250_RequestedFileActionOK = 250,

		/// <summary>"PATHNAME" created</summary>
		C_257_FileCreated = 257,

		/// <summary>User name okay, need password</summary>
		C_331_NeedPassword = 331,

		/// <summary>Service not available, closing control connection</summary>
		C_421_ServiceNotAvailable = 421,

		/// <summary>Need some unavailable resource to process security (no certificate)</summary>
		C_431_SecurityResourceUnavailable = 431,

		/// <summary>Syntax error, command unrecognized</summary>
		C_500_SyntaxError = 500,

		/// <summary>Syntax error in parameters or arguments</summary>
		C_501_SyntaxErrorInParameters = 501,

		/// <summary>Command not implemented</summary>
		C_502_CommandNotImplemented = 502,

		/// <summary>Bad sequence of commands</summary>
		C_503_BadSequenceOfCommands = 503,

		/// <summary>Command not implemented for that parameter</summary>
		C_504_NotImplementedForParameter = 504,

		/// <summary>Not logged in</summary>
		C_530_NotLoggedIn = 530,

		/// <summary>Requested action not taken. Every 550 reply uses this member, whatever its
		/// cause (file unavailable, permission, TLS required).</summary>
		C_550_TLSRequired = 550,
	}
}
