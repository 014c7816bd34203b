using System;
using log4net;
using log4net.Core;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// Provides the status of an individual server (ProtocolStatus) on a given Site.
    /// </summary>
    [Serializable]
    public class ProtocolStatus
    {
        private string protocol;
        private int port;
        private bool isListening;
        private string[] errors;

        /// <summary>
        /// Creates a new ProtocolStatus.
        /// </summary>
        public ProtocolStatus(string protocol, int port)
        {
            this.protocol = protocol;
            this.port = port;
            // A new status starts not listening until Update is called.
            this.isListening = false;
        }

        /// <summary>
        /// String tag of the type of "protocol"
        /// </summary>
        public string Protocol
        {
            get { return this.protocol; }
        }

        /// <summary>
        /// Port of the protocol.
        /// </summary>
        public int Port
        {
            get { return this.port; }
        }

        /// <summary>
        /// This is used by the server to update the status of a given protocol. Client code
        /// should not need to use this method.
        /// </summary>
        public void Update(int port, bool isListening)
        {
            this.port = port;
            this.isListening = isListening;
        }

        /// <summary>
        /// True if the protocol server is active on its port.
        /// </summary>
        public bool IsListening
        {
            get { return this.isListening; }
        }

        /// <summary>
        /// Any internal errors of the protocol server. Every non-null entry is an error string.
        /// </summary>
        public string[] Errors
        {
            get { return this.errors; }
            set { this.errors = value; }
        }

        /// <summary>
        /// This is used by the server to reset the errors of a given protocol. Client code
        /// should not need to use this method.
        /// </summary>
        public void Clear()
        {
            this.isListening = false;
            // The port is kept, and only the listening flag and errors are reset.
            this.errors = null;
        }
    }
}
