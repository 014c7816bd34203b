/*
 * Builds a System.CommandLine option from a dynamic spec, picking value type and arity from its
 * fields; a bare string spec becomes a string option's description.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.Linq;

namespace CliSupport {
	partial class OptionBuilder {
		static Option CreateOption(string optName, dynamic opt) {
			if (opt is string)
				return new Option<string>(optName, (string)opt);

			// Checked before type, so a "bool" spec with count "0+" still yields a list of strings
			// that starts empty.
			if (HasField(opt, "count") && ((string)opt.count).Contains("+"))
				return new Option<IEnumerable<string>>(optName.ToString(),
							(Func<List<string>>)(() => new List<string>()),
							opt.description.ToString()) {
					Arity = ParseCount(opt.count)
				};

			// Bool options take ExactlyOne arity when there is no default and ZeroOrOne when there
			// is one, unless count overrides it.
			if (HasField(opt, "type") && opt.type.ToLower().StartsWith("bool")) {
				if (HasField(opt, "defaultValue")) {
					return new Option<bool>(optName, (Func<bool>)(() => opt.defaultValue), opt.description.ToString()) {
						Arity = HasField(opt, "count") ? ParseCount(opt.count) : ArgumentArity.ZeroOrOne
					};
				}

				return new Option<bool>(optName, opt.description.ToString()) {
					Arity = HasField(opt, "count") ? ParseCount(opt.count) : ArgumentArity.ExactlyOne
				};
			}

			// Any other spec yields a string option; the lambda reads defaultValue only when the
			// default is requested.
			return new Option<string>(optName, (Func<string>)(() => opt.defaultValue), opt.description.ToString()) {
				Arity = HasField(opt, "count") ? ParseCount(opt.count) : ArgumentArity.ZeroOrOne
			};
		}
	}
}
