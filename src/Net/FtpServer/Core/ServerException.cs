using System;
using System.Security.Permissions;

namespace EnterpriseDT.Net.FtpServer.Core
{	
	/// <summary>
	/// Base exception for server errors
	/// </summary>
	[global::System.Serializable]
	public partial class ServerException : Exception
	{
        /// <summary>
        /// Construct a new server exception
        /// </summary>
        /// <param name="messageFormat">The exception message format. Uses 
        /// the same format as String.Format() does.</param>
        /// <param name="messageArgs">The message arguments. Uses the same format as 
        /// String.Format() does.</param>
        public ServerException(string messageFormat, params object[] messageArgs) : 
            this(null, messageFormat, messageArgs) 
        {
        }
	}

    /// <summary>
    /// Exception to indicate a server error condition
    /// </summary>
    public class ServerErrorException : ServerException
    {
        /// <summary>
        /// Construct a new server error exception
        /// </summary>
        /// <param name="messageFormat">The exception message format. Uses 
        /// the same format as String.Format() does.</param>
        /// <param name="messageArguments">The message arguments. Uses the 
        /// same format as String.Format() does.</param>
        public ServerErrorException(string messageFormat, params object[] messageArguments) : 
            base(messageFormat, messageArguments) 
        {
        }

        /// <summary>
        /// Construct a new server error exception
        /// </summary>
        /// <param name="innerException">The inner exception that is the 
        /// cause of the exception</param>
        /// <param name="messageFormat">The exception message format. Uses 
        /// the same format as String.Format() does.</param>
        /// <param name="messageArgs">The message arguments. Uses the same format as 
        /// String.Format() does.</param>
        public ServerErrorException(Exception innerException, string messageFormat, 
            params object[] messageArgs) : 
            base(innerException, messageFormat, messageArgs) 
        {
        }
    }	
}
