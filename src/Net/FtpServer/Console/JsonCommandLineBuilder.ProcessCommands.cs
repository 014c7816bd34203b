/*
 * Builds a System.CommandLine command tree from a dynamic, JSON-derived object by walking its
 * "commands" map recursively. An entry with its own "commands" field becomes a grouping command
 * and is descended into. Any other entry becomes a leaf command: ProcessArguments and
 * ProcessOptions add its arguments and options, and SetCommandHandler then attaches a handler
 * built from a script string. The same metadata dictionary is passed down to every level.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.Dynamic;
using System.Linq;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Console
{
	internal partial class JsonCommandLineBuilder
	{
		private static void ProcessCommands(dynamic cmd, Command parentCommand, Dictionary<string, ParameterMetaData> metadataDictionary)
		{
			// If there are no sub-commands (leaf), create a command with the script property.
			var commands = (IDictionary<string, object>)cmd.commands;
			foreach (string key in commands.Keys)
			{
				dynamic value = commands[key];
				if (HasField(value, "commands"))
				{
					Command command = new Command(key.ToString(), value.description.ToString());
					parentCommand.AddCommand(command);
					// Recursive call to process sub-commands
					ProcessCommands(value, command, metadataDictionary);
				}
				else
				{
					// A leaf's value may be a bare string, which then serves as the command's
					// description.
					Command command = new Command(key.ToString(), (value is string) ? (string)value : value.description.ToString());
					parentCommand.AddCommand(command);
					ProcessArguments(value, command, metadataDictionary);
					ProcessOptions(value, command, metadataDictionary);

					if (!HasField(value, "script"))
					{
						string scriptValue;
						if (command.Arguments.Count > 0 || command.Options.Count > 0)
						{
							scriptValue = command.Arguments
								.Select(arg => arg.Name)
								.Concat(command.Options.Select(opt => opt.Name.TrimStart('-')))
								.Join(", ");
						}
						else
						{
							scriptValue = "";
						}
						// With no script field, a call is synthesized from GetPathString's result,
						// so a command "add" with argument user and option --force yields
						// "<path>.add(user, force)".
						scriptValue = command.GetPathString("", false, false) + "." + command.Name + "(" + scriptValue + ")";
						SetCommandHandler(command, scriptValue, metadataDictionary);
					}
					else if (value.script is string)
					{
						string scriptValue = value.script;
						SetCommandHandler(command, scriptValue, metadataDictionary);
					}
					else if (value.script is IEnumerable<object>)
					{
						// An array script becomes one script, with one element per line.
						string scriptValue = string.Join("\n", value.script);
						SetCommandHandler(command, scriptValue, metadataDictionary);
					}
					else
					{
						// Any other script type aborts building the whole tree.
						throw new ArgumentException("script field must be a string or an array of strings");
					}
				}
			}
		}
	}
}
