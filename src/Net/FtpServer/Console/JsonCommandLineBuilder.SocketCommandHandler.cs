/*
 * Turns parsed command-line values into JSON-style literal text and sends command lines to a local
 * API over a Unix domain socket. Per-parameter metadata (a type string and an arity) comes from a
 * dynamic definition, and SetHandler binds a CommandHandlerState so that its Invoke runs when the
 * command executes. ConvertArgument and ConvertOption render values by type: lists go in brackets,
 * files become base64 objects through ReadFileParameter, booleans become lowercase literals, and
 * strings go through Quote. ParsePair turns name=value text into {name, value} objects, prompting
 * on the console when the value is absent. SendCommand writes each non-blank line, then a 0x04
 * marker, reads the whole reply, and prints it as an error, a scalar, JSON or YAML, or raw text.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Invocation;
using System.CommandLine.IO;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace EnterpriseDT.Net.FtpServer.Console
{
    partial class JsonCommandLineBuilder
    {
        /// <summary>
        /// Reads the optional "type" and "count" fields. HasField only recognizes dictionary-backed
        /// objects, so any other shape leaves Type null and the arity ZeroOrOne. Unrecognised count
        /// text makes ParseCount throw.
        /// </summary>
        private static ParameterMetaData CreateParameterMetaData(string paramName, dynamic param)
        {
            var metaData = new ParameterMetaData();
            metaData.Name = paramName;
            metaData.Type = (string)(HasField(param, "type") ? param.type : null);
            metaData.SetArity((ArgumentArity)(HasField(param, "count") ? ParseCount(param.count) : ArgumentArity.ZeroOrOne));
            return metaData;
        }

        private static void SetHandler(Command cmd, string endpoint, Dictionary<string, ParameterMetaData> parMap)
        {
            // Each command gets its own state instance holding the command, its parameter map and
            // the endpoint, and the handler delegate is bound to that instance's Invoke.
            var handlerState = new CommandHandlerState();
            handlerState.command = cmd;
            handlerState.parameterMetaData = parMap;
            handlerState.endpoint = endpoint;
            cmd.Handler = new DelegateCommandHandler(cmd, new Action<InvocationContext>(handlerState.Invoke));
        }

        // Creates a string from a Command Argument, that converts the argument value
        // to a serializable value that the API can handle.
        private static string ConvertArgument(InvocationContext context, Argument arg, bool hasParameterMetaData, ParameterMetaData meta)
        {
            var arity = arg.Arity;

            // Arities allowing more than one value, such as ZeroOrMore or OneOrMore, are rendered
            // as bracketed lists.
            if (arity.MaximumNumberOfValues > 1)
            {
                if (hasParameterMetaData)
                {
                    if (meta.Type == "assignment")
                    {
                        // Each item becomes a pair object, and an unparsed argument gives an empty
                        // list. For example, a=1 and b=2 become [{name: "a", value: "1"}, {name:
                        // "b", value: "2"}].
                        var pairs = (context.ParseResult.GetValueForArgument((Argument<IEnumerable<string>>)arg) ?? new List<string>()).Select(x => ParsePair(x)).ToArray();
                        return $"[{string.Join(", ", pairs)}]";
                    }
                    else
                    {
                        // Any list type other than "assignment" is treated as file paths, and each
                        // file is read and base64-encoded, so a missing file throws
                        // FileNotFoundException.
                        var paths = (context.ParseResult.GetValueForArgument((Argument<IEnumerable<string>>)arg) ?? new List<string>()).Select(x => ReadFileParameter(x)).ToArray();
                        return $"[{string.Join(", ", paths)}]";
                    }
                }
                else
                {
                    // Without metadata, a list argument is sent as an empty list, whatever was
                    // parsed.
                    return "[]";
                }
            }
            else
            {
                if (hasParameterMetaData)
                {
                    // The type prefix is compared after lowercasing, so "File" and "files" both
                    // take this branch.
                    if (meta.Type != null && meta.Type.ToLower().StartsWith("file"))
                    {
                        return context.ParseResult.GetValueForArgument((Argument<string>)arg) is string argPath ? ReadFileParameter(argPath) : "null";
                    }
                    else if (meta.Type != null && meta.Type.ToLower().StartsWith("bool"))
                    {
                        // bool.ToString gives "True" or "False", and lowercasing turns it into a
                        // JSON literal.
                        return context.ParseResult.GetValueForArgument((Argument<bool>)arg).ToString().ToLower();
                    }
                    else
                    {
                        // A missing value becomes the text "null", which Quote then wraps, so it
                        // reaches the API as a quoted string. A lone "-" is replaced by all of
                        // standard input.
                        var value = context.ParseResult.GetValueForArgument((Argument<string>)arg) ?? "null";
                        if (value == "-")
                        {
                            value = Console.In.ReadToEnd();
                        }
                        return Quote(value);
                    }
                }
                else
                {
                    if (meta.Type != null && meta.Type.ToLower().StartsWith("bool"))
                    {
                        // Without metadata, only the declared default is used, and no default
                        // yields the null literal.
                        return !arg.HasDefaultValue ? "null" : arg.GetDefaultValue().ToString().ToLower();
                    }
                    else
                    {
                        return !arg.HasDefaultValue ? "null" : $"\"{arg.GetDefaultValue()}\"";
                    }
                }
            }
        }

        private static string ConvertOption(InvocationContext context, Option option, ParameterMetaData meta)
        {
            var arity = option.Arity;
            // Options mirror the argument rules, except that metadata is always consulted here.
            if (arity.MaximumNumberOfValues > 1)
            {
                if (meta.Type == "assignment")
                {
                    var pairs = (context.ParseResult.GetValueForOption((Option<IEnumerable<string>>)option) ?? new List<string>()).Select(x => ParsePair(x)).ToArray();
                    return $"[{string.Join(", ", pairs)}]";
                }
                else
                {
                    var paths = (context.ParseResult.GetValueForOption((Option<IEnumerable<string>>)option) ?? new List<string>()).Select(x => ReadFileParameter(x)).ToArray();
                    return $"[{string.Join(", ", paths)}]";
                }
            }
            else
            {
                if (meta.Type != null && meta.Type.ToLower().StartsWith("file"))
                {
                    return context.ParseResult.GetValueForOption((Option<string>)option) is string optionPath ? ReadFileParameter(optionPath) : "null";
                }
                else if (meta.Type != null && meta.Type.ToLower().StartsWith("bool"))
                {
                    return context.ParseResult.GetValueForOption((Option<bool>)option).ToString().ToLower();
                }
                else
                {
                    // Unlike arguments, "-" is not read from standard input here, and a missing
                    // value becomes the unquoted null literal.
                    var value = context.ParseResult.GetValueForOption((Option<string>)option);
                    // Option strings go through Quote, like argument strings.
                    return value != null ? Quote(value) : "null";
                }
            }
        }

        /// <summary>
        /// Wraps file content as an object with Type "File", the base file name and base64 data.
        /// For "-", the content comes from standard input and the name is "-".
        /// </summary>
        private static string ReadFileParameter(string path)
        {
            byte[] buffer;
            if (path == "-")
            {
                buffer = Encoding.UTF8.GetBytes(Console.In.ReadToEnd());
            }
            else
            {
                // The existence check makes a missing path fail with a message naming that path.
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException("No such file: " + path);
                }
                buffer = File.ReadAllBytes(path);
            }

            var fileObject = new
            {
                Type = "File",
                Name = Path.GetFileName(path),
                Data = Convert.ToBase64String(buffer)
            };

            return EnterpriseDT.Util.Json.JsonSerializer.SerializeObject(fileObject);
        }

        /// <summary>
        /// Searches the command chain from the root down to cmd and returns the first
        /// Option&lt;T&gt; whose Name matches. The option's generic type must also be T, and the
        /// result is null when nothing matches.
        /// </summary>
        public static Option<T> FindOption<T>(Command cmd, string name)
        {
            return GetCommands(cmd).Concat(new Command[] { cmd })
                .Select(c => c.Options.OfType<Option<T>>().FirstOrDefault(x => x.Name == name))
                .FirstOrDefault(x => x != null);
        }

        /// <summary>
        /// Follows only the first parent at each level and yields outermost first, so root &gt;
        /// user &gt; add yields root, user, add.
        /// </summary>
        private static IEnumerable<Command> GetCommands(Command c)
        {
            if (c.Parents.Count() > 0)
            {
                foreach (var parent in GetCommands((Command)c.Parents.First()))
                {
                    yield return parent;
                }
            }
            yield return c;
        }

        private static T GetOptionValue<T>(Command cmd, InvocationContext context, string name)
        {
            return context.ParseResult.GetValueForOption<T>(FindOption<T>(cmd, name));
        }

        private static string ParsePair(string pair)
        {
            if (string.IsNullOrEmpty(pair))
            {
                throw new ArgumentNullException(nameof(pair));
            }

            string name;
            string value;

            // A pair with no '=' or with '=' first is treated as a bare name, and the user is
            // prompted for its value. Names containing "pass" in any case are read without echo.
            if (!pair.Contains('=') || pair.IndexOf('=') == 0)
            {
                Console.Write(pair + ": ");

                name = Quote(pair);
                if (pair.Contains("pass", StringComparison.OrdinalIgnoreCase))
                {
                    value = ReadPassword();
                }
                else
                {
                    value = Console.ReadLine();
                }
            }
            else
            {
                // The split is limited to two parts, so the value may itself contain '='. For
                // example, url=a=b gives name "url" and value "a=b".
                var split = pair.Split(new char[] { '=' }, 2);
                name = Quote(split[0]);
                value = split.Length > 1 ? split[1] : "";
            }

            var regex = @"^file\((.*)\)$";
            var match = Regex.Match(value, regex);

            // Bracketed values pass through as a list with each item trimmed but not quoted, so "[
            // a , b ]" becomes "[a, b]" and "[ ]" becomes "[]".
            if (value.StartsWith("["))
            {
                string trimmedA = value.TrimStart('[').TrimEnd(']');
                if (string.IsNullOrWhiteSpace(trimmedA))
                {
                    value = "[]";
                }
                else
                {
                    var items = trimmedA.Split(',').Select(x => x.Trim());
                    value = "[" + string.Join(", ", items) + "]";
                }
            }
            else if (match.Success)
            {
                // The file(path) form embeds the file's text as a quoted string, and "-" reads
                // standard input. Any read failure is rethrown as ArgumentException with the path.
                var path = match.Groups[1].Value;
                try
                {
                    if (path == "-")
                    {
                        value = Console.In.ReadToEnd();
                    }
                    else
                    {
                        value = File.ReadAllText(path);
                    }
                    value = Quote(value);
                }
                catch (Exception exception)
                {
                    throw new ArgumentException("Failed to read file (" + path + "): " + exception.Message);
                }
            }
            else if (value != "null")
            {
                value = Quote(value);
            }

            // Keys are unquoted, for example {name: "host", value: "x"}. MaskSecrets depends on
            // this exact shape.
            return $"{{name: {name}, value: {value}}}";
        }

        /// <summary>
        /// Reads keys without echo and prints '*' for each printable character. Backspace erases
        /// one character, and Enter ends input without being added because it is a control
        /// character.
        /// </summary>
        private static string ReadPassword()
        {
            string password = string.Empty;
            ConsoleKey key;
            do
            {
                var keyInfo = Console.ReadKey(intercept: true);
                key = keyInfo.Key;

                if (key == ConsoleKey.Backspace && password.Length > 0)
                {
                    Console.Write("\b \b");
                    password = password[0..^1];
                }
                else if (!char.IsControl(keyInfo.KeyChar))
                {
                    Console.Write("*");
                    password += keyInfo.KeyChar;
                }
            } while (key != ConsoleKey.Enter);

            Console.WriteLine();

            return password;
        }

        private static bool HasField(object obj, string fieldName)
        {
            return obj is IDictionary<string, object> dict && dict.ContainsKey(fieldName);
        }

        /// <summary>
        /// Accepts both the arity enum names and short forms such as "1+" and "0-1".
        /// </summary>
        private static ArgumentArity ParseCount(string count)
        {
            switch (count)
            {
                case "1":
                case "ExactlyOne":
                    return ArgumentArity.ExactlyOne;
                case "1+":
                case "OneOrMore":
                    return ArgumentArity.OneOrMore;
                case "ZeroOrMore":
                case "0+":
                    return ArgumentArity.ZeroOrMore;
                case "ZeroOrOne":
                case "0-1":
                    return ArgumentArity.ZeroOrOne;
                default:
                    throw new ArgumentException("count");
            }
        }

        /// <summary>
        /// Escapes backslashes and quotes, drops CR and encodes LF as \n, while other control
        /// characters pass unchanged. Null or empty input gives "". For example, a"b, a line break,
        /// then c becomes "a\"b\nc".
        /// </summary>
        private static string Quote(string a)
        {
            return !string.IsNullOrEmpty(a) ?
                "\"" +
                a
                .Replace("\\", "\\\\")
                .Replace("\"", "\\\"")
                .Replace("\r", "")
                .Replace("\n", "\\n") +
                "\"" :
                "\"\"";
        }

        private static string MaskSecrets(string command)
        {
            // Replaces the value string of any pair whose name contains "pass" in any case with
            // "***". The escaped-character alternative lets the match span \" inside the value, so
            // {name: "password", value: "x\"y"} logs as value: "***".
            return Regex.Replace(command, @"(name: ""[^""]*pass[^""]*"", value: )""(?:[^""\\]|\\.)*""", "$1\"***\"", RegexOptions.IgnoreCase);
        }

        // Connects to the CompleteFTP API, sends the command, and outputs the result.
        public static void SendCommand(IConsole console, string endpoint, string socketPath, bool output_bool, bool raw)
        {
            string commandOutput;
            try
            {
                using (Socket socket = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.IP))
                {
                    UnixDomainSocketEndPoint endPoint = new UnixDomainSocketEndPoint(socketPath);
                    // The endpoint is a filesystem path to a Unix domain socket.
                    socket.Connect(endPoint);
                    using NetworkStream stream = new NetworkStream(socket, ownsSocket: true);
                    using StreamWriter streamWriter = new StreamWriter(stream, Encoding.UTF8) { AutoFlush = true };
                    using StreamReader streamReader = new StreamReader(stream, Encoding.UTF8);

                    // The endpoint text may hold several command lines, and each non-blank line is
                    // logged with secrets masked before it is sent.
                    foreach (var command in endpoint.Split('\n').Where(x => !string.IsNullOrWhiteSpace(x)))
                    {
                        log.Debug("COMMAND: {0}", MaskSecrets(command));
                        streamWriter.WriteLine(command);
                    }

                    // 0x04 marks the end of input, and the ReadToEnd that follows returns only
                    // when the peer closes the stream.
                    streamWriter.Write('\x04');
                    streamWriter.Flush();

                    // Read the result from the API.
                    commandOutput = streamReader.ReadToEnd();
                    // Response lines are split and logged individually only when debug logging is
                    // on.
                    if (log.DebugEnabled)
                    {
                        foreach (var l in commandOutput.Trim().Replace("\r", "").Split("\n"))
                        {
                            log.Debug("RESPONSE: {0}", l);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from connecting, writing or reading lands here, and the process
                // exits with code 1.
                console.Error.Write("Error: Can't reach CompleteFTP. Ensure that the current user is a member of the group, completeftp\n");
                Environment.Exit(1);
                return;
            }

            // A blank reply prints nothing.
            if (!string.IsNullOrWhiteSpace(commandOutput))
            {
                if (!raw)
                {
                    // Format and write the result ourselves.
                    object resultObj = EnterpriseDT.Util.Json.JsonSerializer.DeserializeDynamic(commandOutput);
                    // A dictionary with an "error" key has its message written to standard error,
                    // and the process exits with code 2.
                    if (resultObj is IDictionary<string, object> dict && dict.ContainsKey("error"))
                    {
                        dynamic error = dict["error"];
                        console.Error.Write(string.Format("Error: {0}\n", error.message));
                        Environment.Exit(2);
                        return;
                    }

                    string output;
                    // Scalars are printed directly, with booleans lowercased to match JSON and
                    // null printed as an empty line.
                    if (!(resultObj is IDictionary<string, object>) && !(resultObj is IEnumerable<object>))
                    {
                        if (resultObj is bool)
                        {
                            resultObj = resultObj.ToString().ToLower();
                        }
                        output = resultObj?.ToString() ?? "";
                    }
                    else
                    {
                        // output_bool selects JSON and false selects YAML. Surrounding newlines
                        // are trimmed so WriteLine adds exactly one.
                        output = output_bool ? FormatJSON(resultObj) : FormatYAML(resultObj);
                        output = output.Trim('\r', '\n');
                    }

                    console.WriteLine(output);
                }
                else
                {
                    // Write the exact result from the API.
                    okg7DPqivu3WlI4KDyhl.OxOuscqiSBtbwrYmLGLw.xTeqi1bhYpY(string.Join(" ", Environment.GetCommandLineArgs().Skip(1)), commandOutput);
                }
            }
        }
    }
}
