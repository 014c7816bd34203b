using System;

using EnterpriseDT.Util.Debug;

using Jint;
using Jint.Native;
using Jint.Runtime.Interop;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript {
	/// <summary>
	/// A server-side JavaScript engine (Jint) with a console object whose output goes to
	/// <see cref="ConsoleWrite"/>.
	/// </summary>
	public class JavaScriptEngine : IDisposable {
		private static readonly Logger log = Logger.GetLogger("JavaScriptEngine");

		private Engine engine;

		/// <summary>
		/// Creates the engine.
		/// </summary>
		/// <param name="strict">Run scripts in strict mode.</param>
		public JavaScriptEngine(bool strict) {
			engine = new Engine(options => options.Strict(strict));
			var console = new Jint.Native.JsObject(engine);
			foreach (string name in new[] { "log", "info", "warn", "error", "debug" })
				console.Set(name, new ClrFunction(engine, name, (thisObject, args) => Write(args)));
			engine.SetValue("console", console);
		}

		/// <summary>
		/// Receives the lines written with console.log and its siblings; null discards them.
		/// </summary>
		public Action<string> ConsoleWrite { get; set; }

		/// <summary>
		/// The underlying Jint engine.
		/// </summary>
		public Engine Engine {
			get { return engine; }
		}

		/// <summary>
		/// Makes a value available to scripts as a global.
		/// </summary>
		public void SetValue(string name, object value) {
			engine.SetValue(name, value);
		}

		/// <summary>
		/// Runs a script and returns its completion value.
		/// </summary>
		public JsValue Execute(string script) {
			return Execute(script, null);
		}

		/// <summary>
		/// Runs a script whose errors name the given source, and returns its completion value.
		/// </summary>
		public JsValue Execute(string script, string sourceName) {
			if (log.DebugEnabled)
				log.Debug("Executing script from {0}", sourceName ?? "(unnamed)");
			var prepared = Engine.PrepareScript(script, sourceName ?? "script");
			return engine.Evaluate(prepared);
		}

		private JsValue Write(JsValue[] args) {
			var handler = ConsoleWrite;
			if (handler == null)
				return JsValue.Undefined;
			var parts = new string[args.Length];
			for (int i = 0; i < args.Length; i++)
				parts[i] = args[i].IsString() ? args[i].AsString() : args[i].ToString();
			handler(string.Join(" ", parts));
			return JsValue.Undefined;
		}

		public void Dispose() {
			if (engine != null) {
				engine.Dispose();
				engine = null;
			}
		}
	}
}
