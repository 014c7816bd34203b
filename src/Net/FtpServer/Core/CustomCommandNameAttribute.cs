using System;

namespace EnterpriseDT.Net.FtpServer.Core {
	/// <summary>
	/// Allows the command methods in a plugin to be aliased.
	/// </summary>
	/// <remarks>
	/// By default, FTP Server maps based on the name of the method. For example,
	/// a method named RMDA will map to the RMDA custom command by default. To
	/// make a command callable by further names, you can alias one command to
	/// another.
	/// </remarks>
	[AttributeUsage(AttributeTargets.Method)]
	public class CustomCommandNameAttribute : Attribute {
		private string[] names;

		/// <summary>
		/// Constructs an attribute object with the specified custom command names.
		/// </summary>
		/// <remarks>
		/// A custom command method can have any number of alias names.
		/// </remarks>
		/// <param name="names">
		/// Specify one or more names here. For example, the command method
		/// RMDUPCATE, can be called using the names RMDUPCATE and RMD.
		/// </param>
		public CustomCommandNameAttribute(params string[] names) {
			// The array is kept as given; with no arguments the method gets no aliases beyond its
			// own name.
			this.names = names;
		}

		/// <summary>
		/// The list of command names on the attributed command method.
		/// </summary>
		public string[] Names {
			get {
				return names;
			}
		}
	}

	/// <summary>
	/// For compatibility with older PlugIns.
	/// </summary>
	[Obsolete("Use CustomCommandName")]
	public class SiteCommandNameAttribute : CustomCommandNameAttribute {
		/// <summary>
		/// Passes the names through unchanged, so older plugins get the same aliasing as the newer
		/// attribute.
		/// </summary>
		public SiteCommandNameAttribute(params string[] names) : base(names) {
		}
	}
}
