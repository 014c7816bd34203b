/*
 * Helps build command-line commands by finding a typed option by name, rendering objects as pretty
 * JSON or as YAML, and wrapping actions in a handler that turns exceptions into a console error
 * and an exit code.
 */
using System;
using System.CommandLine;
using System.CommandLine.Invocation;
using System.CommandLine.IO;
using System.CommandLine.Parsing;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.Config2Lib.Commands;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Json;
using YamlDotNet.Serialization;

namespace CompleteConfig.Commands;

static partial class JsonCommandLineBuilder
{
    internal static Option<T>? GetOption<C, T>(Command c, string name)
    {
        var found = c.Options.FirstOrDefault(o => o.Name == name);
        // Yields null both when no option has that name and when one exists but its value type
        // isn't T.
        return found as Option<T>;
    }

    internal static string Serialize(object o)
    {
        return JsonSerializer.SerializeObject(o, JsonFormat.Pretty)!;
    }

    internal static string YamlSerialize(object o)
    {
        var serializer = new SerializerBuilder().Build();
        var yaml = serializer.Serialize(o);
        return yaml;
    }

    private class CommandHandler : ICommandHandler
    {
        Command command;
        Action<InvocationContext> func;

        public CommandHandler(Command command, Action<InvocationContext> func)
        {
            this.command = command;
            this.func = func;
        }

        public int Invoke(InvocationContext context)
        {
            try
            {
                func(context);
                // Exit code 0 means the action returned normally; any exception it throws yields 1
                // below.
                return 0;
            }
            catch (Exception e)
            {
                // When the debug value is true, the exception's type name and stack trace follow
                // the message.
                bool debug = GetValue<bool>(command, context, "debug");
                context.Console.Error.WriteLine($"Error: {e.Message}" + (debug ? $"{e.GetType().FullName}: {e.StackTrace}" : ""));
                return 1;
            }
        }

        public Task<int> InvokeAsync(InvocationContext context)
        {
            // Runs the synchronous Invoke on the thread pool, so async callers get the same 0 or
            // 1.
            return Task.Run(() => { return Invoke(context); });
        }
    }

    class ArgInfo
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public ArgumentArity Arity { get; set; }
    }
}
