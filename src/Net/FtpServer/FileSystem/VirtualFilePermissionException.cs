namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;
using EnterpriseDT.Net.FtpServer;

/// <summary>
/// Exception to raise when permissions are not sufficient to perform a file operation.
/// </summary>
public partial class VirtualFilePermissionException
	: VirtualFileSystemException
{
	/// <summary>
	/// Thrown by VirtualFileSystemAdapter when a user tries to create or delete entries inside a
	/// virtual directory.
	/// </summary>
	public VirtualFilePermissionException(string messageFormat,
	                              params object[] messageArguments)
		: base(messageFormat, messageArguments)
	{}

	public VirtualFilePermissionException(Exception innerException, string messageFormat,
	                              params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
}
