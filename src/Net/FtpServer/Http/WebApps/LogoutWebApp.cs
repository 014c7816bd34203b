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

		/// <summary>
		/// Logs the user off (ending the session that the session cookie carries), then serves
		/// the web app's node.
		/// </summary>
		internal override void Process(WebAppContext context) {
			logger.Debug("Logging off {0}", context.UserSession.UserName);
			context.LogUserOff();
			base.Process(context);
		}
	}
}
