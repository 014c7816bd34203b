namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;
using System.Text;

/// <summary>
/// Immutable holder for the file system node Unix permission.
/// </summary>
[Serializable]
public class Permissions
{
	/// <summary>
	/// Shared presets; Permissions exposes no mutators, so the shared instances can be reused.
	/// Subclasses can still write the protected fields.
	/// </summary>
	private static readonly Permissions userOnly =
		new Permissions(PermissionBits.All, PermissionBits.None, PermissionBits.None);
	private static readonly Permissions groupRead =
		new Permissions(PermissionBits.All, PermissionBits.AllRead, PermissionBits.None);
	private static readonly Permissions groupFull =
		new Permissions(PermissionBits.All, PermissionBits.All, PermissionBits.None);
	private static readonly Permissions none =
		new Permissions(PermissionBits.None, PermissionBits.None, PermissionBits.None);
	
	/// <summary>
	/// Octal-style masks kept for reference; the parser tests 4, 2 and 1 per digit directly
	/// instead.
	/// </summary>
	[Flags]
	private enum OldBits
	{
		OwnerCanRead = 0x100,
		OwnerCanWrite = 0x080,
		OwnerCanExecute = 0x040,
		GroupCanRead = 0x020,
		GroupCanWrite = 0x010,
		GroupCanExecute = 0x008,
		WorldCanRead = 0x004,
		WorldCanWrite = 0x002,
		WorldCanExecute = 0x001
	}
	
	/// <summary>
	/// Owner bits
	/// </summary>
	protected PermissionBits ownerBits;
	
	/// <summary>
	/// Group bits
	/// </summary>
	protected PermissionBits groupBits;
	
	/// <summary>
	/// World bits
	/// </summary>
	protected PermissionBits worldBits;
	
	/// <summary>
	/// Create instance based on permission code
	/// </summary>
	/// <param name="code">permission code</param>
	public Permissions(string code)
	{
		// A 4-digit octal code drops its leading digit, so "0755" is read as "755".
		if (code.Length == 4)			
			code = code.Substring(1);
			
		// Each digit minus 48 ('0') gives its value; "755" gives 7, 5, 5, which become owner rwx,
		// group r-x and world r-x. Digits are not range-checked.
		if (code.Length == 3)
		{
			// The old octal way
			ownerBits = ConvertOldBits(code[0] - 48);
			groupBits = ConvertOldBits(code[1] - 48);
			worldBits = ConvertOldBits(code[2] - 48);
		}
		else if (code.Contains(","))
		{
			// The new comma delimited way
			string[] sp = code.Split(new char[]{','});
			
			if (sp.Length != 3)
				throw new ArgumentException("Permission-code must contain 3 parts separated by commas", code);
			
			// Each part is hex, as written by PermissionCode, so parsing round-trips exactly. A
			// bad hex part throws FormatException.
			ownerBits = (PermissionBits) Convert.ToInt32(sp[0], 16);
			groupBits = (PermissionBits) Convert.ToInt32(sp[1], 16);
			worldBits = (PermissionBits) Convert.ToInt32(sp[2], 16);
		}
		else if (code.Length == 9 || code.Length == 10)
		{
			// They could have the leading type char if this is the 10-char variant.
			if (code.Length == 10)
				code = code.Substring(1);
			
			// The Unix way (3 sections, rwx for each, '-' when not set)
			ownerBits = ParseUnixBits(code.Substring(0, 3));
			// The code is now 9 chars: owner at 0–2, group at 3–5, world at 6–8.
			groupBits = ParseUnixBits(code.Substring(3, 3));
			worldBits = ParseUnixBits(code.Substring(6, 3));
		}
		else
			throw new FormatException(
				"Unrecognized permission string: " + code);
	}

