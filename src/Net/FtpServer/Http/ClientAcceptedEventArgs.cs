using System;
using System.Net.Sockets;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// ClientAcceptedEventArgs represents the event arg passed when 
    /// a new client connection has been accepted
    /// </summary>
    public class ClientAcceptedEventArgs : EventArgs
    {
        private readonly Socket socket;
        /// <summary>
        /// Starts false. Revoke only ever sets it to true, and nothing here clears it.
        /// </summary>
        private bool revoked;

        public ClientAcceptedEventArgs(Socket socket)
        {
            this.socket = socket;
        }

        public Socket Socket
        {
            get
            {
                return socket;
            }
        }

        public bool Revoked
        {
            get { return revoked; }
        }

        /// <summary>
        /// Handlers call this to flag the accepted socket; acting on the flag is left to the code
        /// that raises the event.
        /// </summary>
        public void Revoke()
        {
            revoked = true;
        }
    }
}
