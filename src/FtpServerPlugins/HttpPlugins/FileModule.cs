#define JINT

using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Config;
using EnterpriseDT.Util;
using Logger=EnterpriseDT.Util.Debug.Logger;
using HttpPlugInBase=EnterpriseDT.Net.FtpServer.Http.HttpPlugInBase;
using HttpRequest=EnterpriseDT.Net.FtpServer.Http.HttpRequest;
using HttpResponse=EnterpriseDT.Net.FtpServer.Http.HttpResponse;
using WebAppContext=EnterpriseDT.Net.FtpServer.Http.WebAppContext;
using IUserSession=EnterpriseDT.Net.FtpServer.Core.UserSession;
using UserSession=EnterpriseDT.Net.FtpServer.Core.UserSession;
using ILoggedSession=EnterpriseDT.Net.FtpServer.Core.ILoggedSession;
using HttpSession=EnterpriseDT.Net.FtpServer.Http.HttpSession;
using VirtualFile=EnterpriseDT.Net.FtpServer.FileSystem.Virtual.VirtualFile;
using ScriptFileChecks=EnterpriseDT.Net.FtpServer.Http.Javascript.ScriptEngineExtension;
using ListingTemplate=EnterpriseDT.Net.FtpServer.Http.ListingTemplate;
using EventStream=EnterpriseDT.Net.FtpServer.Http.EventStream;
using ServiceRequestPaths=EnterpriseDT.Net.FtpServer.Http.ServiceRequestPaths;
using Constants=EnterpriseDT.Net.FtpServer.Http.Constants;

namespace FtpServerPlugins.HttpPlugins
{

	/// <summary>
	/// http file transfer plug-in.
	/// </summary>
	internal class FileModule : HttpPlugInBase
	{
		#region Class variables

		/// <summary>
		/// Default file names to use if none are specified 
		/// </summary>
		internal static string[]		DefaultFileNames;

		/// <summary>
		/// Parameter used to control whether we download or preview
		/// </summary>
		private static String	ForceDownloadParam = "forceDownload";

		/// <summary>
		/// Logger for this class
		/// </summary>
		private static Logger	log = 
			Logger.GetLogger("FileModule");

		/// <summary>
		/// Buffer length for sends
		/// </summary>
		private static readonly int	BufferLength = 64 * 1024;

		/// <summary>
		/// Timeout in milliseconds when waiting for a write to complete
		/// </summary>
		private static readonly int	WriteTimeout = 120 * 1000;

		/// <summary>
		/// Whether the Last-modified header is sent
		/// </summary>
		private readonly bool useLastModified;

		/// <summary>
		/// Bytes sent so far
		/// </summary>
		private long bytesTransferred;

		/// <summary>
		/// Expected length of the response, -1 if unknown
		/// </summary>
		private long responseLength;

		/// <summary>
		/// When reads started returning no data
		/// </summary>
		private DateTime? stalledSince;

		/// <summary>
		/// When a retry was last logged
		/// </summary>
		private DateTime? lastRetryLog;
		#endregion

		static FileModule()
		{
			List<string> names = new List<string>();
			names.AddRange(new string[] { "index.html", "index.htm", "default.htm", "default.html" });
			names.AddRange(WebAppExtension.indexFiles);
			DefaultFileNames = names.ToArray();
		}

		/// <summary>
		/// Handles asynchronous file send operation
		/// </summary>
		internal class SendState
		{
			/// <summary>
			/// Synchronization for overall file transfer
			/// </summary>
			private ManualResetEvent	writeCompleteSignal;

			/// <summary>
			/// Synchronization for single write within a series of reads and writes
			/// </summary>
			private ManualResetEvent	writeSignal;

			/// <summary>
			/// The stream to read from
			/// </summary>
			private Stream				stream;

			/// <summary>
			/// The read buffer
			/// </summary>
			private byte[]				buffer;

			/// <summary>
			/// To write out the HTTP response
			/// </summary>
			private HttpResponse	response;

			/// <summary>
			/// Data used by app code
			/// </summary>
			private WebAppContext	context;

			/// <summary>
			/// Exception captured during read/write operation
			/// </summary>
			private Exception			exception = null;

			private VirtualFile file;

