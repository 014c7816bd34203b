/*
 * Carries out elFinder connector commands on the virtual file system for one session. Each command
 * turns the client's target hashes into VirtualFileNode objects through ParsePath, which asks each
 * mounted root in turn, and runs the file operation with the session. It then builds the JSON
 * reply, usually from Describe's entry descriptions. Expected failures such as a bad name, an
 * existing entry or a root target come back as elFinder error keys through
 * ConnectorHelper.CreateErrorData; other failures propagate as exceptions. AddRoot must be called
 * at least once before Init, because Init falls back to the first root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.FtpServer.Http;
using EnterpriseDT.Net.FtpServer.Extensions.ElFinder.Helpers;
using EnterpriseDT.Util;
using EnterpriseDT.Util.Debug;
using EnterpriseDT.Util.Json;

namespace EnterpriseDT.Net.FtpServer.Extensions.ElFinder {
  /// <summary>
  /// The elFinder driver over the virtual file system: every command runs as the session's user, so the
  /// file system's permission checks apply. The first root added is the default.
  /// </summary>
  public class ElFinderDriver : IDriver {
    private static readonly Logger log = Logger.GetLogger("VirtualFileSystemDriver");

    private WebAppExtension webApp;
    private VirtualFileSystemProvider fileSystem;
    private ISession session;
    /// <summary>
    /// Mount order matters: a root's index sets its volume id and the hash prefix it answers to,
    /// and index 0 is the fallback folder of Init.
    /// </summary>
    private List<VirtualRoot> roots = new List<VirtualRoot>();

    /// <summary>
    /// Creates a driver for the web app's session.
    /// </summary>
    internal ElFinderDriver(WebAppExtension webApp, VirtualFileSystemProvider fileSystem, ISession session) {
      this.webApp = webApp;
      this.fileSystem = fileSystem;
      this.session = session;
    }

    /// <summary>
    /// Mounts a root; the first is the default one.
    /// </summary>
    public void AddRoot(VirtualRoot root) {
      // The first root gets "v1_", the second "v2_", and so on, so every mounted root has a
      // distinct volume id.
      root.VolumeId = "v" + (roots.Count + 1) + "_";
      roots.Add(root);
    }

    /// <inheritdoc/>
    public FullPath ParsePath(string target) {
      // The first root whose DecodeHash accepts the hash wins; if no root accepts it, the lookup
      // throws instead of returning null.
      foreach (VirtualRoot root in roots) {
        string relativePath = root.DecodeHash(target);
        if (relativePath != null) {
          return new VirtualFileNode(root, relativePath);
        }
      }
      throw new VirtualFileNotFoundException("Unknown elFinder target {0}", target);
    }

    /// <inheritdoc/>
    public ConnectorResult Init(WebAppArgument target) {
      VirtualFileNode cwd = null;
      // The target is optional on init. A target that cannot be resolved or is not a folder
      // quietly falls back to the top of the first root. Only VirtualFileSystemException is caught
      // here; other exceptions reach the caller.
      if (target != null) {
        try {
          cwd = Node(target.Value);
          if (!cwd.File.DirectoryExists(session)) {
            cwd = null;
          }
        } catch (VirtualFileSystemException e) {
          log.Debug("Opening the default root instead of {0}: {1}", target.Value, e.Message);
        }
      }
      if (cwd == null) {
        // With no roots mounted this indexing throws, so a driver needs at least one AddRoot
        // before Init.
        cwd = new VirtualFileNode(roots[0], "");
      }
      // Init always asks for the tree, so the reply lists every root as well as the folder's
      // contents.
      JsonObject data = OpenData(cwd, true);
      data["api"] = ConnectorHelper.ApiVersion;
      data["uplMaxSize"] = "0";
      data["netDrivers"] = new JsonArray();
      return new ConnectorResult(data);
    }

    /// <inheritdoc/>
    public ConnectorResult Open(WebAppArgument target, bool tree) {
      VirtualFileNode cwd = Node(target.Value);
      // Unlike Init, Open does not fall back: a target that is not a folder yields
      // errFolderNotFound with the root alias and relative path.
      if (!cwd.File.DirectoryExists(session)) {
        return ConnectorHelper.CreateErrorData("errFolderNotFound", DisplayPath(cwd));
      }
      return new ConnectorResult(OpenData(cwd, tree));
    }

    /// <inheritdoc/>
    public ConnectorResult Tree(WebAppArgument target) {
      VirtualFileNode folder = Node(target.Value);
      JsonArray tree = new JsonArray();
      // Only sub-folders are returned, and the target folder itself is left out.
      foreach (VirtualFileNode child in Children(folder, true)) {
        tree.Add(Describe(child));
      }
      return Result("tree", tree);
    }

    /// <inheritdoc/>
    public ConnectorResult Parents(WebAppArgument target) {
      VirtualFileNode folder = Node(target.Value);
      JsonArray tree = new JsonArray();
      // Each folder from the target up to the root, with its sub-folders.
      while (true) {
        tree.Add(Describe(folder));
        foreach (VirtualFileNode child in Children(folder, true)) {
          tree.Add(Describe(child));
        }
        if (folder.IsRoot) {
          break;
        }
        folder = Parent(folder);
      }
      return Result("tree", tree);
    }

    /// <inheritdoc/>
    public ConnectorResult MakeDir(WebAppArgument target, string name) {
      VirtualFileNode folder = Node(target.Value);
      if (!IsValidName(name)) {
        return ConnectorHelper.CreateErrorData("errInvName", name);
      }
      VirtualFileNode dir = Child(folder, name);
      // Exists covers both files and folders, so a file that already has the name also blocks the
      // new folder.
      if (dir.File.Exists(session)) {
        return ConnectorHelper.CreateErrorData("errExists", name);
      }
      dir.File.CreateDirectory(session);
      return Result("added", List(Describe(dir)));
    }

    /// <inheritdoc/>
    public ConnectorResult MakeFile(WebAppArgument target, string name) {
      VirtualFileNode folder = Node(target.Value);
      if (!IsValidName(name)) {
        return ConnectorHelper.CreateErrorData("errInvName", name);
      }
      VirtualFileNode file = Child(folder, name);
      if (file.File.Exists(session)) {
        return ConnectorHelper.CreateErrorData("errExists", name);
      }
      // Opening in Create mode and closing at once leaves an empty file.
      file.File.GetOutputStream(session, VirtualFileMode.Create).Dispose();
      return Result("added", List(Describe(file)));
    }

    /// <inheritdoc/>
    public ConnectorResult Rename(WebAppArgument target, string name) {
      VirtualFileNode node = Node(target.Value);
      if (!IsValidName(name)) {
        return ConnectorHelper.CreateErrorData("errInvName", name);
      }
      // A root has no parent to rename within, so the request is refused.
      if (node.IsRoot) {
        return ConnectorHelper.CreateErrorData("errPerm");
      }
      // The new name stays in the same parent folder; the reply reports the old hash as removed
      // and the new entry as added.
      VirtualFileNode renamed = Child(Parent(node), name);
      if (renamed.File.Exists(session)) {
        return ConnectorHelper.CreateErrorData("errExists", name);
      }
      node.File.MoveTo(session, renamed.File);
      JsonObject data = new JsonObject();
      data["added"] = List(Describe(renamed));
      data["removed"] = List(node.Hash);
      return new ConnectorResult(data);
    }

    /// <inheritdoc/>
    public ConnectorResult Remove(WebAppArgument targets) {
      JsonArray removed = new JsonArray();
      // Targets are handled in order. A root target returns errPerm at once, and the entries
      // already deleted stay deleted and are not reported in the reply.
      foreach (string hash in Values(targets)) {
        VirtualFileNode node = Node(hash);
        if (node.IsRoot) {
          return ConnectorHelper.CreateErrorData("errPerm");
        }
        Delete(node.File);
        removed.Add(node.Hash);
      }
      return Result("removed", removed);
    }

    /// <inheritdoc/>
    public ConnectorResult List(WebAppArgument target) {
      VirtualFileNode folder = Node(target.Value);
      JsonObject list = new JsonObject();
      foreach (VirtualFileNode child in Children(folder, false)) {
        // The reply maps each entry's hash to its bare name, for files and folders alike.
        list[child.Hash] = VirtualFile.GetName(child.ToString());
      }
      return Result("list", list);
    }

    /// <inheritdoc/>
    public ConnectorResult Get(WebAppArgument target) {
      VirtualFileNode node = Node(target.Value);
      // The whole file is read into memory as UTF-8 text.
      using (Stream input = node.File.GetInputStream(session))
      using (StreamReader reader = new StreamReader(input, Encoding.UTF8)) {
        return Result("content", reader.ReadToEnd());
      }
    }

    /// <inheritdoc/>
    public ConnectorResult Put(WebAppArgument target, string content) {
      VirtualFileNode node = Node(target.Value);
      // UTF8Encoding(false) writes no byte order mark; Create mode replaces the file's earlier
      // content.
      byte[] bytes = new UTF8Encoding(false).GetBytes(content);
      using (Stream output = node.File.GetOutputStream(session, VirtualFileMode.Create)) {
        output.Write(bytes, 0, bytes.Length);
      }
      return Result("changed", List(Describe(node)));
    }

    /// <inheritdoc/>
    public ConnectorResult Paste(string src, string dst, WebAppArgument targets, bool cut) {
      // The src argument is not read; the source root of each item comes from its own hash.
      VirtualFileNode destination = Node(dst);
      if (!destination.File.DirectoryExists(session)) {
        return ConnectorHelper.CreateErrorData("errFolderNotFound", DisplayPath(destination));
      }
      JsonArray added = new JsonArray();
      JsonArray removed = new JsonArray();
      foreach (string hash in Values(targets)) {
        VirtualFileNode node = Node(hash);
        string name = VirtualFile.GetName(node.ToString());
        VirtualFileNode copy = Child(destination, name);
        // Clients are told copyOverwrite is 0, so a name already present in the destination aborts
        // the paste. Items handled before it stay moved or copied.
        if (copy.File.Exists(session)) {
          return ConnectorHelper.CreateErrorData("errExists", name);
        }
        if (cut) {
          // Moving a root is refused; copying one is not checked here.
          if (node.IsRoot) {
            return ConnectorHelper.CreateErrorData("errPerm");
          }
          node.File.MoveTo(session, copy.File);
          removed.Add(node.Hash);
        } else {
          Copy(node.File, copy.File);
        }
        added.Add(Describe(copy));
      }
      JsonObject data = new JsonObject();
      data["added"] = added;
      data["removed"] = removed;
      return new ConnectorResult(data);
    }

    /// <inheritdoc/>
    public string Upload(WebAppArgument target, WebAppFileArgument file) {
      VirtualFileNode folder = Node(target.Value);
      // The client's file name is combined under "/" and only the name part is kept, then it
      // passes the same checks as names for new entries.
      string name = VirtualFile.GetName(VirtualFile.CombinePath("/", file.FileName));
      if (!IsValidName(name)) {
        throw new InvalidVirtualPathException("Invalid upload file name {0}", file.FileName);
      }
      if (!folder.File.DirectoryExists(session)) {
        throw new VirtualDirectoryNotFoundException(folder.ToString());
      }
      // No data is written here: the caller gets the path, relative to the folder's root, at which
      // to store the upload.
      return Child(folder, name).RelativePath;
    }

    /// <inheritdoc/>
    public ConnectorResult Duplicate(WebAppArgument targets) {
      JsonArray added = new JsonArray();
      foreach (string hash in Values(targets)) {
        VirtualFileNode node = Node(hash);
        if (node.IsRoot) {
          return ConnectorHelper.CreateErrorData("errPerm");
        }
        VirtualFileNode parent = Parent(node);
        string name = VirtualFile.GetName(node.ToString());
        // Folders get no extension split. Path.GetExtension takes only the last suffix, so
        // "archive.tar.gz" yields "archive.tar copy 1.gz" and "docs" yields "docs copy 1".
        string extension = node.File.DirectoryExists(session) ? "" : System.IO.Path.GetExtension(name);
        string stem = name.Substring(0, name.Length - extension.Length);
        VirtualFileNode copy;
        int i = 1;
        // "a.txt" gives "a copy 1.txt", or the first free higher number.
        do {
          copy = Child(parent, stem + " copy " + i++ + extension);
        } while (copy.File.Exists(session));
        Copy(node.File, copy.File);
        added.Add(Describe(copy));
      }
      return Result("added", added);
    }

    /// <inheritdoc/>
    public JsonObject GetFileDTO(FullPath root, string path) {
      return Describe(new VirtualFileNode(root.Root, path));
    }

    /// <inheritdoc/>
    public ConnectorResult EditImage(FullPath path, string mode, int x, int y, int width, int height, int degree) {
      // No image library is available to the server, so image editing is turned off in the client options
      // and refused here.
      return ConnectorHelper.CreateErrorData("errUsupportType", DisplayPath(path));
    }

    private VirtualFileNode Node(string hash) {
      // The cast holds because ParsePath only ever returns a VirtualFileNode or throws.
      return (VirtualFileNode)ParsePath(hash);
    }

    private static VirtualFileNode Child(VirtualFileNode folder, string name) {
      // At a root the relative path is the name alone; otherwise it is joined with "/", so "a/b"
      // plus "c" gives "a/b/c".
      return new VirtualFileNode(folder.Root, folder.IsRoot ? name : folder.RelativePath + "/" + name);
    }

    private static VirtualFileNode Parent(VirtualFileNode node) {
      // The path is cut at the last "/", so "a/b/c" gives "a/b", and a single segment such as "a"
      // gives "", the root.
      int i = node.RelativePath.LastIndexOf('/');
      return new VirtualFileNode(node.Root, i < 0 ? "" : node.RelativePath.Substring(0, i));
    }

    private static bool IsValidName(string name) {
      // Null, blank, "." and "..", and any name holding "/" or "\" are rejected, so a valid name
      // is always exactly one path segment.
      return !string.IsNullOrWhiteSpace(name) && name != "." && name != ".." &&
          name.IndexOf('/') < 0 && name.IndexOf('\\') < 0;
    }

    private static JsonArray List(object item) {
      JsonArray list = new JsonArray();
      list.Add(item);
      return list;
    }

    private static ConnectorResult Result(string name, object value) {
      JsonObject data = new JsonObject();
      data[name] = value;
      return new ConnectorResult(data);
    }

    /// <summary>
    /// The values of a multi-valued argument (targets[]), or its single value.
    /// </summary>
    private static List<string> Values(WebAppArgument argument) {
      List<string> values = new List<string>();
      // An argument sent as targets[] carries sub-items; otherwise its single value is used. A
      // null or empty value yields an empty list, so such a command does nothing and reports
      // nothing.
      if (argument.UnnamedSubItemCount > 0) {
        foreach (WebAppArgument item in argument.GetUnnamedSubItems()) {
          values.Add(item.Value);
        }
      } else if (!string.IsNullOrEmpty(argument.Value)) {
        values.Add(argument.Value);
      }
      return values;
    }

    private string DisplayPath(FullPath path) {
      // Client-facing paths start with the root's alias instead of its real location.
      return VirtualFile.CombinePath(path.Root.Alias, path.RelativePath);
    }

    private List<VirtualFileNode> Children(VirtualFileNode folder, bool foldersOnly) {
      List<VirtualFileNode> children = new List<VirtualFileNode>();
      // Entries keep the order of the file system's listing, and each child is rebuilt from the
      // folder's relative path and the entry name.
      foreach (VirtualFileInfo info in folder.File.GetFileInfos(session, null)) {
        if (foldersOnly && !info.IsDirectory) {
          continue;
        }
        children.Add(Child(folder, info.Name));
      }
      return children;
    }

    private JsonObject OpenData(VirtualFileNode cwd, bool tree) {
      JsonArray files = new JsonArray();
      // With tree set, every root is described ahead of the folder's own entries, so the client
      // can draw its volume tree.
      if (tree) {
        foreach (VirtualRoot root in roots) {
          files.Add(Describe(new VirtualFileNode(root, "")));
        }
      }
      foreach (VirtualFileNode child in Children(cwd, false)) {
        files.Add(Describe(child));
      }
      JsonObject options = new JsonObject();
      options["path"] = DisplayPath(cwd);
      options["url"] = "";
      options["tmbUrl"] = "";
      options["separator"] = "/";
      // These disabled commands and the empty archiver lists match the commands the driver refuses
      // or lacks, such as resizing, which EditImage refuses.
      options["disabled"] = new JsonArray(new object[] { "archive", "extract", "resize", "tmb", "search" });
      options["copyOverwrite"] = 0;
      options["uploadMaxConn"] = 1;
      JsonObject archivers = new JsonObject();
      archivers["create"] = new JsonArray();
      archivers["extract"] = new JsonArray();
      options["archivers"] = archivers;

      JsonObject data = new JsonObject();
      data["cwd"] = Describe(cwd);
      data["files"] = files;
      data["options"] = options;
      return data;
    }

    /// <summary>
    /// The elFinder description of an entry: name, hash, parent hash, MIME type ("directory" for folders),
    /// modification time, size, read/write flags, locked (may not be renamed or deleted) and, for folders,
    /// whether it has sub-folders.
    /// </summary>
    private JsonObject Describe(VirtualFileNode node) {
      VirtualFile file = node.File;
      // An entry that is neither a folder nor a file throws not found, so every description is of
      // an entry that exists.
      bool isDirectory = file.DirectoryExists(session);
      if (!isDirectory && !file.FileExists(session)) {
        throw new VirtualFileNotFoundException(node.ToString());
      }
      EffectivePermissions permissions = file.GetEffectivePermissions(session);
      string name = node.IsRoot ? node.Root.Alias : VirtualFile.GetName(node.ToString());

      JsonObject dto = new JsonObject();
      dto["name"] = name;
      dto["hash"] = node.Hash;
      if (node.IsRoot) {
        dto["volumeid"] = node.Root.VolumeId;
        dto["isroot"] = 1;
      } else {
        dto["phash"] = Parent(node).Hash;
      }
      dto["mime"] = isDirectory ? "directory" : webApp.GetMimeType(PathUtil.GetExtension(name));
      dto["ts"] = UnixTime(file, isDirectory);
      dto["size"] = isDirectory ? 0 : file.GetLength(session);
      // Folders are readable with DirList and writable with DirCreate; files use FileRead and
      // FileWrite.
      dto["read"] = permissions[isDirectory ? PermissionBits.DirList : PermissionBits.FileRead] ? 1 : 0;
      dto["write"] = permissions[isDirectory ? PermissionBits.DirCreate : PermissionBits.FileWrite] ? 1 : 0;
      // Roots and folders of the virtual tree itself are always locked, whatever the delete
      // permission says.
      bool removable = !node.IsRoot && !file.IsVirtualFolder() &&
          permissions[isDirectory ? PermissionBits.DirDelete : PermissionBits.FileDelete];
      dto["locked"] = removable ? 0 : 1;
      if (isDirectory) {
        // Each folder that is described is listed once more to fill in this flag.
        dto["dirs"] = HasSubFolders(node) ? 1 : 0;
      }
      return dto;
    }

    private long UnixTime(VirtualFile file, bool isDirectory) {
      try {
        // The local modification time is turned into UTC seconds since 1970, so 00:01:00 UTC on 1
        // January 1970 gives 60.
        return new DateTimeOffset(file.GetModifiedTime(session).ToUniversalTime()).ToUnixTimeSeconds();
      } catch (VirtualFileSystemException) {
        // Folders of the virtual tree itself may have no time of their own.
        return 0;
      }
    }

    private bool HasSubFolders(VirtualFileNode folder) {
      try {
        // The search stops at the first sub-folder it finds.
        foreach (VirtualFileInfo info in folder.File.GetFileInfos(session, null)) {
          if (info.IsDirectory) {
            return true;
          }
        }
      } catch (VirtualFileSystemException) {
        // Not listable: shown without sub-folders.
      }
      return false;
    }

    private void Delete(VirtualFile file) {
      if (file.DirectoryExists(session)) {
        // Children are deleted first, depth-first, and the folder is deleted after them. Each
        // child is resolved by its absolute path through the file system, not through the node's
        // hash.
        foreach (VirtualFileInfo info in file.GetFileInfos(session, null)) {
          Delete(fileSystem.GetFile(session, VirtualFile.Combine(file.AbsolutePath, info.Name)));
        }
        file.DeleteDirectory(session);
      } else {
        file.DeleteFile(session);
      }
    }

    private void Copy(VirtualFile source, VirtualFile target) {
      if (source.DirectoryExists(session)) {
        // The target folder is created before its contents are copied into it, and each level
        // recurses with matching absolute paths under the source and the target.
        target.CreateDirectory(session);
        foreach (VirtualFileInfo info in source.GetFileInfos(session, null)) {
          Copy(fileSystem.GetFile(session, VirtualFile.Combine(source.AbsolutePath, info.Name)),
              fileSystem.GetFile(session, VirtualFile.Combine(target.AbsolutePath, info.Name)));
        }
      } else {
        source.CopyTo(session, target);
      }
    }
  }
}
