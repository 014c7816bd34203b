/*
 * Builds System.CommandLine subcommands from a JSON description and attaches them to the given
 * root command. Each top-level JSON key becomes one subcommand that gets the same four global
 * options, and ProcessCommands then handles its JSON entry, with one dictionary shared across all
 * keys.
 */
using System.Collections.Generic;
using System.CommandLine;

namespace CompleteFTP.Core.Command
{
    internal partial class CliCommand
    {
        static EnterpriseDT.Util.Debug.Logger log; // our logger
        
        public static
        void
        IncorporateCommands (System.CommandLine.RootCommand rootCommand, string jsonCommands)
        {
            // Created once outside the loop, so every ProcessCommands call shares and accumulates
            // into the same dictionary.
            var processedCommands = new Dictionary<string, ProcessedCommand> ();
            var obj = EnterpriseDT.Util.Json.JsonSerializer.DeserializeDynamic( jsonCommands ) ;
            // The top-level JSON must be an object keyed by command name for this cast to succeed.
            IDictionary<string, dynamic> cmds = (IDictionary<string, dynamic>)obj;
            foreach (var key in cmds.Keys)
            {
                // Every entry must carry a description member.
                var command = new System.CommandLine.Command (key.ToString (), cmds [key].description.ToString ());
                rootCommand.AddCommand (command);
                // Global options added here are also available to this command's own subcommands;
                // the lambdas supply CliDefaults values when the option is omitted.
                command.AddGlobalOption (new Option <string> (new[] { "--udsPath", "-u" }, () => CliDefaults.UdsPath) { Description = $"Path to UDS socket" });
                command.AddGlobalOption (new Option <bool> (new[] { "--json", "-j" },() => CliDefaults.DefaultFlag) { Description = $"Output in JSON format (default is YAML for readability)" });
                command.AddGlobalOption (new Option <bool> (new[] { "--view", "-v" }, () => CliDefaults.DefaultView) { Description = $"Display output in an interactive viewer" });
                // Hidden from help output but still accepted on the command line.
                command.AddGlobalOption (new Option <bool> (new[] { "--quiet", "-q" }, () => CliDefaults.DefaultFlag) { Description = $"Quiet mode - don't output success messages", IsHidden = true });
                ProcessCommands (key, cmds [key], command, processedCommands);
            } // foreach command

            return;
        } // IncorporateCommands
    } // class CliCommand
} // namespace
