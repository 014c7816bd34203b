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
