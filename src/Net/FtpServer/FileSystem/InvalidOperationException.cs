namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;

/// <summary>
/// Exception to raise when a operation of the file system is unsupported or invalid.
/// </summary>
public class InvalidOperationException
	: VirtualFileSystemException
{
	/// <summary>
	/// This shares its name with System.InvalidOperationException, so the namespace decides which
	/// one a catch handles.
	/// </summary>
	public InvalidOperationException(string messageFormat,
	                              params object[] messageArguments)
		: base(messageFormat, messageArguments)
	{}

	public InvalidOperationException(Exception innerException, string messageFormat,
	                              params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
}
