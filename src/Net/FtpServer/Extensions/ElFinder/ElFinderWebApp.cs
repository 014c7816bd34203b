using System;
using System.Collections.Generic;
using System.IO;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Json;
using System.Linq;
using EnterpriseDT.Net.FtpServer.Extensions.ElFinder.Response;
using EnterpriseDT.Net.FtpServer.Extensions.ElFinder.DTO;
using EnterpriseDT.Net.FtpServer.Extensions.ElFinder.Helpers;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.FtpServer.Utility;

namespace EnterpriseDT.Net.FtpServer.Extensions.ElFinder {
  /// <summary>
  /// Implementes elFinder backend connector for web user interface.
  /// </summary>
  public class ElFinderWebApp : WebAppExtension {

    #region Private Members
    private Logger log = Logger.GetLogger("ElFinderWebApp");
    private Connector connector;
    private IObjectProvider objectProvider;
    #endregion

    /// <summary>
    /// Constructor of <c>ElFinderWebApp</c>
    /// </summary>
    public ElFinderWebApp() {
    }

    /// <summary>
    /// Initializes <c>ElFinderWebApp</c> with plug-in information.
    /// </summary>
    /// <param name="info">Plug-in information.</param>
    public override void Initialize(IPlugInInfo info) {
      base.Initialize(info);

      objectProvider = info.ObjectProvider;
    }

    /// <summary>
    /// Fires when user is logged in.
    /// </summary>
    /// <param name="session">Session for logged in user.</param>
    public override void OnLoggedIn(ISession session) {
      base.OnLoggedIn(session);

      // Create new driver handle for this session.
      connector = null;
    }

    /// <summary>
    /// Builds the connector for the current session, with the user's home directory mounted as the
    /// only root. Runs lazily on the first request after login, because OnLoggedIn clears the
    /// connector.
    /// </summary>
    private void InitDriver() {
      VirtualFileSystemProvider mgr = ((Server)objectProvider.GetObject("server"))
          .DataStore;
      ElFinderDriver driver = new ElFinderDriver(this, mgr, Session);

      // Create root.
      SetRoot(mgr, driver, Session.FullHomePath);

      connector = new Connector(driver);
    }

    private void SetRoot(VirtualFileSystemProvider mgr, ElFinderDriver driver, string root) {
      // Mount home directory as root.
      VirtualFile directory = mgr.GetFile(Session, root);
      // The alias shown in the browser is the path relative to the user's root, so absolute server
      // paths do not appear in the file manager.
      string rootPath = Session.GetUserRootRelativePath(root);
      // Always use slash as root.
      rootPath = PathUtil.EnsureTrailingSeparator(rootPath);
      VirtualRoot rootNode = new VirtualRoot(Session, directory, rootPath);
      rootNode.Alias = rootPath;
      driver.AddRoot(rootNode);
    }

    /// <summary>
    /// Processes incoming request.
    /// </summary>
    /// <param name="request">Web application request.</param>
    /// <param name="response">Web application response.</param>
    public override void Process(WebAppRequest request, WebAppResponse response) {
      // Checking for null here rebuilds the driver on the first request after each login, so it is
      // bound to the new session and not to a previous one.
      if (connector == null) {
        InitDriver();
      }

      string connectorPath = VirtualPath.Join(Path, "elfinder").ToLower();
      // Only requests to "<app path>/elfinder" go to the connector, compared without regard to
      // case. Any other path falls through to the base web app handling.
      if (request.Uri.AbsolutePath.ToLower() == connectorPath) {
        string syncToken = request["syncToken"];
        string validSyncToken = Session.Tags["syncToken"].ToString();
        // Every connector command must echo the per-session sync token. Any mismatch, including a
        // missing token, stops the request with an exception before any file operation runs.
        if (syncToken != validSyncToken) {
          log.Warn("Mismatching CSRF sync-tokens");
          throw new UnauthorizedException("Anti CSRF token is missing or does not match");
        }

        ConnectorResult result;
        try {
          result = Process(request);
        } catch (UnsupportedOperationException e) {
          log.Error(e);

          // Found path to file.
          if (e.VirtualPath != null) {
            result = ConnectorHelper.CreateErrorData("errNoArchive", Session.GetUserRootRelativePath(e.VirtualPath.AbsoluteLocalPath));
          } else {
            result = ConnectorHelper.CreateErrorData("errNoArchive");
          }
        } catch (VirtualFileSystemException e) {
          log.Error(e);

          // Found path to file.
          if (e.VirtualPath != null) {
            result = ConnectorHelper.CreateErrorData("errAccess", Session.GetUserRootRelativePath(e.VirtualPath.AbsoluteLocalPath));
          } else {
            result = ConnectorHelper.CreateErrorData("errAccess");
          }
        } catch (Exception e) {
          log.Error(e);

          result = ConnectorHelper.CreateErrorData();
        }

        // A download result takes priority over JSON data. A result with neither sets no response
        // body.
        if (result.DownloadFilePath != null) {
          // Force download instead of inline.
          response.DownloadFile = result.DownloadFilePath;
          response.ForceDownload = true;
        } else if (result.Data != null) {
          response.SetResponseText(JsonSerializer.SerializeObject(result.Data));
          // The JSON is sent as text/html, not application/json; change this only together with
          // the browser side.
          response.ContentType = "text/html";
        }
      } else {
        base.Process(request, response);
      }
    }

