using System;
using System.IO;
using System.Threading;

using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Debug;

using Esprima;
using Jint.Runtime;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript {
	/// <summary>
	/// Loads the script of a scripted plug-in into a <see cref="JavaScriptEngine"/>, from the
	/// plug-in's script file (watched and reloaded when it changes) or else from the script stored
	/// in its configuration, and reloads it when the plug-in's configuration is updated.
	/// </summary>
	public class JavascriptEngineHelper : IDisposable {
		private static readonly Logger log = Logger.GetLogger("JavascriptEngineHelper");

		private Guid plugInId;
		private string extensionName;
		private string scriptPath;
		private string scriptBaseName;
		private JavaScriptEngine engine;
		private ILogTag logTag;
		private bool pending;
		private string pendingScript;
		private string pendingPath;
		private FileSystemWatcher watcher;
		private bool running = true;
		private bool reloading;
		private AutoResetEvent stopEvent = new AutoResetEvent(false);
		private string lastScript = "";

		/// <summary>
		/// Raised on each (re)load, before the script runs in a fresh engine.
		/// </summary>
		public event EventHandler PropertyChanged;

		/// <summary>
		/// Raised after a script has run without error.
		/// </summary>
		public event EventHandler PendingChanges;

		/// <summary>
		/// The engine holding the loaded script.
		/// </summary>
		public JavaScriptEngine Server {
			get {
				// A lazily configured script is loaded on first use.
				if (pending) {
					pending = false;
					Configure(pendingScript, pendingPath);
				}
				return engine;
			}
		}

		/// <summary>
		/// Loads the script of a plug-in: the file at <paramref name="path"/> (relative paths are
		/// taken from the application directory) if it exists, else <paramref name="script"/>, else
		/// nothing.
		/// </summary>
		/// <param name="session">The session the plug-in serves (the engine offers scripts no
		/// session objects, so it is not used).</param>
		/// <param name="id">The plug-in's ID.</param>
		/// <param name="name">The plug-in's name.</param>
		/// <param name="script">The script stored in the plug-in's configuration.</param>
		/// <param name="path">The path of the script file, or null.</param>
		/// <param name="userID">The user the script runs for; null for the session's user (not
		/// used either, for the same reason).</param>
		public void Initialize(ISession session, Guid id, string name, string script, string path, Guid? userID) {
			plugInId = id;
			extensionName = name;
			Configure(script, path);
		}

		/// <summary>
		/// Loads the script of a plug-in that runs outside any session, as
		/// <see cref="Initialize(ISession, Guid, string, string, string, Guid?)"/> does, but only
		/// if the context is enabled (else the engine stays empty), on first use of
		/// <see cref="Server"/> if it is lazy, and logging the load under the context's tag.
		/// </summary>
		public void Initialize(EnterpriseDT.Net.FtpServer.Configuration.LiteralConfig config, Guid id, string name, string script, string path, Guid? userID) {
			plugInId = id;
			extensionName = name;
			logTag = config.LogTag;
			if (!config.Enabled) {
				ResetEngine();
			} else if (config.Lazy) {
				ResetEngine();
				pendingScript = script;
				pendingPath = path;
				pending = true;
			} else {
				Configure(script, path);
			}
		}

		/// <summary>
		/// Called when the plug-in's configuration is updated; reloads its script in the background.
		/// </summary>
		public void OnPlugInUpdate(object sender, PlugInUpdateEventArgs e) {
			string script = e.PlugInConfiguration;
			string path = e.PlugInConfigurationPath;
			var currentTag = Logger.GetTag();
			AsyncRunner.RunBackground(delegate {
				try {
					Logger.SetTag(currentTag);
					Configure(script, path);
				} catch (Exception ex) {
					log.Error("Error while updating extension {0}", ex, extensionName);
				} finally {
					Logger.ClearTag();
				}
			});
		}

		/// <summary>
		/// Sets up the script source and loads it; runs again on every configuration update.
		/// </summary>
		private void Configure(string script, string path) {
			pending = false;
			DetachWatcher();
			if (path != null) {
				string home = PathManager.GetPath(AppDir.App);
				if (Path.IsPathRooted(path)) {
					scriptPath = path;
					scriptBaseName = path.StartsWith(home) ? path.Substring(home.Length).TrimStart('/', '\\') : path;
				} else {
					scriptPath = Path.Combine(home, path);
					scriptBaseName = path;
				}
			} else {
				scriptPath = scriptBaseName = null;
			}
			// The file takes precedence over the stored script whenever it exists; with neither, an
			// empty engine is created so callers always find one.
			if (scriptPath != null && File.Exists(scriptPath)) {
				watcher = new FileSystemWatcher();
				watcher.NotifyFilter = NotifyFilters.LastWrite;
				watcher.Path = Path.GetDirectoryName(scriptPath);
				watcher.Filter = Path.GetFileName(scriptPath);
				watcher.Changed += OnScriptFileChanged;
				watcher.Deleted += OnScriptFileDeleted;
				watcher.EnableRaisingEvents = true;
				ReloadScriptFile();
			} else if (script != null) {
				LoadScript(script);
			} else {
				ResetEngine();
			}
		}

		private void DetachWatcher() {
			if (watcher != null) {
				watcher.Changed -= OnScriptFileChanged;
				watcher.Deleted -= OnScriptFileDeleted;
				watcher.Dispose();
				watcher = null;
			}
		}

		/// <summary>
		/// Replaces the engine by an empty one whose console output goes to the log.
		/// </summary>
		private void ResetEngine() {
			DestroyEngine();
			engine = new JavaScriptEngine(true);
			engine.ConsoleWrite = message => log.Info("{0}: {1}", extensionName, message);
		}

		private void DestroyEngine() {
			if (engine != null) {
				engine.Dispose();
				engine = null;
			}
		}

		/// <summary>
		/// Loads the script file unless its text is the one loaded (or tried) last.
		/// </summary>
		private void ReloadScriptFile() {
			string script = ReadScriptFile();
			if (script == null || script == lastScript)
				return;
			LoadScript(script);
		}

		/// <summary>
		/// Runs a script in a fresh engine; errors are logged, leaving the engine with what ran.
		/// </summary>
		private void LoadScript(string script) {
			ILogTag previousTag = Logger.GetTag();
			if (logTag != null)
				Logger.SetTag(logTag);
			PlugInStatus status;
			lock (PlugInManager.GetPlugInStatuses()) {
				PlugInManager.GetPlugInStatuses().TryGetValue(plugInId, out status);
			}
			if (status != null)
				status.Time = DateTime.Now;
			try {
				// Recorded before running so that a failing script is not retried until its text
				// changes.
				lastScript = script;
				ResetEngine();
				RaiseEvent(PropertyChanged);
				engine.Execute(script, extensionName);
				RaiseEvent(PendingChanges);
				if (status != null)
					status.Exception = null;
				log.Debug("{0} - parsed OK", scriptBaseName ?? "script stored in server configuration");
			} catch (JavaScriptException ex) {
				SetException(status, ex);
				engine.LogScriptEngineException(ex);
			} catch (ParserException ex) {
				SetException(status, ex);
				engine.LogScriptEngineException(ex);
			} catch (Exception ex) {
				SetException(status, ex);
				log.Error("Error initializing plug-in {0}", ex, extensionName);
			} finally {
				if (logTag != null) {
					if (previousTag != null)
						Logger.SetTag(previousTag);
					else
						Logger.ClearTag();
				}
			}
		}

		/// <summary>
		/// Records a script error on the plug-in's status, where the plug-in and the
		/// administration find it.
		/// </summary>
		private static void SetException(PlugInStatus status, Exception ex) {
			if (status != null)
				status.Exception = ex;
		}

		private void RaiseEvent(EventHandler handler) {
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Reads the script file, retrying every 100 ms for up to 10 seconds while it is still
		/// being written. Returns null if the helper is disposed meanwhile.
		/// </summary>
		private string ReadScriptFile() {
			var startedReading = DateTime.Now;
			while ((DateTime.Now - startedReading).TotalSeconds < 10) {
				try {
					return File.ReadAllText(scriptPath);
				} catch (IOException) {
					if (stopEvent.WaitOne(100, false))
						return null;
				}
			}
			throw new IOException("Could not read file for 10 seconds after it was changed");
		}

		/// <summary>
		/// Reloads the script once for a burst of change events.
		/// </summary>
		private void OnScriptFileChanged(object sender, FileSystemEventArgs e) {
			if (reloading)
				return;
			reloading = true;
			AsyncRunner.RunBackground(delegate {
				try {
					ReloadScriptFile();
				} catch (Exception ex) {
					log.Error(ex);
				} finally {
					reloading = false;
				}
			});
		}

		/// <summary>
		/// A deleted script file leaves an empty engine.
		/// </summary>
		private void OnScriptFileDeleted(object sender, FileSystemEventArgs e) {
			lastScript = "";
			ResetEngine();
		}

		public void Dispose() {
			DetachWatcher();
			if (running) {
				running = false;
				stopEvent.Set();
			}
			DestroyEngine();
		}
	}
}
