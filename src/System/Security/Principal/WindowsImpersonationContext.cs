using System;
using System.Windows.Forms;

namespace System.Security.Principal
{
    /// <summary>
    /// Class definition that defines a Windows impersonation context
    /// </summary>

    public partial class WindowsImpersonationContext : IDisposable
    {
        /// <summary>
        /// This method disposes the context
        /// </summary>

        public void Dispose()
        {
        }
    }
}
