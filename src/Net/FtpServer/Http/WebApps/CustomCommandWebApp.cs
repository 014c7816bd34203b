/*
 * Turns an HTTP request into a call to a plug-in command and writes the outcome back as the reply.
 * Initialize must run first: it takes the plug-in manager and the session from the object
 * provider, and Process and DoCall rely on both. Process finds the method name and arguments in a
 * JSON-RPC body, a "method" argument or the URL path past the web app's own path. It runs the call
 * through an RPCExecutor and replies with the result or with any exception raised along the way.
 */
using EnterpriseDT.Net.FtpServer.Core;
using log4net.Config;
using System.Net.Http.Headers;
using System.Linq;
using EnterpriseDT.Util.Debug;
using System.Collections.Generic;
using System;

namespace EnterpriseDT.Net.FtpServer.Http.WebApps {
	/// <summary>
	/// Specifies a web application that recieves a method call (either GET or POST)
	/// and redirects it to a plug-in command.
	/// </summary>
	public class CustomCommandWebApp : WebAppExtension {
		private Logger logger = Logger.GetLogger("CustomCommandWebApp");
		private PlugInManager pluginManager;
		private Session session;

		/// <summary>
		/// <see cref="AbstractPlugIn.Initialize(IPlugInInfo)"/>.
		/// </summary>
		public override void Initialize(IPlugInInfo info) {
			base.Initialize(info);
			var server = (EnterpriseDT.Net.FtpServer.Core.Server) info.ObjectProvider.GetObject("server");
			var site = (Site) info.ObjectProvider.GetObject("site");
			pluginManager = server.PlugInManager;
			session = (Session) info.ObjectProvider.GetObject("session");
		}

		/// <summary>
		/// <see cref="WebAppExtension.RequiresAuthentication(string, string)"/>.
		/// </summary>
		public override bool RequiresAuthentication(string method, string path) {
			return true;
		}

		/// <summary>
		/// <see cref="WebAppExtension.Process(WebAppRequest, WebAppResponse)"/>.
		/// </summary>
		public override void Process(WebAppRequest request, WebAppResponse response) {
			object obj;
			try {
				// Turns the part of the path past the web app's own path into a dotted name, e.g.
				// with path "/api", "/api/files/list" gives "files.list".
				var methodName = request.Uri.AbsolutePath.Substring(SiteWebAppRow.Path.Length).TrimStart('/').Replace("/", ".");
				var hasMethod = methodName.Length > 0;

				var isJsonRpc = Http1xExtension.IsJsonRpc(request);
				var containsMethodArg = request.AllArguments.ContainsKey("method");

				// This exception is caught below and sent back as the reply.
				if (!isJsonRpc && !containsMethodArg && !hasMethod) {
					throw new WebAppException("Request does not specify method.");
				}
				RPCExecutor rpce = new RPCExecutor(pluginManager);
				if (isJsonRpc) {
					obj = Http1xExtension.JsonRpc(request, delegate(string method, object[] arguments){
						// Each JSON-RPC call is throttled under the request path joined to the
						// method name.
						session.Site.ThrottleAPICall(request.Uri.AbsolutePath + "." + method, -1);
						return DoCall(rpce, method, arguments);
					});
				} else {
					string method;
					object[] arguments;
					// POST arguments win when they name a method or when the path gives one; an
					// explicit "method" argument overrides the path name and is itself left out of
					// the arguments.
					if (request.PostArguments.ContainsKey("method") || (hasMethod && request.PostArguments.Count > 0)) {
						if (request.PostArguments.ContainsKey("method")) {
							method = request.PostArguments["method"].Value;
						} else {
							method = methodName;
						}
						var aList = new List<object>();
						foreach (WebAppArgument arg in request.PostArguments.Values) {
							if (arg.Name != "method") { aList.Add(arg.Value); }
						}
						arguments = aList.ToArray();
					} else {
						if (request.GetArguments.ContainsKey("method")) {
							method = request.GetArguments["method"].Value;
						} else {
							method = methodName;
						}
						var aList = new List<object>();
						foreach (WebAppArgument arg in request.GetArguments.Values) {
							if (arg.Name != "method") { aList.Add(arg.Value); }
						}
						arguments = aList.ToArray();
					}

					obj = DoCall(rpce, method, arguments);
				}
			} catch (Exception exception) {
				// Failures become the reply object, so the client gets an error reply instead of
				// no answer.
				obj = exception;
			}
			if (obj is Exception) {
				logger.Error((Exception) obj);
			}
			Http1xExtension.Reply(response, obj, false);
		}

		#region Private methods

		private object DoCall(RPCExecutor rpce, string methodName, object[] args) {
			return rpce.Execute(session, RPCProtocol.JsonRpc, methodName, args);
		}

		#endregion Private methods
	}
}
