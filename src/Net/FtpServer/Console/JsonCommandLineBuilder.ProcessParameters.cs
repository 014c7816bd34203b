/*
 * Builds System.CommandLine arguments and options from the "arguments" and "options" maps of a
 * dynamic command configuration, attaches each to the given command, and stores parameter metadata
 * under the parameter's path string. Each method returns without changes when its section is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Builder;
using System.CommandLine.Invocation;
using System.Dynamic;
using YamlDotNet.Serialization;

namespace EnterpriseDT.Net.FtpServer.Console
{
    internal partial class JsonCommandLineBuilder
    {
        private static void ProcessArguments (dynamic commandConf, Command command, Dictionary<string, ParameterMetaData> metadataDictionary) {
            if (!HasField (commandConf, "arguments")) {
                return;
            }
            // The section must be a string-keyed dictionary; any other shape makes this cast fail
            // at run time.
            var arguments = (IDictionary<string, dynamic>)commandConf.arguments;
            foreach (var key in arguments.Keys) {
                var value = arguments [key];
                Argument argument = CreateArgument (key, value);
                command.AddArgument (argument);
                // Indexer assignment replaces metadata already stored for the same path instead of
                // throwing.
                metadataDictionary[argument.GetPathString()] = CreateParameterMetaData(key, value);
            }
        }
        private static void ProcessOptions (dynamic commandConf, Command command, Dictionary<string, ParameterMetaData> metadataDictionary) {
            if (!HasField (commandConf, "options")) {
                return;
            }
            var options = (IDictionary<string, dynamic>)commandConf.options;
            foreach (var key in options.Keys) {
                var value = options [key];
                Option option = CreateOption (key, value);
                command.AddOption (option);
                metadataDictionary [option.GetPathString()] = CreateParameterMetaData (key, value);
            }
        }
    }
}
