namespace EnterpriseDT.Net.FtpServer.ConfigSchema
{
	/// <summary>
	/// What a process trigger runs (stored as int in ProcessRule.ProcessType).
	/// </summary>
	public enum ProcessType
	{
		/// <summary>An executable.</summary>
		Executable = 0,
		/// <summary>A batch/shell script.</summary>
		Bat = 1,
		/// <summary>A PowerShell script.</summary>
		PSH = 2,
		/// <summary>An FTP script.</summary>
		FTP = 3,
		/// <summary>A JavaScript script.</summary>
		Javascript = 4
	}
}
