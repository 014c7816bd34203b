using System;

namespace EnterpriseDT.Net.FtpServer.Core
{
    /// <summary>
    /// SiteMonitorSpec generalises the MonitorSpec object by adding an associate with an
    /// individual site. Where the MonitorSpec implies the total of all columns,
    /// SiteMonitorSpec applies per-site. 
    /// </summary>
    [Serializable]
    public class SiteMonitorSpec
    {
        /// <summary>
        /// The siteID of the site that this spec applies to.
        /// </summary>
        private Guid siteID;

        /// <summary>
        /// The underlying spec that defines the type of measurement being measured.
        /// </summary>
        private MonitorSpec spec;

        /// <summary>
        /// Creates a new SiteMonitorSpec for a SiteID and a MonitorSpec.
        /// </summary>
        public SiteMonitorSpec(Guid siteID, MonitorSpec spec)
        {
            this.siteID = siteID;
            this.spec = spec;
        }

        /// <summary>
        /// The underlying spec that defines the type of measurement being measured.
        /// </summary>
        public MonitorSpec Spec
        {
            get { return this.spec; }
            set { this.spec = value; }
        }

        /// <summary>
        /// The siteID of the site that this spec applies to.
        /// </summary>
        public Guid SiteID
        {
            get { return this.siteID; }
            set { this.siteID = value; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SiteMonitorSpec))
                return false;

            SiteMonitorSpec x = (SiteMonitorSpec)obj;
            // Spec must not be null here or in GetHashCode.
            return this.SiteID == x.SiteID && this.Spec.Equals(x.Spec);
        }

        public override int GetHashCode()
        {
            // Two specs are equal only when the site ID and the spec both match.
            return this.siteID.GetHashCode() + this.spec.GetHashCode();
        }

        public override string ToString()
        {
            // The site is not part of the display text, so specs for different sites look the
            // same.
            return this.spec.ToString();
        }
    }
}
