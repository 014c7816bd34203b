using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Util.Json;

namespace EnterpriseDT.Net.FtpServer.Extensions.ElFinder {
  /// <summary>
  /// The file operations behind the elFinder connector commands. Targets are elFinder hashes.
  /// </summary>
  public interface IDriver {
    /// <summary>Decodes an elFinder hash into the path it names.</summary>
    FullPath ParsePath(string target);
    /// <summary>open with init=1: the target folder (or the default root) with the client options.</summary>
    ConnectorResult Init(WebAppArgument target);
    /// <summary>open: the folder and its entries, plus the roots' folders when <paramref name="tree"/>.</summary>
    ConnectorResult Open(WebAppArgument target, bool tree);
    /// <summary>tree: the sub-folders of the folder.</summary>
    ConnectorResult Tree(WebAppArgument target);
    /// <summary>parents: the folders from the root down to the folder, with their sub-folders.</summary>
    ConnectorResult Parents(WebAppArgument target);
    /// <summary>mkdir: creates a folder in the target folder.</summary>
    ConnectorResult MakeDir(WebAppArgument target, string name);
    /// <summary>mkfile: creates an empty file in the target folder.</summary>
    ConnectorResult MakeFile(WebAppArgument target, string name);
    /// <summary>rename: renames the target.</summary>
    ConnectorResult Rename(WebAppArgument target, string name);
    /// <summary>rm: deletes the targets (folders with their contents).</summary>
    ConnectorResult Remove(WebAppArgument targets);
    /// <summary>ls: the names of the folder's entries.</summary>
    ConnectorResult List(WebAppArgument target);
    /// <summary>get: the text content of a file.</summary>
    ConnectorResult Get(WebAppArgument target);
    /// <summary>put: replaces the content of a file with text.</summary>
    ConnectorResult Put(WebAppArgument target, string content);
    /// <summary>paste: copies (or moves, when <paramref name="cut"/>) the targets from folder src to folder dst.</summary>
    ConnectorResult Paste(string src, string dst, WebAppArgument targets, bool cut);
    /// <summary>upload: the path, relative to the target's root, where the uploaded file is to be stored.</summary>
    string Upload(WebAppArgument target, WebAppFileArgument file);
    /// <summary>duplicate: copies each target beside itself under a new name.</summary>
    ConnectorResult Duplicate(WebAppArgument targets);
    /// <summary>The elFinder description of the entry at a path relative to the root of <paramref name="root"/>.</summary>
    JsonObject GetFileDTO(FullPath root, string path);
    /// <summary>resize: edits an image.</summary>
    ConnectorResult EditImage(FullPath path, string mode, int x, int y, int width, int height, int degree);
  }
}
