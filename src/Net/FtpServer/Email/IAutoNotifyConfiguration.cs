using System;

namespace EnterpriseDT.Net.FtpServer.Email
{
	/// <summary>
	/// The SMTP settings used to send notification e-mails, and notice of their change.
	/// </summary>
	internal interface IAutoNotifyConfiguration
	{
		string SmtpHost { get; }

		int SmtpPort { get; }

		bool SmtpEnableSSL { get; }

		string SmtpUserName { get; }

		string SmtpPassword { get; }

		/// <summary>Raised when any SMTP setting changed.</summary>
		event EventHandler OnEmailConfigurationChanged;
	}
}
