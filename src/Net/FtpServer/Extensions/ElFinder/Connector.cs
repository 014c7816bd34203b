/*
 * Dispatches elFinder protocol requests. Process reads the "cmd" argument and treats the optional
 * "target" as absent when it is blank or "null". It checks the arguments each command needs and
 * hands them to the IDriver, returning the driver's ConnectorResult. A missing argument produces
 * error data from ConnectorHelper instead of an exception. A missing or unrecognised command
 * returns the init data without a current directory. Only "upload" keeps data across calls: a
 * state object passed by reference holds the list of upload paths already handled in the request.
 */
using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Net.FtpServer.Extensions.ElFinder.Response;
using EnterpriseDT.Net.FtpServer.Extensions.ElFinder.DTO;
using EnterpriseDT.Util;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Net.FtpServer.Extensions.ElFinder.Helpers;

namespace EnterpriseDT.Net.FtpServer.Extensions.ElFinder {
  /// <summary>
  /// This class implements behaviour of Connector module
  /// and provides elfinder protocol API.
  /// </summary>
  public class Connector {

    /// <summary>
    /// Debug output is built only when DebugEnabled is set, so the extra ParsePath call in Process
    /// costs nothing when debug logging is off.
    /// </summary>
    private Logger log = Logger.GetLogger("Connector");
    /// <summary>
    /// Every command except "file" and "resize" returns whatever this driver returns; the connector
    /// itself only reads and validates arguments.
    /// </summary>
    private IDriver driver;

    /// <summary>
    /// This constructor create new <c>Connector</c> instance.
    /// </summary>
    public Connector(IDriver driver) {
      // The driver is not checked for null here; a null driver would only fail once a command
      // reaches it.
      this.driver = driver;
    }

