using System;

namespace EnterpriseDT.Net.FtpServer.Security
{
	/// <summary>
	/// The identity of the server process, for running code as it (e.g. to read a site
	/// certificate) rather than as a user a thread impersonates. The server's threads do not
	/// impersonate on Linux, so the code already runs as the process there.
	/// </summary>
	internal class ProcessIdentity
	{
		private static readonly ProcessIdentity process = new ProcessIdentity();

		private ProcessIdentity()
		{
		}

		/// <summary>
		/// The process's identity.
		/// </summary>
		internal static ProcessIdentity GetCurrent()
		{
			return process;
		}

		/// <summary>
		/// Runs as the process until the result is disposed.
		/// </summary>
		internal IDisposable Impersonate()
		{
			return new Scope();
		}

		/// <summary>
		/// Nothing to restore at the end: no impersonation was undone to enter the scope.
		/// </summary>
		private sealed class Scope : IDisposable
		{
			public void Dispose()
			{
			}
		}
	}
}