	/// <summary>
	/// Parse r/w/x bits from a string 3 characters long.
	/// </summary>
	/// <param name="perms"></param>
	/// <returns></returns>
	private PermissionBits ParseUnixBits(string perms)
	{
		// Only the exact letters r, w and x in their slots count; any other character, such as
		// '-', leaves the bit unset.
		PermissionBits retVal = PermissionBits.None;
		if (perms[0] == 'r')
			retVal |= PermissionBits.AllRead;
		if (perms[1] == 'w')
			retVal |= PermissionBits.AllWrite;
		if (perms[2] == 'x')
			retVal |= PermissionBits.AllExecute;
		return retVal;
	}
	
	/// <summary>
	/// Create permissions from the permission bits for each mode.
	/// </summary>
	/// <param name="ownerBits">bits for owner</param>
	/// <param name="groupBits">Group bits</param>
	/// <param name="worldBits">World bits</param>
	public Permissions(PermissionBits ownerBits,
	                   PermissionBits groupBits,
	                   PermissionBits worldBits)
	{
		// The bits are stored as given, with no validation.
		this.ownerBits = ownerBits;
		this.groupBits = groupBits;
		this.worldBits = worldBits;
	}

	/// <summary>
	/// Permissions instance for user only full access.
	/// </summary>
	public static Permissions UserOnly => userOnly;
	
	/// <summary>
	/// Permissions based on group read access, no world access.
	/// </summary>
	public static Permissions GroupRead => groupRead;
	
	/// <summary>
	/// Permissions based on group full access, no world access.
	/// </summary>
	public static Permissions GroupFull => groupFull;
	
	/// <summary>
	/// No file access.
	/// </summary>
	public static Permissions None => none;
	
	/// <summary>
	/// Convert old bits to new bits
	/// </summary>
	/// <param name="oldBits">old bits</param>
	/// <returns>New bits</returns>
	private PermissionBits ConvertOldBits(int oldBits)
	{
		// 4 maps to all read bits, 2 to all write bits and 1 to all execute bits, so for example 6
		// gives AllRead|AllWrite.
		PermissionBits bits = PermissionBits.None;
		                                             
		// Read
		if ((oldBits & 4) != 0)
			bits |= PermissionBits.AllRead;
		
		// Write
		if ((oldBits & 2) != 0)
			bits |= PermissionBits.AllWrite;
		
		// Execute
		if ((oldBits & 1) != 0)
			bits |= PermissionBits.AllExecute;
			
		return bits;
	}
	
	/// <summary>
	/// Get the Unix permission string for this row ("rwxrwxrwx")
	/// </summary>
	/// <param name="isFolder">If its for a folder (execute means something different)</param>
	/// <returns></returns>
	public string GetUnixPermissionString(bool isFolder)
	{
		// Always yields 9 characters, in owner, group, world order.
		return this.GetUnixPermPart(this.ownerBits, isFolder) + 
			   this.GetUnixPermPart(this.groupBits, isFolder) + 
			   this.GetUnixPermPart(this.worldBits, isFolder);
	}

	/// <summary>
	/// Get the Unix octal string: 3 digits where read, write, execute are represented
	/// by 4, 2, 1.
	/// </summary>
	/// <returns></returns>
	public string GetOctalString()
	{
		return this.GetOctalString(this.ownerBits) + 
		       this.GetOctalString(this.groupBits) + 
		       this.GetOctalString(this.worldBits);
	}
	
	/// <summary>
	/// Get Octal permission string
	/// </summary>
	/// <param name="bits">Permission bits</param>
	/// <returns>Octal digit for the given bits</returns>
	private string GetOctalString(PermissionBits bits)
	{
		// Any single bit in a group lights the whole digit, so FileRead alone gives 4 and the
		// output may not parse back to the same bits.
		int code =  
			((bits & PermissionBits.AllRead) != 0 ? 4 : 0) +
			((bits & PermissionBits.AllWrite) != 0 ? 2 : 0) +
			((bits & PermissionBits.AllExecute) != 0 ? 1 : 0);
		           
		return code.ToString();
	}
	
