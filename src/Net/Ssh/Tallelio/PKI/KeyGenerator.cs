/*
 * Static helpers that generate an RSA, DSA or ECDSA key pair, wrap it in OpenSSHKeyFile and pass a
 * memory stream, an empty string and the password to one of its methods. The stream's contents
 * after that call are returned as a byte array.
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
      // RSA generation goes through RSAKeyPair members whose argument is passed as it stands.
      OpenSSHKeyFile f = new OpenSSHKeyFile(RSAKeyPair.iCUwHQEhoqm(RSAKeyPair.pjPwH2PPKb3));
      System.IO.MemoryStream buffer = new System.IO.MemoryStream();
      f.RgpwFq3Wl7N(buffer, "", password);
      return buffer.ToArray();
    }

    public static byte[] GenerateDSAKey(string password) {
      OpenSSHKeyFile f = new OpenSSHKeyFile(DSAKeyPair.GenerateNew());
      System.IO.MemoryStream buffer = new System.IO.MemoryStream();
      f.RgpwFq3Wl7N(buffer, "", password);
      return buffer.ToArray();
    }

    public static byte[] GenerateECDSAKey(string password, int bitLength) {
      OpenSSHKeyFile f = new OpenSSHKeyFile(ECDSAKeyPair.GenerateNew(bitLength));
      System.IO.MemoryStream buffer = new System.IO.MemoryStream();
      // ECDSA uses a different OpenSSHKeyFile method from RSA and DSA. An unsupported bit length
      // throws SSHException in ECDSAKeyPair.GenerateNew before anything is written.
      f.chYwFIbRokR(buffer, "", password);
      return buffer.ToArray();
    }

    public KeyGenerator() {
      kgrnS6fWHx5yY796dXoo.uDlGUNfWbsVSeaE96cIL.RQjVwqP9nGH();
    }
  }
}
