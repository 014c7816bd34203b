using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace F94OsWINjvtDhuqgfjkh
{
	/// <summary>
	/// The identity of the server process, for running code as it (e.g. to read a certificate
	/// with the process's key store) while a thread may be impersonating a user.
	/// </summary>
	internal class unnn6AINuYyl0jQjwANV
	{
		private readonly WindowsIdentity identity;

		private unnn6AINuYyl0jQjwANV(WindowsIdentity identity)
		{
			this.identity = identity;
		}

		/// <summary>
		/// The process's identity (none needed on Linux, where threads do not impersonate).
		/// </summary>
		internal static unnn6AINuYyl0jQjwANV ieDIN6MECIE()
		{
			return new unnn6AINuYyl0jQjwANV(RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
				? WindowsIdentity.GetCurrent(TokenAccessLevels.Impersonate | TokenAccessLevels.Query) : null);
		}

		/// <summary>
		/// Runs as the process until the result is disposed.
		/// </summary>
		internal IDisposable X0OINc76Z5W()
		{
			return new Scope(identity);
		}

		private sealed class Scope : IDisposable
		{
			private readonly WindowsIdentity identity;

			internal Scope(WindowsIdentity identity)
			{
				this.identity = identity;
			}

			public void Dispose()
			{
				if (identity != null)
					identity.Dispose();
			}
		}
	}
}
