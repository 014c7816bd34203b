using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Acornima.Ast;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Debug;

using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Runtime;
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
		/// Parameter names of the top-level functions declared by the scripts run so far, by name.
		/// </summary>
		private Dictionary<string, string[]> declaredParameters = new Dictionary<string, string[]>();

		/// <summary>
		/// Creates the engine.
		/// </summary>
		/// <param name="strict">Run scripts in strict mode.</param>
		/// <param name="configure">Sets further options of the engine, or null.</param>
		public JavaScriptEngine(bool strict, Action<Options> configure = null) {
			engine = new Engine(options => { options.Strict(strict); configure?.Invoke(options); });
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
			RecordParameters(prepared.Program);
			return engine.Evaluate(prepared);
		}

		/// <summary>
		/// The functions currently defined as globals, built-in ones included.
		/// </summary>
		public IEnumerable<JavaScriptFunction> Functions {
			get {
				var functions = new List<JavaScriptFunction>();
				foreach (var property in engine.Global.GetOwnProperties()) {
					if (!property.Key.IsString())
						continue;
					var function = property.Value.Value as Function;
					if (function == null)
						continue;
					string name = property.Key.AsString();
					string[] parameters;
					if (!declaredParameters.TryGetValue(name, out parameters)) {
						// Functions not declared in a script (e.g. built-ins) are described by their
						// arity only.
						int length = (int)TypeConverter.ToNumber(function.Get("length"));
						parameters = Enumerable.Range(0, length).Select(i => "arg" + i).ToArray();
					}
					functions.Add(new JavaScriptFunction(name, parameters, function));
				}
				return functions;
			}
		}

		/// <summary>
		/// Returns the global function of the given name, or null if there is none.
		/// </summary>
		public Function GetFunction(string name) {
			return engine.GetValue(name) as Function;
		}

		/// <summary>
		/// Makes a .NET delegate available to scripts as a global function.
		/// </summary>
		public void SetFunction(string name, Delegate function) {
			engine.SetValue(name, function);
		}

		/// <summary>
		/// Calls a script function and returns its result as a .NET object.
		/// </summary>
		public object Invoke(Function function, params object[] arguments) {
			return engine.Invoke(function, arguments).ToObject();
		}

		/// <summary>
		/// Copies the readable public properties of an object into a <see cref="Dynamo"/>, so that
		/// scripts see them as plain fields. Null gives null.
		/// </summary>
		public Dynamo ToDynamo(object value) {
			if (value == null)
				return null;
			var dynamo = new Dynamo();
			foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
				if (!property.CanRead || property.GetIndexParameters().Length > 0)
					continue;
				try {
					dynamo.AddField(Dynamo.GetJsFieldName(property.Name), property.GetValue(value));
				} catch (Exception ex) {
					log.Debug("Property {0} not copied: {1}", property.Name, ex.Message);
				}
			}
			return dynamo;
		}

		/// <summary>
		/// Turns a script value into plain .NET values that serialize as JSON: objects become
		/// dictionaries, arrays become lists, recursively; other values are kept.
		/// </summary>
		public static object DecomposeObject(object value) {
			if (value is JsValue jsValue)
				value = jsValue.ToObject();
			if (value is IDictionary<string, object> dictionary) {
				var result = new Dictionary<string, object>();
				foreach (var item in dictionary)
					result[item.Key] = DecomposeObject(item.Value);
				return result;
			}
			if (value is System.Collections.IEnumerable items && !(value is string)) {
				var result = new List<object>();
				foreach (object item in items)
					result.Add(DecomposeObject(item));
				return result;
			}
			return value;
		}

		/// <summary>
		/// Logs a script error, with the script location and stack where the engine gives them.
		/// </summary>
		public void LogScriptEngineException(Exception ex) {
			var jsException = ex as JavaScriptException;
			if (jsException != null) {
				log.Error("Script error at {0} (line {1}, column {2}): {3}{4}{5}",
					jsException.Location.SourceFile, jsException.Location.Start.Line, jsException.Location.Start.Column,
					jsException.Message, Environment.NewLine, jsException.JavaScriptStackTrace);
			} else {
				log.Error("Script error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Records the parameter names of the functions a script declares at its top level.
		/// </summary>
		private void RecordParameters(Script program) {
			foreach (var statement in program.Body) {
				if (statement is FunctionDeclaration declaration && declaration.Id != null) {
					declaredParameters[declaration.Id.Name] = ParameterNames(declaration.Params);
				} else if (statement is VariableDeclaration variables) {
					foreach (var declarator in variables.Declarations) {
						var id = declarator.Id as Identifier;
						var function = declarator.Init as IFunction;
						if (id != null && function != null)
							declaredParameters[id.Name] = ParameterNames(function.Params);
					}
				}
			}
		}

		private static string[] ParameterNames(NodeList<Node> parameters) {
			return parameters.Select(p => p is Identifier id ? id.Name : p.ToString()).ToArray();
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
