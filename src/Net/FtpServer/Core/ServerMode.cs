using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The mode the server runs in, by licence.
	/// </summary>
	public enum ServerMode
	{
		/// <summary>Valid production licence</summary>
		ProductionMode,
		/// <summary>Trial licence</summary>
		TrialMode,
		/// <summary>No valid licence</summary>
		DeveloperMode,
		/// <summary>Deactivated machine past its grace period</summary>
		RestrictedMode
	}
}
