using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Net.FtpServer.Http.Javascript;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Debug;
using Jint;
using Esprima;
using Jint.Runtime;
using Microsoft.Win32;
using static EnterpriseDT.Net.FtpServer.Config.ConfigDataSet;

namespace EnterpriseDT.Net.FtpServer.Trigger
{
  /**
   * Trigger to run processes (PowerShell, Batch files, and FTP Scripts) on server events
   */
  public class ProcessTrigger : Trigger
  {
    /** Logger instance variable */
    private Logger logger = null;

    /** Process timeout in milliseconds - a value of 0 means no timeout */
    private int _processRunTimeout;

    /** Max number of simultaneous running processes */
    private static int _maxProcesses = 100;

    /** Current number of running processes */
    private static int _currentProcesses = 0;

    /** Map of Regex objects - one per filter */
    private Dictionary<string, Regex> _filterMap = new Dictionary<string, Regex>();

    /** Map of Event Type to ProcessRuleRow */
    private Dictionary<TriggerEventType, List<ConfigDataSet.ProcessRuleRow>> 
      _triggerMap = new Dictionary<TriggerEventType, List<ConfigDataSet.ProcessRuleRow>>();

    /** Whether child processes should be killed on exit */
    private bool _killOnExit = false;

    /** Whether the trigger is still running */
    private bool _running = true;

    /** Whether running processes should run sequentially (rather than concurrently) */
    private bool _sequential = false;

    /** The server instance */
    private Server _server = null;

    /** Full path to configured edtftp.exe */
    private string _edtftpExe = null;

    /** Path to server directory */
    private string _serverDir = null;

    /** Crontab used to schedule timer events */
    private Crontab _crontab = null;

    /** Map of event IDs to next queued event */
    private Dictionary<Guid, EventSchedule> _eventMap = new Dictionary<Guid, EventSchedule>();

    /** Counts active processes - used to wait for completion on shutdown */
    private CountdownEvent _countdown = new CountdownEvent();

    /** List of currently running process instances */
    private List<Process> _currentProcessList = new List<Process>();

    public ProcessTrigger() : base()
    {
      logger = Logger.GetLogger("ProcessTrigger");
      _filterMap = new Dictionary<string, Regex>();
      _triggerMap = new Dictionary<TriggerEventType, List<ConfigDataSet.ProcessRuleRow>>();
      _running = true;
      _eventMap = new Dictionary<Guid, EventSchedule>();
      _countdown = new CountdownEvent();
      _currentProcessList = new List<Process>();
      _crontab = new Crontab(new LogTag("Crontab"));
    }

    /// <summary>
    /// Load configuration and start timers if initialized post server start
    /// </summary>
    /// <param name="info">Plug-in metadata</param>
    public override void Initialize(IPlugInInfo info)
    {
      _serverDir = Path.GetDirectoryName(GetType().Assembly.Location);
      _edtftpExe = Path.Combine(_serverDir, "edtftp.exe");
      _server = (Server)info.ObjectProvider.GetObject("server");
      ConfigDataSet config = _server.Config;

      lock (this)
      {
        _filterMap.Clear();
        _triggerMap.Clear();
        List<Guid> removeTimerEvents = new List<Guid>();
        foreach (string id in _crontab.GetEntries())
        {
          removeTimerEvents.Add(Guid.Parse(id));
        }

        // load globals
        Globals globals = config.Globals;
        _killOnExit = globals.ProcessKillOnExit;
        _processRunTimeout = globals.ProcessRunTimeout;
        _maxProcesses = globals.ProcessMax;
        _sequential = globals.ProcessRunSequentially;

        foreach (ConfigDataSet.ProcessRuleRow rule in config.ProcessRule.Where(r => r.Enabled))
        {
          foreach (ConfigDataSet.ProcessRuleEventRow e in rule.GetProcessRuleEventRows())
          {
            try
            {
              TriggerEventType type = (TriggerEventType)Enum.Parse(typeof(TriggerEventType), e.EventType);
              if (!_triggerMap.TryGetValue(type, out List<ProcessRuleRow> rules))
              {
                rules = _triggerMap[type] = new List<ProcessRuleRow>();
              }

              rules.Add(rule);
              rules.Sort((r1, r2) => r1.RowOrder < r2.RowOrder ? -1 : r1.RowOrder > r2.RowOrder ? 1 : String.Compare(r1.Name, r2.Name));

              if (type == TriggerEventType.Timer && !rule.IsScheduleNull())
              {
                Guid eventId = ConfigureTimerEvent(rule);
                removeTimerEvents.Remove(eventId);
              }
            }
            catch (Exception x)
            {
              logger.Error(x);
            }
          }
        }

        foreach (Guid eventId in removeTimerEvents)
        {
          logger.Info("Removing event {0}", eventId);
          _crontab.Remove(eventId.ToString());
          _eventMap.Remove(eventId);
        }
      }
    }

