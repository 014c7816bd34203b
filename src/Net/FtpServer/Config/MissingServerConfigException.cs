namespace EnterpriseDT.Net.FtpServer.Config
{
    /// <summary>
    /// Thrown during initialization of the server by the configuration store
    /// if no server-rows exist
    /// </summary>
    public class MissingServerConfigException : EnterpriseDT.Net.FtpServer.Core.ServerException
    {
        /// <summary>
        /// The message is a format string filled with the given arguments.
        /// </summary>
        public MissingServerConfigException(string messageFormat,
            params object[] messageArgs)
            : base(messageFormat, messageArgs)
        {
        }

        /// <summary>
        /// Same as above, but also keeps the exception that caused it.
        /// </summary>
        public MissingServerConfigException(System.Exception innerException,
            string messageFormat, params object[] messageArgs)
            : base(innerException, messageFormat, messageArgs)
        {
        }
    }
}
