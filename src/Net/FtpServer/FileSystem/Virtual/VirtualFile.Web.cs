using System;
using System.IO;
using EnterpriseDT.Net.FtpServer.Core;

namespace EnterpriseDT.Net.FtpServer.FileSystem.Virtual
{
	/// <summary>
	/// The part of a virtual file the web apps use: questions about what the session's user may
	/// do with it, asked before anything is opened, and the notice that a download ended.
	/// </summary>
	public partial class VirtualFile
	{
		/// <summary>
		/// True if the user may upload to the path: it is not a folder, it lies inside a node
		/// (not directly in a virtual folder), and the user may write it (or append to it).
		/// </summary>
		/// <param name="append">True to ask for appending rather than overwriting</param>
		/// <param name="session">The session</param>
		public bool IsUploadPermitted(bool append, ISession session)
		{
			if (IsVirtualFolder() || GetAdapter(session) is VirtualFileSystemAdapter)
				return false;
			if (parts.Count - offset > 1 && !GetParentFile(session).DirectoryExists(session))
				return false;
			if (DirectoryExists(session))
				return false;
			return GetEffectivePermissions(session)[append ? PermissionBits.FileAppend : PermissionBits.FileWrite];
		}

		/// <summary>
		/// True if the path is an existing file (not a folder) that the user may open in some
		/// way: read, write or append.
		/// </summary>
		public bool IsFileOpenPermitted(ISession session)
		{
			if (!FileExists(session))
				return false;
			EffectivePermissions permissions = GetEffectivePermissions(session);
			return permissions[PermissionBits.FileRead] || permissions[PermissionBits.FileWrite]
				|| permissions[PermissionBits.FileAppend];
		}

		/// <summary>
		/// True if the path is an existing file that the user may download.
		/// </summary>
		public bool IsReadPermitted(ISession session)
		{
			return FileExists(session) && GetEffectivePermissions(session)[PermissionBits.FileRead];
		}

		/// <summary>
		/// True if the path is an existing folder that the user may list.
		/// </summary>
		public bool IsListPermitted(ISession session)
		{
			return DirectoryExists(session) && GetEffectivePermissions(session)[PermissionBits.DirList];
		}

		/// <summary>
		/// The folder holding this file (the root for the root itself).
		/// </summary>
		public VirtualFile GetParentFile(ISession session)
		{
			return provider.GetFile(session, GetParentPath(AbsolutePath));
		}

		/// <summary>
		/// True if the adapter can tell the file's length before it is read (a folder has none).
		/// </summary>
		public bool IsLengthKnown(ISession session)
		{
			if (IsVirtualFolder())
				return false;
			return GetAdapter(session).IsFileLengthKnown(session, node, AdapterPath);
		}

		/// <summary>
		/// Tells the file's adapter that a download stream of the file has been closed, and the
		/// server's triggers that the session's user downloaded the file.
		/// </summary>
		/// <param name="session">The session that downloaded</param>
		/// <param name="stream">The stream that was read</param>
		/// <param name="bytesTransferred">Bytes sent to the client</param>
		/// <param name="ex">The error that ended the download, or null if it completed</param>
		public void NotifyDownloadClosed(ISession session, Stream stream, long bytesTransferred, Exception ex)
		{
			if (ex != null)
				log.Debug("Download of {0} failed after {1} bytes: {2}", AbsolutePath, bytesTransferred, ex.Message);
			else
				log.Debug("Download of {0} completed ({1} bytes)", AbsolutePath, bytesTransferred);
			GetAdapter(session).OnReadStreamClosed(session, node, AdapterPath, stream);
			PostEvent(session, TriggerEventType.DownloadFile, AbsolutePath, null, bytesTransferred, ex);
		}

		/// <summary>
		/// Tells the server's triggers that the session's user uploaded the file, once the
		/// upload has ended.
		/// </summary>
		/// <param name="session">The session that uploaded</param>
		/// <param name="bytesTransferred">Bytes received from the client</param>
		/// <param name="ex">The error that ended the upload, or null if it completed</param>
		public void NotifyUploadClosed(ISession session, long bytesTransferred, Exception ex)
		{
			if (ex != null)
				log.Debug("Upload of {0} failed after {1} bytes: {2}", AbsolutePath, bytesTransferred, ex.Message);
			PostEvent(session, TriggerEventType.UploadFile, AbsolutePath, null, bytesTransferred, ex);
		}
	}
}