    /// <summary>
    /// Processes web request and returns connector result.
    /// </summary>
    public ConnectorResult Process(OrderedDictionary<string, WebAppArgument> arguments, ref object state) {
      // GetArgument returns null for an absent key, so IsMissingArgument covers both an absent key
      // and a blank value.
      WebAppArgument cmdArgument = GetArgument(arguments, "cmd");

      // An empty or whitespace-only cmd, such as "  ", takes this branch.
      if (IsMissingArgument(cmdArgument)) {
        // received empty command parameter
        // plugin work in init mode
        return ConnectorHelper.CreateOpenDataWithoutCwd();
      }

      string cmd = cmdArgument.Value;

      // get target argument.
      WebAppArgument targetArgument = GetArgument(arguments, "target");
      // The comparison ignores case, so "NULL" or "Null" also clears the target, and commands that
      // need one then report it as missing.
      if (IsMissingArgument(targetArgument) || targetArgument.Value.ToLower() == "null") {
        // Missing or null argument.
        targetArgument = null;
      }

      if (log.DebugEnabled) {
        // ParsePath can throw for a malformed target; the catch logs the command alone so that
        // logging never aborts the request.
        try {
          log.Debug("Processing elFinder command: cmd={0}, target={1}", cmdArgument.Value,
            targetArgument != null ? driver.ParsePath(targetArgument.Value).ToString() : "none");
        } catch {
          log.Debug("Processing elFinder command: cmd={0}", cmdArgument.Value);
        }
      }

      WebAppFileArgument uploadArgument;

      switch (cmd) {
        // open a folder to get its content
        case "open": {
            WebAppArgument init = GetArgument(arguments, "init");
            // With init=1 the driver is called even when targetArgument is null, so Init must
            // accept a missing target.
            if (!IsMissingArgument(init) && init.Value == "1") {
              return driver.Init(targetArgument);
            }

            if (targetArgument == null) {
              return ConnectorHelper.CreateMissingArgumentData("target");
            }

            WebAppArgument tree = GetArgument(arguments, "tree");
            // The tree flag is true only for the exact value "1"; values like "true" or "yes" give
            // false.
            return driver.Open(targetArgument, !IsMissingArgument(tree) && tree.Value == "1");
          }

        // get subfolders
        case "tree": {
            if (targetArgument == null) {
              return ConnectorHelper.CreateMissingArgumentData("target");
            }
            return driver.Tree(targetArgument);
          }

        // get parents
        case "parents": {
            if (targetArgument == null) {
              return ConnectorHelper.CreateMissingArgumentData("target");
            }
            return driver.Parents(targetArgument);
          }

        // create directory
        case "mkdir": {
            if (targetArgument == null) {
              return ConnectorHelper.CreateMissingArgumentData("target");
            }
            WebAppArgument name = GetArgument(arguments, "name");
            if (IsMissingArgument(name)) {
              return ConnectorHelper.CreateMissingArgumentData("name");
            }

            return driver.MakeDir(targetArgument, name.Value);
          }

        // create empty file
        case "mkfile": {
            if (targetArgument == null) {
              return ConnectorHelper.CreateMissingArgumentData("target");
            }
            WebAppArgument name = GetArgument(arguments, "name");
            if (IsMissingArgument(name)) {
              return ConnectorHelper.CreateMissingArgumentData("name");
            }
            return driver.MakeFile(targetArgument, name.Value);
          }

        // Rename fil or folder
        case "rename": {
            if (targetArgument == null) {
              return ConnectorHelper.CreateMissingArgumentData("target");
            }
            WebAppArgument name = GetArgument(arguments, "name");
            if (IsMissingArgument(name)) {
              return ConnectorHelper.CreateMissingArgumentData("name");
            }
            return driver.Rename(targetArgument, name.Value);
          }

        // remove file(s) or folder(s)
        case "rm": {
            WebAppArgument targets = GetArgument(arguments, "targets");
            // Only the presence of targets is checked, and the whole argument, not its Value, goes
            // to the driver; the same applies to duplicate.
            if (targets == null) {
              return ConnectorHelper.CreateMissingArgumentData("targets");
            }
            return driver.Remove(targets);
          }

        // list directoryc content, only names
        case "ls": {
            if (targetArgument == null) {
              return ConnectorHelper.CreateMissingArgumentData("target");
            }
            return driver.List(targetArgument);
          }

        // get file content
        case "get": {
            if (targetArgument == null) {
              return ConnectorHelper.CreateMissingArgumentData("target");
            }
            return driver.Get(targetArgument);
          }

        // save text file contents
        case "put": {
            if (targetArgument == null) {
              return ConnectorHelper.CreateMissingArgumentData("target");
            }

            WebAppArgument content = GetArgument(arguments, "content");
            if (IsMissingArgument(content)) {
              return ConnectorHelper.CreateMissingArgumentData("content");
            }
            return driver.Put(targetArgument, content.Value);
          }

        // copy/move files and folders
        case "paste": {
            WebAppArgument targets = GetArgument(arguments, "targets");
            if (targets == null) {
              return ConnectorHelper.CreateMissingArgumentData("targets");
            }
            WebAppArgument src = GetArgument(arguments, "src");
            if (IsMissingArgument(src)) {
              return ConnectorHelper.CreateMissingArgumentData("src");
            }
            WebAppArgument dst = GetArgument(arguments, "dst");
            if (IsMissingArgument(dst)) {
              return ConnectorHelper.CreateMissingArgumentData("dst");
            }

            WebAppArgument cut = GetArgument(arguments, "cut");
            // cut is true only for the exact value "1", which selects a move; any other value, or
            // no value, selects a copy.
            return driver.Paste(src.Value, dst.Value, targets, !IsMissingArgument(cut) && cut.Value == "1");
          }

        // upload file
        case "upload": {
            if (targetArgument == null) {
              return ConnectorHelper.CreateMissingArgumentData("target");
            }
            WebAppArgument upload = GetArgument(arguments, "upload[]");
            // The upload[] argument must carry at least one unnamed sub-item; only the last of
            // them, at index UnnamedSubItemCount - 1, is uploaded below.
            if (upload == null || upload.UnnamedSubItemCount == 0) {
              return ConnectorHelper.CreateMissingArgumentData("upload[]");
            }

            // Process upload of last file only.
            uploadArgument = (WebAppFileArgument)upload[upload.UnnamedSubItemCount - 1];

            // Do upload.
            string dirPath = driver.Upload(targetArgument, uploadArgument);

            // Look up list of target directories already updated.
            List<string> processedDirs;
            // On the first upload of a request the state is null, so the new list is stored
            // through the ref parameter and the caller can pass it back on later calls.
            if (state == null) {
              state = processedDirs = new List<string>();
            } else {
              // The cast assumes the state was created by the branch above; any other object in
              // state would throw InvalidCastException.
              processedDirs = (List<string>)state;
            }

            // Add new target directory to set.
            bool renamed = !processedDirs.Contains(dirPath);
            // Example: the first call returns dirPath "d" and the list is empty, so "d" is added,
            // renamed is true, the loop skips "d" and Added stays empty. A later call with the
            // same state and the same "d" gives renamed false, so "d" is listed.
            if (renamed) {
              processedDirs.Add(dirPath);
            }

            // Create reponse.  Need DTO for directory listing.
            AddResponse addResponse = new AddResponse();
            // targetPath supplies both the parent used for each DTO and the root used to make
            // dirPath absolute for UploadFilePath.
            FullPath targetPath = driver.ParsePath(targetArgument.Value);
            foreach (string path in processedDirs) {
              if (renamed && path == dirPath) {
                // Skip since wrong path is used for uploaded file.
                continue;
              }
              // Every path collected so far in this request is listed, not just the current one,
              // so repeated calls return the accumulated set.
              addResponse.Added.Add(driver.GetFileDTO(targetPath, path));
            }

            // Store new target path for upload response.
            return new ConnectorResult(addResponse) {
              UploadFilePath = targetPath.Root.GetAbsolutePath(dirPath)
            };
          }

        // duplicate files
        case "duplicate": {
            WebAppArgument targets = GetArgument(arguments, "targets");
            if (targets == null) {
              return ConnectorHelper.CreateMissingArgumentData("targets");
            }

            return driver.Duplicate(targets);
          }

        // file download
        case "file": {
            if (targetArgument == null) {
              return ConnectorHelper.CreateMissingArgumentData("target");
            }
            // The result carries no data, only DownloadFilePath. The cast throws
            // InvalidCastException if ParsePath returns a FullPath that is not a VirtualFileNode.
            ConnectorResult result = new ConnectorResult(null);

            // Download file.
            result.DownloadFilePath =
                ((VirtualFileNode)driver.ParsePath(targetArgument.Value)).VirtualPath.AbsoluteLocalPath;

            return result;
          }

        // image editing
        case "resize": {
            // Like the other commands, this one guards against a missing target or mode. The
            // numeric arguments are parsed with int.Parse and default to 0 when absent.
            if (targetArgument == null) {
              return ConnectorHelper.CreateMissingArgumentData("target");
            }
            // The target is parsed before mode is checked, so an unparsable target fails with an
            // exception even when mode is also missing.
            FullPath path = driver.ParsePath(targetArgument.Value);

            WebAppArgument modeArgument = GetArgument(arguments, "mode");
            if (IsMissingArgument(modeArgument)) {
              return ConnectorHelper.CreateMissingArgumentData("mode");
            }
            string mode = modeArgument.Value;
            // ContainsKey only checks that the key exists. A present but empty or non-numeric
            // value, such as "10px", makes int.Parse throw instead of defaulting to 0.
            int degree = arguments.ContainsKey("degree") ? int.Parse(arguments["degree"].Value) : 0;
            int width = arguments.ContainsKey("width") ? int.Parse(arguments["width"].Value) : 0;
            int height = arguments.ContainsKey("height") ? int.Parse(arguments["height"].Value) : 0;
            int x = arguments.ContainsKey("x") ? int.Parse(arguments["x"].Value) : 0;
            int y = arguments.ContainsKey("y") ? int.Parse(arguments["y"].Value) : 0;

            return driver.EditImage(path, mode, x, y, width, height, degree);
          }

        default: {
            // An unrecognised command gets the same init response as a missing one rather than an
            // error.
            return ConnectorHelper.CreateOpenDataWithoutCwd();
          }
      }
    }



    private WebAppArgument GetArgument(OrderedDictionary<string, WebAppArgument> arguments, string name) {
      WebAppArgument argument;
      // TryGetValue avoids the exception the indexer would throw for an absent key.
      if (arguments.TryGetValue(name, out argument)) {
        return argument;
      }

      return null;
    }

    private bool IsMissingArgument(WebAppArgument argument) {
      // A present argument whose value is null, empty or whitespace-only counts as missing, the
      // same as an absent one.
      return argument == null || argument.Value == null || argument.Value.Trim() == "";
    }

  }
}