    /// <summary>
    /// Update the cron-table to schedule the specified timer event
    /// </summary>
    /// <param name="rule">Scheduled event</param>
    /// <returns>The eventId of the event</returns>
    private Guid ConfigureTimerEvent(ConfigDataSet.ProcessRuleRow rule)
    {
      Guid eventId = rule.ProcessRuleID;
      if (!_eventMap.ContainsKey(eventId))
      {
        _eventMap[rule.ProcessRuleID] = new EventSchedule();
      }
      if (_eventMap[rule.ProcessRuleID].Schedule != rule.Schedule)
      {
        _eventMap[rule.ProcessRuleID].Schedule = rule.Schedule;
        AddNextTimerEvent(rule);
      }
      if (!_crontab.Running)
      {
        _crontab.Start();
      }

      return eventId;
    }

    /// <summary>
    /// Shutdown runner and wait for running processes to complete
    /// </summary>
    public override void Dispose()
    {
      int timeout = 20; // seconds

      _running = false;
      _crontab.Stop();
      logger.Info("Waiting for {0} process triggers to finish (timeout={1}s).", _countdown.CurrentCount, timeout);
      if (!_countdown.Wait(timeout * 1000))
      {
        // kill remaining processes
        foreach (Process process in _currentProcessList)
        {
          KillProcess(process, String.Format("Server stop timeout ({0}s)", timeout));
        }
      }
      logger.Info("All process triggers finished");
    }

    /// <summary>
    /// Add next instance of the specified timer event to the Crontab
    /// </summary>
    /// <param name="rule">The event to add - updated to persist nextOccurrence</param>
    private void AddNextTimerEvent(ConfigDataSet.ProcessRuleRow rule)
    {
      DateTime? occurrence = GetNextTimerEventOccurrence(rule);
      if (occurrence == null)
      {
        logger.Debug("Event {1} ({0}) has no more occurrences", rule.ProcessRuleID, rule.Name);
        return;
      }

      TimeSpan duration = occurrence.Value - DateTime.Now;

      logger.Debug("Event {1} ({0}) due at {2} (in {3}s)", rule.ProcessRuleID, rule.Name, occurrence.Value.ToString("yyyy-MM-dd HH:mm:ss"), Math.Round(duration.TotalSeconds, 0));

      _crontab.Add(duration.TotalMilliseconds, rule.ProcessRuleID.ToString(), () =>
      {
        // log errors rather than raise exception
        Logger.SetTag(GetLogTag());
        try
        {
          Runner runner = CreateRunner(rule, new TriggerEvent(TriggerEventType.Timer));
          runner();
        }
        catch (Exception e)
        {
          logger.Error("Error while executing event {1} ({0})", e, rule.ProcessRuleID, rule.Name);
        }

        // add next occurrence
        if (_running)
        {
          try
          {
            AddNextTimerEvent(rule);
          }
          catch (Exception e)
          {
            logger.Error("Error while adding timer event {1} ({0})", e, rule.ProcessRuleID, rule.Name);
          }
        }

        Logger.ClearTag();
      });
    }

