/*
 * Runs SITE commands. The argument text is split into words. A data-contract command with exactly
 * one further word goes to a dispatcher. Otherwise the custom-command plug-ins are searched in the
 * plug-in manager's name order: each plug-in is loaded for this request and disposed afterwards,
 * and the first command whose alias and parameters fit the words is invoked. SITE HELP with no
 * further words instead gathers the help texts of every plug-in. Words that will not convert make
 * a command not match, so the search moves on instead of failing.
 */
namespace EnterpriseDT.Net.FtpServer.Ftp.FTPCommandHandlers {
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Reflection;
	using System.Text;
	using EnterpriseDT.Util.Debug;
	using EnterpriseDT.Net.FtpServer.Core;

	/// <summary>
	/// Processor for the SITE command: runs a custom command of the server's custom-command
	/// plug-ins (e.g. SITE CPWD, SITE XCRC). SITE HELP lists them with their help texts.
	/// </summary>
	/// <seealso cref="FTPCommandDispatcher"/>
	internal class SITECommandProcessor : CommandProcessor {

		internal static readonly string NAME = "SITE";

		internal static string[] ALIASES = new string[] { NAME };

		/// <summary>
		/// Plug-in type of custom commands (PlugInType table).
		/// </summary>
		internal const int CUSTOM_COMMAND_PLUGIN_TYPE = EnterpriseDT.Net.FtpServer.Config.SqliteConfigStore.CustomCommandPlugInType;

		private readonly Logger log = LoggingManager.GetLogger();

		/// <summary>
		/// Process
		/// </summary>
		internal override ProcessResult Process(FTPSession s, string name, string args) {

			// Empty or whitespace-only text gives no words, so a bare SITE gets 501.
			List<string> words = SplitArguments(args);
			if (words.Count == 0) {
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_501_SyntaxErrorInParameters,
					MessageID.SyntaxError
				);
			}
			string command = words[0];
			// After the name is removed, words holds only the arguments, which Matches converts by
			// position.
			words.RemoveAt(0);
			// With any other word count, this name falls through to the plug-in search like any
			// other command name.
			if (string.Equals(command, EnterpriseDT.Net.FtpServer.Messaging.MessageProcessor.DATA_CONTRACT_COMMAND, StringComparison.OrdinalIgnoreCase) && words.Count == 1) {
				try {
					// Whatever the dispatcher throws becomes a 550 reply carrying the exception's
					// message.
					return new ProcessResult(FTPResponseCode.C_200_CommandOK, EnterpriseDT.Net.FtpServer.Messaging.DataContractDispatcher.Dispatch(s, words[0]));
				} catch (Exception exc) {
					log.Warn("SITE {0} refused: {1}", command, exc.Message);
					return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_550_TLSRequired,
						MessageID.CustomCommandFailed, new object[] { command.ToUpperInvariant(), exc.Message });
				}
			}

			PlugInManager plugInManager = s.Site.Server.PlugInManager;
			// HELP followed by words is not the listing; it is matched like any other custom
			// command name.
			bool help = string.Equals(command, "HELP", StringComparison.OrdinalIgnoreCase) && words.Count == 0;
			List<string> helpLines = new List<string>();
			// The first help line is the header text in the user's language; each help text
			// follows with a leading space.
			helpLines.Add(s.GetMessageLogger().GetMessage(MessageID.CustomCommandHelp, null));