			/// <summary>
			/// Constructor for this helper class
			/// </summary>
			internal SendState(VirtualFile file,
				ManualResetEvent writeCompleteSignal, 
				ManualResetEvent writeSignal, Stream stream, 
				byte[] buffer, HttpResponse response, 
				WebAppContext context)
			{
				this.file = file;
				this.writeCompleteSignal = writeCompleteSignal;
				this.writeSignal = writeSignal;
				this.stream = stream;
				this.buffer = buffer;
				this.response = response;
				this.context = context;
			}

			/// <summary>
			/// Handle exception
			/// </summary>
			/// <param name="e">the exception seen</param>
			internal void HandleException(Exception e)
			{
				try
				{
					Exception = e;
					WriteCompleteSignal().Set();
					WriteSignal().Set();
				
					if (GetStream() != null)
						GetStream().Close();
				}
				catch (Exception ) {}
			}

			/// <summary>
			/// Write complete event 
			/// </summary>
			internal ManualResetEvent	WriteCompleteSignal()
			{
				return writeCompleteSignal;
			}

			/// <summary>
			/// Write event 
			/// </summary>
			internal ManualResetEvent	WriteSignal()
			{
				return writeSignal;
			}

			/// <summary>
			/// The read buffer
			/// </summary>
			internal byte[]			GetBuffer()
			{
				return buffer;
			}

			internal void			SetBuffer(byte[] buffer)
			{
				this.buffer = buffer;
			}

			/// <summary>
			/// The read stream
			/// </summary>
			internal Stream				GetStream()
			{
				return stream;
			}

			/// <summary>
			/// To write out the HTTP response
			/// </summary>
			internal HttpResponse Response
			{
				get 
				{
					return response;
				}
			}

			/// <summary>
			/// User session for this request
			/// </summary>
			internal UserSession Session
			{
				get
				{
					return context.UserSession;
				}
			}

			/// <summary>
			/// HTTP session for this request
			/// </summary>
			internal HttpSession HttpSession
			{
				get
				{
					return context.HttpSession;
				}
			}

			/// <summary>
			/// Exception seen during transfer
			/// </summary>
			internal Exception Exception
			{
				set
				{
					lock(this)
					{
						exception = value;
					}
				}
				get
				{
					lock(this)
					{
						return exception;
					}
				}
			}


			/// <summary>
			/// Resource being served
			/// </summary>
			internal VirtualFile File
			{
				get 
				{
					return file;
				}
			}
		}

		#region Constructor

		/// <summary>
		/// Create a module as specified on the commandline
		/// </summary>
		/// <param name="arg">command-line arg list</param>
		/// <param name="aliases">mapping of aliases to argument lists</param>
		internal FileModule(string arg, string aliases)
			: this(arg, aliases, false) {
			}

		/// <summary>
		/// Create a module as specified on the commandline
		/// </summary>
		/// <param name="arg">command-line arg list</param>
		/// <param name="aliases">mapping of aliases to argument lists</param>
		/// <param name="useLastModified">whether to send the Last-modified header</param>
		internal FileModule(string arg, string aliases, bool useLastModified)
			: base(arg, aliases)
		{
			this.responseLength = -1;
			this.useLastModified = useLastModified;
		}
		#endregion

		#region IHttpPlugIn implementation

