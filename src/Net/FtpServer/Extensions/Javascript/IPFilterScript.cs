/*
 * Decides whether a client IP address is allowed by calling a JavaScript function named
 * getFilterAction in a plug-in script. Initialize sets up the script helper with a literal
 * configuration bound to the script user, then subscribes the helper to plug-in updates; Dispose
 * removes that subscription. GetFilterAction passes the address as text to the script and turns
 * the result into an IPFilterAction through ParseFilterAction. The script can return a boolean, a
 * string, or an object with an action and an optional reason. The reason field is cleared on each
 * call, may be set during parsing, and is read back through Reason.
 */
using System;
using System.Collections.Generic;
using System.Net;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Http.Javascript;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Json;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.String;
using Jint.Runtime;

namespace EnterpriseDT.Net.FtpServer.Extensions.Javascript
{
	public class IPFilterScript : PlugIn, IIPFilter, IPlugIn, IDisposable
	{
		private readonly Logger log = Logger.GetLogger("IPFilterScript");

		private JavascriptEngineHelper helper;

		private string pluginName;

		private IPlugInManager plugInManager;

		private string reason;

		private Core.Site site;

		private UserManager userManager;

		private JavaScriptEngine Engine => helper.Server;

		public string Reason => reason;

		public IPFilterScript()
		{
			helper = new JavascriptEngineHelper();
		}

		public override void Initialize(IPlugInInfo info)
		{
			pluginName = info.PlugInName;
			Core.Server server = (Core.Server)info.ObjectProvider.GetObject("server");
			site = (Core.Site)info.ObjectProvider.GetObject("site");
			OleDbUser userConfig = server.UserManager.FindUserById(site, SystemGuids.ScriptUserConfig);
			Configuration.LiteralConfig literalConfig = new Configuration.LiteralConfig(site, GetLogTag());
			literalConfig.Enabled = true;
			literalConfig.User = userConfig;
			literalConfig.Lazy = true;
			helper.Initialize(literalConfig, info.PlugInIdentifier, info.PlugInName, info.PlugInConfiguration,
				info.PlugInConfigurationPath, null);
			// A failure recorded when the plug-in was registered is rethrown here, so
			// initialization stops before the update subscription is made.
			if (info is Core.PlugInStatus { Exception: not null } plugInRegistration)
			{
				throw plugInRegistration.Exception;
			}
			userManager = server.UserManager;
			plugInManager = server.PlugInManager;
			// Passes plug-in updates to the helper; Dispose unsubscribes this same handler.
			plugInManager.PlugInUpdated(base.PlugInIdentifier, helper.OnPlugInUpdate);
		}

		public override void Dispose()
		{
			plugInManager.PlugInUnsubscribing(base.PlugInIdentifier, helper.OnPlugInUpdate);
		}

		public IPFilterAction GetFilterAction(IPAddress address)
		{
			try
			{
				// Clearing first stops a reason from an earlier call being reported when this
				// result carries none.
				reason = null;
				Function function = Engine.GetFunction("getFilterAction");
				if (function == null)
				{
					throw new ConfigException("Custom IP filter, " + pluginName +
					                          ", has an error or no getFilterAction function");
				}

				object result = Engine.Invoke(function, address.ToString());
				IPFilterAction? iPFilterAction = ParseFilterAction(result);
				if (!iPFilterAction.HasValue)
				{
					throw new ConfigException("Custom IP filter, " + pluginName +
					                          ", returned an invalid action: " + DescribeValue(result));
				}

				return iPFilterAction.Value;
			}
			catch (JavaScriptException ex)
			{
				helper.Server.LogScriptEngineException(ex);
				// Script errors are logged and then rethrown as server errors; ConfigException is
				// not caught here and propagates unchanged.
				throw new ServerErrorException("Javascript exception: " + ex.Message);
			}
		}

		private IPFilterAction? ParseFilterAction(object value)
		{
			switch (value)
			{
				case bool flag:
					// true maps to Allow and false maps to Deny.
					return flag ? IPFilterAction.Allow : IPFilterAction.Deny;
				case JsBoolean jsBoolean:
					return jsBoolean.AsBoolean() ? IPFilterAction.Allow : IPFilterAction.Deny;
				case JsString:
				case string:
				{
					// Only the first letter matters, and case is ignored, so "Deny" and "d" give
					// Deny and "Allow" gives Allow. "ALWAYS" starts with "a" and contains
					// "always", so it gives AlwaysAllow. A string such as "block" falls through
					// and gives null.
					string text = value.ToString().ToLower();
					if (text.StartsWith("d"))
					{
						return IPFilterAction.Deny;
					}

					if (text.StartsWith("a"))
					{
						return (!text.Contains("always")) ? IPFilterAction.Allow : IPFilterAction.AlwaysAllow;
					}

					break;
				}
				default:
				{
					// An object such as {action: "deny", reason: "blocked"} has its action parsed
					// recursively, and its reason is stored only when that action is valid.
					if (value is IDictionary<string, object> dictionary && dictionary.ContainsKey("action"))
					{
						IPFilterAction? iPFilterAction = ParseFilterAction(dictionary["action"]);
						if (!iPFilterAction.HasValue)
						{
							return null;
						}

						if (dictionary.ContainsKey("reason"))
						{
							reason = dictionary["reason"].ToString();
						}

						return iPFilterAction;
					}

					break;
				}
			}

			return null;
		}

		/// <summary>
		/// Builds the error-message text for an invalid result; a serialization failure gives
		/// "(error)" and blank output gives "(empty)".
		/// </summary>
		internal static string DescribeValue(object value)
		{
			string text = "";
			try
			{
				text = JsonSerializer.SerializeObject(JavaScriptEngine.DecomposeObject(value));
			}
			catch
			{
				text = "(error)";
			}

			if (string.IsNullOrWhiteSpace(text))
			{
				return "(empty)";
			}

			return text;
		}
	}
}
