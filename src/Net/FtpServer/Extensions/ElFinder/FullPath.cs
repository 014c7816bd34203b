using System;
using System.Text;

using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;

namespace EnterpriseDT.Net.FtpServer.Extensions.ElFinder {
  /// <summary>
  /// A path under an elFinder root: the root and the path relative to it ("" for the root itself, else
  /// "a/b" without leading or trailing "/").
  /// </summary>
  public abstract class FullPath {
    private VirtualRoot root;
    private string relativePath;

    /// <summary>Creates a path under the root.</summary>
    protected FullPath(VirtualRoot root, string relativePath) {
      this.root = root;
      this.relativePath = (relativePath ?? "").Trim('/');
    }

    /// <summary>The root the path is under.</summary>
    public VirtualRoot Root {
      get { return root; }
    }

    /// <summary>The path relative to the root; "" for the root.</summary>
    public string RelativePath {
      get { return relativePath; }
    }

    /// <summary>True if the path is the root itself.</summary>
    public bool IsRoot {
      get { return relativePath.Length == 0; }
    }

    /// <summary>The elFinder hash naming the path.</summary>
    public string Hash {
      get { return root.GetHash(relativePath); }
    }

    /// <summary>The absolute virtual path.</summary>
    public override string ToString() {
      return root.GetAbsolutePath(relativePath);
    }
  }

  /// <summary>
  /// A path under an elFinder root that is a file or folder of the virtual file system.
  /// </summary>
  public class VirtualFileNode : FullPath {
    /// <summary>Creates the path under the root.</summary>
    public VirtualFileNode(VirtualRoot root, string relativePath) : base(root, relativePath) {
    }

    /// <summary>The absolute virtual path.</summary>
    internal VirtualPath VirtualPath {
      get { return new VirtualPath(Root.GetAbsolutePath(RelativePath)); }
    }

    /// <summary>The virtual file at the path.</summary>
    public VirtualFile File {
      get { return Root.Session.GetFilePath(Root.GetAbsolutePath(RelativePath), false); }
    }
  }

  /// <summary>
  /// A folder of the virtual file system mounted as an elFinder volume. Hashes of its paths are its volume
  /// ID followed by the relative path in URL-safe base64.
  /// </summary>
  public class VirtualRoot {
    private ISession session;
    private VirtualFile directory;
    private string rootPath;

    /// <summary>
    /// Mounts the folder for the session; <paramref name="rootPath"/> is how the folder is shown to the user.
    /// </summary>
    public VirtualRoot(ISession session, VirtualFile directory, string rootPath) {
      this.session = session;
      this.directory = directory;
      this.rootPath = rootPath;
      VolumeId = "v1_";
      Alias = rootPath;
    }

    /// <summary>The session the root is mounted for.</summary>
    public ISession Session {
      get { return session; }
    }

    /// <summary>The mounted folder.</summary>
    public VirtualFile Directory {
      get { return directory; }
    }

    /// <summary>The name shown for the root.</summary>
    public string Alias { get; set; }

    /// <summary>The prefix of the hashes of this root's paths.</summary>
    public string VolumeId { get; set; }

    /// <summary>
    /// The absolute virtual path of a path relative to the root. ".." cannot leave the root.
    /// </summary>
    public string GetAbsolutePath(string relativePath) {
      string rel = VirtualFile.CombinePath("/", relativePath ?? "");
      return VirtualFile.CombinePath(directory.AbsolutePath, rel.TrimStart('/'));
    }

    /// <summary>The hash of a path relative to the root.</summary>
    public string GetHash(string relativePath) {
      string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes("/" + (relativePath ?? "").Trim('/')));
      return VolumeId + encoded.TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }

    /// <summary>
    /// The path relative to the root named by a hash of this root, or null if the hash is not one of this root.
    /// </summary>
    public string DecodeHash(string hash) {
      if (hash == null || !hash.StartsWith(VolumeId, StringComparison.Ordinal))
        return null;
      string encoded = hash.Substring(VolumeId.Length).Replace('-', '+').Replace('_', '/');
      encoded = encoded.PadRight(encoded.Length + (4 - encoded.Length % 4) % 4, '=');
      string path;
      try {
        path = Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
      } catch (FormatException) {
        return null;
      }
      // Normalised, so ".." cannot lead above the root.
      return VirtualFile.CombinePath("/", path).Trim('/');
    }
  }
}
