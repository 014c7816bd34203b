using System;

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHC {
  /// <summary>
  /// An error in the SSH layer.
  /// </summary>
  public class SSHException : Exception {
    public SSHException(string msg) : base(msg) {
    }

    public SSHException(string msg, Exception inner) : base(msg, inner) {
    }
  }

  /// <summary>
  /// The server refused authentication.
  /// </summary>
  public class SSHAuthenticationException : SSHException {
    public SSHAuthenticationException(string msg) : base(msg) {
    }
  }

  /// <summary>
  /// A signature did not verify.
  /// </summary>
  public class VerifyException : SSHException {
    public VerifyException(string msg) : base(msg) {
    }
  }
}
