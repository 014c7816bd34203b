namespace EnterpriseDT.Net.FtpServer.Core
{
	public abstract partial class ServerSession
	{
		/// <summary>
		/// The user manager of the session's site.
		/// </summary>
		internal UserManager UserManager
		{
			get { return Site.UserManager; }
		}
	}
}
