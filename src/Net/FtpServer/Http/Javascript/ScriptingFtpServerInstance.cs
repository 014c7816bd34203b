using System;
using System.IO;

using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Http.Javascript {
	/// <summary>
	/// The server as a plug-in script sees it (the global <c>server</c>): the site, user and
	/// working directory of the session the script runs in, and temporary files.
	/// </summary>
	public class ScriptingFtpServerInstance {
		private FtpSession session;
		private ServerUser user;
		private Func<string, FileStream> createTempFile;
		private string workingDirectory;

		/// <summary>
		/// Creates the instance for a session.
		/// </summary>
		/// <param name="session">The session scripts act in.</param>
		/// <param name="user">The user scripts act as; null for the session's user.</param>
		/// <param name="createTempFile">Creates a temporary file from a name pattern with {0}.</param>
		public ScriptingFtpServerInstance(FtpSession session, ServerUser user, Func<string, FileStream> createTempFile) {
			this.session = session;
			this.user = user;
			this.createTempFile = createTempFile;
			this.workingDirectory = session.GetWorkingDirectory();
		}

		/// <summary>
		/// If true, <see cref="WorkingDirectory"/> is read from the session on every access;
		/// else it is the session's working directory when the instance was created.
		/// </summary>
		public bool RefreshOnCommand { get; set; }

		/// <summary>
		/// The session's working directory.
		/// </summary>
		public string WorkingDirectory {
			get { return RefreshOnCommand ? session.GetWorkingDirectory() : workingDirectory; }
		}

		/// <summary>
		/// The name of the session's site.
		/// </summary>
		public string SiteName {
			get { return session.Site != null ? session.Site.Name : null; }
		}

		/// <summary>
		/// The user scripts act as.
		/// </summary>
		public ServerUser User {
			get { return user ?? session.User; }
		}

		/// <summary>
		/// Creates an empty temporary file and returns its path.
		/// </summary>
		/// <param name="pattern">File name with {0} where a unique part goes, e.g. "data{0}.txt".</param>
		public string CreateTempFile(string pattern) {
			using (FileStream file = createTempFile(pattern)) {
				return file.Name;
			}
		}
	}
}
