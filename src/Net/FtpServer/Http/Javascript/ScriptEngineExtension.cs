using System;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript
{
	/// <summary>
	/// Checks on server-side script files (JSS pages): which files are scripts, and whether a
	/// session may run one.
	/// </summary>
	internal static partial class ScriptEngineExtension
	{
		private static readonly Logger log = Logger.GetLogger("ScriptEngineExtension");

		/// <summary>
		/// Extensions of the files run on the server rather than sent to the browser.
		/// </summary>
		private static readonly string[] scriptExtensions = new string[] { ".jss", ".htmljss" };

		/// <summary>
		/// True if the path names a server-side script file (.jss or .htmljss).
		/// </summary>
		/// <param name="path">a virtual path</param>
		internal static bool IsScriptFile(string path)
		{
			if (path == null)
				return false;
			foreach (string ext in scriptExtensions)
			{
				if (path.EndsWith(ext, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		/// <summary>
		/// True if the file is a script file the session's user may run: an existing file with
		/// the execute permission. Anything else is served as a plain file.
		/// </summary>
		/// <param name="session">the session asking</param>
		/// <param name="file">the script file</param>
		/// <param name="requestPath">the URL path of the request (for the log)</param>
		internal static bool CanRunScript(UserSession session, VirtualFile file, string requestPath)
		{
			if (file == null || !IsScriptFile(file.AbsolutePath) || !file.FileExists(session))
				return false;
			if (!file.GetEffectivePermissions(session)[PermissionBits.FileExecute])
			{
				log.Debug("{0} may not run script {1} requested as {2}", session.UserName, file.AbsolutePath, requestPath);
				return false;
			}
			return true;
		}
	}
}
