namespace EnterpriseDT.Net.FtpServer.FileSystem;

using System;
using System.Collections.Generic;

/// <summary>
/// Effective permissions for a user in the file system.
/// </summary>
public class EffectivePermissions
{
	/// <summary>
	/// Mutable, unlike Permissions: And and Or change this instance.
	/// </summary>
	private PermissionBits bits;
	
	/// <summary>
	/// Constructor with permisions
	/// </summary>
	/// <param name="permissionBits">bits</param>
	public EffectivePermissions(PermissionBits permissionBits)
	{
		this.bits = permissionBits;
	}
	
	/// <summary>
	/// Indexed reader of a single bit setting.
	/// </summary>
	public bool this[PermissionBits bit] => (this.bits & bit) != 0;
	
	/// <summary>
	/// AND the given bits into this instance's bits and return this instance.
	/// </summary>
	/// <param name="bits"></param>
	/// <returns></returns>
	public EffectivePermissions And(PermissionBits bits)
	{
		// Changes this instance in place and returns it for chaining; a shared instance is
		// affected everywhere it is used.
		this.bits &= bits;
		return this;
	}
	
	/// <summary>
	/// OR the given bits into this instance's bits and return this instance.
	/// </summary>
	/// <param name="bits"></param>
	/// <returns></returns>
	public EffectivePermissions Or(PermissionBits bits)
	{
		this.bits |= bits;
		return this;
	}
	
	/// <summary>
	/// Create a new immutable instance of bit operand and this objects bits.
	/// </summary>
	/// <param name="perm1"></param>
	/// <param name="perm2"></param>
	/// <returns></returns>
	public static EffectivePermissions operator |(EffectivePermissions perm1, EffectivePermissions perm2)
	{
		// Returns a new instance and leaves both operands unchanged.
		return new EffectivePermissions(perm1.bits | perm2.bits);
	}
	
	/// <summary>
	/// Create a new immutable instance of this objects bits and another.
	/// </summary>
	/// <param name="perm1"></param>
	/// <param name="perm2"></param>
	/// <returns></returns>
	public static EffectivePermissions operator &(EffectivePermissions perm1, EffectivePermissions perm2)
	{
		return new EffectivePermissions(perm1.bits & perm2.bits);
	}
	
	/// <summary>
	/// Describe the effective permission.
	/// </summary>
	/// <returns></returns>
	public override string ToString()
	{
		List<string> permStrings = new List<string>();
		Type type = typeof(PermissionBits);
		
		// Composite members are skipped, so each single flag is listed once. Zero passes
		// IsPowerOfTwo, but None is excluded because its AND with the bits is 0.
		foreach (int permission in Enum.GetValues(type))
		{
			// Display bits that have one bit set and are set
			if ((permission & (int)this.bits) != 0 && IsPowerOfTwo(permission))
				permStrings.Add(Enum.GetName(type, permission));
		}
		
		return String.Join(",", permStrings.ToArray());
	}
	
	/// <summary>
	/// Return whether an int has only one bit.
	/// </summary>
	/// <param name="a"></param>
	/// <returns></returns>
	private static bool IsPowerOfTwo(int a)
	{
		// Returns true for 0 as well, so callers must exclude zero themselves.
		return ((a & (a-1)) == 0);
	}
}