			foreach (string plugInName in plugInManager.GetPlugInNames(CUSTOM_COMMAND_PLUGIN_TYPE)) {
				IPlugIn plugIn;
				try {
					plugIn = plugInManager.GetPlugIn(s, plugInName, false);
				} catch (Exception exc) {
					log.Error("Custom command plug-in {0} cannot be loaded", exc, plugInName);
					// A plug-in that fails to load is skipped, so the other plug-ins still take
					// part.
					continue;
				}
				try {
					foreach (CustomCommandInfo info in CustomCommands.GetCustomCommandInfos(plugIn)) {
						if (help) {
							// A help text shared by several plug-ins is listed once; the check
							// includes the leading space because that is how the texts are stored.
							if (info.HelpText != null && !helpLines.Contains(" " + info.HelpText))
								helpLines.Add(" " + info.HelpText);
							continue;
						}
						object[] arguments;
						if (!Matches(info, command, words, out arguments))
							continue;
						// Returning here still runs the finally block, so the plug-in is disposed
						// after Invoke.
						return Invoke(s, plugIn, info, command, arguments);
					}
				} finally {
					IDisposable disposable = plugIn as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
			}

			if (help) {
				helpLines.Add("End of help");
				return new ProcessResult(FTPResponseCode.C_214_HelpMessage, helpLines.ToArray());
			}
			return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_500_SyntaxError,
				MessageID.CustomCommandUnknown,
				new object[] { command }
			);
		}

		/// <summary>
		/// Runs the command's method and replies with what it returns, or with the message of
		/// the exception it throws.
		/// </summary>
		private ProcessResult Invoke(FTPSession s, IPlugIn plugIn, CustomCommandInfo info, string command, object[] arguments) {
			try {
				// A null result becomes empty text; other values are formatted with the invariant
				// culture.
				object result = CustomCommands.Invoke(plugIn, info.CanonicalName, arguments);
				log.Debug("SITE {0} run by {1}", command, s.UserName);
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_200_CommandOK,
					MessageID.CustomCommandResult,
					new object[] { result != null ? Convert.ToString(result, CultureInfo.InvariantCulture) : "" }
				);
			} catch (Exception exc) {
				// Nested TargetInvocationException wrappers are removed so the reply shows the
				// innermost exception's message.
				while (exc is TargetInvocationException && exc.InnerException != null) {
					exc = exc.InnerException;
				}
				log.Warn("SITE {0} failed: {1}", command, exc.Message);
				return CreateProcessResult(s.GetMessageLogger(), FTPResponseCode.C_550_TLSRequired,
					MessageID.CustomCommandFailed,
					new object[] { command.ToUpperInvariant(), exc.Message }
				);
			}
		}

		/// <summary>
		/// True if the command is one of the names of the method and the words convert to its
		/// parameters; <paramref name="arguments"/> then holds the converted values.
		/// </summary>
		private static bool Matches(CustomCommandInfo info, string command, List<string> words, out object[] arguments) {
			arguments = null;
			bool named = false;
			foreach (string alias in info.Aliases) {
				if (string.Equals(alias, command, StringComparison.OrdinalIgnoreCase))
					named = true;
			}
			if (!named)
				return false;

			List<CustomParameterInfo> parameters = info.Parameters;
			// With variable args, the last parameter is an array that takes every remaining word.
			// For parameters (string, int, string[]) and the words "a 5 x y", fixedCount is 2, so
			// the values are "a", 5 and ["x","y"]; the single word "a" fails because 1 < 2.
			int fixedCount = info.HasVariableArgs ? parameters.Count - 1 : parameters.Count;
			if (words.Count < fixedCount || (!info.HasVariableArgs && words.Count != fixedCount))
				return false;

			List<object> values = new List<object>();
			try {
				for (int i = 0; i < fixedCount; i++) {
					values.Add(ConvertArgument(words[i], parameters[i].ParameterType));
				}
				if (info.HasVariableArgs) {
					Type elementType = parameters[fixedCount].ParameterType.GetElementType();
					// The array is empty when there are exactly fixedCount words.
					Array rest = Array.CreateInstance(elementType, words.Count - fixedCount);
					for (int i = fixedCount; i < words.Count; i++) {
						rest.SetValue(ConvertArgument(words[i], elementType), i - fixedCount);
					}
					values.Add(rest);
				}
			} catch (FormatException) {
				return false;
			} catch (InvalidCastException) {
				return false;
			} catch (OverflowException) {
				return false;
			}
			arguments = values.ToArray();
			return true;
		}

		private static object ConvertArgument(string word, Type type) {
			// String and object parameters take the word as it is; other types are parsed with the
			// invariant culture, so "1.5" is read the same way on every server locale.
			if (type == typeof(string) || type == typeof(object))
				return word;
			return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Splits the argument text at spaces; double quotes group words with spaces, and a
		/// backslash quotes the next character inside them.
		/// </summary>
		internal static List<string> SplitArguments(string args) {
			List<string> words = new List<string>();
			StringBuilder word = null;
			bool quoted = false;
			// The text a "b c" d\e gives a, b c and d\e, because a backslash escapes only inside
			// quotes. The text "" gives one empty word. An unclosed quote puts the rest of the
			// text into the last word.
			for (int i = 0; i < args.Length; i++) {
				char c = args[i];
				if (quoted) {
					// A backslash that ends the text inside quotes is kept as it is.
					if (c == '\\' && i + 1 < args.Length) {
						word.Append(args[++i]);
					} else if (c == '"') {
						quoted = false;
					} else {
						word.Append(c);
					}
				} else if (c == '"') {
					quoted = true;
					if (word == null)
						word = new StringBuilder();
				} else if (char.IsWhiteSpace(c)) {
					if (word != null) {
						words.Add(word.ToString());
						word = null;
					}
				} else {
					if (word == null)
						word = new StringBuilder();
					word.Append(c);
				}
			}
			if (word != null)
				words.Add(word.ToString());
			return words;
		}
	}
}
