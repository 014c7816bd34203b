/*
 * Turns a parsed command line into a JavaScript snippet, runs it through a channel client opened
 * at a socket path, and prints the reply. SetCommandHandler attaches a handler that writes one
 * `let` line per argument and option, then a `quiet` variable, then the command's own script.
 * GetArgumentAsJavascript and GetOptionAsJavascript turn each value into a JavaScript literal,
 * guided by per-parameter metadata from the command definition. SendCommandToUDS executes the text
 * and renders the result as plain text, JSON or YAML. Control options such as debug, quiet, socket
 * path, JSON and view are found by name on the command or any ancestor, so they can be declared
 * once on a parent command.
 */
using EnterpriseDT.Util.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.CommandLine;
using System.CommandLine.Invocation;
using System.CommandLine.IO;
using System.Threading.Tasks;
using EnterpriseDT.Net.FtpServer.Utility;
using System.Dynamic;
using System.Collections;
using YamlDotNet.Serialization;
using System.IO;
using EnterpriseDT.Util.Debug;
using System.Text.RegularExpressions;
using System.Linq;

namespace EnterpriseDT.Net.FtpServer.Console
{
    partial class JsonCommandLineBuilder
    {
        static Logger log = Logger.GetLogger("JsonCommandLineBuilder");

        /// <summary>
        /// Adapts an Action to ICommandHandler. A normal return gives exit code 0. Any exception is
        /// written to the console's error stream as "Error: " plus the message and gives exit code
        /// 1. When the debug option is on, the exception type and stack trace are added.
        /// </summary>
        private class DelegateCommandHandler : ICommandHandler
        {
            private Command command;
            private Action<InvocationContext> handler;

            public DelegateCommandHandler(Command command, Action<InvocationContext> handler)
            {
                this.command = command;
                this.handler = handler;
            }

            public int Invoke(InvocationContext context)
            {
                try
                {
                    handler(context);               
                    return 0;
                }
                catch (Exception e)
                {
                    // The debug flag is read only after a failure. It is looked up through
                    // FindOption, so it may be declared on an ancestor command.
                    bool debug = GetOptionValue<bool>(command, context, DEBUG);

                    System.CommandLine.IO.StandardStreamWriter.WriteLine(context.Console.Error, "Error: " + e.Message + 
                        (!debug ? "" : e.GetType().FullName + ": " + e.StackTrace));

                    return 1;
                }
            }

            /// <summary>
            /// Runs the synchronous Invoke on the thread pool. Exceptions are already turned into
            /// exit code 1 there, so the task completes with a code instead of faulting.
            /// </summary>
            public Task<int> InvokeAsync(InvocationContext context)
            {
                return Task.Run(() => Invoke(context));
            }           
        }

        /// <summary>
        /// Per-parameter details taken from the JSON command definition. Type selects the
        /// conversion: "assignment" for multi-valued parameters, and a case-insensitive "file" or
        /// "bool" prefix for single ones.
        /// </summary>
        private class ParameterMetaData
        {
            public string Name { get; set; }
            public string Type { get; set; }
            public ArgumentArity Arity { get; set; }
        }

        /// <summary>
        /// param is a dynamic object; HasField checks its keys, so a missing "type" gives null and
        /// a missing "count" gives ZeroOrOne. An unrecognised count text throws from ParseCount.
        /// </summary>
        private static ParameterMetaData CreateParameterMetaData(string paramName, dynamic param) {
            var p = new ParameterMetaData();
            p.Name = paramName;
            p.Type = HasField(param, "type") ? param.type : null;
            p.Arity = HasField(param, "count") ? ParseCount(param.count) : ArgumentArity.ZeroOrOne;
            return p;
        }

