// Stand-in part for System.Security.Principal.WindowsImpersonationContext (not in .NET Core).
using System;

namespace System.Security.Principal
{
    public partial class WindowsImpersonationContext
    {
        private Action revert;

        /// <summary>A context with nothing to revert.</summary>
        public WindowsImpersonationContext()
        {
        }

        /// <summary>A context that runs the given action when undone.</summary>
        internal WindowsImpersonationContext(Action revert)
        {
            this.revert = revert;
        }

        /// <summary>
        /// Reverts to the identity the thread had before impersonating; ends this context.
        /// </summary>
        public void Undo()
        {
            Action r = revert;
            revert = null;
            if (r != null)
                r();
            Dispose();
        }
    }
}
