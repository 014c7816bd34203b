using System;

namespace F94OsWINjvtDhuqgfjkh
{
	/// <summary>
	/// The identity of the server process, for running code as it (e.g. to read a site
	/// certificate) rather than as a user a thread impersonates. The server's threads do not
	/// impersonate on Linux, so the code already runs as the process there.
	/// </summary>
	internal class unnn6AINuYyl0jQjwANV
	{
		private static readonly unnn6AINuYyl0jQjwANV process = new unnn6AINuYyl0jQjwANV();

		private unnn6AINuYyl0jQjwANV()
		{
		}

		/// <summary>
		/// The process's identity.
		/// </summary>
		internal static unnn6AINuYyl0jQjwANV ieDIN6MECIE()
		{
			return process;
		}

		/// <summary>
		/// Runs as the process until the result is disposed.
		/// </summary>
		internal IDisposable X0OINc76Z5W()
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