		/// <summary>
		/// Determine whether we can handle the request, and if so, handle it
		/// </summary>
		/// <param name="request">http request</param>
		/// <param name="response">output response</param>
		/// <param name="context">application context</param>
		/// <returns>true if request was handled, false otherwise</returns>
		public override bool Process(HttpRequest request, 
			HttpResponse response, WebAppContext context)
		{
			// check it is a GET, POST or HEAD request
			if (request.RawMethod != "GET" && request.RawMethod != "HEAD" && 
				request.RawMethod != "POST")
			{
				return false;
			}

			// see if request matches extensions for our plug-in
			if (!MatchesExtensions(request.Url))
			{
				return false;				
			}

			// try to handle the request
			try 
			{
				// fetch the path from the request
				string path = GetPath(request.Url);

				using (context.UserSession.Personate(false))
				{
					// extract the file extension
					string fileExt = GetFileExtension(path);

					// set the mime type
					if (fileExt == null)
					{
						// default is binary file
						response.ContentType = null;
					}
					else
					{
						response.ContentType = context.UserSession.Site.HTTPConfiguration.GetMimeType(fileExt);
					}

					Stream stream = null;
					VirtualFile file = null;
					DateTime lastModified = DateTime.MinValue;
					responseLength = -1;
					WebAppResponse.StreamCloseDelegate closeDelegate = null;

					// check if we should be forcing a download
					bool forceDownload = request.QueryString.Contains(ForceDownloadParam);

					// serve file with app code first
					if (context.WebApp == null)
						throw new ServerErrorException(
							"No web-app to process request.");

					// set src request attributes
					context.SetRequest(new WebAppRequest(request));

					// set download flag
					context.GetResponse().ForceDownload = forceDownload;

					// invoke the webapp to perform server processing
					if (!context.GetResponse().HasResponse())
						context.WebApp.Process(context);

					// try index files
					if (context.GetResponse().DownloadFile != null &&
						context.GetResponse().DownloadFile.EndsWith("/"))
					{
						foreach(string f in DefaultFileNames)
						{
							VirtualFile file2 = context.UserSession.Site.VirtualFileSystem.GetFile(
								(ISession)context.UserSession, VirtualFile.Combine(context.GetResponse().DownloadFile, f));
							if (file2.Exists(context.UserSession))
							{
								// for JS files, check they are in Javascript mime types
								if (!ScriptFileChecks.IsScriptFile(file2.AbsolutePath) 
									|| ScriptFileChecks.CanRunScript(context.UserSession, 
										file2, context.HttpRequest.Url.AbsolutePath))
								{
									context.GetResponse().DownloadFile = file2.AbsolutePath;
									context.GetResponse().ContentType = 
										Constants.MIME_TYPES["html"];
									log.Debug("Using index file " + file2.AbsolutePath);
									break;
								}
							}
						}
					}

					// serve file with custom code
					if (!context.GetResponse().ForceDownload 
						&& context.GetResponse().DownloadFile != null)
					{
						List<string> pathsSeen = new List<string>();
						string nextPath = context.GetResponse().DownloadFile;
						while (nextPath != null)
						{
							var nextScriptFile = context.UserSession.GetFilePath(nextPath, false);

							// If we are going to access a folder, we need to make sure the user, and all parents,
							// have read rights, or can access or is owner of that folder
							if (!nextScriptFile.Exists(context.UserSession))
							{
								EffectivePermissions effectivePermissions;
								WebAppExtension.FileIsIndexForVisibleFolder(
									nextPath,
									context.UserSession,
									out nextScriptFile,
									out effectivePermissions);

								// Check read rights if exists
								if (nextScriptFile != null && 
									!effectivePermissions[PermissionBits.FileRead])
								{
									log.Warn(
										"User does not have read permission to {0} or one of the folders in the REST path",
										nextScriptFile.AbsolutePath);
									throw new 
										VirtualFilePermissionException(
											PermissionBits.FileRead, 
											nextScriptFile.AbsolutePath);
								}
							}

							context.GetResponse().NextScriptPath = null;
							context.GetResponse().PreviousScriptPath = pathsSeen.FirstOrDefault();

							if (nextScriptFile == null)
								break;

							// handle circular forwarding
							bool seen = pathsSeen.Contains(nextScriptFile.AbsolutePath);
							pathsSeen.Add(nextScriptFile.AbsolutePath);
							if (seen)
							{
								throw new ServerErrorException(
									"Circular forwarding detected: " + 
									String.Join(" -> ", pathsSeen));
							}

							// check if mime type is supported for JS files, and if so, processes it
							if (nextScriptFile != null && ScriptFileChecks.CanRunScript(
								context.UserSession,
								nextScriptFile,
								context.HttpRequest.Url.AbsolutePath))
							{
								context.JavascriptProcessor.Process(
									context.GetRequest(), 
									context.GetResponse(), 
									nextScriptFile);
							}

							// multi-js stuff, check if delegated further
							nextPath = context.GetResponse().NextScriptPath;
							if (nextPath != null && !nextPath.StartsWith("/"))
								nextPath = VirtualFile.Combine(
									VirtualFile.GetParentPath(nextScriptFile.AbsolutePath), nextPath);
						}
					}

					// Check if RedirectUrl has been set
					// Otherwise either:
					// - DownloadFile has been set to download a file
					// - Stream has been set with response to return
					// - Set no response
					if (context.GetResponse().RedirectUrl != null)
					{
						log.Debug("Redirecting because RedirectUrl is set");
						response.SendRedirect(context.GetResponse().RedirectUrl);
						return true;
					}
					
					stream = context.GetResponse().GetResponseStream();
					IUserSession user = context.UserSession;
					string downloadName = null;
					if (stream != null)
					{
						lastModified = context.GetResponse().GetLastWriteTime();
						responseLength = context.GetResponse().GetLength();
						if (context.GetResponse().Status.HasValue)
							response.StatusCode = context.GetResponse().Status.Value;
						response.ContentType = context.GetResponse().ContentType;
						response.SendHeaders(context.GetResponse().Headers);
						closeDelegate = context.GetResponse().StreamCloseCallback;
					}
					else if (context.GetResponse().DownloadFile != null)
					{
						path = context.GetResponse().DownloadFile;
						if (context.GetResponse().GetForceDownloadVFile() != null)
							user = (IUserSession)context.GetResponse().GetForceDownloadVFile();
						responseLength = 
							context.GetResponse().GetLength();
						if (context.GetResponse().ContentType != null)
							response.ContentType = context.GetResponse().ContentType;
						response.SendHeaders(context.GetResponse().Headers);
						forceDownload = context.GetResponse().ForceDownload;
						downloadName = context.GetResponse().DownloadName;

						// perform download via a redirect to the file
						if (context.GetResponse().DownloadRedirect)
						{
							if (forceDownload)
							{
								path += context.GetResponse()
									.DownloadFile.Contains("?") ? "&" : "?";
								path += ForceDownloadParam;
							}
							log.Debug("Download redirect");
							response.SendRedirect(path);
							return true;
						}
					}
					else
					{
						log.Debug("No response returned by webApp {0}", context.WebApp.Name);
					}

					// The response has either been set, or a stream to return has been set
					// we need to check if it is forceDownload set, to then add as attachment
					if (stream != null)
					{
						if (forceDownload)
						{
							response.SendAttachment(downloadName ?? PathUtil.GetFileName(path),
								context.UserSession.Site.HTTPConfiguration.GetMimeType(PathUtil.GetExtension(path)));
						}
					}
					else
					{
						file = user.GetFilePath(path, false);

						if (forceDownload)
						{
							string delimiter = file.GetAdapter(user).PathDelimiter;
							if (delimiter.Length != 1)
								throw new System.InvalidOperationException("Delimiters must be a single character");
							string fileName = downloadName ?? 
								PathUtil.GetFileName(delimiter[0], file.GetLocation(user));
							response.SendAttachment(fileName,
								user.Site.HTTPConfiguration.GetMimeType(PathUtil.GetExtension(path)));
						}

						// serve a directory listing
						bool listing = false;
						if (file.DirectoryExists(user))
						{
							// add trailing slash to ensure relative file names get served correctly from path
							if (!path.EndsWith("/"))
							{
								log.Debug(
									"Redirecting to append / to URL '" + 
									request.Url.AbsolutePath + "'");

								string newUrl = request.Url.PathAndQuery;
								newUrl = newUrl.Replace(request.Url.AbsolutePath, PathUtil.EnsureTrailingSeparator(request.Url.AbsolutePath));
								response.SendRedirect(newUrl);
								return true;
							}
							listing = true;
						}
						if (listing)
						{
							Filelist(request, response, path, user, file);
							return true;
						}

						// serve a file
						if (!file.Exists(user))
						{
							if (path.EndsWith(ServiceRequestPaths.KeepAliveSuffix))
							{
								stream = new MemoryStream(new byte[0]);
								lastModified = DateTime.Now;
								responseLength = 0;
							}
							else
							{
								log.Warn(
									"File does not exist '" + path + "'");
								throw new NotFoundException(
									"Page not found: " + request.Url.AbsolutePath);
							}
						}
						else 
						{
							lastModified = file.GetModifiedTime(user);
							if (responseLength < 0)
							{
								if (file.IsLengthKnown(user))
									responseLength = file.GetLength(user);
								else 
									responseLength = -1; // unknown length
							}

							// set callback to notify when stream closed
							closeDelegate = delegate(ISession sess, Stream s, Exception ex) {file.NotifyDownloadClosed(sess, s, bytesTransferred, ex);};
							// a HEAD request downloads nothing
							if (request.RawMethod == "HEAD")
								closeDelegate = null;

							// open the file for reading
							stream = file.GetInputStream(user);
						}
					}

					// return not modified? (only if the file has a time and is no newer than the client's
					// copy, to the whole second that an HTTP date holds)
					if (!String.IsNullOrEmpty(request.Headers["if-Modified-Since"]) && lastModified != DateTime.MinValue)
					{
						if (DateTime.Parse(request.Headers["if-Modified-Since"]).CompareTo(
							lastModified.AddTicks(-(lastModified.Ticks % TimeSpan.TicksPerSecond))) >= 0)
						{
							response.StatusCode = HttpStatusCode.NotModified;
						}
					}
					
					if (useLastModified)
						response.SendHeader("Last-modified", lastModified.ToUniversalTime().ToString("r"));
					
					response.ContentLength = responseLength;
					if (responseLength < 0)
						response.Chunked = true;
					response.KeepAliveTimeout = context.UserSession.Site.HTTPConfiguration.GetKeepAliveTimeout();

					// write out the file
					if (response.StatusCode != HttpStatusCode.NotModified)
					{
						Exception ex = null;
						try 
						{
							if (request.RawMethod != "HEAD")
								SendFile(file, stream, response, path, context);
						}
						catch (Exception e)
						{
							ex = e;
						}
						finally 
						{
							// always close the stream
							try 
							{
								stream.Close();
							}
							catch (Exception e)
							{
								log.Warn("failed to close stream: " + e.Message);
							}
						}

						// send close event
						try 
						{ 
							if (stream != null && closeDelegate != null)
								closeDelegate(context.UserSession, stream, ex);
						}
						catch(Exception e)
						{
							log.Error("Error notifying of stream closure: " + e.Message, e);
						}

						// ex should be null on success
						if (ex != null)
							throw ex;

						// increment downloaded file count
						if (request.RawMethod != "HEAD")
							context.UserSession.Site.SiteMonitor.Increment(
								MonitorCounter.FilesDownloaded, MonitorProtocol.HTTP);
					}
				}
			}
			catch (VirtualFileExpiredException )
			{
				throw new GoneException();
			}
			catch (NotFoundException)
			{
				throw;
			}
			catch (InvalidVirtualPathException e)
			{
				log.Warn("Invalid path '" + request.Url.AbsolutePath + "': " + e.Message);
				throw new NotFoundException("Page not found: " + request.Url.AbsolutePath, e);
			}
			catch (VirtualFilePermissionException e)
			{
				log.Warn("Permission problem '" + request.Url.AbsolutePath + "': " + e.Message);
				throw new UnauthorizedException(e.Message, e);
			}
			catch (VirtualNotFoundException e)
			{
				log.Warn("Invalid path '" + request.Url.AbsolutePath + "': " + e.Message);
				throw new NotFoundException("Page not found: " + request.Url.AbsolutePath, e);
			}
			catch (PlugInPermissionException e)
			{
				log.Warn("Permission problem '" + request.Url.AbsolutePath + "': " + e.Message);
				throw new UnauthorizedException("Permission to web-app denied: " + request.Url.AbsolutePath, e);
			}
			catch (UnauthorizedException)
			{
				throw;
			}
			catch (HttpException)
			{
				throw;
			}
			catch (Exception e)
			{
				// just ignore known entities here
				if (!request.Url.AbsolutePath.ToLower().EndsWith("/favicon.ico"))
				{
					log.Warn("Failed to process file '" + 
						request.Url.AbsolutePath + "': " + e.Message);
				}
				throw new InternalServerException("Failed to process file: " + 
					request.Url.AbsolutePath, e);
			}

			return true;
		}

