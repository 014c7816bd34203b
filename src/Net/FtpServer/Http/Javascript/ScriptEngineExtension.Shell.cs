using System;
using EnterpriseDT.Net.FtpServer.Trigger;
using EnterpriseDT.Net.FtpServer.Utility;
using Jint.Runtime;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript
{
	/// <summary>
	/// The scope of the scripts a user runs in a session (e.g. the JavaScript shell of the SSH
	/// terminal), and their error messages.
	/// </summary>
	internal static partial class ScriptEngineExtension
	{
		/// <summary>
		/// Prepares an engine for a user's scripts, as a plug-in's scope is prepared: the server,
		/// the session's user, a description of the scripts and the working directory, with the
		/// console written through <paramref name="consoleWrite"/>.
		/// </summary>
		internal static void ExecuteScript(JavaScriptEngine engine, GetWorkDirDelegate getWorkingDir, ScriptingFtpServerInstance serverInstance,
			JavaScriptAdapterHost sessionContext, ConsoleWriteDelegate consoleWrite, string name, Guid userID, string description)
		{
			engine.ConsoleWrite = message => consoleWrite(message);
			engine.SetValue("server", serverInstance);
			engine.SetValue("user", sessionContext.Session.User);
			engine.SetValue("plugin", new Dynamo()
				.AddField("name", name)
				.AddField("userID", userID.ToString())
				.AddField("description", description));
			engine.SetFunction("getWorkingDirectory", new Func<string>(() => getWorkingDir()));
		}

		/// <summary>
		/// Writes the message of a script error, with where in the script it happened.
		/// </summary>
		internal static void WriteScriptError(JavaScriptEngine engine, Exception error, Action<string> write)
		{
			JavaScriptException scriptError = error as JavaScriptException;
			if (scriptError != null)
				write(string.Format("{0} (line {1}, column {2})", scriptError.Message, scriptError.Location.Start.Line, scriptError.Location.Start.Column));
			else
				write(error.Message);
		}
	}
}