        /// <summary>
        /// The script is assembled only when the command runs. The order matters: the variable
        /// declarations come first so the command script appended last can refer to them.
        /// </summary>
        private static void SetCommandHandler(Command command, string commandScript, Dictionary<string, ParameterMetaData> metadataDictionary)
        {
            command.Handler = new DelegateCommandHandler(command, (context) =>
            {              
                StringBuilder stringBuilder = new StringBuilder();

                // identify the arguments from the command line specified by the user explicitly
                int argCount = context.ParseResult.CommandResult.Tokens.Count;
                // Arguments are matched to tokens by position. An argument counts as specified
                // when its index is below the command result's token count. With three arguments
                // and two tokens, the third is treated as omitted and falls back to its default.
                int processedArgs = 0;
                foreach (var arg in command.Arguments) {
                    bool specified = processedArgs++ < argCount;
                    // Metadata is keyed by the dotted command path. A missing entry makes the
                    // dictionary indexer throw, which DelegateCommandHandler reports with exit
                    // code 1.
                    string argJs = GetArgumentAsJavascript(context, arg, specified, metadataDictionary[arg.GetPathString(".")]);
                    stringBuilder.AppendLine("let " + arg.Name + " = " + argJs + ";");
                }

                // add command line options as javascript variables
                foreach (var opt in command.Options) {
                    // These two options only steer transport and output format; they are read
                    // separately below, not handed to the script.
                    if (opt.Name != UDS_PATH && opt.Name != JSON) { // ignore some
                        // Leading dashes are removed, so a name such as "--force" becomes the
                        // variable force.
                        string optVarName = opt.Name.TrimStart(new char[] { '-' });
                        var optVarJs = GetOptionAsJavascript(context, opt, metadataDictionary[opt.GetPathString(".")]);
                        stringBuilder.AppendLine("let " + optVarName + " = " + optVarJs + ";");
                    }
                }

                // add default options
                bool quiet = GetOptionValue<bool>(command, context, QUIET);
                // Lower-casing turns C# "True"/"False" into JavaScript true/false.
                stringBuilder.AppendLine($"var quiet = {quiet.ToString().ToLower()};");

                // add the command script as the last bit of code
                stringBuilder.AppendLine(commandScript.ToString());

                // Write our script to the Unix Domain Socket, show output to user
                SendCommandToUDS(context.Console, stringBuilder.ToString(),
                    GetOptionValue<string>(command, context, UDS_PATH),
                    GetOptionValue<bool>(command, context, JSON),
                    GetOptionValue<bool>(command, context, VIEW));
            });
        }

        /// <summary>
        /// Returns a JavaScript expression for one positional argument. Multi-valued arguments
        /// become arrays, with "assignment" items as name/value objects and other items as quoted
        /// strings. An omitted multi-valued argument becomes []. An omitted single argument uses
        /// its default or null.
        /// </summary>
        private static string GetArgumentAsJavascript(InvocationContext context, Argument arg, bool specified, ParameterMetaData meta)
        {
            if (arg.Arity.MaximumNumberOfValues > 1) {
                if (specified) {
                    if (meta.Type == "assignment")
                    {
                        // The cast only succeeds if the argument was created as
                        // Argument<IEnumerable<string>>; otherwise it throws and the handler
                        // reports it. A null value list becomes an empty array.
                        var str = (context.ParseResult.GetValueForArgument<IEnumerable<string>>((Argument<IEnumerable<string>>)arg) ?? new List<string>())
                           .Select(pair => ParseAssignment(pair)).Join(", ");
                        return $"[{str}]";
                    }
                    else
                    {
                        var str = (context.ParseResult.GetValueForArgument<IEnumerable<string>>((Argument<IEnumerable<string>>)arg) ?? new List<string>())
                           .Select(v => ToJavascriptString(v)).Join(", ");
                        return $"[{str}]";
                    }
                }
                else
                {
                    return "[]";
                }
            } else {
                if (specified)
                {                    
                    if (meta.Type != null && meta.Type.ToLower().StartsWith("file"))
                    {
                        return context.ParseResult.GetValueForArgument<string>((Argument<string>)arg) is string argPath ? GetFileObject(argPath) : "null";
                    }
                    if (meta.Type != null && meta.Type.ToLower().StartsWith("bool"))
                    {
                        return context.ParseResult.GetValueForArgument<bool>((Argument<bool>)arg).ToString().ToLower();
                    } 
                    string stringValue = context.ParseResult.GetValueForArgument<string>((Argument<string>)arg) ?? "null";
                    // A lone "-" means the value is read from standard input until end of stream.
                    if (stringValue == "-")
                    {
                        stringValue = System.Console.In.ReadToEnd();
                    } 
                    return ToJavascriptString(stringValue);
                } 
                else
                {
                    // For an omitted boolean, the default's text is lower-cased so it is a
                    // JavaScript literal rather than a string.
                    if (meta.Type != null && meta.Type.ToLower().StartsWith("bool"))
                    {
                        if (arg.HasDefaultValue)
                        {
                            return arg.GetDefaultValue().ToString().ToLower();
                        }
                        else
                        {
                            return "null";
                        }
                    }
                    else
                    {
                        // A non-boolean default is inserted between double quotes as its ToString
                        // text; it does not go through ToJavascriptString.
                        return (arg.HasDefaultValue ? string.Format("\"{0}\"", arg.GetDefaultValue()) : "null");
                    }
                }
            }
        }

