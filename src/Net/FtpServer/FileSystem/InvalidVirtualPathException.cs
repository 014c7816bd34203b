namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;

/// <summary>
/// Thrown when a path is not entirely correct.
/// </summary>
public class InvalidVirtualPathException
	: VirtualFileSystemException
{
	/// <summary>
	/// Adds no state to the base exception; the separate type lets callers catch path-format errors
	/// apart from other file system errors.
	/// </summary>
	public InvalidVirtualPathException(string messageFormat,
									   params object[] messageArguments)
		: base(messageFormat, messageArguments)
	{}
	
	public InvalidVirtualPathException(Exception innerException, string messageFormat,
									   params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
}
