namespace EnterpriseDT.Net.FtpServer.FileSystem;

/// <summary>
/// The path as web apps use it.
/// </summary>
internal partial class VirtualPath
{
	/// <summary>
	/// The absolute virtual path
	/// </summary>
	public string AbsoluteLocalPath
	{
		get { return Path; }
	}

	/// <summary>
	/// Joins two virtual paths with exactly one "/" between them, so ("/app/", "elfinder") and ("/app",
	/// "/elfinder") both give "/app/elfinder".
	/// </summary>
	public static string Join(string path, string relativePath)
	{
		return (path ?? "").TrimEnd('/') + "/" + (relativePath ?? "").TrimStart('/');
	}
}
