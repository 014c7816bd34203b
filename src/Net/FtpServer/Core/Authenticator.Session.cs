namespace EnterpriseDT.Net.FtpServer.Core
{
	public partial class Authenticator
	{
		/// <summary>
		/// The session this authenticator instance was created for (the object provider the
		/// plug-in manager handed over), or null if it was not created for a session.
		/// </summary>
		public ISession Session
		{
			get { return plugInInfo != null ? plugInInfo.ObjectProvider as ISession : null; }
		}
	}
}
