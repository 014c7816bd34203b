using System;
using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Net.FtpServer.Http.Server;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http.Rules {
	/// <summary>
	/// Implements a <see cref="IHTTPRule"/> that redirects from one
	/// path to another (transiently or otherwise).
	/// </summary>
	class RedirectRule : IHTTPRule {
		private Logger logger = Logger.GetLogger("RedirectRule");
		private readonly string frmPath;
		private readonly string toPath;
		private readonly bool transient;

		/// <summary>
		/// Constructor.
		/// </summary>
		public RedirectRule(string frmPath, string toPath) {
			this.frmPath = frmPath;
			this.toPath = toPath;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public RedirectRule(string frmPath, string toPath, bool transient) {
			this.frmPath = frmPath;
			this.toPath = toPath;
			this.transient = transient;
		}

		/// <summary>
		/// <see cref="IHTTPRule.FromPath"/>.
		/// </summary>
		public string FromPath { 
			get {
				return frmPath;
			}
		}

		/// <summary>
		/// <see cref="IHTTPRule.ToPath"/>.
		/// </summary>
		public string ToPath { 
			get {
				return toPath;
			}
		}

		/// <summary>
		/// <see cref="IHTTPRule.Transient"/>.
		/// </summary>
		public bool Transient { 
			get {
				return transient;
			}
		}


		/// <summary>
		/// <see cref="IHTTPRule.Process(IHTTPRequest,IHTTPResponse,HTTPSession,Session)"/>.
		/// </summary>
		public virtual bool Process(IHTTPRequest request, 
			IHTTPResponse response, HttpSession httpSession, Session userSession) {
			if (request.Uri.AbsolutePath == FromPath) {
				if (!Transient) { // permanent
					// do a forward
					request.Forward(ToPath);
					return false; // continue processing
				} else {
					logger.Debug("Redirect rule");
					response.Redirect(ToPath);
					return true; // stop processing more rules
				}
			}
			return false;
		}
	}
}
