/*
 * Event data that carries the session whose closing the event reports.
 */
using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public class SessionClosedEventArgs : EventArgs
	{
		private ISession session;

		public SessionClosedEventArgs(ISession session)
		{
			this.session = session;
		}

        public ISession Session
        {
            get { return session; }
        }
	}
}
