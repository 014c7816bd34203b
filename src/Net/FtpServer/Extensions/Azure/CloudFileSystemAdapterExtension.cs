using System;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Extensions.Azure
{
	/// <summary>
	/// Per-adapter companion of the cloud file-system adapter, disposed with it. The adapter
	/// opens every share connection per call, so there is nothing held between calls: disposing
	/// only records that the adapter has gone.
	/// </summary>
	public class CloudFileSystemAdapterExtension : IDisposable
	{
		private static readonly Logger log = Logger.GetLogger("CloudFileSystemAdapterExtension");

		private bool disposed;

		/// <summary>True once disposed.</summary>
		public bool IsDisposed
		{
			get { return disposed; }
		}

		/// <summary>Marks the companion (and its adapter) as disposed.</summary>
		public void Dispose()
		{
			if (!disposed)
			{
				disposed = true;
				log.Debug("Cloud file-system adapter disposed");
			}
		}
	}
}
