namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;

/// <summary>
/// Thrown when an adapter is incompatible with a file type or directory
/// </summary>
public class IncompatibleAdapterException
	: VirtualFileSystemException
{
	/// <summary>
	/// Adds no state; the separate type marks an adapter that cannot serve the given node type.
	/// </summary>
	public IncompatibleAdapterException(string messageFormat,
	                              params object[] messageArguments)
		: base(messageFormat, messageArguments)
	{}

	public IncompatibleAdapterException(Exception innerException, string messageFormat,
	                              params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
}