    /// <summary>
    /// Returns upload path for request.
    /// </summary>
    /// <param name="request">Web application request.</param>
    /// <param name="fileArgument">File argument</param>
    /// <returns>Corresponding upload path.</returns>
    public override string GetUploadPath(WebAppRequest request, WebAppFileArgument fileArgument) {
      // Runs the upload command to learn where the file should be stored. The storage path comes
      // from the connector result, not from the file argument.
      ConnectorResult result = Process(request);
      if (result.UploadFilePath == null) {
        throw new WebAppException("No upload-path provided");
      }

      return result.UploadFilePath;
    }

    /// <summary>
    /// Sets upload file response.
    /// </summary>
    /// <param name="request">Web xwpplication request.</param>
    /// <param name="response">Web application response.</param>
    /// <returns>Resulting web application response.</returns>
    public override void SetUploadResponse(WebAppRequest request, WebAppResponse response) {
      // Called once per uploaded file in a multi-file request. Files already added are carried in
      // response.Tag, so each reply lists every file so far.
      AddResponse addResponse = (AddResponse)Process(request).Data;

      if (response.Tag != null) {
        ((AddResponse)response.Tag).Added.AddRange(addResponse.Added);
        addResponse = (AddResponse)response.Tag;
      }

      response.SetResponseText(JsonSerializer.SerializeObject(addResponse));
      response.ContentType = "text/html";

      // Store intermediate results in tag.
      response.Tag = addResponse;
    }

    /// <summary>
    /// Called when an error occurs during upload.
    /// </summary>
    /// <param name="request">Web request.</param>
    /// <param name="response">Web response.</param>
    /// <param name="ex">Exception causing the error.</param>
    /// <returns>True if to use default error handling.
    /// False to prevent default error handling.</returns>
    public override bool OnUploadError(WebAppRequest request, WebAppResponse response, Exception ex) {
      string error;
      
      // Maps upload exceptions to elFinder error codes. A quota failure is reported as a file-size
      // error.
      if (ex is VirtualFilePermissionException) {
        error = "errPerm";
      } else if (ex is VirtualFileNotFoundException) {
        error = "errFileNotFound";
      } else if (ex is VirtualDirectoryNotFoundException) {
        error = "errFolderNotFound";
      } else if (ex is InvalidVirtualPathException) {
        error = "errInvName";
      } else if (ex is QuotaException) {
        error = "errUploadFileSize";
      } else {
        error = "error";
      }

      ConnectorResult result = ConnectorHelper.CreateErrorData(error);
      response.SetResponseText(JsonSerializer.SerializeObject(result.Data));
      response.ContentType = "text/html";
      // Returns true, so default error handling still runs after the error text has been set.
      return true;
    }


    private ConnectorResult Process(WebAppRequest request) {
      // Query-string arguments win whenever any are present; the POST body is read only when the
      // query string is empty.
      OrderedDictionary<string, WebAppArgument> arguments = request.GetArguments.Count > 0 ? request.GetArguments : request.PostArguments;
      // State is passed through by reference so the upload command can keep its directory list
      // across the files of one request.
      object state = request.State;
      ConnectorResult result = connector.Process(arguments, ref state);
      request.State = state;
      return result;
    }

  }
}
