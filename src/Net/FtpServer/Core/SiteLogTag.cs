/*
 * Log tag naming its site: base name, a colon, then the site's name, or "site?" once deleted.
 */
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core {
	public class SiteLogTag : LogTag {
		private Site site;

		public SiteLogTag(Site site) : base("Site") {
			this.site = site;
		}

		public override string Name {
			get {
				return base.Name + ":" + (site.IsDeleted ? "site?" : site.Name);
			}
		}
	}
}
