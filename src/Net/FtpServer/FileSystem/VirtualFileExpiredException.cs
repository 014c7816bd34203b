namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;

/// <summary>
/// An error indicating that a virtual file has expired.
/// </summary>
public class VirtualFileExpiredException
	: VirtualFileSystemException
{
	/// <summary>
	/// Used when a virtual file has passed its expiry.
	/// </summary>
	public VirtualFileExpiredException(string messageFormat,
	                              params object[] messageArguments)
		: base(messageFormat, messageArguments)
	{}

	public VirtualFileExpiredException(Exception innerException, string messageFormat,
	                              params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
}
