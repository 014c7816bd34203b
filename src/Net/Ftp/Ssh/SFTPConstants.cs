/*
 * Declares an internal class with no members, fields or methods.
 */
namespace EnterpriseDT.Net.Ftp.Ssh
{
    using System.Runtime.CompilerServices;
	

	internal class SFTPConstants
	{
	}
}