		/// <summary>
		/// Serve up a directory listing as HTML
		/// </summary>
		/// <param name="request">http request</param>
		/// <param name="response">http response</param>
		/// <param name="path">path of file on file system</param>
		/// <param name="session">user session</param>
		/// <param name="file">resource being served</param>
		private void Filelist(HttpRequest request, HttpResponse response, string path, 
			IUserSession session, VirtualFile file)
		{
			string redirectUrl = null;

			if (!path.EndsWith("/"))
			{
				log.Debug("Redirecting to append / to URL '{0}'", request.Url.AbsolutePath);
				redirectUrl = PathUtil.EnsureTrailingSeparator(request.Url.AbsolutePath);
			}
			else if (session.User.HasDefaultWebApp(session.Site))
			{
				string dir = session.User.GetDefaultWebAppPath(session.Site);

				// ensure path has a trailing slash
				dir = PathUtil.EnsureTrailingSeparator(dir);

				log.Debug("Redirecting to user's default web-app {0}", dir);
				redirectUrl = dir;
			}
			else if (session.Site.HTTPConfiguration.HasDefaultWebApp())
			{
				string dir = session.Site.HTTPConfiguration.GetDefaultWebAppPath();

				// ensure path has a trailing slash
				dir = PathUtil.EnsureTrailingSeparator(dir);

				log.Debug("Redirecting to site's {0}", dir);
				redirectUrl = dir;
			}

			if (String.Equals(path, redirectUrl, 
				StringComparison.CurrentCultureIgnoreCase))
			{
				log.Warn("Aborted attempted circular redirect to {0}", path);
				redirectUrl = null;
			}

			if (redirectUrl != null)
			{
				response.SendRedirect(redirectUrl);
				return;
			}

			// return directory listing
			log.Debug("Listing " + file.AbsolutePath);
			String text = GenerateFilelistHtml(
				session, request.Url.AbsolutePath, file);
			byte[] body = System.Text.Encoding.UTF8.GetBytes(text);
			response.ContentLength = body.Length;
			response.ContentType = "text/html";
			response.KeepAliveTimeout = session.Site.HTTPConfiguration.GetKeepAliveTimeout();
			response.WriteContent(
				body, 0, body.Length);
			session.Site.SiteMonitor.Add(MonitorCounter.BytesDownloaded, MonitorProtocol.HTTP, body.Length);
		}

