namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;

/// <summary>
/// An exception occurring while performing file IO in the file system. Usually this will
/// be a wrapper for an underlying exception from the file system being that is used.
/// </summary>
public class VirtualFileIOException
	: VirtualFileSystemException
{
	/// <summary>
	/// Usually wraps an underlying exception through the innerException overload.
	/// </summary>
	public VirtualFileIOException(string messageFormat,
	                              params object[] messageArguments)
		: base(messageFormat, messageArguments)
	{}

	public VirtualFileIOException(Exception innerException, string messageFormat,
	                              params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
}

/// <summary>
/// An exception occurring when a an attempt is made to lock a region of a virtual file
/// that is already locked.
/// </summary>
public class VirtualFileLockException
	: VirtualFileIOException
{
	/// <summary>
	/// The file's length when the lock conflict happened, so the caller can report or retry against
	/// the current size.
	/// </summary>
	private long fileLength;
	
	public VirtualFileLockException(long fileLength, string messageFormat,
	                              params object[] messageArguments)
		: base(messageFormat, messageArguments)
	{
		this.fileLength = fileLength;
	}

	public VirtualFileLockException(long fileLength, Exception innerException,
	                                string messageFormat,
	                                params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{
		this.fileLength = fileLength;
	}

	public long FileLength => this.fileLength;
}
