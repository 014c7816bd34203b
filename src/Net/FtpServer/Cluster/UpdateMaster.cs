using System;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
	/// <summary>
	/// Adds a remote server to this primary as a secondary, one step per call, for the admin
	/// operations of <c>RemoteAccess</c>. The steps are those of <see cref="ClusterNodeBuilder"/>.
	/// </summary>
	internal class UpdateMaster : IDisposable
	{
		private static readonly Logger log = Logger.GetLogger("UpdateMaster");

		private readonly ClusterNodeBuilder builder;

		private bool disposed;

		public UpdateMaster(IAkServerConfigStore configStore, SecureFTPConnection nodeConnection, SecureFTPConnection adminConnection,
			Site site, IAkConnector akConnector, ILogTag logTag)
		{
			builder = new ClusterNodeBuilder(configStore, nodeConnection, adminConnection, site, akConnector, logTag);
		}

		/// <summary>
		/// Runs the next build step and returns its progress message (null after the last step).
		/// A failed step ends the build.
		/// </summary>
		public string PerformNextBuildStep()
		{
			if (disposed)
				throw new ClusterNodeBuildException("Cluster-node build has been aborted.");
			try
			{
				return builder.GetNextRegistrationAction();
			}
			catch (ClusterNodeBuildException)
			{
				// a failed step has already aborted (and disposed) the builder
				if (!builder.Finished)
				{
					disposed = true;
					log.Warn("Cluster-node build failed");
				}
				throw;
			}
		}

		/// <summary>True once every build step has run.</summary>
		public bool Finished
		{
			get { return builder.Finished; }
		}

		/// <summary>Stops the build where it is; the remote server may be partly configured.</summary>
		public void Abort()
		{
			if (disposed)
				return;
			disposed = true;
			builder.AbortRegistration();
		}

		/// <summary>Closes the connection to the remote server. A second call does nothing.</summary>
		public void Dispose()
		{
			if (disposed)
				return;
			disposed = true;
			builder.Dispose();
		}
	}
}