		/// <summary>
		/// Generate the HTML for a file listing from a template
		/// </summary>
		/// <param name="session">the user session</param>
		/// <param name="path">the FTP folder we are listing</param>
		/// <param name="file">the file or folder we are to list</param>
		/// <returns>HTML representing the folder listing</returns>
		private String GenerateFilelistHtml(IUserSession session, String path, VirtualFile file)
		{
			ListingTemplate context = new ListingTemplate();

			// add file listing to context
			List<VirtualFileInfo> list = new List<VirtualFileInfo>(file.GetFileInfos(session, null));
			list.ForEach(delegate(VirtualFileInfo f) { if (f.IsDirectory) f.Name += "/"; });

			// Sort the list so that folders appear first in the UI
			list.Sort(delegate(VirtualFileInfo file1, VirtualFileInfo file2)
				{
					if (file1.IsDirectory && !file2.IsDirectory)
						return -1;
					if (!file1.IsDirectory && file2.IsDirectory)
						return 1;
					return String.Compare(file1.Name, file2.Name);
				});

			context.SetMacro("%FolderPath%", path);

			String folderName;
			if (path == "/")
			{
				folderName = "/";
			}
			else
			{
				// If it is a folder, trim the string off the last slash
				if (path.EndsWith("/"))
				{
					folderName = PathUtil.GetFileName(path.Substring(0, path.Length - 1));
				}
				else
				{
					folderName = PathUtil.GetFileName(path);
				}
			}

			context.SetMacro("%FolderName%", folderName);

			// Add timezone offset
			context.SetMacro("%TimeZoneName%", TimeZone.CurrentTimeZone.StandardName);
			context.SetMacro("%TimeZoneOffset%", TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours);

			return context.GenerateListing(list, session.Site.HTTPConfiguration.GetHTMLListingTemplate());
		}

