using System;
using log4net;
using log4net.Core;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// All the protocol servers running on a given Site.
    /// </summary>
    [Serializable]
    public class SiteStatus
    {
        private Guid siteID;
        /// <summary>
        /// The array is held as passed in, not copied.
        /// </summary>
        private ProtocolStatus[] statuses;

        /// <summary>
        /// Creates a new SiteStatus for a given SiteID with given set of protocol statuses.
        /// </summary>
        public SiteStatus(Guid siteID, ProtocolStatus[] statuses)
        {
            this.siteID = siteID;
            this.statuses = statuses;
        }

        /// <summary>
        /// The ID of the Site.
        /// </summary>
        public Guid SiteID
        {
            get { return this.siteID; }
        }

        /// <summary>
        /// A collection of ProtocolStatus describing the status of a given protocol on this 
        /// Site.
        /// </summary>
        public ProtocolStatus[] ProtocolStatuses
        {
            get { return this.statuses; }
        }
    }
}
