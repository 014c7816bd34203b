using System.Security.Permissions;

namespace System.Security.Permissions
{
    /// <summary>
    /// This class defines security permission for a program
    /// </summary>
    public class SecurityPermission
    {
        private SecurityPermissionFlag _securityPermissionFlag;
    }
}
