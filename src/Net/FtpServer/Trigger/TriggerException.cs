/*
 * Serializable ServerException subtype that passes a message format and its arguments unchanged to
 * the base constructor.
 */
using System;

namespace EnterpriseDT.Net.FtpServer.Trigger
{
	[Serializable]
	public class TriggerException : EnterpriseDT.Net.FtpServer.Core.ServerException
    {
		public TriggerException(string messageFormat, params object[] messageArgs) : base(messageFormat, messageArgs)
		{
		}
	}
}
