using System.Runtime.Serialization.Formatters.Soap;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// Thrown when remote SOAP invocation of a plugin fails.
    /// </summary>
    public class RemoteSoapException : RemoteException
    {   
        private ServerFault fault;

        /// <summary>
        /// Creates object using given fault message.
        /// </summary>
        /// <param name="fault">Fault whose detail holds the server fault</param>
        public RemoteSoapException(SoapFault fault)
        {
            // The fault detail must be a ServerFault, otherwise the cast throws
            // InvalidCastException from the constructor.
            this.fault = (ServerFault)fault.Detail;
        }

        /// <summary>
        /// Gets the exception message
        /// </summary>
        public override string Message
        {
            // Message and type name come from the server-side fault, not from this local
            // exception.
            get { return fault.ExceptionMessage; }
        }

        /// <summary>
        /// Gets the server stack trace
        /// </summary>
        public override string StackTrace
        {
            get
            { 
                // Server frames come first, then a marker line, then the local frames of where
                // this exception was raised.
                return fault.StackTrace + 
                    "\n   (trace below is server-side)\n" 
                    + base.StackTrace;
            }
        }

        /// <summary>
        /// Gets the type name of the exception (on the server-side) which threw
        /// this exception.
        /// </summary>
        public string ExceptionTypeName
        {
            get { return fault.ExceptionType; }
        }
    }
}
