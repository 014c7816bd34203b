/*
 * Method attribute carrying a short and a long help text for a custom command, plus an obsolete
 * subclass that accepts only the short text.
 */
using System;

namespace EnterpriseDT.Net.FtpServer.Core {
	[AttributeUsage(AttributeTargets.Method)]
	public class CustomCommandHelpAttribute : Attribute {
		private string helpText;
		private string longHelpText;

		/// <summary>
		/// With only one text given, the long help text is the same as the short one.
		/// </summary>
		public CustomCommandHelpAttribute(string helptext) {
			this.helpText = helptext;
			this.longHelpText = helptext;
		}

		public CustomCommandHelpAttribute(string helptext, string longHelpText) {
			this.helpText = helptext;
			this.longHelpText = longHelpText;
		}

		public string HelpText {
			get { return helpText; }
		}

		public string LongHelpText {
			get { return longHelpText; }
		}
	}

	/// <summary>
	/// For compatibility with older Plugins
	/// </summary>
	[Obsolete("Use CustomCommandHelp")]
	public class SiteCommandHelpAttribute : CustomCommandHelpAttribute {
		public SiteCommandHelpAttribute(string helptext) : base(helptext) {
		}
	}

}
