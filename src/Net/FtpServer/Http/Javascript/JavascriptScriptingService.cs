using System;

using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript {
	/// <summary>
	/// The script of a scripted plug-in, loaded by a <see cref="JavascriptEngineHelper"/>, whose
	/// engines are first set up by a plug-in supplied callback (e.g. to add globals the script
	/// calls), before the script runs and again whenever the engine is replaced.
	/// </summary>
	public class JavascriptScriptingService {
		private static readonly Logger log = Logger.GetLogger("JavascriptScriptingService");

		private readonly JavascriptEngineHelper helper = new JavascriptEngineHelper();
		private readonly object setUpLock = new object();
		private Action<Jint.Engine> customApi;
		private JavaScriptEngine setUpEngine;
		private string name;

		public JavascriptScriptingService() {
			// Raised on every (re)load, with the fresh engine in place and before the script runs.
			helper.PropertyChanged += (sender, e) => SetUp(helper.Server);
		}

		/// <summary>
		/// Sets the callback that sets up each new engine.
		/// </summary>
		public void InitializeCustomApi(Action<Jint.Engine> setUp) {
			customApi = setUp;
		}

		/// <summary>
		/// Loads the plug-in's script: its script file if it exists, else the stored script.
		/// </summary>
		public void Initialize(ISession session, Guid id, string name, string script, string path) {
			this.name = name;
			helper.Initialize(session, id, name, script, path, null);
			// With no script, no load happened; the empty engine is set up all the same.
			SetUp(helper.Server);
		}

		/// <summary>
		/// The engine holding the loaded script.
		/// </summary>
		public JavaScriptEngine Server {
			get {
				JavaScriptEngine engine = helper.Server;
				SetUp(engine);
				return engine;
			}
		}

		/// <summary>
		/// The Jint engine holding the loaded script.
		/// </summary>
		public Jint.Engine GetEngine() {
			return Server.Engine;
		}

		/// <summary>
		/// The plug-in's name.
		/// </summary>
		public string GetName() {
			return name;
		}

		/// <summary>
		/// Called when the plug-in's configuration is updated; reloads its script.
		/// </summary>
		public void OnPlugInEvent(object sender, PlugInUpdateEventArgs e) {
			helper.OnPlugInUpdate(sender, e);
		}

		/// <summary>
		/// Runs the set-up callback once per engine (an engine replaced after a deleted script file
		/// is set up on first use).
		/// </summary>
		private void SetUp(JavaScriptEngine engine) {
			lock (setUpLock) {
				if (engine == null || engine == setUpEngine)
					return;
				setUpEngine = engine;
				if (customApi != null) {
					log.Debug("Setting up the engine of {0}", name);
					customApi(engine.Engine);
				}
			}
		}
	}
}
