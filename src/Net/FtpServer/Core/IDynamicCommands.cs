using System.Collections.Generic;

namespace EnterpriseDT.Net.FtpServer.Core {
	/// <summary>
	/// A custom-command plug-in whose commands are not its .NET methods but are known only at run
	/// time (e.g. the functions of a script).
	/// </summary>
	public interface IDynamicCommands {
		/// <summary>
		/// The commands the plug-in currently offers.
		/// </summary>
		ICollection<CustomCommandInfo> GetCustomCommandInfos();

		/// <summary>
		/// Runs the named command with the given arguments and returns its result.
		/// </summary>
		object Invoke(string methodName, object[] arguments);
	}
}
