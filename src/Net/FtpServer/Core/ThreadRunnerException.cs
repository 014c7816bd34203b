using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
    /// Exception to indicate a thread runner error condition
    /// </summary>
    public class ThreadRunnerException : ServerErrorException
    {
        /// <summary>
        /// Construct a new thread runner error exception
        /// </summary>
        /// <param name="messageFormat">The exception message format. Uses 
        /// the same format as String.Format() does.</param>
        /// <param name="messageArguments">The message arguments. Uses the 
        /// same format as String.Format() does.</param>
        public ThreadRunnerException(string messageFormat, params object[] messageArguments) : 
            base(messageFormat, messageArguments) 
        {
        }

        /// <summary>
        /// Construct a new thread runner error exception
        /// </summary>
        /// <param name="innerException">The inner exception that is the 
        /// cause of the exception</param>
        /// <param name="messageFormat">The exception message format. Uses 
        /// the same format as String.Format() does.</param>
        /// <param name="messageArgs">The message arguments. Uses the same format as 
        /// String.Format() does.</param>
        public ThreadRunnerException(Exception innerException, string messageFormat, 
            params object[] messageArgs) : 
            base(innerException, messageFormat, messageArgs) 
        {
        }
    }
}
