namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;
using EnterpriseDT.Net.FtpServer.Core;

/// <summary>
/// A filesystem exception - raised in a path is somehow incorrect for the filesystem.
/// </summary>
public class VirtualFileSystemException
	: ServerException
{
	/// <summary>
	/// Set internally after construction so that a handler can learn which path failed; it stays
	/// null unless assigned.
	/// </summary>
	private VirtualPath virtualPath;
	
	/// <summary>
	/// The message is formatted from messageFormat and messageArguments by ServerException.
	/// </summary>
	public VirtualFileSystemException(string messageFormat,
									  params object[] messageArguments)
		: base(messageFormat, messageArguments)
	{}
		
	public VirtualFileSystemException(Exception innerException, string messageFormat,
									  params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
	
	internal VirtualPath VirtualPath
	{
		get => this.virtualPath;
		set => this.virtualPath = value;
	}
}
