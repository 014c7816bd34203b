/*
 * Turns a JSON object of command definitions into subcommands of the given root command. Each
 * top-level key becomes a command named by that key, described by its description field. Each
 * command also gets socket-path, JSON-output, viewer and hidden quiet options. Its definition is
 * then passed to ProcessCommands along with one parameter dictionary shared by all commands.
 */
using System;
using System.CommandLine;
using System.Collections.Generic;

using EnterpriseDT.Util.Json;
using EnterpriseDT.Net.FtpServer.Config;

namespace EnterpriseDT.Net.FtpServer.Console
{
  /// <summary>
  /// builds System.CommandLine RootCommand from JSON command definitions
  /// </summary>
  internal partial class JsonCommandLineBuilder
  {
    private const string UDS_PATH = "udsPath";
    private const string JSON = "json";
    private const string VIEW = "view";
    private const string DEBUG = "debug";
    private const string QUIET = "quiet";

    /// <summary>
    /// AddCommandsFromJSON
    /// </summary>
    public static void AddCommandsFromJSON( RootCommand rootCommand, string commandDefinitions )
    {
      // One dictionary is created per call and handed to every ProcessCommands call, so entries
      // persist across commands.
      Dictionary<string, ParameterMetaData> parameters = new Dictionary<string, ParameterMetaData>();

      dynamic jsonObject = JsonSerializer.DeserializeDynamic( commandDefinitions );
      // iterate through each JSON command
      var commands = (IDictionary<string, Object>)jsonObject;
      // The cast above requires the top-level JSON to be an object. Each entry's value must expose
      // a description member.
      foreach( var obj in commands.Keys )
      {
        dynamic jsonCommand = commands[obj];
        Command command = new Command(
                            obj.ToString(),
                            jsonCommand.description.ToString() );
        // Global options are added per command, each with its own option instances. The
        // socket-path default comes from a factory, so it is computed only when no value is
        // supplied.
        rootCommand.AddCommand( command );

        // add global options that apply to all commands
        command.AddGlobalOption( new Option<string>(
          new string[]{ "--" + UDS_PATH, "-u" },
          () => PathManager.GetLinuxPath( AppDir.data, "config.socket" ),
          $"Path to UDS socket" ) );
        command.AddGlobalOption( new Option<bool>(
          new string[]{ "--" + JSON, "-j" },
          () => false,
          $"Output in JSON format (default is YAML for readability)" ) );
        command.AddGlobalOption( new Option<bool>(
          new string[]{ "--" + VIEW, "-v" },
          () => false,
          $"Display output in an interactive viewer" ) );
        command.AddGlobalOption( new Option<bool>(
          new string[]{ "--" + QUIET, "-q" },
          () => false,
          $"Quiet mode - don't output success messages" )
          { 
            // Hidden only from help output. The option is still parsed.
            IsHidden = true 
          } );

        // add the commands
        ProcessCommands( jsonCommand, command, parameters );
      }
    }
  }
}
