namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The protocols that site monitors count separately. The four real protocols come first,
	/// numbered 0 to 3, because their values index the monitor tables directly. Any stands for
	/// the sum over every protocol and COUNT marks the end.
	/// </summary>
	public enum MonitorProtocol
	{
		FTP,
		FTPSImplicit,
		HTTP,
		SSH,
		Any,
		COUNT
	}

	/// <summary>
	/// The measurements that site monitors count. Values index the monitor tables directly, so
	/// there are at most nine before COUNT.
	/// </summary>
	public enum MonitorCounter
	{
		Logins,
		FailedLogins,
		Connections,
		FilesDownloaded,
		FilesUploaded,
		BytesDownloaded,
		BytesUploaded,
		FilesDeleted,
		FoldersCreated,
		COUNT
	}

	/// <summary>
	/// The unit of a monitored value.
	/// </summary>
	public enum MonitorUnit
	{
		None,
		Bytes
	}

	/// <summary>
	/// Supplies a specific description of a MonitorSpec in place of its default ToString.
	/// </summary>
	public delegate string ToStringDelegate(MonitorSpec spec);
}
