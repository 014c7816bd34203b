namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;

/// <summary>
/// Thrown when a virutal directory or file does not exist.
/// </summary>
public class VirtualNotFoundException
	: VirtualFileSystemException
{
	/// <summary>
	/// Never assigned in this class, so Path returns null unless a subclass sets it.
	/// </summary>
	private string path;
	
	public VirtualNotFoundException(string messageFormat,
	                              params object[] messageArgs)
		: base(messageFormat, messageArgs)
	{}

	public VirtualNotFoundException(Exception innerException, string messageFormat,
	                              params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}

	/// <summary>
	/// Path of missed directory.
	/// </summary>
	public string Path => this.path;
}

/// <summary>
/// Thrown when a virtual file is missed.
/// </summary>
public class VirtualFileNotFoundException
	: VirtualNotFoundException
{
	/// <summary>
	/// The path is passed as the message format, so any braces in it reach the formatter.
	/// </summary>
	public VirtualFileNotFoundException(string path)
		: base(path)
	{}
	
	public VirtualFileNotFoundException(string messageFormat,
	                              params object[] messageArgs)
		: base(messageFormat, messageArgs)
	{}

	public VirtualFileNotFoundException(Exception innerException, string messageFormat,
	                              params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
}

/// <summary>
/// Thrown when a virtual directory is missed.
/// </summary>
public class VirtualDirectoryNotFoundException
	: VirtualNotFoundException
{
	/// <summary>
	/// Only the path becomes the message; there is no format overload without an inner exception.
	/// </summary>
	public VirtualDirectoryNotFoundException(string path)
		: base(path)
	{}
	
	public VirtualDirectoryNotFoundException(Exception innerException, string messageFormat,
	                              params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
}

/// <summary>
/// Thrown when a virtual directory already exists.
/// </summary>
public class VirtualDirectoryAlreadyExistsException
	: VirtualNotFoundException
{
	/// <summary>
	/// This derives from VirtualNotFoundException, so a handler that catches not-found exceptions
	/// also catches this one.
	/// </summary>
	public VirtualDirectoryAlreadyExistsException(string path)
		: base(path)
	{}
	
	public VirtualDirectoryAlreadyExistsException(Exception innerException, string messageFormat,
	                              params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
}

/// <summary>
/// Thrown when a virtual directory out of scope is checked.
/// </summary>
public class DirectoryOutOfScopeException
	: VirtualDirectoryNotFoundException
{
	/// <summary>
	/// Uses an empty message; being a VirtualDirectoryNotFoundException, it is handled as a missing
	/// directory.
	/// </summary>
	public DirectoryOutOfScopeException() : base("")
	{}
	
	public DirectoryOutOfScopeException(Exception innerException, string messageFormat,
	                              params object[] messageArgs)
		: base(innerException, messageFormat, messageArgs)
	{}
}
