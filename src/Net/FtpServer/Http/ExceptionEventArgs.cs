using System;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// ExceptionEventArgs represents the event arg used when an
    /// exception is caught by the HTTP server.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        private readonly Exception exception;
        
        /// <summary>
        /// Construct with exception
        /// </summary>
        /// <param name="exception"></param>
        public ExceptionEventArgs(Exception exception)
        {
            // Stored as given; null is not rejected, so handlers cannot assume an exception is
            // present.
            this.exception = exception;
        }

        /// <summary>
        /// The exception that occurred
        /// </summary>
        public Exception Exception
        {
            get { return exception; }
        }
    }
}
