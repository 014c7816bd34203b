using System;
using System.Net.Sockets;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// DisconnectedEventArgs represents the event arg passed when a 
    /// client has been disconnected.
    /// </summary>
    public class DisconnectedEventArgs : EventArgs
    {
        /// <summary>
        /// Any SocketError value can be passed, including Success, so a disconnect does not by
        /// itself imply a failure.
        /// </summary>
        private SocketError error; // error of the socket when it was disconnected

        /// <summary>
        /// The error of the socket when it was disconnected
        /// </summary>
        public SocketError Error
        {
            get
            {
                return error;
            }
            // The setter is private, so the error is fixed once the constructor assigns it.
            private set
            {
                error = value;
            }
        }        

        public DisconnectedEventArgs(SocketError error)
        {
            Error = error;
        }
    }
}