	/// <summary>
	/// Get a Unix permission string for the pieces of the permission
	/// </summary>
	/// <param name="bits">bits</param>
	/// <param name="isFolder">Is it for a folder?</param>
	/// <returns></returns>
	private string GetUnixPermPart(PermissionBits bits, bool isFolder)
	{
		// A folder shows r for DirList, w for DirDelete and x for DirChange; a file shows r for
		// FileRead, w for FileWrite and x for FileExecute.
		string unixPerms = "";
		
		// Read / list
		if (isFolder)
			unixPerms += (bits & PermissionBits.DirList) != 0 ? "r" : "-";
		else
			unixPerms += (bits & PermissionBits.FileRead) != 0 ? "r" : "-";
			
		// Write / delete
		if (isFolder)
			unixPerms += (bits & PermissionBits.DirDelete) != 0 ? "w" : "-";
		else
			unixPerms += (bits & PermissionBits.FileWrite) != 0 ? "w" : "-";
			
		// Change / execute
		if (isFolder)
			unixPerms += (bits & PermissionBits.DirChange) != 0 ? "x" : "-";
		else
			unixPerms += (bits & PermissionBits.FileExecute) != 0 ? "x" : "-";
			
		return unixPerms;
	}

	/// <summary>
	/// Permission code for this instance.
	/// </summary>
	public string PermissionCode => string.Format("{0},{1},{2}",
	                                              Convert.ToString((int)this.ownerBits, 16), 
	                                              Convert.ToString((int)this.groupBits, 16), 
	                                              Convert.ToString((int)this.worldBits, 16));

	/// <summary>
	/// Bits for owner (all)
	/// </summary>
	public PermissionBits OwnerPermissionBits => this.ownerBits;
	
	/// <summary>
	/// Bits for group (assuming user is in group)
	/// </summary>
	public PermissionBits GroupPermissionBits => this.groupBits;
	   
	/// <summary>
	/// All on the world
	/// </summary>
	public PermissionBits WorldPermissionBits => this.worldBits;
	
	/// <summary>
	/// Get an immutable effective permissions class (what can this user do?)
	/// </summary>
	/// <param name="isOwner">Is User the owner?</param>
	/// <param name="isInGroup">Is user in the group?</param>
	/// <returns>Effective permissions</returns>
	public EffectivePermissions GetEffectivePermissions(bool isOwner, bool isInGroup)
	{
		// Permissions are additive: world bits always apply, and group and owner bits are ORed on,
		// so no class removes rights.
		PermissionBits bits = this.worldBits;
		
		if (isInGroup)
			bits |= this.groupBits;
		
		if (isOwner)
			bits |= this.ownerBits;
		
		return new EffectivePermissions(bits);
	}
	
	/// <summary>
	/// Compare for value equality
	/// </summary>
	/// <param name="obj">Permissions object to compare</param>
	/// <returns>True if bits are equal</returns>
	public override bool Equals(object obj)
	{
		// This also returns false for null.
		if ((obj is Permissions) == false)
			return false;
			
		Permissions other = (Permissions) obj;
		
		return 
			this.OwnerPermissionBits == other.OwnerPermissionBits &&
			this.GroupPermissionBits == other.GroupPermissionBits &&
			this.WorldPermissionBits == other.WorldPermissionBits;
	}
	
	/// <summary>
	/// Get hashcode of permission code
	/// </summary>
	/// <returns>Hashcode</returns>
	public override int GetHashCode()
	{
		// PermissionCode is built from the same three fields that Equals compares, so equal
		// objects hash alike.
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
		
		// A value counts only when all of its bits are present, so composite members such as
		// AllRead are matched but have no case and add nothing.
		foreach (PermissionBits perm in Enum.GetValues(typeof(PermissionBits)))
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
						builder.Append("file-ignorefilters");
						break;
				} // case
			} // if
		} // foreach
		
		return builder.ToString();
	}
	
	/// <summary>
	/// Get a permission bits from a permission string
	/// </summary>
	/// <param name="perm">Permission to convert</param>
	/// <returns>Permission bits</returns>
	public static PermissionBits GetPermissionBitsFromString(string perm)
	{
		// Case-insensitive enum name parse; it throws ArgumentException on an unknown name.
		return (PermissionBits) Enum.Parse(typeof(PermissionBits), perm, true);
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
