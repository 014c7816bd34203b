using System;
using System.Collections.Generic;
using System.Reflection;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Ftp
{
	/// <summary>
	/// Maps FTP command words to their processors. Every non-abstract subclass of
	/// <see cref="CommandProcessor"/> in this assembly is registered under each word of its
	/// static <c>ALIASES</c> field.
	/// </summary>
	internal class FTPCommandDispatcher
	{
		private static readonly Logger log = Logger.GetLogger("FTPCommandDispatcher");

		/// <summary>
		/// Commands a client may send before it has logged in.
		/// </summary>
		private static readonly HashSet<string> preLoginCommands = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"USER", "PASS", "QUIT", "AUTH", "PBSZ", "SYST", "CLNT", "CSID"
		};

		private static FTPCommandDispatcher instance;

		private Dictionary<string, CommandProcessor> processors =
			new Dictionary<string, CommandProcessor>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// The dispatcher of all sessions; processors hold no per-session state.
		/// </summary>
		internal static FTPCommandDispatcher Instance
		{
			get
			{
				lock (typeof(FTPCommandDispatcher))
				{
					if (instance == null)
						instance = new FTPCommandDispatcher(typeof(CommandProcessor).Assembly);
					return instance;
				}
			}
		}

		/// <summary>
		/// Registers the processors of the given assembly.
		/// </summary>
		internal FTPCommandDispatcher(Assembly assembly)
		{
			foreach (Type type in assembly.GetTypes())
			{
				if (type.IsAbstract || !typeof(CommandProcessor).IsAssignableFrom(type))
					continue;
				FieldInfo field = type.GetField("ALIASES", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				string[] aliases = field != null ? field.GetValue(null) as string[] : null;
				if (aliases == null)
				{
					log.Warn("Command processor {0} has no ALIASES", type.Name);
					continue;
				}
				CommandProcessor processor = (CommandProcessor)Activator.CreateInstance(type, true);
				foreach (string alias in aliases)
				{
					if (processors.ContainsKey(alias))
						log.Warn("Command {0} of {1} is already served by {2}", alias, type.Name, processors[alias].GetType().Name);
					else
						processors[alias] = processor;
				}
			}
			log.Debug("Registered {0} FTP commands", processors.Count);
		}

		/// <summary>
		/// The processor of the command, or null if the command is not implemented.
		/// </summary>
		internal CommandProcessor GetProcessor(string name)
		{
			CommandProcessor processor;
			return processors.TryGetValue(name, out processor) ? processor : null;
		}

		/// <summary>
		/// True if the command may be sent before logging in.
		/// </summary>
		internal static bool IsPreLoginCommand(string name)
		{
			return preLoginCommands.Contains(name);
		}

		/// <summary>
		/// Runs one command line of the session and returns the reply.
		/// </summary>
		internal ProcessResult Dispatch(FTPSession s, string line)
		{
			string name, args;
			int space = line.IndexOf(' ');
			if (space < 0)
			{
				name = line.Trim();
				args = "";
			}
			else
			{
				name = line.Substring(0, space).Trim();
				args = line.Substring(space + 1).Trim();
			}
			s.GetMessageLogger().LogCommand(name, args);
			if (name.Length == 0)
				return new ProcessResult(FTPResponseCode.C_500_SyntaxError, s.GetMessageLogger().GetMessage(MessageID.SyntaxError, null));

			CommandProcessor processor = GetProcessor(name);
			if (processor == null)
			{
				return new ProcessResult(FTPResponseCode.C_502_CommandNotImplemented,
					s.GetMessageLogger().GetMessage(MessageID.CommandNotImplemented, new object[] { name.ToUpperInvariant() }));
			}
			if (!s.IsUserLogged() && !IsPreLoginCommand(name))
			{
				return new ProcessResult(FTPResponseCode.C_530_NotLoggedIn,
					s.GetMessageLogger().GetMessage(MessageID.NotLoggedIn, null));
			}
			return processor.Process(s, name.ToUpperInvariant(), args);
		}
	}
}
