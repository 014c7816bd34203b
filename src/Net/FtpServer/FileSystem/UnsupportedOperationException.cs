namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;

/// <summary>
/// Exception to raise when a operation of the virtual file system is not supported by
/// the adapter.
/// </summary>
public class UnsupportedOperationException
	: VirtualFileSystemException
{
	/// <summary>
	/// Thrown when the adapter lacks support for an operation, as opposed to the operation being
	/// invalid.
	/// </summary>
	public UnsupportedOperationException(string messageFormat,
	                              params object[] messageArguments)
		: base(messageFormat, messageArguments)
	{}

	public UnsupportedOperationException(Exception innerException, string messageFormat,
	                              params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
}
