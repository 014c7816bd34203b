// Stand-in part for System.Security.Principal.WindowsImpersonationContext (not in .NET Core).
using System;

namespace System.Security.Principal
{
    public partial class WindowsImpersonationContext
    {
        /// <summary>
        /// Reverts to the identity the thread had before impersonating; ends this context.
        /// </summary>
        public void Undo()
        {
            Dispose();
        }
    }
}
