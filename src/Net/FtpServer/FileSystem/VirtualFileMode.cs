namespace EnterpriseDT.Net.FtpServer.FileSystem;

/// <summary>
/// How a file is opened for writing.
/// </summary>
public enum VirtualFileMode
{
	/// <summary>Create the file, overwriting it if it exists</summary>
	Create,
	/// <summary>Open the file and write at its end, creating it if it doesn't exist</summary>
	Append,
	/// <summary>Open the file and write from the current position without truncating it</summary>
	Resume
}
