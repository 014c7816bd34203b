using System;
using System.IO;
using EnterpriseDT.Net.Ftp.Ssh;

namespace EnterpriseDT.Net.Ssh.Tallelio.PKI {
  /// <summary>
  /// Writes a key pair as an OpenSSH (PEM) private key file.
  /// </summary>
  public class OpenSSHKeyFile {
    private KeyPair keyPair;

    public OpenSSHKeyFile(KeyPair keyPair) {
      this.keyPair = keyPair;
    }

    /// <summary>
    /// Writes an RSA or DSA key pair, encrypted when a password is given. PEM key files have no
    /// comment field, so the comment is not written.
    /// </summary>
    public void WriteKeyFile(Stream stream, string comment, string password) {
      Write(stream, password);
    }

    /// <summary>
    /// Writes an ECDSA key pair, encrypted when a password is given.
    /// </summary>
    public void WriteECDSAKeyFile(Stream stream, string comment, string password) {
      Write(stream, password);
    }

    private void Write(Stream stream, string password) {
      byte[] b = new OpenSSHPrivateKeyFormat().FormatKeyPair(keyPair, password);
      stream.Write(b, 0, b.Length);
    }
  }
}
