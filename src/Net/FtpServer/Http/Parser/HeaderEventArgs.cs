using System;

namespace EnterpriseDT.Net.FtpServer.Http.Parser {
	/// <summary>
	/// A header event.
	/// </summary>
	public class HeaderEventArgs : EventArgs {
		/// <summary>
		/// Constructor.
		/// </summary>
		public HeaderEventArgs(string name, string value) {
			Name = name;
			Value = value;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public HeaderEventArgs() {
		}

		/// <summary>
		/// Gets or sets the header name.
		/// </summary>
		public string Name  {
			get { return name; }
			set { this.name = value; }
		}
		
		/// <summary>
		/// Gets or sets the header value.
		/// </summary>
		public string Value  {
			get { return fullstr; }
			set { this.fullstr = value; }
		}

		private string name;
		private string fullstr;
	}
}
