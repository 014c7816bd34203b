using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// Runs a method of the server's custom-command plug-ins for a remote caller (a web app).
	/// The method is named "Method" (any custom-command plug-in) or "PlugInName.Method"; the
	/// arguments are converted to the method's parameter types.
	/// </summary>
	internal class RPCExecutor
	{
		private static readonly Logger log = Logger.GetLogger("RPCExecutor");

		/// <summary>
		/// Plug-in type of custom commands (PlugInType table).
		/// </summary>
		internal const int CUSTOM_COMMAND_PLUGIN_TYPE = 1;

		private readonly PlugInManager plugInManager;

		/// <summary>
		/// Creates an executor over the server's plug-ins.
		/// </summary>
		internal RPCExecutor(PlugInManager plugInManager)
		{
			this.plugInManager = plugInManager;
		}

		/// <summary>
		/// Runs the method as the session's user and returns what it returns. Throws
		/// MissingMethodException if no custom command of that name takes the arguments, and
		/// passes on the exception a command throws.
		/// </summary>
		internal object Execute(Session session, RPCProtocol protocol, string methodName, object[] args)
		{
			if (string.IsNullOrEmpty(methodName))
				throw new ArgumentException("No method given");
			string plugInName = null;
			string command = methodName;
			int dot = methodName.LastIndexOf('.');
			if (dot > 0)
			{
				plugInName = methodName.Substring(0, dot);
				command = methodName.Substring(dot + 1);
			}
			args = args ?? new object[0];

			foreach (string name in plugInManager.GetPlugInNames(CUSTOM_COMMAND_PLUGIN_TYPE))
			{
				if (plugInName != null && !string.Equals(name, plugInName, StringComparison.OrdinalIgnoreCase))
					continue;
				IPlugIn plugIn = plugInManager.GetPlugIn(session, name, false);
				try
				{
					foreach (CustomCommandInfo info in CustomCommands.GetCustomCommandInfos(plugIn))
					{
						object[] arguments;
						if (!Matches(info, command, args, out arguments))
							continue;
						log.Debug("{0} call of {1}.{2} by {3}", protocol, name, info.CanonicalName, session.UserName);
						try
						{
							return CustomCommands.Invoke(plugIn, info.CanonicalName, arguments);
						}
						catch (TargetInvocationException e) when (e.InnerException != null)
						{
							throw e.InnerException;
						}
					}
				}
				finally
				{
					plugIn.Dispose();
				}
			}
			throw new MissingMethodException("No custom command " + methodName + " taking " + args.Length + " argument(s)");
		}

		/// <summary>
		/// True if the command is one of the names of the method and the arguments convert to
		/// its parameters.
		/// </summary>
		private static bool Matches(CustomCommandInfo info, string command, object[] args, out object[] arguments)
		{
			arguments = null;
			bool named = false;
			foreach (string alias in info.Aliases)
			{
				if (string.Equals(alias, command, StringComparison.OrdinalIgnoreCase))
					named = true;
			}
			if (!named)
				return false;
			List<CustomParameterInfo> parameters = info.Parameters;
			int fixedCount = info.HasVariableArgs ? parameters.Count - 1 : parameters.Count;
			if (args.Length < fixedCount || (!info.HasVariableArgs && args.Length != fixedCount))
				return false;
			List<object> values = new List<object>();
			try
			{
				for (int i = 0; i < fixedCount; i++)
					values.Add(ConvertArgument(args[i], parameters[i].ParameterType));
				if (info.HasVariableArgs)
				{
					Type elementType = parameters[fixedCount].ParameterType.GetElementType();
					Array rest = Array.CreateInstance(elementType, args.Length - fixedCount);
					for (int i = fixedCount; i < args.Length; i++)
						rest.SetValue(ConvertArgument(args[i], elementType), i - fixedCount);
					values.Add(rest);
				}
			}
			catch (FormatException)
			{
				return false;
			}
			catch (InvalidCastException)
			{
				return false;
			}
			catch (OverflowException)
			{
				return false;
			}
			arguments = values.ToArray();
			return true;
		}

		private static object ConvertArgument(object value, Type type)
		{
			if (value == null || type == typeof(object) || type.IsInstanceOfType(value))
				return value;
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
