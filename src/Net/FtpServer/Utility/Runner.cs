namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// A piece of work run on another thread.
	/// </summary>
	public delegate void Runner();
}