    /// <summary>
    /// Get next timer event occurrence after now 
    /// </summary>
    /// <param name="rule">Event to find next occurrence for</param>
    /// <returns>Next occurrence (null if no further occurrences)</returns>
    private DateTime? GetNextTimerEventOccurrence(ConfigDataSet.ProcessRuleRow rule)
    {
      EventSchedule eventState = _eventMap[rule.ProcessRuleID];
      DateTime now;
      if (eventState.NextOccurrence() == null)
      {
        now = DateTime.Now;
      }
      else
      {
        now = eventState.NextOccurrence().Value + new TimeSpan(0, 0, 0, 0, 500);    // advance time by 500 ms to avoid recurrence
      }

      // calculate occurrence times
      DateTime[] occurrences = EventSchedule.GetFutureEvents(rule.Schedule, 1, now);

      // find next event
      if (occurrences.Length == 0)
      {
        return null;
      }

      DateTime nextOccurrence = occurrences[0];
      eventState.SetNextOccurrence(nextOccurrence);

      return nextOccurrence;
    }

    public override void OnTriggerEvent(TriggerEvent eventInfo)
    {
      lock (this)
      {
        if (!_triggerMap.ContainsKey(eventInfo.EventType))
        {
          return;
        }
        if (logger.DebugEnabled)
        {
          logger.Debug("OnTriggerEvent: {0}", eventInfo.EventType);
        }

        using (CrontabLives.Heartbeat())
        {
          // Prepare all runners for background execution.
          Dictionary<string, Runner> runners = new Dictionary<string, Runner>();
          foreach (ConfigDataSet.ProcessRuleRow rule in _triggerMap[eventInfo.EventType])
          {
            try
            {
              // Ignore internal sessions.
              if (eventInfo.Session is FtpSession session && (session.IsInternal() || session.GetConnection() == null))
              {
                logger.Debug("Ignoring event from internal session");
                continue;
              }
              if (IsRuleBypassed(eventInfo, rule))
              {
                continue;
              }
              if (!rule.OnSuccess && eventInfo.Succeeded || !rule.OnError && !eventInfo.Succeeded)
              {
                continue;
              }

              // create runner
              runners[rule.Name] = CreateRunner(rule, eventInfo);

            }
            catch (Exception e)
            {
              logger.Error("Error while queueing process {1} ({0}): {2}", e, rule.ProcessRuleID, rule.Name, e.Message);
            }
          }

          _countdown += runners.Count;

          // Execute processes in background.
          if (_sequential)
          {
            AsyncRunner.RunBackground(() =>
            {
              // execute process sequentially
              logger.Debug("Starting sequential execution of {0} process triggers", runners.Count);
              foreach (string name in runners.Keys)
              {
                RunnerTask(name, runners[name]);
              }
              logger.Debug("Sequential execution of {0} process triggers complete", runners.Count);
            });
          }
          else
          {
            logger.Debug("Launching {0} process triggers concurrently", runners.Count);
            foreach (string name in runners.Keys)
            {
              AsyncRunner.RunBackground(() =>
              {
                  // execute process
                  RunnerTask(name, runners[name]);
              });
            }
          }
        }
      }
    }

    /// <summary>
    /// Run a Runner instance
    /// </summary>
    /// <param name="name">Rule name</param>
    /// <param name="runner">Runner encapsulating the rule's execution</param>
    private void RunnerTask(string name, Runner runner)
    {
      logger.Info("Running process trigger {0}", name);
      DateTime started = DateTime.Now;
      runner();
      logger.Info("Process trigger {0} finished after {1:0.000}s", name, (DateTime.Now - started).TotalSeconds);
      _countdown--;
    }

