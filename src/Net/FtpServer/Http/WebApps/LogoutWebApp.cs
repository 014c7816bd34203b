/*
 * Marks the logout path as needing no authentication for any method or path, leaving request
 * handling to the base class.
 */
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http.WebApps {
	public class LogoutWebApp : WebAppExtension {
		private Logger logger = Logger.GetLogger("LogoutWebApp");
	
		/// <summary>
		/// <see cref="WebAppExtension.RequiresAuthentication(string, string)"/>.
		/// </summary>
		public override bool RequiresAuthentication(
			string method, string path) {
			return false;
		}
	}
}
