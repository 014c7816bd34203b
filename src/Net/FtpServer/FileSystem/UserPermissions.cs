namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System.Text;

/// <summary>
/// Holder for the permissions granted to a user on a file system node.
/// </summary>
public class UserPermissions
{
	/// <summary>
	/// Contains the permissions granted to users to this node.
	/// </summary>
	protected PermissionBits permBits;

	/// <summary>
	/// Create from a hexadecimal permission code.
	/// </summary>
	/// <param name="code">permission code</param>
	public UserPermissions(string code)
	{
		// The code is a hex string, such as the output of PermissionCode; an invalid or null code
		// throws from Convert.
		permBits = (PermissionBits) System.Convert.ToInt32(code, 16);
	}

	/// <summary>
	/// Permission constructor
	/// </summary>
	/// <param name="permBits">Permission bits</param>
	public UserPermissions(PermissionBits permBits)
	{
		this.permBits = permBits;
	}

	/// <summary>
	/// Get the permission code version of the permissions.
	/// </summary>
	public string PermissionCode => System.Convert.ToString((int) permBits, 16);

	/// <summary>
	/// The bits within this permission this user has.
	/// </summary>
	public PermissionBits PermissionBits => permBits;
	
	/// <summary>
	/// Compare for value equality
	/// </summary>
	/// <param name="obj">Permissions object to compare</param>
	/// <returns>True if bits are equal</returns>
	public override bool Equals(object obj)
	{
		// This rejects null and unrelated types; subclasses compare by bits only.
		if ((obj as UserPermissions) == null)
			return false;
			
		UserPermissions other = (UserPermissions) obj;
		
		return this.PermissionBits == other.PermissionBits;
	}
	
	/// <summary>
	/// Get hashcode of permission code
	/// </summary>
	/// <returns>Hashcode</returns>
	public override int GetHashCode()
	{
		// Hashes the hex code, which tracks permBits exactly, so it is consistent with Equals.
		return this.PermissionCode.GetHashCode();
	}
	
	/// <summary>
	/// Get a string of what a permission bits actually enable
	/// </summary>
	/// <param name="permissions">bits to describe</param>
	/// <returns>Descriptive string</returns>
	public static string GetReadablePermission(PermissionBits permissions)
	{
		StringBuilder builder = new StringBuilder();
		
		// This is the same walk as Permissions.GetReadablePermission, except that IgnoreFilters is
		// labelled "ignore-filters" here and "file-ignorefilters" there.
		foreach (PermissionBits perm in System.Enum.GetValues(typeof(PermissionBits)))
		{
			if (perm != PermissionBits.None && (permissions & perm) == perm)
			{
				if (builder.Length > 0)
					builder.Append(", ");
					
				switch (perm)
				{
					case PermissionBits.FileRead:
						builder.Append("file-read");
						break;
					case PermissionBits.FileWrite:
						builder.Append("file-write");
						break;
					case PermissionBits.FileAppend:
						builder.Append("file-append");
						break;
					case PermissionBits.FileRename:
						builder.Append("file-rename");
						break;
					case PermissionBits.FileDelete:
						builder.Append("file-delete");
						break;
        	        case PermissionBits.FileExecute:
						builder.Append("file-execute");
						break;
					case PermissionBits.DirList:
						builder.Append("folder-list");
						break;
					case PermissionBits.DirChange:
						builder.Append("folder-change");
						break;
					case PermissionBits.DirCreate:
						builder.Append("folder-creation");
						break;
					case PermissionBits.DirRename:
						builder.Append("folder-rename");
						break;
					case PermissionBits.DirDelete:
						builder.Append("folder-delete");
						break;
					case PermissionBits.IgnoreFilters:
						builder.Append("ignore-filters");
						break;
				} // case
			} // if
		} // foreach
		
		return builder.ToString();
	}

	/// <summary>
	/// Get the string version of the permission code.
	/// </summary>
	/// <returns>Permission code</returns>
	public override string ToString()
	{
		return this.PermissionCode;
	}
}
