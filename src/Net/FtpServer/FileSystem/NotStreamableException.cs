namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;

/// <summary>
/// Exception to raise when a FS node is suppossed to be streamable and is not able to.
/// </summary>
public class NotStreamableException
	: VirtualFileSystemException
{
	/// <summary>
	/// Thrown when a node that was expected to supply a stream cannot.
	/// </summary>
	public NotStreamableException(string messageFormat,
	                              params object[] messageArguments)
		: base(messageFormat, messageArguments)
	{}

	public NotStreamableException(Exception innerException, string messageFormat,
	                              params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
}
