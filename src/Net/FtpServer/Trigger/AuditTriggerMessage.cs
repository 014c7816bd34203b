using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Trigger
{
	/// <summary>
	/// An audit log message together with the session it is about, so that log readers can
	/// tell who caused it.
	/// </summary>
	public class AuditTriggerMessage
	{
		private readonly ISession session;
		private readonly string message;

		public AuditTriggerMessage(ISession session, string message)
		{
			this.session = session;
			this.message = message;
		}

		/// <summary>The session the message is about, or null.</summary>
		public ISession GetSession()
		{
			return session;
		}

		public override string ToString()
		{
			return message;
		}
	}
}
