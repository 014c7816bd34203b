using System;
using EnterpriseDT.Net.FtpServer;
using EnterpriseDT.Net.FtpServer.Util;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Backend;
using EnterpriseDT.Net.FtpServer.Http.Server;

namespace EnterpriseDT.Net.FtpServer.Http.WebApps {
	public class FileServerWebApp : WebAppExtension {
		private Logger logger = Logger.GetLogger("FileServerWebApp");
		private EnterpriseDT.Net.FtpServer.Core.Server server;
		private Site site;
		private Session session;

		/// <summary>
		/// <see cref="AbstractPlugIn.Initialize(IPlugInInfo)"/>.
		/// </summary>
		public override void Initialize(IPlugInInfo info) {
			base.Initialize(info);
			site = (Site) info.ObjectProvider.GetObject("site");
			server = (EnterpriseDT.Net.FtpServer.Core.Server) info.ObjectProvider.GetObject("server");
			session = (Session) info.ObjectProvider.GetObject("session");
		}

		/// <summary>
		/// <see cref="WebAppExtension.GetFileSystemPath(string)"/>.
		/// </summary>
		public override String GetFileSystemPath(string uriPath) {
			if (logger.DebugEnabled) {
				logger.Debug("GetFileSystemPath('{0}')", uriPath);
			}
			// The folder browser passes an absolute path in the uri for each file. An empty
			// path refers to the root folder. Unescaping is needed as some chars are escaped.
			string path = Uri.UnescapeDataString(uriPath);

			string filePath = path.TrimStart('/');
			string oSPath = path.StartsWith("/")
			                ? path
			                : "/" + path;

			// paths for anonymous user can never be absolute so that should remain as it is dealt currently
			// if user is anonymous or has separate virtual root directory
			if (session.IsAnonymous || session.IsHomeDirRoot) {
				if (path == "/") {
					return session.FullHomePath + '/';
				}
				foreach (string segment in filePath.Split('/', '\\')) {
					if (segment == "..") {
						throw new WebAppException("Invalid path.");
					}
				}
				path = PathUtil.Combine(session.FullHomePath, filePath);
				if (filePath.EndsWith("/") && !path.EndsWith("/")) {
					path += '/';
				}
				return path;
			}
			var file = server.FileSystemManager.GetFile(session, oSPath);
			
			if (file.CanAccess(session) || file.DirectoryExists(session)) {
				return oSPath;
			}
			if (session.IsAnonymous) {
				var anonHomeDir = server.UserManager.GetUser(site)
				                        .GetFirstHomeDirectory(session)
				                        .GetCascadedRoot(session)
				                        .FullPathOS;
				if (path == "/") {
					return anonHomeDir + '/';
				} else {
					path = PathUtil.Combine(anonHomeDir, filePath);
					if (filePath.EndsWith("/")) {
						path = PathUtil.EnsureTrailingSeparator(path);
					}
					return path;
				}
			}
			return path; // assume rel path from user homedir
		}

		/// <summary>
		/// <see cref="WebApp.Process(RequestContext)"/>.
		/// </summary>
		internal override void Process(RequestContext context) {
			base.Process(context);

			string extension = PathUtil.GetExtension('/',
			                                         context.HttpRequest.Uri.AbsolutePath);
			String mimeType = context.UserSession.Site.HTTPConfiguration
			                         .GetMIMEType(extension);
			if (mimeType == "text/html") {
				mimeType = "text/plain";
			}
			context.HttpResponse.ContentType = mimeType;
		}

		/// <summary>
		/// Produce an upload path for the given file argument.
		/// </summary>
		public override string GetUploadPath(WebAppRequest request,
		                                     WebAppFileArgument fileArgument) {
			string path = GetFileSystemPath(request.Uri.AbsolutePath);
			EnterpriseDT.Net.FtpServer.Backend.IFile file =
				server.FileSystemManager.GetFile(session, path);
			if (file.CanAccess(session)) {
				path = file.GetParentFile(session).FullPathOS;
			}
			return PathUtil.Combine(path, GetUploadFileName(fileArgument.FileName));
		}

		private static string GetUploadFileName(string fileName) {
			if (fileName == null) {
				return fileName;
			}
			string name = System.IO.Path.GetFileName(fileName.Replace('\\', '/'));
			if (name == "." || name == "..") {
				throw new WebAppException("Invalid file name.");
			}
			return name;
		}
	}
}
