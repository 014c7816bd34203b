using System;
using System.Text;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// Exception with was thrown by plugin deployer. This exception doesn't
    /// allow any nested user exception as it could be serialized / 
    /// deserialized correctly between domains
    /// </summary>
    public class RemoteException : Exception 
    {
        /// <summary>
        /// Holds the stack trace lines captured where the failure happened, in order.
        /// </summary>
        string[] ServerStackTrace;

        /// <summary>
        /// Creates logical exception 
        /// </summary>
        public RemoteException() { }

        /// <summary>
        /// Creates remote exception with given
        /// server stack trace
        /// </summary>
        public RemoteException(string[] lines) 
        {
            ServerStackTrace = lines;
        }

        /// <summary>
        /// Gets message including server stack trace
        /// </summary>
        public override string Message
        {
            get
            {
                // Without server lines the ordinary exception message is used.
                if (ServerStackTrace == null)
                    return base.Message;

                // Each server stack line becomes its own line, so two lines give "a\r\nb\r\n" on
                // Windows; the original message text is not included.
                StringBuilder builder = new StringBuilder();

                foreach (string line in ServerStackTrace)
                    builder.AppendLine(line);

                return builder.ToString();
            }
        }
    }
}
