using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.FileSystem
{
	/// <summary>
	/// A path of the virtual file system as the FTP folder commands see it.
	/// </summary>
	public interface IVirtualDirectory
	{
		/// <summary>True if the path is an existing folder.</summary>
		bool DirectoryExists(ISession session);

		/// <summary>True if the path is an existing file.</summary>
		bool FileExists(ISession session);

		/// <summary>The path where the entry lies in its adapter's store (e.g. on disk).</summary>
		string GetPhysicalFileName();
	}
}
