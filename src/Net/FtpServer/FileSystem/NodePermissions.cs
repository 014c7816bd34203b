namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;

/// <summary>
/// Holder for permissions and ownership that exists within the node
/// itself.
/// </summary>
[Serializable]
public class NodePermissions
	: Permissions
{
	/// <summary>
	/// The node ID may be Guid.Empty; only the owner and group IDs are checked.
	/// </summary>
	private Guid nodeID;
	private Guid ownerID;
	private Guid groupID;
	
	/// <summary>
	/// Node Permission constructor
	/// </summary>
	/// <param name="nodeID">ID of node</param>
	/// <param name="ownerPermissions">Permissions for owner</param>
	/// <param name="groupPermissions">Permissions for group</param>
	/// <param name="worldPermissions">Permissions for world</param>
	/// <param name="ownerID">ID of owner</param>
	/// <param name="groupID">ID of group</param>
	public NodePermissions(Guid nodeID, 
	                       PermissionBits ownerPermissions,
	                       PermissionBits groupPermissions, 
	                       PermissionBits worldPermissions,
	                       Guid ownerID, 
	                       Guid groupID)
		: base(ownerPermissions, groupPermissions, worldPermissions)
	{
		// Guid.Empty counts as a missing owner, so ArgumentNullException is thrown even though
		// Guid is a value type.
		if (ownerID == Guid.Empty)
		{
			throw new ArgumentNullException("ownerID");
		}
		
		if (groupID == Guid.Empty)
		{
			throw new ArgumentNullException("groupID");
		}
		
		this.nodeID = nodeID;
		this.ownerID = ownerID;
		this.groupID = groupID;
	}
	
	/// <summary>
	/// NodePermission constructor from permission code
	/// </summary>
	/// <param name="nodeID">Id of node</param>
	/// <param name="code">permission code</param>
	/// <param name="ownerID">Owner ID (node)</param>
	/// <param name="groupID">Group ID (node)</param>
	public NodePermissions(Guid nodeID, 
	                       string code, 
	                       Guid ownerID, 
	                       Guid groupID)
		: base(code)
	{
		// Runs only after base(code) has already dereferenced code, so a null code throws
		// NullReferenceException there first.
		if (code == null)
		{
			throw new ArgumentNullException("code");
		}
		
		// The same owner and group rules as the bits constructor apply, so both overloads reject
		// Guid.Empty.
		if (ownerID == Guid.Empty)
		{
			throw new ArgumentNullException("ownerID");
		}
		
		if (groupID == Guid.Empty)
		{
			throw new ArgumentNullException("groupID");
		}
		
		this.nodeID = nodeID;
		this.ownerID = ownerID;
		this.groupID = groupID;
	}
	
	/// <summary>
	/// ID of node this permission applies to
	/// </summary>
	public Guid NodeID => this.nodeID;
	
	/// <summary>
	/// ID of owner of node
	/// </summary>
	public Guid OwnerID => this.ownerID;
	
	/// <summary>
	/// Group ID of node
	/// </summary>
	public Guid GroupID => this.groupID;
}
