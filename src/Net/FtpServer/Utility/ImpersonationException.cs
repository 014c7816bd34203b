using System;

namespace EnterpriseDT.Net.FtpServer.Utility
{
    /// <summary>
    /// Exception thrown when trying to run code in the context
    /// of a specific user but the impersonation process failed.
    /// </summary>
    public class ImpersonationException : Exception
    {
        #region Constructors

        /// <summary>
        /// Creates an impersonation exception.
        /// </summary>
        public ImpersonationException()
        {
        }
        #endregion
    }
}
