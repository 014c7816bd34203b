using System;
using System.Net.Mail;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Sends e-mail on behalf of the triggers.
	/// </summary>
	public interface IEmailSender
	{
		/// <summary>
		/// Hands the message over for sending; it is sent in the background.
		/// </summary>
		void Transfer(MailMessage message);
	}
}
