/*
 * Builds a System.CommandLine argument from a dynamic spec, which is either a bare description
 * string or an object whose count, type, defaultValue and description fields pick the value type
 * and arity.
 */
using System.Collections.Generic;
using System.CommandLine;

namespace CommandLineScripting
{
    internal partial class CommandLineApplication
    {
        private static Argument CreateArgument(string argName, dynamic arg)
        {
            if (arg is string) return new Argument<string>(argName, (string)arg);
            // A count containing "+", such as "1+", is checked before type, so it always yields a
            // multi-valued string argument, even when type says bool.
            if (HasField(arg, "count") && ((string)arg.count).Contains("+"))
            {
                var argumentx = new Argument<IEnumerable<string>>(argName.ToString(), arg.description.ToString());
                argumentx.Arity = ParseCount(arg.count);
                return argumentx;
            }
            // Type is matched by case-insensitive prefix, so "bool" and "Boolean" both qualify.
            if (HasField(arg, "type") && arg.type.ToLower().StartsWith("bool"))
            {
                if (HasField(arg, "defaultValue"))
                {
                    var argumentx = new Argument<bool>(argName.ToString(), () => (bool)arg.defaultValue, arg.description.ToString());
                    // Having a default makes the argument optional unless count overrides it.
                    argumentx.Arity = HasField(arg, "count") ? ParseCount(arg.count) : ArgumentArity.ZeroOrOne;
                    return argumentx;
                }
                else
                {
                    var argumentx = new Argument<bool>(argName.ToString(), arg.description.ToString());
                    argumentx.Arity = HasField(arg, "count") ? ParseCount(arg.count) : ArgumentArity.ExactlyOne;
                    return argumentx;
                }
            }
            // Every other spec becomes one required string argument.
            var argument = new Argument<string>(argName.ToString(), arg.description.ToString());
            argument.Arity = HasField(arg, "count") ? ParseCount(arg.count) : ArgumentArity.ExactlyOne;
            return argument;
        }
    }
}