        /// <summary>
        /// Works like the argument conversion but without a specified/omitted split: the parse
        /// result already yields defaults for omitted options. A null string becomes JavaScript
        /// null, and "-" has no special meaning for plain string options.
        /// </summary>
        private static string GetOptionAsJavascript(InvocationContext context, Option opt, ParameterMetaData meta)
        {         
            var arity = opt.Arity;
            
            if (arity.MaximumNumberOfValues > 1)
            {
                if (meta.Type == "assignment")
                {
                    var str = (context.ParseResult.GetValueForOption<IEnumerable<string>>((Option<IEnumerable<string>>)opt) ?? new List<string>())
                        .Select(pair => ParseAssignment(pair)).Join(", ");
                    return $"[{str}]";
                }
                else
                {
                    var str = (context.ParseResult.GetValueForOption<IEnumerable<string>>((Option<IEnumerable<string>>)opt) ?? new List<string>())
                        .Select(v => ToJavascriptString(v)).Join(", ");
                    return $"[{str}]";
                }
            }
            else
            {
                if (meta.Type != null && meta.Type.ToLower().StartsWith("file"))
                {
                    return context.ParseResult.GetValueForOption<string>((Option<string>)opt) is string optPath ? GetFileObject(optPath) : "null";
                }
                if (meta.Type != null && meta.Type.ToLower().StartsWith("bool"))
                {
                    return context.ParseResult.GetValueForOption<bool>((Option<bool>)opt).ToString().ToLower();
                }
                string stringValue = context.ParseResult.GetValueForOption<string>((Option<string>)opt);     
                return (stringValue == null ? "null" : ToJavascriptString(stringValue));
            }
        }

        /// <summary>
        /// Builds a JSON object {_type: "File", name, content}, with the bytes in base64; the JSON
        /// text also serves as a JavaScript object literal. "-" reads standard input, encodes it as
        /// UTF-8, and uses "-" as the name. A missing file throws FileNotFoundException, which ends
        /// up as exit code 1.
        /// </summary>
        private static string GetFileObject(string filePath)
        {
            byte[] data;

            if (filePath == "-")
            {
                data = Encoding.UTF8.GetBytes(System.Console.In.ReadToEnd());
            }
            else
            {
                if (!File.Exists(filePath))
                {
                    throw new FileNotFoundException("No such file: " + filePath);
                }
                data = File.ReadAllBytes(filePath);
            }

            return JsonSerializer.SerializeObject(new
            {
                _type = "File",
                name = Path.GetFileName(filePath),
                content = Convert.ToBase64String(data)
            });
        }

        /// <summary>
        /// Searches root-first: ancestors from the outermost down, then the command itself, and
        /// takes the first match. An option on a parent therefore shadows a same-named option on
        /// the subcommand. The result is null when nothing matches.
        /// </summary>
        public static Option<T> FindOption<T>(Command command, string optionName)
        {
            return GetAncestors(command)
            .Concat(new[] { command })
            .Select(c => FindOptionOnCommand<T, T>(c, optionName))
            .Where(opt => opt != null)
            .FirstOrDefault();
        }

