/*
 * Builds a System.CommandLine command tree recursively from a dynamic object whose "commands"
 * member maps names to entries. Entries that have their own "commands" field become group commands
 * and are recursed into. All other entries become leaf commands: ProcessArguments and
 * ProcessOptions fill them, and AddCallbackToCommand attaches an invocation string. The same
 * metadata dictionary is passed through every call.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using EnterpriseDT.Net.FtpServer.Console;
namespace ConsoleCommands
{
    internal partial class ScriptCommandLoader
    {
        private static void ProcessCommands(dynamic cmd, System.CommandLine.Command parentCommand, System.Collections.Generic.Dictionary<string, CommandMetadata> metadataDictionary)
        {
            // The cast only succeeds if "commands" implements IDictionary<string, object>, as an
            // ExpandoObject does; otherwise it throws at runtime.
            System.Collections.Generic.IDictionary<System.String, System.Object> commands = (System.Collections.Generic.IDictionary<System.String, System.Object>)cmd.commands;
            foreach (var key in commands.Keys)
            {
                // Retrieve the value associated with the current "command"
                dynamic commandName = commands[key];
                if (HasField(commandName, "commands"))
                {
                    // For commands that contain further subcommands
                    var subCommand = new System.CommandLine.Command(key, (commandName).description.ToString());
                    parentCommand.AddCommand(subCommand);
                    // Recursion means any nesting depth works, with each level added under the
                    // command created for its parent.
                    ProcessCommands(commandName, subCommand, metadataDictionary);
                }
                else
                {
                    // For commands that do not contain further subcommands
                    var subCommand = new System.CommandLine.Command(key, commandName is string ? (string)commandName : commandName.description.ToString());
                    parentCommand.AddCommand(subCommand);
                    ProcessArguments(commandName, subCommand, metadataDictionary);
                    ProcessOptions(commandName, subCommand, metadataDictionary);

                    string invocation;
                    if (!HasField(commandName, "script"))
                    {
                        // Grab the parameters for the command to build the parameters list to send to callback routine.
                        string parameters = (subCommand.Arguments.Count > 0 || subCommand.Options.Count > 0) ? String.Join(", ", subCommand.Arguments.Select(arg => arg.Name).Concat(subCommand.Options.Select(opt => opt.Name))) : "";
                        string commandFullyQualified = subCommand.GetPathString("", false, false);
                        string commandChainName = subCommand.Name;
                        // The result has the form "<path>.start(port, verbose)", built from the
                        // path string and the leaf's own name.
                        invocation = $"{commandFullyQualified}.{commandChainName}({parameters})";
                    }
                    else
                    {
                        if ((commandName).script is string)
                        {
                            invocation = (string)((commandName).script);
                        }
                        else
                        {
                            if ((commandName).script is System.Collections.Generic.IEnumerable<System.Object>)
                            {
                                // Each array element becomes one line of the script, joined with a
                                // newline character.
                                invocation = (string)(String.Join((char)10, (commandName).script));
                            }
                            else
                            {
                                throw new System.ArgumentException("script field must be a string or an array of strings");
                            }
                        }
                    }

                    // Only leaf commands get a callback; group commands are added without one.
                    AddCallbackToCommand(subCommand, invocation, metadataDictionary);
                }
            }
        }
    }
}
