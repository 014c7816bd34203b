namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util;

/// <summary>
/// Adapter that only supports virtual file operations and not native operations.
/// Creating or deleting directories and deleting files inside a virtual directory
/// throws a permission exception.
/// </summary>
public class VirtualFileSystemAdapter
	: FileSystemAdapter
{
	/// <summary>
	/// Treats the path as existing when GetFile resolves the combined node path to a non-null
	/// result, so files match as well as folders.
	/// </summary>
	public override bool DirectoryExists(ISession session, IFileSystemNode node, string path)
	{
		return this.GetFileSystemProvider().GetFile(session, PathUtil.Combine(node.GetPath(session), path)) != null;
	}

	/// <summary>
	/// Always returns the node's own time, whatever path is passed.
	/// </summary>
	public override DateTime GetModifiedTime(ISession session, IFileSystemNode node, string path)
	{
		return node.ModifiedTime;
	}
	
	/// <summary>
	/// Virtual directories are read-only in structure, so callers must expect this to throw.
	/// </summary>
	public override void CreateDirectory(ISession session, IFileSystemNode node, string path)
	{
		throw new VirtualFilePermissionException(
			"Cannot create subdirectory inside virtual directory");
	}
	
	/// <summary>
	/// Always throws, whatever path is passed.
	/// </summary>
	public override void DeleteFile(ISession session, IFileSystemNode node, string path)
	{
		throw new VirtualFilePermissionException(
			"Cannot delete file inside virtual directory");
	}
	
	public override void DeleteDirectory(ISession session, IFileSystemNode node, string path)
	{
		throw new VirtualFilePermissionException(
			"Cannot delete directory inside virtual directory");
	}
}
