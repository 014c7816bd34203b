/*
 * Generates a fresh RSA, DSA or ECDSA key pair and wraps it in OpenSSHKeyFile. The key file is
 * written, protected by the given password, into an in-memory stream, and the written bytes are
 * returned. Every method passes an empty string before the password.
 */
using System.Linq;
using EnterpriseDT.Util;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using System.Security.Cryptography;

namespace EnterpriseDT.Net.Ssh.Tallelio.PKI {
  /**
   * The class which manages keypair generation
   */
  public class KeyGenerator {
    public static byte[] GenerateRSAKey(string password) {
      OpenSSHKeyFile f = new OpenSSHKeyFile(RSAKeyPair.GenerateNew(RSAKeyPair.STANDARD_BIT_LENGTH));
      System.IO.MemoryStream buffer = new System.IO.MemoryStream();
      f.WriteKeyFile(buffer, "", password);
      return buffer.ToArray();
    }

    public static byte[] GenerateDSAKey(string password) {
      OpenSSHKeyFile f = new OpenSSHKeyFile(DSAKeyPair.GenerateNew());
      System.IO.MemoryStream buffer = new System.IO.MemoryStream();
      f.WriteKeyFile(buffer, "", password);
      return buffer.ToArray();
    }

    /// <summary>
    /// bitLength must be 256, 384 or 521; any other value makes ECDSAKeyPair.GenerateNew throw
    /// SSHException.
    /// </summary>
    public static byte[] GenerateECDSAKey(string password, int bitLength) {
      OpenSSHKeyFile f = new OpenSSHKeyFile(ECDSAKeyPair.GenerateNew(bitLength));
      System.IO.MemoryStream buffer = new System.IO.MemoryStream();
      // ECDSA keys are written through WriteECDSAKeyFile, while RSA and DSA use WriteKeyFile.
      f.WriteECDSAKeyFile(buffer, "", password);
      return buffer.ToArray();
    }

    public KeyGenerator() {
    }
  }
}
