namespace EnterpriseDT.Net.FtpServer.Core
{
	public partial class Server
	{
		private readonly SessionManager sessionManager = new SessionManager();

		/// <summary>
		/// Runs timed actions on sessions.
		/// </summary>
		internal SessionManager SessionManager
		{
			get { return sessionManager; }
		}
	}
}
