namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// Fixed settings of the configuration.
	/// </summary>
	internal static class ConfigurationSettings
	{
		/// <summary>
		/// Editions that features are tied to.
		/// </summary>
		internal static class Edition
		{
			/// <summary>The lowest edition with client IP filter rules.</summary>
			public const global::EnterpriseDT.Util.License.Edition Client = global::EnterpriseDT.Util.License.Edition.Client;
		}
	}
}