		private void SendFile(VirtualFile file, Stream stream, HttpResponse response, 
			string filePath, WebAppContext context)
		{
			// asynchronous event to signal write completion
			ManualResetEvent writeCompletedSignal = new ManualResetEvent(false);

			// signal to coordinate reads and writes
			ManualResetEvent readSignal = new ManualResetEvent(true);

			// fetch the buffer to use
			byte[] buffer = new byte[BufferLength];

			ILoggedSession session = (ILoggedSession)context.UserSession;

			// keep track of total bytes written
			bytesTransferred = 0;

			SendState state = new SendState(
				file, writeCompletedSignal, readSignal, stream, buffer, response, context);

			// read and send all the data chunks 
			ThreadPool.QueueUserWorkItem(delegate(object s) 
			{
                try
                {
                    Logger.SetTag(session.LogTag);
                    stalledSince = null;
                	stream.BeginRead(buffer, 0, buffer.Length, 
						OnRead, state);
                }
                catch (Exception e)
                {
                    state.HandleException(e);
                }
                finally
                {
                    Logger.ClearTag();
                }
			}
			);

			// block until write complete
			log.Debug("Waiting for file {0} to be sent", filePath);
			writeCompletedSignal.WaitOne();

			// check if we had an error during the final write
			if (state.Exception != null)
			{
				throw state.Exception;
			}

			log.Debug("File send {0} completed", filePath);
		}

