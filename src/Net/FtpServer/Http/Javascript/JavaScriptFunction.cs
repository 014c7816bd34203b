using Jint.Native.Function;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript {
	/// <summary>
	/// A global script function with its name and parameter names, as listed by
	/// <see cref="JavaScriptEngine.Functions"/>. It converts to the engine's function object.
	/// </summary>
	public class JavaScriptFunction {
		private string name;
		private string[] parameterNames;
		private Function function;

		/// <summary>
		/// Creates the description of a function.
		/// </summary>
		public JavaScriptFunction(string name, string[] parameterNames, Function function) {
			this.name = name;
			this.parameterNames = parameterNames;
			this.function = function;
		}

		/// <summary>
		/// The global name of the function.
		/// </summary>
		public string Name {
			get { return name; }
		}

		/// <summary>
		/// The names of its parameters, in order.
		/// </summary>
		public string[] ParameterNames {
			get { return parameterNames; }
		}

		/// <summary>
		/// The function object that scripts call.
		/// </summary>
		public Function Function {
			get { return function; }
		}

		public static implicit operator Function(JavaScriptFunction f) {
			return f == null ? null : f.function;
		}
	}
}
