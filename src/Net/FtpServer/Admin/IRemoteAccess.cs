namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Marks the plug-in that carries the remote administration operations.
	/// </summary>
	public interface IRemoteAccess
	{
	}
}
