using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Configuration
{
	/// <summary>
	/// The context of a script that runs outside any session (e.g. an IP filter script): its
	/// site, the user it runs for, the log tag of its log lines, and whether its script is
	/// loaded at all and when.
	/// </summary>
	public class LiteralConfig
	{
		private Site site;
		private ILogTag logTag;

		/// <summary>
		/// Creates a disabled, eagerly loaded context of the site.
		/// </summary>
		public LiteralConfig(Site site, ILogTag logTag)
		{
			this.site = site;
			this.logTag = logTag;
		}

		/// <summary>The site the script serves.</summary>
		public Site Site
		{
			get { return site; }
		}

		/// <summary>The tag of the log lines written while the script is loaded.</summary>
		public ILogTag LogTag
		{
			get { return logTag; }
		}

		/// <summary>If false, no script is loaded and the engine stays empty.</summary>
		public bool Enabled { get; set; }

		/// <summary>The user the script runs for, or null.</summary>
		public OleDbUser User { get; set; }

		/// <summary>If true, the script is loaded on first use of the engine, not at once.</summary>
		public bool Lazy { get; set; }
	}
}
