/*
 * Runs a JavaScript handleEvent function for each trigger event. Initialize stores the plug-in
 * identity and configuration for later use. OnTriggerEvent creates one JavascriptEngineHelper per
 * session on first use, stores it in the session's Tags under "triggerScriptHelper", and reuses it
 * for that session's later events. Each event is packed into a Dynamo object and passed to the
 * script. Script errors are logged and rethrown as ServerErrorException.
 */
using System;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Http.Javascript;
using EnterpriseDT.Net.FtpServer.Trigger;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Debug;
using Jint.Native.Function;
using Jint.Runtime;

namespace EnterpriseDT.Net.FtpServer.Extensions.Javascript
{
	public class TriggerScript : Trigger.Trigger
	{
		private Logger log = Logger.GetLogger("TriggerScript");

		private Guid pluginId;

		private string pluginName;

		private string pluginConfiguration;

		private string pluginConfigurationPath;

		public override void Initialize(IPlugInInfo info)
		{
			base.Initialize(info);
			pluginId = info.PlugInIdentifier;
			pluginName = info.PlugInName;
			pluginConfiguration = info.PlugInConfiguration;
			pluginConfigurationPath = info.PlugInConfigurationPath;
		}

		public override void OnTriggerEvent(TriggerEvent eventInfo)
		{
			base.OnTriggerEvent(eventInfo);
			JavascriptEngineHelper scriptHelper;
			// Reusing the cached helper keeps script state across all events of one session.
			if (eventInfo.Session.Tags.ContainsKey("triggerScriptHelper"))
			{
				scriptHelper = (JavascriptEngineHelper)eventInfo.Session.Tags["triggerScriptHelper"];
			}
			else
			{
				scriptHelper = new JavascriptEngineHelper();
				scriptHelper.Initialize(eventInfo.Session, pluginId, pluginName, pluginConfiguration,
					pluginConfigurationPath, null);
				eventInfo.Session.Tags["triggerScriptHelper"] = scriptHelper;
			}

			Function function = scriptHelper.Server.GetFunction("handleEvent");
			// If the script defines no handleEvent, the event is silently ignored.
			if (function != null)
			{
				JavaScriptEngine engine = scriptHelper.Server;
				try
				{
					// Only the exception message reaches the script; the field is null when no
					// exception occurred.
					Dynamo param = new Dynamo().AddField("bytesTransferred", eventInfo.BytesTransferred)
						.AddField("eventType", eventInfo.EventType.ToString())
						.AddField("exception",
							(eventInfo.Exception != null) ? eventInfo.Exception.Message : null)
						.AddField("oldPath", eventInfo.OldPath).AddField("path", eventInfo.Path)
						.AddField("session", engine.ToDynamo(eventInfo.Session))
						.AddField("succeeded", eventInfo.Succeeded);
					engine.Invoke(function, param);
				}
				catch (JavaScriptException ex)
				{
					scriptHelper.Server.LogScriptEngineException(ex);
					throw new ServerErrorException("Javascript exception: " + ex.Message);
				}
			}
		}
	}
}
