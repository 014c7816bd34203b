namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;
using EnterpriseDT.Net.FtpServer.Core;

/// <summary>
/// A node (folder) of the virtual file system as seen by the file-system adapters.
/// </summary>
public interface IFileSystemNode
{
	/// <summary>
	/// The unique ID of the node
	/// </summary>
	Guid Identifier { get; }

	/// <summary>
	/// The adapter configuration of the node (e.g. the path of a folder on disk)
	/// </summary>
	string Configuration { get; }

	/// <summary>
	/// The time the node was last modified
	/// </summary>
	DateTime ModifiedTime { get; }

	/// <summary>
	/// Raised when the node's configuration changes
	/// </summary>
	event EventHandler Changed;

	/// <summary>
	/// Get the absolute virtual path of the node for the given session
	/// </summary>
	/// <param name="session">The session</param>
	/// <returns>The absolute path, starting with "/"</returns>
	string GetPath(ISession session);

	/// <summary>
	/// Get the permissions that apply to the node for the given session
	/// </summary>
	/// <param name="session">The session</param>
	/// <returns>The permissions</returns>
	NodePermissions GetAppliedPermissions(ISession session);
}
