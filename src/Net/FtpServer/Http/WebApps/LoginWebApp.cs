/*
 * Under basic authentication, answers login requests by redirecting, either to a same-site path
 * from the "redirect" argument or to the session's home URI; otherwise it falls back to the base
 * processing.
 */
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Http.Server;
using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Http.WebApps {
	public class LoginWebApp : WebAppExtension {
		private Logger logger = Logger.GetLogger("LoginWebApp");

		/// <summary>
		/// <see cref="WebAppExtension.RequiresAuthentication(string, string)"/>.
		/// </summary>
		public override bool RequiresAuthentication(string method, string path) {
			// Credentials are demanded only in basic-authentication mode, so the redirect below
			// runs for an authenticated user.
			return IsBasicAuthentication;
		}

		/// <summary>
		/// <see cref="WebAppExtension.Process(WebAppRequest, WebAppResponse)"/>.
		/// </summary>
		public override void Process(
			WebAppRequest request, WebAppResponse response) {
			if (IsBasicAuthentication) {
				string redirectUrl = request["redirect"];

				// Only a path with one leading slash is kept: "/files/a" redirects there, while
				// "//host" or "/\host", which browsers can read as another host, goes home.
				if (redirectUrl != null && redirectUrl.StartsWith("/", System.StringComparison.Ordinal)
					&& !redirectUrl.StartsWith("//", System.StringComparison.Ordinal)
					&& !redirectUrl.StartsWith("/\\", System.StringComparison.Ordinal)) {
					logger.Debug("LoginWebApp set redirectUrl from request argument");
					response.RedirectUrl = redirectUrl;
					return;
				} else {
					// go back to the user's home dir
					logger.Debug("LoginWebApp set redirectUrl to user's home");
					response.RedirectUrl = Session.UriHome;
					return;
				}
			}
			base.Process(request, response);
		}
	}
}
