using System;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
    public partial class NotPrimaryException
    {
        /// <summary>
        /// This server is not the primary of its cluster and knows of no other primary.
        /// </summary>
        public NotPrimaryException() : base("This server is not the primary server of the cluster")
        {
        }
    }
}
