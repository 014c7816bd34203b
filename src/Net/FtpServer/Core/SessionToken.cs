using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// An object that is returned from the SessionManager.CreateSession() call that must be 
    /// Disposed when the session is disposed.
    /// </summary>
    public abstract class SessionToken : IDisposable
    {
        /// <summary>
        /// Releases what the session held. Call it when the session ends.
        /// </summary>
        public abstract void Dispose();
    }
}
