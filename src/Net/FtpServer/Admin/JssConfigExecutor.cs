using System;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Runs the admin commands that arrive over the admin channel: each command's script runs in
	/// its own JavaScript engine against the server's live configuration, after adminCommands.js.
	/// </summary>
	public class JssConfigExecutor : IExecutor
	{
		private readonly Core.Server server;
		private readonly string udsPath;
		private readonly string adminCommandsJsPath;

		public JssConfigExecutor(Core.Server server, string udsPath, string adminCommandsJsPath)
		{
			this.server = server;
			this.udsPath = udsPath;
			this.adminCommandsJsPath = adminCommandsJsPath;
		}

		public string Execute(string input)
		{
			throw new NotImplementedException("issue 5");
		}

		public void Dispose()
		{
		}
	}
}