		internal void OnRead(IAsyncResult ar)
		{
			SendState state = null;
			try 
			{
				// set log tag per thread 
				state = (SendState) ar.AsyncState;
				Logger.SetTag(((ILoggedSession)state.Session).LogTag);

				// check for error during this call
				if (state.Exception != null)
				{
					log.Warn(
						"Error occurred - exiting OnRead: " + state.Exception.Message);
					return;
				}

				int bytesRead = state.GetStream().EndRead(ar);
				log.All("Entering wait");

				// wait until the previous write has been performed
				if (!state.WriteSignal().WaitOne(WriteTimeout, false))
				{
					log.Warn("WriteCompletedSignal timeout");
					if (state.Exception == null)
						state.Exception = 
							new IOException("Timeout sending file");
					state.WriteCompleteSignal().Set();
					state.GetStream().Close();
					return;
				}

				log.All("Leaving wait");

				// check we have not read more than the expected content-length
				// possible during dynamic content sends where the feeder stream is not exact
				if (responseLength >= 0 &&
					bytesTransferred > responseLength)
				{
					log.Error("Bytes transferred > responseLength");
					throw new IOException("Bytes read exceeds content-length");
				}

				if ((IsEventStream(state) && bytesRead == 0)
					|| bytesTransferred == responseLength)
				{
					log.Debug(
						"Entire content-length read - exiting read loop (1)");
					state.WriteCompleteSignal().Set();
					state.GetStream().Close();
					return;
				}
				else if (bytesRead > 0)
				{
					// reset the waiting/stalled timer
					stalledSince = null;

					// fetch what we read
					byte[] output = state.GetBuffer();

					// reset signal to say not OK to write
					state.WriteSignal().Reset();

					// create a new read buffer for the next read, since the
					// current one is still to be written

					int readlen;
					if (responseLength >= 0)
						readlen = (int)Math.Min(
							responseLength - bytesTransferred - bytesRead, BufferLength);
					else 
						readlen = BufferLength;

					if (readlen > 0)
					{
						state.SetBuffer(new byte[readlen]);

						log.All("readlen={0},bytesTransferred={1}", readlen, 
							bytesTransferred);

						ThreadPool.QueueUserWorkItem(delegate(object s)
						{
                            try
                            {
                                Logger.SetTag(((ILoggedSession)state.Session).LogTag);
								state.GetStream().BeginRead(state.GetBuffer(), 0, state.GetBuffer().Length, new AsyncCallback(this.OnRead), state);
                            }
                            catch (Exception e)
                            {
                                state.HandleException(e);
                            }
                            finally
                            {
                                Logger.ClearTag();
                            }
						}
						);
					}

					// write (copy) takes no time, so do it synchronously here
					state.Response.WriteContent(output, 0, bytesRead);

					// reset timeout after successful send
					state.HttpSession.Refresh(
						state.Session.Site.HTTPConfiguration.TimeoutHTTP,
						null);

					// increment the sent counter
					bytesTransferred += bytesRead;

					// increment downloaded data counter
					state.Session.Site.SiteMonitor.Add(MonitorCounter.BytesDownloaded,
						MonitorProtocol.HTTP, bytesRead);

					// signal OK for write
					state.WriteSignal().Set();

					if (bytesTransferred == responseLength)
					{
						log.Debug("Entire content-length read - exiting read loop (2)");
						state.WriteCompleteSignal().Set();
						state.GetStream().Close();
					}
				}
				else
				{
					// file may be non-exhausted, with more data pending, i.e. concurrent
					// file upload
					//
					// use stalled timeout to effect read timeout - waiting for write
					int effectiveTimeout = state.Session.Site.Configuration.TimeoutStalled;
					if (stalledSince == null)
					{
						stalledSince = DateTime.Now;
					}
					else if ((DateTime.Now - stalledSince.Value).TotalMilliseconds > effectiveTimeout)
					{
						throw new IOException(
							"Timed out waiting for file to be written before sending (1)");
					}

					if (responseLength > 0 && bytesTransferred < responseLength)
					{
						DateTime dtStart = DateTime.Now;

						if (log.DebugEnabled
							&& (lastRetryLog == null
							|| (DateTime.Now - lastRetryLog.Value).TotalSeconds >= 1))
						{
							log.Debug(
								"Response length: {0}, bytesTransferred: {1}, stream length: {2}. Waiting {3} ms to retry read",
								responseLength, bytesTransferred, state.GetStream().Length, effectiveTimeout);
						}
						while (bytesTransferred >= state.GetStream().Length)
						{
							// file is currently being extended - wait until some data
							// is written - or we time out
							Thread.Sleep(10);

							// check if connection gone
							if (state.Response.RequestContext.IsClosed)
							{
								throw new IOException("HTTP connection is closed - aborting file send");
							}

							// check for timeouts
							if (DateTime.Now.Subtract(dtStart).TotalMilliseconds >=
								effectiveTimeout)
							{
								throw new IOException(
									"Timed out waiting for file to be written before sending (2)");
							}
						}

						int readlen = (int)Math.Min(responseLength - bytesTransferred, BufferLength);
						state.SetBuffer(new byte[readlen]);

						if (log.DebugEnabled
							&& (lastRetryLog == null 
							|| (DateTime.Now - lastRetryLog.Value).TotalSeconds >= 1))
						{
							log.Debug("Retry read: readlen={0},bytesTransferred={1}", readlen,
								bytesTransferred);
							lastRetryLog = DateTime.Now;
						}

						// wait 10 ms until trying again ( until written data - if any)
						Thread.Sleep(10);

						ThreadPool.QueueUserWorkItem(delegate(object s)
						{
                            try
                            {
                                Logger.SetTag(((ILoggedSession)state.Session).LogTag);
								state.GetStream().BeginRead(state.GetBuffer(), 0, state.GetBuffer().Length, new AsyncCallback(this.OnRead), state);
                            }
                            catch (Exception e)
                            {
                                state.HandleException(e);
                            }
                            finally
                            {
                                Logger.ClearTag();
                            }
						}
						);
					}
					else
					{
						// nothing more to read
						state.WriteCompleteSignal().Set();
						state.GetStream().Close();
					}
				}
			} 
			catch (Exception e)
			{
				log.Error("Error occurred sending file: " + e.Message);
				try 
				{
					if (state != null)
						state.HandleException(e);
				} 
				catch(Exception ) {}
			}
			finally 
			{
				// clear log tag per thread
				Logger.ClearTag();
			}
		}

		/// <summary>
		/// Determine if the stream is an event stream
		/// </summary>
		/// <param name="state">stream state</param>
		/// <returns><code>true</code> if event stream, <code>false</code> otherwise</returns>
		private static bool IsEventStream(SendState state)
		{
			EventStream stream = state.GetStream() as EventStream;
			return stream != null && 
				stream.EndsOnEmptyRead();
		}

		/// <summary>
		/// Fetch the file extension for a path
		/// </summary>
		/// <param name="path">path</param>
		/// <returns>extension</returns>
		public static String GetFileExtension(String path)
		{
			int i = path.LastIndexOf('.');
			return i != -1 ? path.Substring(i+1) : null;
		}
		#endregion
#if JINT
		public delegate string KeyLookup(string key);
#endif
	}
}