        internal static Option<T1> FindOptionOnCommand<T, T1>(Command cmd, string opt)
        {
            // The `as` cast gives null when an option with this name has a different value type,
            // so that option is treated as absent.
            return cmd.Options.FirstOrDefault(o => o.Name == opt) as Option<T1>;
        }

        /// <summary>
        /// Follows only the first parent at each level and yields the outermost command first. For
        /// root → server → start, asking for start yields root, then server.
        /// </summary>
        private static IEnumerable<Command> GetAncestors(Command command)
        {
            if (!command.Parents.Any()) yield break;
            Command parent = (Command)command.Parents.First();
            // A RootCommand yields nothing even if it has a parent, so the walk ends at the root.
            if (command is RootCommand) yield break;
            foreach (Command c in GetAncestors(parent))
            {
                yield return c;
            }
            yield return parent;
        }

        private static T GetOptionValue<T>(Command command, InvocationContext context, string optionName)
        {
            return context.ParseResult.GetValueForOption<T>(FindOption<T>(command, optionName));
        }

        /// <summary>
        /// Converts "key=value" into the text {name: "key", value: ...}. Only the first '=' splits,
        /// so "a=b=c" gives key a and value "b=c". Text with no '=' or with '=' in first place is
        /// used as the key, and the value is read from the console. A key containing "pass" (any
        /// case) is read with masked input.
        /// </summary>
        private static string ParseAssignment(string pair)
        {
            if (string.IsNullOrEmpty(pair)) {
                // A null or empty pair is rejected before any parsing.
                throw new ArgumentNullException("pair");
            }
            string key;
            string value;

            if (!pair.Contains('=') || pair.IndexOf('=') == 0) {
                System.Console.Write(pair + ": ");
                key = ToJavascriptString(pair);
                value = pair.ToLower().Contains("pass") ? ReadPassword() : System.Console.ReadLine();                
            } else {            
                string[] p = pair.Split(new char[] { '=' }, 2);
                key = ToJavascriptString(p[0]);             
                value = (p.Length > 1) ? p[1] : "";
            }

            // Check for "file()" to read the content of a file
            string fileRegex = "^file\\((.*)\\)$";
            var fileMatch = Regex.Match(value, fileRegex);

            // A value starting with '[' becomes an array of trimmed, quoted items. "tags=[a, b]"
            // gives ["a", "b"], while "[]" or "[ ]" gives an empty array.
            if (value.StartsWith("["))
            {
                string arrStr = value.TrimStart('[').TrimEnd(']');
                if (string.IsNullOrWhiteSpace(arrStr))
                {
                    value = "[]";
                }
                else
                {
                    var valueList = arrStr.Split(',').Select(e => ToJavascriptString(e.Trim()));
                    value = "[" + string.Join(", ", valueList) + "]";
                }
            }
            else if (fileMatch.Success)
            {                
                string fileName = fileMatch.Groups[1].Value;                
                try
                {
                    // file(-) reads the value from standard input; any other name is read as a
                    // text file. In both cases the text is quoted.
                    if (fileName == "-")
                    {            
                        value = System.Console.In.ReadToEnd();
                    }
                    else
                    {
                        value = File.ReadAllText(fileName);
                    }
                    value = ToJavascriptString(value);
                }
                catch (Exception ex)
                {              
                    // Read failures are rethrown with the file name, so the handler shows which
                    // file failed.
                    throw new ArgumentException("Failed to read file (" + fileName + "): " + ex.Message);
                }

            } else if (value != "null")
            {
                value = ToJavascriptString(value);
            }         

            return "{name: " + key + ", value: " + value + "}";
        }

        /// <summary>
        /// Reads keys without echo and prints '*' for each printable character. Backspace removes
        /// the last character and erases one star on screen. Enter ends input and, being a control
        /// character, is not added.
        /// </summary>
        private static string ReadPassword() {
            var pwd = string.Empty;
            ConsoleKey key;
            do {
                ConsoleKeyInfo keyInfo = System.Console.ReadKey(intercept: true);
                key = keyInfo.Key;
                if (key == ConsoleKey.Backspace && pwd.Length > 0) {
                    System.Console.Write("\b \b");
                    pwd = pwd.Substring(0, pwd.Length - 1);
                } else if (!char.IsControl(keyInfo.KeyChar)) {
                    System.Console.Write("*");
                    pwd += keyInfo.KeyChar;
                }
            } while (key != ConsoleKey.Enter);
            System.Console.WriteLine();
            return pwd;
        }

