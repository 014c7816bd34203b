/*
 * Turns a dynamic command configuration into System.CommandLine arguments and options, attaching
 * each one to the given command. Each created symbol also gets a metadata entry in the shared
 * dictionary, built from the same config name and value.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using EnterpriseDT.Net.FtpServer.Console;

namespace FtpServerConsoleApp
{
    partial class CommandLineBuilder
    {
        /// <summary>
        /// Helper function to process all the arguments
        /// </summary>
        static void ProcessArguments(dynamic commandConf, Command command, Dictionary<string, ParameterMetaData> metadataDictionary)
        {
            if (HasField(commandConf, "arguments"))
            {
                // The field must hold a string-keyed dictionary, or this cast fails; each key is a
                // name and each value is that argument's own config.
                IDictionary<string, Object> arguments = (IDictionary<string, Object>)commandConf.arguments;
                foreach (string arg in arguments.Keys)
                {
                    dynamic value = arguments[arg];
                    Argument argObj = CreateArgument(arg, value);
                    command.AddArgument(argObj);
                    // The indexer assigns rather than adds, so an entry whose path string already
                    // exists is overwritten instead of throwing.
                    metadataDictionary[argObj.GetPathString(".", true, false)] = CreateParameterMetaData(arg, value);
                }
            }
        }

        /// <summary>
        /// Helper function to process all the options
        /// </summary>
        static void ProcessOptions(dynamic commandConf, Command command, Dictionary<string, ParameterMetaData> metadataDictionary)
        {
            // When the config has no options field, the command and dictionary are left untouched.
            if (HasField(commandConf, "options"))
            {
                IDictionary<string, Object> options = (IDictionary<string, Object>)commandConf.options;
                foreach (string opt in options.Keys)
                {
                    dynamic value = options[opt];
                    Option optionObj = CreateOption(opt, value);
                    command.AddOption(optionObj);
                    metadataDictionary[optionObj.GetPathString(".", true, false)] = CreateParameterMetaData(opt, value);
                }
            }
        }
    }
}
