using System;
using System.Runtime.Serialization;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
    /// <summary>
    /// exception thrown when there is an error in the cluster synchronizing process.
    /// </summary>
    [Serializable()]
    public class ClusterSyncException : ClusterException
    {
        /// <summary>
        /// The message is a format string and the arguments fill its placeholders.
        /// </summary>
        public ClusterSyncException(string messageFormat, params object[] messageArgs) : base(messageFormat, messageArgs)
        {
        }

        public ClusterSyncException(Exception innerException, string messageFormat, params object[] messageArgs) : base(innerException, messageFormat, messageArgs)
        {
        }
    }

    /// <summary>
    /// exception thrown when attempting to change your configuration/licence details on a non-Primary node.
    /// </summary>
    [Serializable]
    public partial class NotPrimaryException : ClusterSyncException
    {
        private string connectionInfo;

        /// <summary>
        /// Holds the connection details, presumably of the primary node, so a caller can redirect
        /// there.
        /// </summary>
        public NotPrimaryException(string connectionInfo) : this()
        {
            this.connectionInfo = connectionInfo;
        }

        /// <summary>
        /// Writes only the message and connection info, without calling the base, so other
        /// exception state is not serialized.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Message", this.Message);
            info.AddValue("ConnectionInfo", this.connectionInfo);
        }

        public string ConnectionInfo
        {
            get
            { 
                return connectionInfo; 
            }
            set
            { 
                connectionInfo = value; 
            }
        }
    }

    /// <summary>
    /// exception thrown when a server cannot be added to the this (primary) node as a secondary node.
    /// </summary>
    [Serializable()]
    public class ClusterNodeBuildException : ClusterException
    {
        /// <summary>
        /// Thrown for any failure while adding a secondary node, including exceptions wrapped by
        /// the registration steps.
        /// </summary>
        public ClusterNodeBuildException(string messageFormat, params object[] messageArgs) : base(messageFormat, messageArgs)
        {
        }

        public ClusterNodeBuildException(Exception innerException, string messageFormat, params object[] messageArgs) : base(innerException, messageFormat, messageArgs)
        {
        }
    }
}
