using System;

using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Trigger;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript {
	/// <summary>
	/// Gives a script the current working directory of the session it runs in.
	/// </summary>
	public delegate string GetWorkDirDelegate();

	/// <summary>
	/// Takes what a script writes to its console.
	/// </summary>
	public delegate void ConsoleWriteDelegate(string message);

	/// <summary>
	/// A scripting environment for one run of a server-side script (e.g. a JavaScript process
	/// rule): an engine, the objects of the plug-in scope and of the event that started the run.
	/// </summary>
	public class Scripting : IDisposable {
		private static readonly Logger log = Logger.GetLogger("Scripting");

		private JavaScriptEngine engine;
		private TriggerScriptEvent scriptEvent = new TriggerScriptEvent();
		private string pluginName;

		/// <summary>
		/// Creates the environment.
		/// </summary>
		/// <param name="strict">Run scripts in strict mode.</param>
		public Scripting(bool strict) {
			engine = new JavaScriptEngine(strict);
			engine.ConsoleWrite = message => log.Info("{0}: {1}", pluginName, message);
		}

		/// <summary>
		/// The engine the scripts run in.
		/// </summary>
		public JavaScriptEngine Engine {
			get { return engine; }
		}

		/// <summary>
		/// The objects describing the event, each put into the script's scope under its name
		/// when the script runs.
		/// </summary>
		public TriggerScriptEvent ScriptEvent {
			get { return scriptEvent; }
		}

		/// <summary>
		/// Sets up the scope of a plug-in script: <c>server</c> (the session's server instance),
		/// <c>user</c>, <c>plugin</c> (name, ruleID, description), <c>getWorkingDirectory()</c>
		/// and <c>console</c> (to the log).
		/// </summary>
		/// <param name="getWorkingDir">Gives the session's working directory.</param>
		/// <param name="serverInstance">The server as the script sees it.</param>
		/// <param name="userInstance">The user the script runs as; null for the session's user.</param>
		/// <param name="pluginName">Name of the plug-in or rule, used in log lines.</param>
		/// <param name="ruleID">ID of the rule or user the script runs for.</param>
		/// <param name="description">Description of the plug-in, or null.</param>
		public void InitializePlugInScope(GetWorkDirDelegate getWorkingDir, ScriptingFtpServerInstance serverInstance,
				ServerUser userInstance, string pluginName, Guid ruleID, string description) {
			this.pluginName = pluginName;
			engine.SetValue("server", serverInstance);
			engine.SetValue("user", userInstance ?? (serverInstance != null ? serverInstance.User : null));
			engine.SetValue("plugin", new Utility.Dynamo()
				.AddField("name", pluginName)
				.AddField("ruleID", ruleID.ToString())
				.AddField("description", description));
			engine.SetFunction("getWorkingDirectory", new Func<string>(() => getWorkingDir()));
		}

		/// <summary>
		/// Runs a script with the event objects in its scope.
		/// </summary>
		public void RunScript(string script, string name) {
			foreach (var item in scriptEvent.Objects)
				engine.SetValue(item.Key, item.Value);
			engine.Execute(script, name);
		}

		public void Dispose() {
			if (engine != null) {
				engine.Dispose();
				engine = null;
			}
		}
	}

	/// <summary>
	/// Reports errors of plug-in scripts.
	/// </summary>
	public static class FTPPluginScripting {
		/// <summary>
		/// Logs a script's syntax or run-time error with its location in the script.
		/// </summary>
		public static void PrintScriptRuntimeException(Scripting scripting, Exception ex) {
			scripting.Engine.LogScriptEngineException(ex);
		}
	}
}
