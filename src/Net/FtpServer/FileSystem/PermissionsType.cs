namespace EnterpriseDT.Net.FtpServer.FileSystem;

/// <summary>
/// Which permissions decide what a user may do with files.
/// </summary>
public enum PermissionsType
{
	/// <summary>The permissions of the virtual file system's nodes</summary>
	VIRTUAL,
	/// <summary>The permissions of the operating system's files (the user's own account)</summary>
	WINDOWS
}
