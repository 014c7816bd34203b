using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The server-wide settings that sessions and triggers read.
	/// </summary>
	public interface IServerConfig
	{
		/// <summary>True if users may change their passwords.</summary>
		bool AllowChangePassword { get; }

		/// <summary>Days after which users are asked to change their passwords, or null.</summary>
		int? PasswordExpirySoftDays { get; }

		/// <summary>True if the audit log is written.</summary>
		bool AuditEnabled { get; }

		/// <summary>True if the audit log rolls over daily.</summary>
		bool AuditUseRollingFiles { get; }

		/// <summary>Number of rolled audit files kept.</summary>
		int AuditMaxRollingFiles { get; }
	}
}
