using System;
using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace EnterpriseDT.Util.Debug
{
	/// <summary>
	/// A tag that is written in front of every message logged on the thread that set it.
	/// </summary>
	public interface ILogTag
	{
		string Name { get; }
	}

	/// <summary>
	/// A plain log tag with a fixed name.
	/// </summary>
	public class LogTag : ILogTag
	{
		private string name;

		public LogTag(string name)
		{
			this.name = name;
		}

		public virtual string Name
		{
			get { return name; }
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// Logging levels, ordered from most to least verbose.
	/// </summary>
	public class Level
	{
		public static readonly Level ALL = new Level("ALL", 5, log4net.Core.Level.All);
		public static readonly Level DEBUG = new Level("DEBUG", 4, log4net.Core.Level.Debug);
		public static readonly Level INFO = new Level("INFO", 3, log4net.Core.Level.Info);
		public static readonly Level WARN = new Level("WARN", 2, log4net.Core.Level.Warn);
		public static readonly Level ERROR = new Level("ERROR", 1, log4net.Core.Level.Error);
		public static readonly Level OFF = new Level("OFF", 0, log4net.Core.Level.Off);

		private static readonly Level[] levels = { OFF, ERROR, WARN, INFO, DEBUG, ALL };

		private string name;
		private int level;
		internal log4net.Core.Level Log4NetLevel;

		private Level(string name, int level, log4net.Core.Level log4NetLevel)
		{
			this.name = name;
			this.level = level;
			this.Log4NetLevel = log4NetLevel;
		}

		/// <summary>
		/// The level's rank: higher is more verbose.
		/// </summary>
		public int GetLevel()
		{
			return level;
		}

		/// <summary>
		/// Gets the level of the given name (case-insensitive); an unknown name gives null.
		/// </summary>
		public static Level GetLevel(string name)
		{
			if (name == null)
				return null;
			foreach (Level l in levels)
				if (string.Equals(l.name, name.Trim(), StringComparison.OrdinalIgnoreCase))
					return l;
			return null;
		}

		/// <summary>
		/// Gets the level of the given rank, clamped to the known ranks.
		/// </summary>
		public static Level GetLevel(int level)
		{
			return levels[Math.Max(0, Math.Min(levels.Length - 1, level))];
		}

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>
	/// Hands out loggers named after the calling class.
	/// </summary>
	public static class LoggingManager
	{
		public static Logger GetLogger()
		{
			var frame = new System.Diagnostics.StackFrame(1, false);
			var type = frame.GetMethod()?.DeclaringType;
			return Logger.GetLogger(type != null ? type.Name : "Server");
		}
	}

	/// <summary>
	/// Logger over log4net. Every message carries the thread's tag in front as "[tag] ".
	/// </summary>
	public class Logger
	{
		[ThreadStatic]
		private static ILogTag currentTag;

		private static Level currentLevel = Level.INFO;

		private readonly ILog log;

		private Logger(string name)
		{
			log = LogManager.GetLogger(typeof(Logger).Assembly, name);
		}

		public static Logger GetLogger(string name)
		{
			return new Logger(name);
		}

		public static Logger GetLogger(Type type)
		{
			return new Logger(type.Name);
		}

		/// <summary>
		/// The level of the root logger of the repository.
		/// </summary>
		public static Level CurrentLevel
		{
			get { return currentLevel; }
			set
			{
				if (value == null)
					return;
				currentLevel = value;
				Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository(typeof(Logger).Assembly);
				hierarchy.Root.Level = value.Log4NetLevel;
				hierarchy.RaiseConfigurationChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Removes every appender of the repository.
		/// </summary>
		public static void ClearAppenders()
		{
			Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository(typeof(Logger).Assembly);
			hierarchy.Root.RemoveAllAppenders();
		}

		public static void SetTag(ILogTag tag)
		{
			currentTag = tag;
		}

		public static void ClearTag()
		{
			currentTag = null;
		}

		public static ILogTag GetTag()
		{
			return currentTag;
		}

		public bool DebugEnabled { get { return IsEnabledFor(Level.DEBUG); } }
		public bool InfoEnabled { get { return IsEnabledFor(Level.INFO); } }
		public bool WarnEnabled { get { return IsEnabledFor(Level.WARN); } }
		public bool ErrorEnabled { get { return IsEnabledFor(Level.ERROR); } }

		public bool IsEnabledFor(Level level)
		{
			return currentLevel.GetLevel() >= level.GetLevel() && log.Logger.IsEnabledFor(level.Log4NetLevel);
		}

		private static string Format(string message, object[] args)
		{
			if (message == null)
				message = "";
			if (args != null && args.Length > 0)
			{
				try
				{
					message = string.Format(message, args);
				}
				catch (FormatException)
				{
					message = message + " " + string.Join(", ", args);
				}
			}
			ILogTag tag = currentTag;
			return "[" + (tag != null ? tag.Name : "") + "] " + message;
		}

		private void Write(Level level, string message, Exception ex, object[] args)
		{
			if (!IsEnabledFor(level))
				return;
			log.Logger.Log(typeof(Logger), level.Log4NetLevel, Format(message, args), ex);
		}

		public void Log(Level level, string message, params object[] args)
		{
			Write(level, message, null, args);
		}

		public void Log(Level level, bool useTag, bool useLevel, string message, params object[] args)
		{
			Write(level, message, null, args);
		}

		public void All(string message, params object[] args) { Write(Level.ALL, message, null, args); }
		public void Debug(string message, params object[] args) { Write(Level.DEBUG, message, null, args); }
		public void Info(string message, params object[] args) { Write(Level.INFO, message, null, args); }
		public void Warn(string message, params object[] args) { Write(Level.WARN, message, null, args); }
		public void Error(string message, params object[] args) { Write(Level.ERROR, message, null, args); }

		public void Debug(string message, Exception ex, params object[] args) { Write(Level.DEBUG, message, ex, args); }
		public void Info(string message, Exception ex, params object[] args) { Write(Level.INFO, message, ex, args); }
		public void Warn(string message, Exception ex, params object[] args) { Write(Level.WARN, message, ex, args); }
		public void Error(string message, Exception ex, params object[] args) { Write(Level.ERROR, message, ex, args); }

		public void Warn(string message, Exception ex) { Write(Level.WARN, message, ex, null); }
		public void Error(string message, Exception ex) { Write(Level.ERROR, message, ex, null); }

		public void Error(Exception ex)
		{
			Write(Level.ERROR, ex != null ? ex.Message : "", ex, null);
		}

		/// <summary>
		/// Writes an audit line, whatever the current level; the "Audit" logger's appender decides where it goes.
		/// </summary>
		public void Audit(string message, params object[] args)
		{
			string text = args != null && args.Length > 0 ? string.Format(message, args) : message;
			log.Logger.Log(typeof(Logger), log4net.Core.Level.Info, text, null);
		}
	}
}
