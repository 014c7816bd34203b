/*
 * Exception type for the cluster classes, built on ServerException; both constructors pass the
 * format string, its arguments and any inner exception straight to the base.
 */
using System;

using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
    /// <summary>
    /// exception thrown by the cluster classes
    /// </summary>
    [Serializable()]
    public class ClusterException : ServerException
    {
        public ClusterException(string messageFormat, params object[] messageArgs) : base(messageFormat, messageArgs)
        {
        }

        public ClusterException(Exception innerException, string messageFormat, params object[] messageArgs) : base(innerException, messageFormat, messageArgs)
        {
        }
    }
}
