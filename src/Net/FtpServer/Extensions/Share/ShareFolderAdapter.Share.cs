using System;

using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;

namespace EnterpriseDT.Net.FtpServer.Extensions.Share
{
	public partial class ShareFolderAdapter
	{
		/// <summary>
		/// Looks up the share named <paramref name="fileName"/> in the share folder holding the file at the
		/// absolute virtual path. Gives its share-index entry and its password hash (null if it has none);
		/// both stay null if there is no such share. Throws as <see cref="GetPathAndWrapper"/> does for shares
		/// that are disabled or expired.
		/// </summary>
		internal void CheckFileForShareFromPath(ISession session, string virtualPath, string fileName, ref string md5Used, ref ItemWrapper wrapper)
		{
			VirtualFile file = session.GetFilePath(virtualPath, false);
			string path = null;
			GetPathAndWrapper(session, file.GetNode(session), fileName, ref path, ref wrapper);
			if (wrapper != null)
				md5Used = wrapper.Shares.GenericPermissions.PasswordHash;
		}
	}
}
