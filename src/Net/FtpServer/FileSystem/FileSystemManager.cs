using System;
using System.Threading;

namespace EnterpriseDT.Net.FtpServer.FileSystem
{
	/// <summary>
	/// Server-wide coordination of changes to the virtual file system's layout.
	/// </summary>
	public static class FileSystemManager
	{
		private static readonly AccessLocker accessLocker = new AccessLocker();

		/// <summary>
		/// The lock held while a folder is looked up and created if missing, so two sessions don't create it twice.
		/// </summary>
		public static AccessLocker GetAccessLocker()
		{
			return accessLocker;
		}
	}

	/// <summary>
	/// A re-entrant lock taken in a using block.
	/// </summary>
	public class AccessLocker
	{
		private readonly object sync = new object();

		/// <summary>
		/// Takes the lock; disposing the result releases it.
		/// </summary>
		public IDisposable Lock()
		{
			Monitor.Enter(sync);
			return new Releaser(sync);
		}

		private sealed class Releaser : IDisposable
		{
			private object sync;

			internal Releaser(object sync)
			{
				this.sync = sync;
			}

			public void Dispose()
			{
				if (sync != null)
				{
					Monitor.Exit(sync);
					sync = null;
				}
			}
		}
	}
}
