using System.IO;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;

namespace EnterpriseDT.Net.FtpServer.SFtp.Files
{
	/// <summary>
	/// A file or folder an SFTP client has opened, under the handle the server gave it: its
	/// stream (files) or its listing and how far the client has read it (folders).
	/// </summary>
	internal class FileDetails
	{
		internal FileDetails(string handle, string path, VirtualFile file)
		{
			Handle = handle;
			Path = path;
			File = file;
		}

		/// <summary>The handle the client names the file by.</summary>
		internal string Handle { get; private set; }

		/// <summary>The file's absolute virtual path.</summary>
		internal string Path { get; private set; }

		/// <summary>The file in the virtual file system.</summary>
		internal VirtualFile File { get; private set; }

		/// <summary>The open stream of a file; null for a folder.</summary>
		internal Stream Stream { get; set; }

		/// <summary>Where in the file the next read or write of the stream falls.</summary>
		internal long Offset { get; set; }

		/// <summary>Bytes read from or written to the stream for the client.</summary>
		internal long Transferred { get; set; }

		/// <summary>The entries of a folder, or null for a file.</summary>
		internal VirtualFileInfo[] Listing { get; set; }

		/// <summary>How many entries of the listing have been sent.</summary>
		internal int ListingPosition { get; set; }

		/// <summary>True if the file was opened for writing.</summary>
		internal bool IsWrite { get; set; }
	}
}
