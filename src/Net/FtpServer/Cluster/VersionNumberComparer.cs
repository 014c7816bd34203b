using System;
using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.Cluster
{
	/// <summary>
	/// Checks that another server runs the same version as this one.
	/// </summary>
	internal static class VersionNumberComparer
	{
		/// <summary>
		/// Throws unless the major, minor and build numbers of the given version are this server's.
		/// </summary>
		public static void ValidateCurrentVersion(Version remoteVersion)
		{
			Version local = typeof(Server).Assembly.GetName().Version;
			if (remoteVersion == null || remoteVersion.Major != local.Major || remoteVersion.Minor != local.Minor
				|| remoteVersion.Build != local.Build)
			{
				throw new ClusterNodeBuildException("The remote server's version ({0}) differs from this server's ({1}).  Both servers must run the same version.",
					remoteVersion, Server.ServerVersion);
			}
		}
	}
}
