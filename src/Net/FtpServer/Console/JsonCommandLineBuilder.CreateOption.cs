/*
 * Turns one dynamic option description into a System.CommandLine option. A bare string becomes a
 * string option, with that string as its description. Otherwise the count, type, defaultValue and
 * description fields choose a list, boolean or string option and set its arity, using the HasField
 * and ParseCount helpers.
 */
using System;
using System.Collections.Generic;
using System.CommandLine.Builder;
using System.CommandLine.Parsing;
using System.Linq;

namespace EnterpriseDT.Net.FtpServer.Console
{
    internal partial class JsonCommandLineBuilder
    {

        static System.CommandLine.Option CreateOption(string optName, dynamic opt)
        {
            if (opt is string)
            {
                return new System.CommandLine.Option<string>(optName, (string)opt);
            } else if (HasField(opt, "count") && ((string)opt.count).Contains("+")) {
                System.CommandLine.Option<IEnumerable<string>> listOption = new System.CommandLine.Option<IEnumerable<string>>(optName.ToString(), new Func<List<string>>(() => new List<string>()), opt.description.ToString());
                listOption.Arity = ParseCount(opt.count);
                return listOption;
            }
            else
            {
                if (HasField(opt, "type") && opt.type.ToLower().StartsWith("bool"))
                {
                    if (HasField(opt, "defaultValue"))
                    {
                        // The default is parsed by bool.Parse only when the default is requested,
                        // so a value like "yes" throws then rather than here.
                        System.CommandLine.Option<bool> boolOption = new System.CommandLine.Option<bool>(optName, new Func<bool>(() => bool.Parse(opt.defaultValue)), opt.description.ToString());
                        boolOption.Arity = HasField(opt, "count") ? ParseCount(opt.count) : System.CommandLine.ArgumentArity.ZeroOrOne;
                        return boolOption;
                    }
                    else
                    {
                        System.CommandLine.Option<bool> boolOption = new System.CommandLine.Option<bool>(optName, opt.description.ToString());
                        // With no default, exactly one value is required unless a count overrides
                        // it.
                        boolOption.Arity = HasField(opt, "count") ? ParseCount(opt.count) : System.CommandLine.ArgumentArity.ExactlyOne;
                        return boolOption;
                    }
                }
                else
                {
                    // With no defaultValue field, the default is null.
                    System.CommandLine.Option<string> stringOption = new System.CommandLine.Option<string>(optName, new Func<string>(() => HasField(opt, "defaultValue") ? opt.defaultValue : null), opt.description.ToString());
                    stringOption.Arity = HasField(opt, "count") ? ParseCount(opt.count) : System.CommandLine.ArgumentArity.ZeroOrOne;
                    return stringOption;
                }
            }
        }
    }
}
