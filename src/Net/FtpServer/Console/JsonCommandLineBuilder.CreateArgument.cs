/*
 * Turns a dynamic JSON description into a System.CommandLine argument. It picks the value type and
 * arity from the description's shape. A plain string becomes a string argument with that string as
 * its description. Objects are checked for "count", then "type", then "defaultValue".
 */
using EnterpriseDT.Net.FtpServer.Config;
using System;
using System.Collections.Generic;
using System.CommandLine;

namespace EnterpriseDT.Net.FtpServer.Console
{
    internal partial class JsonCommandLineBuilder
    {
        private static Argument CreateArgument(string argName, dynamic arg)
        {
            if (arg is string)
            {
                return new Argument<string>(argName, (string)arg);
            }

            // A count containing "+" (e.g. "1+") gives a multi-value string argument even when
            // type says bool, so this check must precede the type check.
            if (HasField(arg, "count") && ((string)arg.count).Contains("+"))
            {
                Argument<IEnumerable<string>> argument = new Argument<IEnumerable<string>>(argName.ToString(), arg.description.ToString())
                {
                    Arity = ParseCount(arg.count)
                };

                return argument;
            }

            // Type matching ignores case and looks only at the prefix, so "Bool" and "boolean"
            // both match.
            if (HasField(arg, "type") && arg.type.ToLower().StartsWith("bool"))
            {
                if (HasField(arg, "defaultValue"))
                {

                    // bool.Parse runs only when the default is requested, so a bad value such as
                    // "yes" throws then, not here.
                    Argument<bool> argument = new Argument<bool>(argName.ToString(), new Func<bool>(() => bool.Parse(arg.defaultValue)), arg.description.ToString())
                    {
                        // A default makes the value optional, so arity falls back to ZeroOrOne
                        // when no count is given.
                        Arity = HasField(arg, "count") ? ParseCount(arg.count) : ArgumentArity.ZeroOrOne
                    };

                    return argument;

                }
                else
                {
                    // Without a default, the bool is required: ExactlyOne unless count overrides
                    // it.
                    Argument<bool> argument = new Argument<bool>(argName.ToString(), arg.description.ToString())
                    {
                        Arity = HasField(arg, "count") ? ParseCount(arg.count) : ArgumentArity.ExactlyOne,
                    };

                    return argument;

                };
            }
            else
            {
                // A missing or unrecognised type falls back to a single required string.
                Argument<string> argument = new Argument<string>(argName.ToString(), arg.description.ToString())
                {
                    Arity = HasField(arg, "count") ? ParseCount(arg.count) : ArgumentArity.ExactlyOne
                };

                return argument;
            }
        }
    }
}