        /// <summary>
        /// True only for objects that expose IDictionary&lt;string, object&gt;, such as
        /// ExpandoObject, and contain the key. Any other object reports false.
        /// </summary>
        private static bool HasField(object obj, string fieldName) {
            IDictionary<string, object> dict = obj as IDictionary<string, object>;
            return dict != null && dict.ContainsKey(fieldName);
        }          

        /// <summary>
        /// Accepts both a short form ("1", "1+", "0+", "0-1") and the ArgumentArity name. Any other
        /// text throws.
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
                case "0+":
                case "ZeroOrMore":
                    return ArgumentArity.ZeroOrMore;
                case "0-1":
                case "ZeroOrOne":
                    return ArgumentArity.ZeroOrOne;
                default:
                    throw new ArgumentException("count");
            }
        }

        /// <summary>
        /// Backslashes are escaped first so the backslashes added for quotes and newlines are not
        /// doubled. Carriage returns are dropped and line feeds become \n, so a"b plus a newline
        /// plus c becomes "a\"b\nc". Null or empty input gives "".
        /// </summary>
        private static string ToJavascriptString(string value) {
            if (string.IsNullOrEmpty(value)) {
                return "\"\"";
            }
            return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n") + "\"";
        }

        /// <summary>
        /// Exits the process with code 1 if the script cannot be executed, and with code 2 if the
        /// reply has an "error" key. A blank reply, or interactive mode, prints nothing. Scalars
        /// print as text, and objects or arrays print as pretty JSON or as YAML.
        /// </summary>
        public static void SendCommandToUDS(IConsole console, string script, string udsPath, bool outputJSON, bool interactive)
        {
            string FormatJSON(object response) {
                return JsonSerializer.SerializeObject(response, JsonFormat.Pretty);
            }

            string FormatYAML(object response) {               
                var serializer = new SerializerBuilder().Build();
                return serializer.Serialize(response);
            }
     
            string result;
            try {
                using (var client = new NamedPipeChannelClient(udsPath)) {
                    // Execute the script on the server.
                    result = client.Execute(script);
                }
            } catch (System.Exception e) {
                console.Error.Write("Error: Can't reach CompleteFTP. Ensure the service is running and you have appropriate permissions.\n");
                console.Error.Write("Details: " + e.Message + "\n");
                // Environment.Exit ends the process. The return is still needed because the
                // compiler does not know Exit never returns, and result must be definitely
                // assigned below.
                System.Environment.Exit(exitCode: 1);
                return;
            }            
                            
            if (!string.IsNullOrWhiteSpace(result) && !interactive) {

                object response = JsonSerializer.DeserializeDynamic(result);
                IDictionary<string, object> responseDict = response as IDictionary<string, object>;

                if (responseDict != null && responseDict.ContainsKey("error")) {
                    dynamic error = responseDict["error"];                    
                    // The cast to object turns the dynamic member into an ordinary argument for
                    // string.Format.
                    console.Error.Write(string.Format("Error: {0}\n", (object)error.message));
                    System.Environment.Exit(exitCode: 2);
                    return;
                }

                string responseStr;             
                // Scalar replies print as text, with booleans lower-cased so true prints as
                // "true", matching JavaScript.
                if (!(response is IDictionary<string, object>) && !(response is IEnumerable<object>)) {                    
                    if (response is bool) {
                        response = (response.ToString()).ToLower();
                    }
                    responseStr = response?.ToString() ?? "";
                } else {                   
                    responseStr = outputJSON ? FormatJSON(response) : FormatYAML(response);
                    // Surrounding line breaks are trimmed because WriteLine adds its own newline.
                    responseStr = responseStr.Trim('\r', '\n');
                }
                console.WriteLine(responseStr);                   
            }
        }
    }
}
