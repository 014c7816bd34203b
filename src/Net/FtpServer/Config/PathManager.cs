/*
 * Maps each AppDir value to a fixed base directory for the current operating system and appends
 * any extra path parts to it. GetPath picks the Linux table on Linux and the Windows table on
 * every other platform. Several Windows entries share one base directory, so those AppDir values
 * resolve to the same folder there.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace EnterpriseDT.Net.FtpServer.Config
{
	/// <summary>
	/// Manages various paths, for example the data folder for storing settings, logfiles, user files.
	/// On Linux, uses the standard directories /usr, /var.
	/// </summary>
	public static class PathManager
	{
		/// <summary>
		/// Returns the Linux base directory for the value with each element appended in order, e.g.
		/// elements "a" and "b.log" give base/a/b.log.
		/// </summary>
		public static string GetLinuxPath(AppDir directory, params string[] pathElements)
		{
			string path;
			switch (directory)
			{
				case AppDir.MainApplicationDirectory:
					path = "/usr/lib/completeftp";
					break;

				case AppDir.ServerBinaries:
					path = "/usr/lib/completeftp/bin";
					break;

				case AppDir.Scripts:
					path = "/usr/lib/completeftp/scripts";
					break;

				case AppDir.SQL:
					path = "/usr/lib/completeftp/sql";
					break;

				case AppDir.HomeDirectories:
					path = "/var/lib/completeftp/users";
					break;

				case AppDir.Config:
					path = "/var/lib/completeftp/config";
					break;

				case AppDir.ShareDir:
					path = "/var/lib/completeftp/share";
					break;

				case AppDir.Logging:
					path = "/var/log/completeftp";
					break;

				case AppDir.WebRoot:
					path = "/usr/share/completeftp/web";
					break;

				case AppDir.Doc:
					path = "/usr/share/doc/completeftp";
					break;

				default:
					// An AppDir value with no case here throws rather than falling back to a
					// default directory.
					throw new ArgumentOutOfRangeException(nameof(directory), directory, null);
			}

			// Path.Combine drops everything before an element that is a rooted path, so a rooted
			// element replaces the base directory.
			foreach (string pathElement in pathElements)
				path = Path.Combine(path, pathElement);

			return path;
		}

		/// <summary>
		/// Same contract as GetLinuxPath, using Windows directories; elements are joined with
		/// Path.Combine the same way.
		/// </summary>
		public static string GetWindowsPath(AppDir directory, params string[] pathElements)
		{
			string path;
			switch (directory)
			{
				case AppDir.MainApplicationDirectory:
					path = "C:\\ProgramData\\Contoso Software\\Complete FTP";
					break;

				case AppDir.ServerBinaries:
					path = "C:\\Program Files\\Complete FTP\\Server";
					break;

				case AppDir.Scripts:
					path = "C:\\Program Files\\Complete FTP\\Server";
					break;

				case AppDir.SQL:
					path = "C:\\Program Files\\Complete FTP\\Server\\Sql";
					break;

				case AppDir.HomeDirectories:
					path = "C:\\ProgramData\\Contoso Software\\Complete FTP\\Users";
					break;

				case AppDir.Config:
					path = "C:\\ProgramData\\Contoso Software\\Complete FTP";
					break;

				case AppDir.ShareDir:
					path = "C:\\ProgramData\\Contoso Software\\Complete FTP\\Share\\Sites";
					break;

				case AppDir.Logging:
					path = "C:\\ProgramData\\Contoso Software\\Complete FTP\\Logs";
					break;

				case AppDir.WebRoot:
					path = "C:\\ProgramData\\Contoso Software\\Complete FTP";
					break;

				case AppDir.Doc:
					path = "C:\\Program Files\\Complete FTP\\Doc";
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(directory), directory, null);
			}

			foreach (string pathElement in pathElements)
				path = Path.Combine(path, pathElement);

			return path;
		}

		public static string GetPath(AppDir directory, params string[] pathElements)
		{
			// Only Linux is tested for; any other platform falls through to the Windows table.
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
				return GetLinuxPath(directory, pathElements);

			// A null element array is replaced by an empty one, so the bare base directory is
			// returned.
			return GetWindowsPath(directory, pathElements ?? Array.Empty<string>());
		}
	}
}
