using System;
using System.Collections.Generic;
using System.IO;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Stores the files of a multipart form (a POST) one after the other where the web app
	/// says (<see cref="WebAppExtension.GetUploadPath"/>); after each the web app fills in its
	/// answer (<see cref="WebAppExtension.SetUploadResponse"/>), or answers a failed file
	/// (<see cref="WebAppExtension.OnUploadError"/>). The file module then sends the answer.
	/// </summary>
	internal class UploadModule : HttpPlugInBase
	{
		private static readonly Logger log = Logger.GetLogger("UploadModule");

		/// <summary>
		/// Creates the module; it serves every path.
		/// </summary>
		internal UploadModule() : base("*", null)
		{
		}

		/// <summary>
		/// Stores the uploaded files of a POST; returns false so that the next module sends the
		/// web app's answer.
		/// </summary>
		public override bool Process(HttpRequest request, HttpResponse response, WebAppContext context)
		{
			if (request.RawMethod != "POST" || request.Form.Files.Count == 0)
				return false;
			WebAppRequest webAppRequest = context.GetRequest();
			WebAppResponse webAppResponse = context.GetResponse();
			UserSession session = context.UserSession;
			using (session.Personate(false))
			{
				foreach (KeyValuePair<string, List<HttpFile>> files in request.Form.Files)
				{
					WebAppArgument argument = webAppRequest.PostArguments[files.Key];
					for (int i = 0; i < files.Value.Count; i++)
					{
						VirtualFile file = null;
						bool stored = false;
						try
						{
							string path = context.WebApp.GetUploadPath(webAppRequest, (WebAppFileArgument)argument[i]);
							file = session.Site.VirtualFileSystem.GetFile(session, path);
							long length;
							using (Stream input = files.Value[i].OpenRead())
							using (Stream output = file.GetOutputStream(session, VirtualFileMode.Create))
							{
								input.CopyTo(output);
								length = input.Length;
							}
							log.Info("Uploaded {0} ({1} bytes)", file.AbsolutePath, length);
							file.NotifyUploadClosed(session, length, null);
							stored = true;
							context.WebApp.SetUploadResponse(webAppRequest, webAppResponse);
						}
						catch (Exception e)
						{
							log.Warn("Upload of {0} failed: {1}", files.Value[i].Filename, e.Message);
							if (file != null && !stored)
								file.NotifyUploadClosed(session, 0, e);
							if (!context.WebApp.OnUploadError(webAppRequest, webAppResponse, e))
								throw;
						}
					}
				}
			}
			return false;
		}
	}
}
