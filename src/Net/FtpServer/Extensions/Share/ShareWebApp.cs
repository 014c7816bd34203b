/*
 * Serves shared files over HTTP by mapping the request URL to a virtual file. When that file lives
 * in a ShareFolderAdapter folder, the adapter's share lookup is run, applying its password-free
 * checks of share state, owner and expiry. A matching share is sent as a forced download sized
 * from the share's index entry. Every other request goes to the base web app.
 */
using System;
using System.IO.Compression;
using EnterpriseDT.Util;
using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem.Windows;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Extensions.Share
{
    /// <summary>
    /// A web server extension to serve file-sharing files
    /// </summary>
    public class ShareWebApp : WebAppExtension
    {
        Logger log;

        /// <summary>
        /// Share links are opened without log-in: the share folder lets anyone read a shared
        /// file (with the share's password if it has one) and nothing else.
        /// </summary>
        public override bool RequiresAuthentication(string method, string path)
        {
            return false;
        }

        /// <summary>
        /// Processes the web request
        /// </summary>
        public override void Process(WebAppRequest request, WebAppResponse response)
        {
            // A disabled app returns without writing any response.
            if (!SiteWebAppRow.Enabled) return;
            ItemWrapper item = null;

            string fsPath = GetFileSystemPath(request.Uri.AbsolutePath);
            string mimeType = null;

            if (fsPath != null)
            {
                var session = (Session)Session;
                VirtualFile file = session.GetFilePath(fsPath, false);
                // The extension is looked up only when one exists, leaving mimeType null
                // otherwise.
                if (PathUtil.GetExtension(file.Name) != null)
                {
                    mimeType = GetMimeType(PathUtil.GetExtension(file.Name));
                }

                var fs = file.GetAdapter(session);
                if (fs is ShareFolderAdapter)
                {
                    var adpt = (ShareFolderAdapter)fs;
                    string path = null;
                    // Only the share item is used here; the resolved native path is discarded, and
                    // a failed share check surfaces as the adapter's exception.
                    adpt.GetPathAndWrapper(session, file.GetNode(session), file.AdapterPath, ref path, ref item);
                }
            }

            if (item != null)
            {
                // Generic or unknown types leave ContentType unset, so only specific MIME types
                // are sent.
                if (mimeType == null || mimeType == "application/octet-stream")
                {
                    response.DownloadFile = fsPath;
                }
                else
                {
                    response.ContentType = mimeType;
                    response.DownloadFile = fsPath;
                }

                // The length comes from the index entry's expected size, not from the file on
                // disk.
                response.SetLength(item.ExpectedFileSize);
                response.ForceDownload = true;
                return;
            }

            // Default output
            base.Process(request, response);
        }


        /// <summary>
        /// The constructor
        /// </summary>
        public ShareWebApp()
        {
            // The logger is created per instance.
            log = Logger.GetLogger("ShareWebApp");
        }
    }
}
