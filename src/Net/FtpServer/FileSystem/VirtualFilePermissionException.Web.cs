namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;

/// <summary>
/// The part of the exception the web apps use: a refusal of one permission on a path.
/// </summary>
public partial class VirtualFilePermissionException
{
	/// <summary>
	/// Thrown when the user lacks the given permission on the given virtual path.
	/// </summary>
	/// <param name="permission">The permission that is missing</param>
	/// <param name="path">The virtual path</param>
	public VirtualFilePermissionException(PermissionBits permission, string path)
		: base("Permission denied ({0}): {1}", Permissions.GetReadablePermission(permission), path)
	{}
}
