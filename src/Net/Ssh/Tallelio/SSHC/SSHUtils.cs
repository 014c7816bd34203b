/*
 * Checks an SSH signature blob against one or more keys of one type, returning on the first key
 * that verifies. Each method with a single key wraps it in an array and calls the array form. The
 * array form splits the blob with UnwrapSignature, checks or matches the algorithm name, then
 * tries each key, swallowing VerifyException and throwing a new one only when every key has
 * failed. With an empty array the final throw comes at once, reporting 0 keys.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using EnterpriseDT.Net.Ssh.Tallelio.PKI;
using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHC {
  /// <summary>
  /// Verifies SSH "publickey" signatures against a user's keys. Each method returns normally
  /// when one of the keys verifies the signature and throws a VerifyException otherwise.
  /// The signature blob is the SSH signature encoding: string algorithm name, string signature.
  /// </summary>
  internal static class SSHUtils {
    private static readonly Logger log = Logger.GetLogger("SSHUtils");

    /// <summary>
    /// Reads two length-prefixed strings; a blob too short for them raises IOException from
    /// SSHDataReader rather than VerifyException, and any trailing bytes are ignored.
    /// </summary>
    private static byte[] UnwrapSignature(byte[] sigBlob, out string algorithm) {
      SSHDataReader reader = new SSHDataReader(sigBlob);
      algorithm = Encoding.ASCII.GetString(reader.ReadString());
      return reader.ReadString();
    }

    public static void VerifyRSASignature(RSAPublicKey key, byte[] data, byte[] sigBlob, PublicKeyAlgorithm algorithm) {
      VerifyRSASignature(new RSAPublicKey[] { key }, data, sigBlob, algorithm);
    }

    public static void VerifyRSASignature(RSAPublicKey[] keys, byte[] data, byte[] sigBlob, PublicKeyAlgorithm algorithm) {
      string name;
      byte[] sig = UnwrapSignature(sigBlob, out name);
      // The name in the blob must equal the requested algorithm's SSH name exactly, so a signature
      // made with a different RSA hash is rejected before any key is tried.
      if(name != PublicKeyAlgorithms.ToString(algorithm))
        throw new VerifyException("Signature algorithm " + name + " does not match " + PublicKeyAlgorithms.ToString(algorithm));
      foreach(RSAPublicKey key in keys) {
        // RSAPublicKey.Verify picks its hash from KeyAlgorithm, so each key is switched to the
        // requested algorithm for the check; the setter throws SSHException for a non-RSA value,
        // which is not caught here.
        PublicKeyAlgorithm saved = key.KeyAlgorithm;
        try {
          key.KeyAlgorithm = algorithm;
          key.Verify(sig, data);
          return;
        } catch(VerifyException) {
        } finally {
          // Keys are shared objects, so the earlier algorithm is put back whether the check
          // passed, failed or threw.
          key.KeyAlgorithm = saved;
        }
      }
      throw new VerifyException("RSA signature did not verify with any of " + keys.Length + " keys");
    }

    public static void VerifyDSA(DSAPublicKey key, byte[] data, byte[] sigBlob) {
      VerifyDSA(new DSAPublicKey[] { key }, data, sigBlob);
    }

    public static void VerifyDSA(DSAPublicKey[] keys, byte[] data, byte[] sigBlob) {
      string name;
      byte[] sig = UnwrapSignature(sigBlob, out name);
      if(name != "ssh-dss")
        throw new VerifyException("Not a DSA signature: " + name);
      // DSA keys receive the SHA-1 digest of the data, whereas the other key types here receive
      // the data itself.
      byte[] hash = SHA1.HashData(data);
      foreach(DSAPublicKey key in keys) {
        try {
          key.Verify(sig, hash);
          return;
        } catch(VerifyException) {
        }
      }
      throw new VerifyException("DSA signature did not verify with any of " + keys.Length + " keys");
    }

    public static void VerifyECDSA(ECDSAPublicKey key, byte[] data, byte[] sigBlob) {
      VerifyECDSA(new ECDSAPublicKey[] { key }, data, sigBlob);
    }

    public static void VerifyECDSA(ECDSAPublicKey[] keys, byte[] data, byte[] sigBlob) {
      string name;
      byte[] sig = UnwrapSignature(sigBlob, out name);
      foreach(ECDSAPublicKey key in keys) {
        // No name check comes first; keys whose algorithm name differs from the blob's are
        // skipped, e.g. a nistp384 signature skips nistp256 keys, and when none match the final
        // throw follows.
        if(PublicKeyAlgorithms.ToString(key.KeyAlgorithm) != name)
          continue;
        try {
          key.Verify(sig, data);
          return;
        } catch(VerifyException) {
        }
      }
      throw new VerifyException("ECDSA signature did not verify with any of " + keys.Length + " keys");
    }

    public static void VerifyEd25519(Ed25519PublicKey key, byte[] data, byte[] sigBlob) {
      VerifyEd25519(new Ed25519PublicKey[] { key }, data, sigBlob);
    }

    public static void VerifyEd25519(Ed25519PublicKey[] keys, byte[] data, byte[] sigBlob) {
      string name;
      byte[] sig = UnwrapSignature(sigBlob, out name);
      if(name != "ssh-ed25519")
        throw new VerifyException("Not an Ed25519 signature: " + name);
      foreach(Ed25519PublicKey key in keys) {
        try {
          key.Verify(sig, data);
          return;
        } catch(VerifyException) {
        }
      }
      // Only this method logs the failure before throwing.
      log.Debug("Ed25519 signature did not verify");
      throw new VerifyException("Ed25519 signature did not verify with any of " + keys.Length + " keys");
    }
  }
}
