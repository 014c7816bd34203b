using System;
using EnterpriseDT.Net.Ssh.Tallelio.PKI;

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHC {
  /// <summary>
  /// An open SSH channel.
  /// </summary>
  public interface IChannel {
    void Close();
  }

  /// <summary>
  /// The server host key offered during key exchange.
  /// </summary>
  public class ServerKeyArguments {
    private PublicKey hostKey;

    public ServerKeyArguments(PublicKey hostKey) {
      this.hostKey = hostKey;
    }

    public PublicKey GetHostKey() {
      return hostKey;
    }
  }
}

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHC {
  /// <summary>
  /// Helpers for objects that log on behalf of an SSH session.
  /// </summary>
  public class SessionRelatedObject {
    /// <summary>
    /// Returns the bytes as lower-case hex, e.g. a handle "0a1b".
    /// </summary>
    public static string FormatHex(byte[] data) {
      if(data == null) return "null";
      return Convert.ToHexString(data).ToLowerInvariant();
    }
  }
}
