using System;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;

#pragma warning disable 1591

namespace EnterpriseDT.Net.FtpServer.FileSystem.Windows
{
	/// <summary>
	/// The special folder virtual filesystem adapter.
	/// </summary>
	public class SpecialFolderAdapter : FolderAdapter, IPlugIn
	{
	    private Logger logger = Logger.GetLogger("SpecialFolderAdapter");

	    internal override NativePath GetNativePath(ISession session, IFileSystemNode node, string virtualPath)
	    {
		    // Special folders come from a Windows profile, so other users are refused before any
		    // path work.
		    if (!session.IsWindowsUser)
		    {
			    throw new VirtualFilePermissionException("Only Windows users can access special folders");
		    }
		    // replace any mis-directed directory separator
		    virtualPath = virtualPath.Replace(StringCache.ALT_DS, System.IO.Path.DirectorySeparatorChar);
		    if (virtualPath.Length > 0 && System.IO.Path.IsPathRooted(virtualPath))
		    {
			    throw new ArgumentException("Invalid folder-name: " + virtualPath, "virtualPath");
		    }
		    // if the path is to a special folder, map it to the
		    // corresponding file system folder
		    SpecialFolder.Type folderType;
		    var nodeConfiguration = GetNodeConfiguration(session, node, virtualPath);
		    // A configuration that names a SpecialFolder.Type maps to that folder; anything else
		    // is treated as an ordinary folder path.
		    if (Enum.TryParse(nodeConfiguration, out folderType))
		    {
				// ensure environment variables have been set in the
				// thread where macro substitution may be performed
			    session.LoadWindowsUserProfile();
			    var path = SpecialFolder.GetPath((Security.IUserSession)session, folderType);
			    logger.Debug("Node path resolves to {0}", path);
		        // An empty result means the folder is not available for this user.
		        if (path == "")
		        {
		            throw new VirtualDirectoryNotFoundException(Environment.UserName + "-" + folderType);
		        }
		        // create a path relative to the requested file system folder
		        return new NativePath(System.IO.Path.Combine(path, virtualPath), PathType.Windows);
		    }
		    return base.GetNativePath(session, node, virtualPath);
	    }
	}
}
