namespace EnterpriseDT.Net.FtpServer.FileSystem;

/// <summary>
/// An absolute path in the virtual file system, as reported with file-system errors.
/// </summary>
internal partial class VirtualPath
{
	/// <summary>
	/// Creates a virtual path
	/// </summary>
	/// <param name="path">The absolute virtual path</param>
	internal VirtualPath(string path)
	{
		Path = path;
	}

	/// <summary>
	/// The absolute virtual path
	/// </summary>
	internal string Path { get; private set; }

	/// <summary>
	/// The path
	/// </summary>
	public override string ToString()
	{
		return Path;
	}
}
