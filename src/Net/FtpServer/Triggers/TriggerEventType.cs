using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Events that triggers (e-mail, audit, process and event-recording plug-ins) react to.
	/// The names are stored in the configuration and in audit logs.
	/// </summary>
	public enum TriggerEventType
	{
		/// <summary>The server started</summary>
		StartServer,
		/// <summary>The server is stopping</summary>
		StopServer,
		/// <summary>A site started</summary>
		StartSite,
		/// <summary>A site stopped</summary>
		StopSite,
		/// <summary>A user logged in</summary>
		LogIn,
		/// <summary>A user logged out</summary>
		LogOut,
		/// <summary>A file was uploaded</summary>
		UploadFile,
		/// <summary>A file was downloaded</summary>
		DownloadFile,
		/// <summary>A file was deleted</summary>
		DeleteFile,
		/// <summary>A file was renamed</summary>
		RenameFile,
		/// <summary>A folder was created</summary>
		CreateFolder,
		/// <summary>A folder was deleted</summary>
		DeleteFolder,
		/// <summary>A folder was renamed</summary>
		RenameFolder,
		/// <summary>A client address was banned automatically</summary>
		AutoBan,
		/// <summary>A scheduled time was reached</summary>
		Timer,
		/// <summary>A site's certificate expires soon</summary>
		CertificateExpiring,
		/// <summary>A site's certificate has expired</summary>
		CertificateExpired,
		/// <summary>Synchronizing the cluster failed</summary>
		ClusterSyncFailed
	}
}