    /// <summary>
    /// Determine whether rule is bypassed for the trigger event
    /// </summary>
    /// <param name="eventInfo">Server event</param>
    /// <param name="rule">Rule which may or may not be bypassed</param>
    /// <returns>Whether rule is bypassed for the trigger event</returns>
    private bool IsRuleBypassed(TriggerEvent eventInfo, ConfigDataSet.ProcessRuleRow rule)
    {
      if (!rule.IsPathFilterNull() && rule.PathFilter.Trim().Length > 0 && eventInfo.Path != null)
      {
        bool inverse = rule.PathFilterInverse;
        bool matches = GetPathFilter(rule).IsMatch(eventInfo.Path);
        if (!(inverse ^ matches))
        {
          logger.Debug("Rule {0} bypassed due to path-filter", rule.Name);
          return true;
        }
      }
      if (eventInfo.Session is FtpSession session
          && TriggerFilter.IsFilteredOut(session.User?.UserID,
                             rule.GetProcessRuleUserRows().Select(u => u.UserID),
                             rule.UserFilterInverse,
                             session.Site?.SiteID,
                             rule.GetProcessRuleSiteRows().Select(s => s.SiteID),
                             rule.SiteFilterInverse,
                             rule.Name))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Create call-back instance for executing the trigger rule
    /// </summary>
    /// <param name="rule">Trigger rule being executed</param>
    /// <param name="eventInfo">Trigger event passed to rule</param>
    /// <returns>Runner instance to execute</returns>
    private Runner CreateRunner(ConfigDataSet.ProcessRuleRow rule, TriggerEvent eventInfo)
    {
      if (logger.DebugEnabled)
      {
        logger.Debug("Current processes: {0}, max processes: {1}", _currentProcesses, _maxProcesses);
      }
      if (_currentProcesses >= _maxProcesses)
      {
        throw new TriggerException("Too many processes running ({0})", _currentProcesses);
      }

      ProcessStartInfo startInfo = new ProcessStartInfo();
      string stdin = null;
      bool shell = true;
      bool launchProcess = true;

      try
      {
        _currentProcesses++;      // count processes while they're launching

        logger.Debug("Preparing process {1} ({0}).", rule.ProcessRuleID, rule.Name);

        // determine process working directory
        if (!rule.IsWorkingDirectoryNull() && rule.WorkingDirectory.Trim() != "")
        {
          startInfo.WorkingDirectory = rule.WorkingDirectory;
        }
        else
        {
          startInfo.WorkingDirectory = Directory.GetCurrentDirectory();
        }

        // substitute {} variables in arguments with values from eventInfo
        string args = "";
        if (!rule.IsArgumentsNull())
        {
          // Do not resolve variables when the arguments are javascript. That would just be weird.
          args = rule.ProcessType != EnterpriseDT.Net.FtpServer.ConfigSchema.ProcessType.Javascript ?
            ParseString(rule.Arguments, eventInfo.Path, eventInfo.EventType.ToString(), rule.PathFilter, (FtpSession)eventInfo.Session, eventInfo.IPAddress, _server.Name, eventInfo.SiteName, eventInfo.Succeeded, "%ProcessRule%", rule.Name) :
            rule.Arguments;
        }

        if (String.IsNullOrEmpty(args))
        {
          logger.Debug("Script:\r\n" + args);
        }

        // prepare process
        if (rule.ProcessType == EnterpriseDT.Net.FtpServer.ConfigSchema.ProcessType.Bat)
        {
          FileStream scriptFile = _server.CreateTempFile("script{0}.bat");
          using (StreamWriter writer = new StreamWriter(scriptFile))
          {
            writer.Write(args);
            writer.Close();
          }
          startInfo.FileName = scriptFile.Name;
          if (!OperatingSystem.IsWindows())
          {
            // on Linux the batch script is a shell script run by /bin/sh
            startInfo.FileName = "/bin/sh";
            startInfo.Arguments = "\"" + scriptFile.Name + "\"";
          }
          stdin = scriptFile.Name;
          shell = true;
        }
        else if (rule.ProcessType == EnterpriseDT.Net.FtpServer.ConfigSchema.ProcessType.PSH)
        {
          FileStream scriptFile = _server.CreateTempFile("script{0}.ps1");
          using (StreamWriter writer = new StreamWriter(scriptFile, Encoding.UTF8))
          {
            writer.Write(args);
            writer.Write("\r\n\r\n");
            writer.Close();
          }
          startInfo.FileName = GetPowershellPath();
          startInfo.Arguments = "-ExecutionPolicy Unrestricted -File \"" + scriptFile.Name + "\"";
          stdin = scriptFile.Name;
          shell = true;
        }
        else if (rule.ProcessType == EnterpriseDT.Net.FtpServer.ConfigSchema.ProcessType.FTP)
        {
          if (!File.Exists(_edtftpExe))
          {
            logger.Error("Failed to find script engine: " + _edtftpExe);
            throw new FileNotFoundException(_edtftpExe);
          }
          FileStream scriptFile = _server.CreateTempFile("script{0}.ftp");
          using (StreamWriter writer = new StreamWriter(scriptFile))
          {
            writer.Write(args);
            writer.Close();
          }
          startInfo.FileName = "edtftp.exe";
          startInfo.Arguments = "-f \"" + scriptFile.Name + "\" -d";
          startInfo.WorkingDirectory = _serverDir;
          stdin = scriptFile.Name;
          shell = true;
        }
        else if (rule.ProcessType == EnterpriseDT.Net.FtpServer.ConfigSchema.ProcessType.Javascript)
        {
          // stdin contains the arguments, which are the javascript text.
          startInfo.FileName = null;
          stdin = args;
          shell = false;
          launchProcess = false;
        }
        else
        {
          // normal process
          if (rule.IsProcessPathNull())
          {
            throw new ArgumentNullException("Process-path has not been set");
          }
          startInfo.FileName = rule.ProcessPath;
          // if the process path is not a full path, prepend the working directory
          if (!Path.IsPathRooted(startInfo.FileName))
          {
            startInfo.FileName = Path.Combine(startInfo.WorkingDirectory, startInfo.FileName);
          }
          startInfo.Arguments = args;
          shell = false;
        }
      }
      catch (Exception)
      {
        _currentProcesses--;
        throw;
      }

      if (launchProcess)
        return () => RunProcess(rule, startInfo, stdin, shell);
      else
        return () => RunJavascript(rule, stdin, eventInfo);
    }

    /// <summary>
    /// Run the specifed process and monitor for exit
    /// </summary>
    /// <param name="rule">Rule being fired</param>
    /// <param name="startInfo">Process-start instructions</param>
    /// <param name="stdin">Optional STDIN to pass to process once launched, or to delete if running the file named in startInfo as a shell</param>
    /// <param name="shell">Indicates execute as an OS shell instead of actually starting a new process</param>
    private void RunProcess(ConfigDataSet.ProcessRuleRow rule, ProcessStartInfo startInfo, string stdin, bool shell)
    {
      Logger.SetTag(GetLogTag());

      try
      {
        Process process = new Process();
        startInfo.UseShellExecute = false;

        startInfo.RedirectStandardError = true;
        startInfo.RedirectStandardOutput = true;
        startInfo.RedirectStandardInput = !shell && stdin != null;

        process.ErrorDataReceived += OnProcessStdErrRead;
        process.OutputDataReceived += OnProcessStdOutRead;

        process.StartInfo = startInfo;

        logger.Debug("Starting process for rule {1} ({0}): {2} {3}", rule.ProcessRuleID, rule.Name, startInfo.FileName, startInfo.Arguments);
        lock (_currentProcessList)
        {
          process.Start();
          _currentProcessList.Add(process);
        }
        // taken now: on Linux StartTime can no longer be read once the process has exited
        DateTime startTime = DateTime.Now;

        // pipe input to process via STDIN
        if (!shell && stdin != null)
        {
          logger.Debug("Piping process's stdin for rule {1} ({0}):\n{2}\n", rule.ProcessRuleID, rule.Name, stdin);
          process.StandardInput.WriteLine(stdin);
          process.StandardInput.Close();
        }

        process.BeginErrorReadLine();
        process.BeginOutputReadLine();
 
        // monitor process
        bool processFinished = false;
        bool processTimedOut = false;
        while (!processFinished && !processTimedOut)
        {
          if (process.WaitForExit(1000))
          {
            processFinished = true;
          }
          // has process timed out?
          else if (_processRunTimeout > 0)
          {
            if (DateTime.Now.Subtract(startTime).TotalMilliseconds > _processRunTimeout)
            {
              processTimedOut = true;
            }
          }
        }

        double duration = Math.Round(DateTime.Now.Subtract(startTime).TotalSeconds, 3);
        if (processFinished)
        {
          logger.Debug("Finished process for rule {1} ({0}) after {4} seconds", rule.ProcessRuleID, rule.Name, startInfo.FileName, startInfo.Arguments, duration);
        }
        else if (processTimedOut)
        {
          KillProcess(process, "timeout");
        }

        // clean up
        lock (_currentProcessList)
        {
          _currentProcessList.Remove(process);
        }
      }
      catch (Exception e)
      {
        logger.Error("Error while executing process for rule {1} ({0})", e, rule.ProcessRuleID, rule.Name);
      }
      finally
      {
        _currentProcesses--;
        try
        {
          if (shell && stdin != null)
          {
            if (File.Exists(stdin))
            {
              File.Delete(stdin);    // delete temp script file
            }
          }
        }
        catch (Exception x)
        {
          logger.Warn("Could not delete temporary script file on completion {0} for rule {1} - {2}", x, startInfo.FileName, rule.ProcessRuleID, rule.Name);
        }
      }

      Logger.ClearTag();
    }

    private void OnProcessStdOutRead(object sender, DataReceivedEventArgs e)
    {
      if (!logger.DebugEnabled || e.Data == null || e.Data.Trim() == "")
      {
        return;
      }

      logger.Debug("stdout: {0}", e.Data);
    }

    private void OnProcessStdErrRead(object sender, DataReceivedEventArgs e)
    {
      if (!logger.ErrorEnabled || e.Data == null || e.Data.Trim() == "")
      {
        return;
      }

      logger.Error("stderr: {0}", null, e.Data);
    }

    private void KillProcess(Process process, string reason)
    {
      logger.Debug("Killing process due to {2}: {0} {1}", process.StartInfo.FileName, process.StartInfo.Arguments, reason);
      double seconds = Math.Round(DateTime.Now.Subtract(process.StartTime).TotalSeconds, 3);
      KillTreeRecursive(process.Id);
      logger.Info("Process killed after {2} seconds: {0} {1}", process.StartInfo.FileName, process.StartInfo.Arguments, seconds);
    }

    private void KillTreeRecursive(int ProcessID)
    {
      if (!OperatingSystem.IsWindows())
      {
        // WMI is Windows-only; .NET kills the whole tree on Linux
        try
        {
          Process.GetProcessById(ProcessID).Kill(true);
        }
        catch (ArgumentException)
        {
          // Ignore, process is already dead.
        }
        catch (Exception x)
        {
          logger.Warn("Failed to kill process {0}: {1}", ProcessID, x.Message);
        }
        return;
      }
      ManagementObjectSearcher Searcher = new ManagementObjectSearcher("Select * From Win32_Process Where ParentProcessID=" + ProcessID.ToString());
      ManagementObjectCollection ManCollection = Searcher.Get();

      foreach (ManagementObject ManObject in ManCollection)
      {
        KillTreeRecursive(Convert.ToInt32(ManObject["ProcessID"]));
      }
      try
      {
        Process TargetProcess = Process.GetProcessById(ProcessID);
        TargetProcess.Kill();
      }
      catch (ArgumentException)
      {
        // Ignore, process is already dead.
      }
      catch (Exception x)
      {
        logger.Warn("Failed to kill process {0}: {1}", ProcessID, x.Message);
      }
    }

    private string GetPowershellPath()
    {
      if (!OperatingSystem.IsWindows())
      {
        // no registry on Linux: PowerShell is pwsh on the PATH
        foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
        {
          if (dir.Length > 0 && File.Exists(Path.Combine(dir, "pwsh")))
          {
            return Path.Combine(dir, "pwsh");
          }
        }
        throw new ServerErrorException("Could not find pwsh on the PATH");
      }
      RegistryKey subkey = null;
      try
      {
        subkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\PowerShell\3\PowerShellEngine");
        if (subkey == null)
        {
          subkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\PowerShell\1\PowerShellEngine");
        }
        if (subkey == null)
        {
          throw new Exception(" Could not find registry key HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\PowerShell\\1\\PowerShellEngine");
        }
        string path = Path.Combine((string)subkey.GetValue("ApplicationBase"), "powershell.exe");
        if (!File.Exists(path))
        {
          throw new FileNotFoundException(path);
        }
        return path;
      }
      catch (Exception x)
      {
        throw new ServerErrorException(x, "Could not access powershell path in registry");
      }
      finally
      {
        if (subkey != null)
        {
          subkey.Close();
        }
      }
    }

    private Regex GetPathFilter(ConfigDataSet.ProcessRuleRow rule)
    {
      if (_filterMap.ContainsKey(rule.Name))
      { 
        // filter is cached - return it
        return _filterMap[rule.Name];
      }

      // create a new path-filter
      string filter = rule.PathFilter.Trim();

      // make filter into a regex
      if (filter.StartsWith("regex:"))
      {
        filter = filter.Substring("regex:".Length);
      }
      else
      {
        // escape regex control characters
        string controlChars = @"\$^{[(|)+.";
        for (int i = 0; i < controlChars.Length; i++)
        {
          char ch = controlChars[i];
          filter = filter.Replace(ch.ToString(), @"\" + ch.ToString());
        }
        // replace "*" with ".*" and "?" with "."
        filter = filter.Replace("*", ".*").Replace("?", ".");
        // match the whole path
        filter = @"^" + filter + "$";
      }

      Regex re = new Regex(filter, RegexOptions.IgnoreCase | RegexOptions.Compiled);
      _filterMap[rule.Name] = re;
      return re;
    }

    /// <summary>
    /// Call back to execute a process defined by a javascript
    /// </summary>
    /// <param name="rule">Trigger rule being executed</param>
    /// <param name="stdin">javascript to execute</param>
    /// <param name="eventInfo">Trigger event passed to rule</param>
    private void RunJavascript(ProcessRuleRow rule, string stdin, TriggerEvent eventInfo)
    {
      Logger.SetTag(GetLogTag());
      DateTime started = DateTime.Now;

      FtpSession session = null;

      try
      {
        logger.Debug("Starting process for rule {1} ({0})", rule.ProcessRuleID, rule.Name);

        session = GetSessionForTriggerRule(rule, eventInfo);
        Guid ruleID = rule.IsRunAsUserIDNull() ? session.User?.UserID ?? SystemGuids.ExtensionUser : rule.RunAsUserID;

        // Create a new scripting environment
        using (Scripting scripting = new Scripting(true))
        {
          try
          {
            // Use the contructor that takes a Delegate, as the FTPPluginInstance ctor takes a System.Func<> which won't work
            GetWorkDirDelegate getWorkingDir = () => session.GetWorkingDirectory();
            ScriptingFtpServerInstance serverInstance = new ScriptingFtpServerInstance(session, null, _server.CreateTempFile);
            serverInstance.RefreshOnCommand = true;
            ScriptingFtpServerInstance scriptingServerInstance = serverInstance;

            scripting.InitializePlugInScope(getWorkingDir: getWorkingDir, serverInstance: scriptingServerInstance, userInstance: null, pluginName: rule.Name, ruleID: ruleID, description: null);

            FillDynamo(eventInfo.Path, eventInfo.OldPath, eventInfo.EventType.ToString(), session, _server.Name, eventInfo.SiteName, eventInfo.Succeeded, eventInfo.IPAddress, "%ProcessRule%", rule.Name, scripting.ScriptEvent);
            scripting.RunScript(stdin, rule.Name);
          }
          catch (JavaScriptException jex)
          {
            FTPPluginScripting.PrintScriptRuntimeException(scripting, jex);
          }
          catch (ParserException jex)
          {
            FTPPluginScripting.PrintScriptRuntimeException(scripting, jex);
          }
          catch (Exception x)
          {
            logger.Error("Error initializing plug-in {0}", x, rule.Name);
          }
        }
      }
      catch (Exception e)
      {
        logger.Error("Error while executing process for rule {1} ({0})", e, rule.ProcessRuleID, rule.Name);
      }
      finally
      {
        if (session != null && session.IsInternal())
        {
          session.Close();
        }
        _currentProcesses--;
      }

      double duration = Math.Round(DateTime.Now.Subtract(started).TotalSeconds, 3);
      logger.Debug("Finished process for rule {1} ({0}) after {2} seconds", rule.ProcessRuleID, rule.Name, duration);

      Logger.ClearTag();
    }

    private Site GetSite(ProcessRuleRow rule, TriggerEvent eventInfo)
    {
      if (!rule.IsRunOnSiteIDNull())
      {
        Site selectedSite = _server.Sites.Find(s => s.SiteID == rule.RunOnSiteID);
        if (selectedSite != null)
        {
          return selectedSite;
        }
        logger.Warn("Could not find site selected for trigger {0} - using default non-system", rule.Name);
      }
      return _server.Sites.Find(s => !s.IsSystem);
    }

    /// <summary>
    /// Based on whether a user is specified (and found), create an internal FtpSession and return it, or
    /// return an existing user session if one is not specified.
    /// </summary>
    /// <param name="rule">Rule defining the session parameters.</param>
    /// <param name="eventInfo">Trigger event passed to rule.</param>
    /// <returns>Session to use.</returns>
    private FtpSession GetSessionForTriggerRule(ProcessRuleRow rule, TriggerEvent eventInfo)
    {
      if (rule.IsRunAsUserIDNull())
      {
        if (eventInfo.Session != null)
        {
          return (FtpSession)eventInfo.Session;
        }
        // Use the default extension user if no user was specified.
        Site site = GetSite(rule, eventInfo);
        return CreateFtpSession(site, _server.UserManager.FindUserById(site, SystemGuids.ExtensionUser));
      }
      else
      {
        // Lookup the user associated w/ the trigger.
        Site site = GetSite(rule, eventInfo);
        OleDbUser user = _server.UserManager.FindUserById(site, rule.RunAsUserID);
        if (user == null)
        {
          logger.Warn("Could not find user selected for trigger {0} - using defaultExtension", rule.Name);
          user = _server.UserManager.FindUserById(site, SystemGuids.ExtensionUser);
        }
        return CreateFtpSession(site, user);
      }
    }

    /// <summary>
    /// Create an FtpSession with the specified Site and User.
    /// </summary>
    /// <param name="site">Site to use.</param>
    /// <param name="user">User of the session.</param>
    /// <returns>Session</returns>
    private FtpSession CreateFtpSession(Site site, OleDbUser user)
    {
      FtpSession session = new FtpSession(
        site,
        GetLogTag()
      );
      session.IsInternal(true);
      session.User = user;
      session.IsUserLogged(true);
      return session;
    }
  }
}
