using System;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHCV2 {
  /// <summary>
  /// Converts public key algorithms to and from their SSH wire names.
  /// </summary>
  public static class PublicKeyAlgorithms {
    /// <summary>
    /// Returns the SSH name of the algorithm, e.g. "ssh-rsa".
    /// </summary>
    public static string ToString(PublicKeyAlgorithm algorithm) {
      switch(algorithm) {
        case PublicKeyAlgorithm.DSA: return "ssh-dss";
        case PublicKeyAlgorithm.RSA: return "ssh-rsa";
        case PublicKeyAlgorithm.RSA_SHA2_256: return "rsa-sha2-256";
        case PublicKeyAlgorithm.RSA_SHA2_512: return "rsa-sha2-512";
        case PublicKeyAlgorithm.ECDSAsha2Nistp256: return "ecdsa-sha2-nistp256";
        case PublicKeyAlgorithm.ECDSAsha2Nistp384: return "ecdsa-sha2-nistp384";
        case PublicKeyAlgorithm.ECDSAsha2Nistp521: return "ecdsa-sha2-nistp521";
        case PublicKeyAlgorithm.Ed25519: return "ssh-ed25519";
      }
      throw new SSHException("Unknown public key algorithm " + algorithm);
    }

    /// <summary>
    /// Returns the algorithm for an SSH name such as "ecdsa-sha2-nistp256".
    /// </summary>
    public static PublicKeyAlgorithm FromString(string name) {
      switch(name) {
        case "ssh-dss": return PublicKeyAlgorithm.DSA;
        case "ssh-rsa": return PublicKeyAlgorithm.RSA;
        case "rsa-sha2-256": return PublicKeyAlgorithm.RSA_SHA2_256;
        case "rsa-sha2-512": return PublicKeyAlgorithm.RSA_SHA2_512;
        case "ecdsa-sha2-nistp256": return PublicKeyAlgorithm.ECDSAsha2Nistp256;
        case "ecdsa-sha2-nistp384": return PublicKeyAlgorithm.ECDSAsha2Nistp384;
        case "ecdsa-sha2-nistp521": return PublicKeyAlgorithm.ECDSAsha2Nistp521;
        case "ssh-ed25519": return PublicKeyAlgorithm.Ed25519;
      }
      throw new SSHException("Unknown public key algorithm " + name);
    }

    /// <summary>
    /// Returns the SSH curve name of an ECDSA algorithm, e.g. "nistp256".
    /// </summary>
    public static string ToCurveName(PublicKeyAlgorithm algorithm) {
      switch(algorithm) {
        case PublicKeyAlgorithm.ECDSAsha2Nistp256: return "nistp256";
        case PublicKeyAlgorithm.ECDSAsha2Nistp384: return "nistp384";
        case PublicKeyAlgorithm.ECDSAsha2Nistp521: return "nistp521";
      }
      throw new SSHException("Not an ECDSA algorithm: " + algorithm);
    }

    /// <summary>
    /// True for the three ECDSA algorithms.
    /// </summary>
    public static bool IsECDSA(PublicKeyAlgorithm algorithm) {
      return algorithm >= PublicKeyAlgorithm.ECDSAsha2Nistp256 && algorithm <= PublicKeyAlgorithm.ECDSAsha2Nistp521;
    }

    /// <summary>
    /// True for the RSA algorithm and its SHA-2 signature variants.
    /// </summary>
    public static bool IsRSA(PublicKeyAlgorithm algorithm) {
      return algorithm == PublicKeyAlgorithm.RSA || algorithm == PublicKeyAlgorithm.RSA_SHA2_256 ||
          algorithm == PublicKeyAlgorithm.RSA_SHA2_512;
    }
  }

}
