/*
 * Lets a plug-in expose server commands and runs them by name. A plug-in that implements
 * IDynamicCommands supplies its own command list and invocation. For any other plug-in, reflection
 * reads its declared public instance methods into CustomCommandInfo records holding the name,
 * aliases, help text, parameter types and a params flag. Initialize must run before Session is
 * read, since it stores the session and the command list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace EnterpriseDT.Net.FtpServer.Core {
	/// <summary>
	/// Public methods declared by a subclass become its commands, and they can reach the session
	/// through Session.
	/// </summary>
	public class CustomCommands : PlugIn {
		private ISession session;
		private ICollection<CustomCommandInfo> m_commandInfos;

		public override void Initialize(IPlugInInfo info) {
			// The cast throws InvalidCastException if the provided object is not an ISession.
			this.session = (ISession) info.ObjectProvider.GetObject("session");
			// GetType gives the runtime subclass, so the subclass's own declared methods are
			// listed rather than this class's.
			this.m_commandInfos = GetCustomCommandInfos(this.GetType());
		}

		public override void Dispose() {
		}

		protected ISession Session {
			get { return session; }
		}

		public static ICollection<CustomCommandInfo> GetCustomCommandInfos(Type type) {
			List<CustomCommandInfo> commands = new List<CustomCommandInfo>();
			// DeclaredOnly means methods inherited from CustomCommands or PlugIn, such as
			// Initialize and Dispose, are not listed; every other declared public method
			// becomes a command.
			MethodInfo[] methods = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
			foreach (MethodInfo m in methods) {
				commands.Add(new CustomCommandInfo(m));
			}
			return commands;
		}

		/// <summary>
		/// The commands of a plug-in: those it lists itself if it has dynamic commands, else its
		/// methods.
		/// </summary>
		public static ICollection<CustomCommandInfo> GetCustomCommandInfos(IPlugIn plugIn) {
			IDynamicCommands dynamicCommands = plugIn as IDynamicCommands;
			return dynamicCommands != null ? dynamicCommands.GetCustomCommandInfos() : GetCustomCommandInfos(plugIn.GetType());
		}

		/// <summary>
		/// InvokeMember picks a method by name and argument types. It throws MissingMethodException
		/// when none fits, and it wraps exceptions from the called method in
		/// TargetInvocationException.
		/// </summary>
		public static object Invoke(object plugIn, string methodName, object[] arguments) {
			IDynamicCommands dynamicCommands = plugIn as IDynamicCommands;
			if (dynamicCommands != null)
				return dynamicCommands.Invoke(methodName, arguments);
			// Only public instance methods can be invoked here, matching the methods listed by
			// GetCustomCommandInfos.
			return plugIn.GetType().InvokeMember(methodName,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod,
					null, plugIn, arguments);
		}
	}

	public class CustomCommandInfo {
		private string canonicalName;
		private List<string> aliases;
		private List<CustomParameterInfo> parameters;
		private bool hasVariableArgs;
		private string helpText;

		/// <summary>
		/// The name serves as both the canonical name and the first alias; here hasVariableArgs
		/// stays false and helpText stays null.
		/// </summary>
		public CustomCommandInfo(string name, Type[] paramTypes) {
			this.aliases = new List<string>();
			this.parameters = new List<CustomParameterInfo>();

			this.canonicalName = name;
			this.aliases.Add(name);
			foreach (Type t in paramTypes) {
				this.parameters.Add(new CustomParameterInfo(t));
			}
		}

		public CustomCommandInfo(MethodInfo m) {
			this.aliases = new List<string>();
			this.parameters = new List<CustomParameterInfo>();

			this.canonicalName = m.Name;
			// The method name is always the first alias, so names from attributes follow it;
			// duplicates are kept.
			this.aliases.Add(m.Name);

			object[] attributes = m.GetCustomAttributes(typeof (CustomCommandHelpAttribute), false);
			if (attributes.Length > 0) {
				// Only the first help attribute is read.
				this.helpText = ((CustomCommandHelpAttribute) attributes[0]).HelpText;
			}

			attributes = m.GetCustomAttributes(typeof (CustomCommandNameAttribute), false);

			if (attributes.Length > 0) {
				foreach (CustomCommandNameAttribute attrib in attributes) {
					foreach (string name in attrib.Names) {
						this.aliases.Add(name);
					}
				}
			}

			ParameterInfo[] paramInfos = m.GetParameters();
			foreach (ParameterInfo paramInfo in paramInfos) {
				this.parameters.Add(new CustomParameterInfo(paramInfo.ParameterType));
			}

			// For Run(string a, params int[] rest), the last parameter carries
			// ParamArrayAttribute, so the flag is true; a method with no parameters gives false.
			this.hasVariableArgs = paramInfos.Length > 0
					&& paramInfos[paramInfos.Length - 1]
							.GetCustomAttributes(typeof (ParamArrayAttribute), false)
							.Length > 0;
		}

		public string CanonicalName {
			get { return canonicalName; }
		}

		/// <summary>
		/// This returns the internal list, so a caller that adds to it changes this command's
		/// aliases.
		/// </summary>
		public List<string> Aliases {
			get { return aliases; }
		}

		public List<CustomParameterInfo> Parameters {
			get { return parameters; }
		}

		public bool HasVariableArgs {
			get { return this.hasVariableArgs; }
		}

		public string HelpText {
			get { return this.helpText; }
		}
	}

	/// <summary>
	/// Holds only the parameter's type, with no name or default value.
	/// </summary>
	public class CustomParameterInfo {
		private Type type;

		public CustomParameterInfo(Type type) {
			this.type = type;
		}


		public Type ParameterType {
			get { return this.type; }
		}
	}

	/// <summary>
	/// For compatibility with older SITE plugins
	/// </summary>
	[Obsolete("Use CustomCommands")]
	public class SiteCommands : CustomCommands {
	}
}
