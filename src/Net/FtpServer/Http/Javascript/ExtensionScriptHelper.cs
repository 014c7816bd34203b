using System;
using System.IO;
using System.Threading;
using Esprima;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Utility;
using Jint.Runtime;
using sIGPC7IvKuhWM9RSHfRu;
using VHMDsRIoR5SWBMSlEoEk;
using kj2MdXIoPCVgUWIGev0y;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript {

//-------------------------------------------------------------
//
// Class: ExtensionScriptHelper
// Description: 
// This class pilots parsing/execution of ECMAScripts for FTP extensions
//
//-------------------------------------------------------------

  // implement IDisposable in order to detach the file watcher and tear down the engine
  internal class ExtensionScriptHelper : IDisposable {

    //
    // members
    //

    private Logger log;
    private Guid plugInId;
    private String extensionName;
    private String configuredScript;
    private String scriptPath;
    private String scriptBaseName;
    private JavaScriptEngine engine;
    private FileSystemWatcher watcher;
    private JavaScriptAdapterHost sessionContext;
    private bool running;
    private bool reloading;
    private AutoResetEvent stopEvent;
    private String lastScript;
    private EngineSetupHandler engineSetup;
    private Guid? ownerUserID;

    // events

    public event EventHandler Updating;

    public event EventHandler Ready;

    //
    // property accessors
    //

    internal JavaScriptEngine GetEngine() {
      return engine;
    }
    internal UserSession UserSession {
      get { return sessionContext.UserSession; }
    }

    internal String GetScriptPath() {
      return scriptPath;
    }

    internal String GetScriptBaseName() {
      return scriptBaseName;
    }

    internal EngineSetupHandler GetEngineSetup() {
      return engineSetup;
    }

    internal void SetEngineSetup(EngineSetupHandler handler) {
      engineSetup = handler;
    }


    //-------------------------------------------------------------
    //
    // Method: Init
    // Description: initializes the object with the required variables
    //  
    internal void Init(UserSession session, Guid id, String name, String script, String path, Guid? userID) {
      sessionContext = new JavaScriptAdapterHost(session, session.k7qV7jaxtnZ(), session.rIUfzUR1mHK());
      plugInId = id;
      extensionName = name;
      ownerUserID = userID;
      Configure(script, path);
    }


    // <summary>
    // initializes the object with variables passed in
    // </summary>
    private void Configure(String script, String path) {
      configuredScript = script;
      // detach filesystem file watcher
      if (watcher != null) {
        // Any previous watcher is unhooked first, because Configure runs again on every
        // configuration update and must not leave two watchers reloading the same file.
        watcher.Changed -= new FileSystemEventHandler(OnScriptFileChanged);
        watcher.Deleted -= new FileSystemEventHandler(OnScriptFileDeleted);
        watcher = null;
      }
      // determine filename and basename
      if (path != null) {
        if (Path.IsPathRooted(path)) {
          scriptPath = path;
          // A path under the home directory keeps only its relative part as the base name, e.g.
          // home\scripts\a.js gives scripts\a.js; other rooted paths keep the full path.
          if (path.StartsWith(AW0vQeIok8qFosGUrlcX.oF4I4RHR5tn)) {
            // storing away basename
            scriptBaseName = path.Substring(AW0vQeIok8qFosGUrlcX.oF4I4RHR5tn.Length).TrimStart('\\');
          } else {
            // important! Since not passed under home directory, scriptBaseName is simply path
            scriptBaseName = path;
          }
        } else {
          // Relative paths are resolved against the home directory.
          scriptPath = Path.Combine(AW0vQeIok8qFosGUrlcX.oF4I4RHR5tn, path);
          // if path is not rooted, path data is appended to home directory for file location
          // but scriptBaseName is basically path
          scriptBaseName = path;
        }
      } else {
        scriptPath = scriptBaseName = null;
      }
      // The file takes precedence over the stored script whenever it exists; with neither, an
      // empty engine is created so callers always find one.
      if (scriptPath != null && File.Exists(scriptPath)) {
        //
        // initialize file system watcher
        //
        watcher = new FileSystemWatcher();
        // Only write-time changes and deletions are watched; renames and new files in the folder
        // do not trigger a reload.
        watcher.NotifyFilter = NotifyFilters.LastWrite;
        watcher.Path = Path.GetDirectoryName(scriptPath);
        watcher.Filter = Path.GetFileName(scriptPath);
        watcher.Changed += new FileSystemEventHandler(OnScriptFileChanged);
        watcher.Deleted += new FileSystemEventHandler(OnScriptFileDeleted);
        watcher.EnableRaisingEvents = true;

        // Loads the file once now; later loads come from the change events.
        ReloadScriptFile();
      }
      else if (script != null) {
        LoadScript(script);
      }
      else {
        ResetEngine();
      }
    }


    // <summary>
    // implement IDisposable
    // </summary>
    public void Dispose() {
      // detach filesystem file watcher
      if (watcher != null) {
        watcher.Changed -= new FileSystemEventHandler(OnScriptFileChanged);
        watcher.Deleted -= new FileSystemEventHandler(OnScriptFileDeleted);
        watcher = null;
      }
      // ensure a pending file read, if any, is stopped
      if (running) {
        // Setting stopEvent wakes a ReadScriptFile that is waiting between retries, which then
        // returns null and skips the reload.
        running = false;
        stopEvent.Set();
      }
      DestroyEngine();
    }


    

      // 
      // destroy existing JavaScript/ECMAScript engine
      // 
    private void DestroyEngine() {
      if (engine == null) {
        return;
      }
      // gracefully tear down JavaScript interpreter
      engine.Dispose();
      engine = null;
    }


      // 
      // failsafe initialization of engine
      // 
    private void ResetEngine() {
      DestroyEngine();
      engine = new JavaScriptEngine(true);
    }

    
    // called from separate thread whenever configuration object is created
    // warning: may successively get several calls, make sure internals can handle this
    public void OnPlugInUpdate(object sender, PlugInUpdateEventArgs e) {
      // call the private function
      String whatWeGot = e.PlugInConfiguration;
      String path = e.PlugInConfigurationPath;
      var currentTag = Logger.GetTag();

      // Configure runs on a background thread with the caller's log tag carried over, so the event
      // thread is not held up by file reads or script parsing.
      AsyncRunner.RunBackground(delegate {
        try {
          Logger.SetTag(currentTag);
          Configure(whatWeGot, path);
        }
        catch (Exception ex) {
          log.Error("Error while updating extension {0}", ex, extensionName);
        }
        finally {
          Logger.ClearTag();
        }
      });
    }

    
    // <summary>
    // This function attempts to parse the script after changing file
    // </summary>
    private void ReloadScriptFile() {
      String scriptToParse = ReadScriptFile();
      if (scriptToParse == null) {
        return;
      }
      // lastScript starts as an empty string and is set before parsing, so a file rewritten with
      // identical text is not re-parsed, and neither is a script that failed with the same
      // content.
      if (scriptToParse == lastScript) {
        // if plugin was loaded but nothing changed, sit out
        return;
      }
      LoadScript(scriptToParse);
    }


    // Attempts to parse the script
    // <param name="script">script to parse</param>
    private void LoadScript(String script) {
      oW3FdqIo67mr51DDyrkE configuration;
      lock (AW0vQeIok8qFosGUrlcX.LL5I4udXWPN()) {
        // get configuration of plugin from server
        configuration = AW0vQeIok8qFosGUrlcX.LL5I4udXWPN()[plugInId];
      }
      
      try {
        // Recorded before parsing so that a failing script is still remembered and not retried
        // until its text changes.
        lastScript = script;
        // record load time
        configuration.HY5IoTGl322(DateTime.Now);

        // we need a new interpreter if we had a previous one
        ResetEngine();

        //////////////////////// begin setting up engine //////////////////////////////////////////////
        // the global property work dir
        var getWorkDirMethod = new EnterpriseDT.Net.FtpServer.Http.Javascript.GetWorkDirDelegate(GetWorkDir);
        
        // Falls back to the session user only when no owner was passed to Init; once set, later
        // reloads keep the same owner.
        if (ownerUserID == null) {
          // set this to user that created this plugin for better administration
          ownerUserID = sessionContext.UserSession.User.UserID;
        }

        ScriptEngineExtension.ExecuteScript(engine, getWorkDirMethod, null, sessionContext, null, configuration.PlugInName, ownerUserID.Value, null);

        if (engineSetup != null) engineSetup(engine);
        /////////////////////////// end setup engine ///////////////////////////////////////////////////

        // dispatch the plugin updating event for event based plugin functions
        RaiseUpdating();        

        // parse the provided script, throw exception if it occurs, go to the catch phrases below
        engine.Execute(script, extensionName);

        // successfully executed, dispatch extension ready event
        RaiseReady();
        // set plugin as having parsed OK in configuration object
        configuration.Exception = null;
        log.Debug(
          "{0} - parsed OK", scriptBaseName != null ? scriptBaseName :"script stored in server configuration"
        );
      }
      catch (JavaScriptException ex) {
        // Script and parse errors are stored on the configuration and passed on with the engine;
        // any other error is stored and logged instead.
        configuration.Exception = ex;
        ScriptEngineExtension.LogScriptEngineException(engine, ex);
      }
      catch (ParserException ex) {
        configuration.Exception = ex;
        ScriptEngineExtension.LogScriptEngineException(engine, ex);
      }
      catch (Exception ex) {
        configuration.Exception = ex;
        log.Error(
          "Error initializing plug-in {0}", ex, extensionName
        );
      }
    }


      // 
      // dispatch the plugin updating event for event based plugin functions
      // 
      private void RaiseUpdating() {
      if (Updating != null) Updating(this, new EventArgs());
      }


      // 
      // What we do if plugin is successfully loaded
      // 
      private void RaiseReady() {
      if (Ready != null) Ready(this, new EventArgs());
      }
      

    // tries to read file for up to 10 seconds until it succeeds, retrying every 100 ms
    // if fails, throws
    private String ReadScriptFile() {
      var startedReading = DateTime.Now;
      // The file may still be held open by the writer when the change event fires; IOException is
      // retried every 100 ms for up to 10 seconds before the reload gives up by throwing.
      while ((DateTime.Now - startedReading).TotalSeconds < 10) {
        try {
          return File.ReadAllText(scriptPath);
        }
        catch (IOException) {
          // sleep for a while so as to let the file finish being written
          if (stopEvent.WaitOne(100, false)) {
            // helper disposed
            return null;
          }
        }
      }

      throw new IOException("Could not read file for 10 seconds after it was changed");
    }
    

    // triggered when file changes, reloads the script
    // <param name="sender">caller</param>
    // <param name="e">event args</param>
    private void OnScriptFileChanged(object sender, FileSystemEventArgs e) {
      // The flag is set on the watcher thread before the reload is queued, so repeated Changed
      // events for one save collapse into a single reload; it is cleared only after that reload
      // finishes, successfully or not.
      if (reloading) return;
      reloading = true;

      AsyncRunner.RunBackground(delegate {
        try {
          ReloadScriptFile();
        }
        catch (Exception ex) {
          log.Error(ex);
        }
        finally {
          reloading = false;
        }
      });
    }

      // 
      // script file deleted, reinitialize an empty engine
      // 
    private void OnScriptFileDeleted(object sender, FileSystemEventArgs e) {
      // A deleted file leaves an empty engine.
      ResetEngine();
    }


      // <summary>
      // Default constructor
      // Initializes private members
      // </summary>
      public ExtensionScriptHelper() {
      log = Logger.GetLogger("ExtensionScriptHelper");
      running = true;
      stopEvent = new AutoResetEvent(false);
      lastScript = "";
      }

      private String GetWorkDir() {
      return Path.GetDirectoryName(scriptPath);
      }

      internal delegate void EngineSetupHandler(JavaScriptEngine engine);

  } // class ExtensionScriptHelper
} // namespace EnterpriseDT.Net.FtpServer.Http.Javascript
