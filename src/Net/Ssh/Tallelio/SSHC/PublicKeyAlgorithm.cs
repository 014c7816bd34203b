using System;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Sec;
using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHC {
  /// <summary>
  /// SSH public key algorithms. The ECDSA members are contiguous (nistp256 to nistp521) and each
  /// has two names with the same value.
  /// </summary>
  public enum PublicKeyAlgorithm {
    DSA = 1,
    RSA = 2,
    ECDSAsha2Nistp256 = 3,
    ECDSAsha2Nistp384 = 4,
    ECDSAsha2Nistp521 = 5,
    Ed25519 = 6,
    RSA_SHA2_256 = 7,
    RSA_SHA2_512 = 8,
    ECDSA_SHA2_NISTP256 = ECDSAsha2Nistp256,
    ECDSA_SHA2_NISTP384 = ECDSAsha2Nistp384,
    ECDSA_SHA2_NISTP521 = ECDSAsha2Nistp521
  }

  /// <summary>
  /// Converts algorithm names, curve object identifiers and signer names.
  /// </summary>
  public static class AlgorithmConverter {
    /// <summary>
    /// Converts an SSH public key algorithm name.
    /// </summary>
    public static PublicKeyAlgorithm ConvertSA(string name) {
      return PublicKeyAlgorithms.FromString(name);
    }

    /// <summary>
    /// Returns the named-curve object identifier of an ECDSA algorithm.
    /// </summary>
    public static DerObjectIdentifier ConvertToASN1ObjectIdentifier(PublicKeyAlgorithm algorithm) {
      switch(algorithm) {
        case PublicKeyAlgorithm.ECDSAsha2Nistp256: return SecObjectIdentifiers.SecP256r1;
        case PublicKeyAlgorithm.ECDSAsha2Nistp384: return SecObjectIdentifiers.SecP384r1;
        case PublicKeyAlgorithm.ECDSAsha2Nistp521: return SecObjectIdentifiers.SecP521r1;
      }
      throw new SSHException("Not an ECDSA algorithm: " + algorithm);
    }

    /// <summary>
    /// Returns the ECDSA algorithm of a named-curve object identifier.
    /// </summary>
    public static PublicKeyAlgorithm ConvertFromASN1ObjectIdentifier(DerObjectIdentifier oid) {
      if(SecObjectIdentifiers.SecP256r1.Equals(oid)) return PublicKeyAlgorithm.ECDSAsha2Nistp256;
      if(SecObjectIdentifiers.SecP384r1.Equals(oid)) return PublicKeyAlgorithm.ECDSAsha2Nistp384;
      if(SecObjectIdentifiers.SecP521r1.Equals(oid)) return PublicKeyAlgorithm.ECDSAsha2Nistp521;
      throw new SSHException("Unsupported curve " + oid);
    }

    /// <summary>
    /// Returns the signer name (for SignerUtilities) used with an ECDSA algorithm.
    /// </summary>
    public static string ConvertToSignerName(PublicKeyAlgorithm algorithm) {
      switch(algorithm) {
        case PublicKeyAlgorithm.ECDSAsha2Nistp256: return "SHA-256withECDSA";
        case PublicKeyAlgorithm.ECDSAsha2Nistp384: return "SHA-384withECDSA";
        case PublicKeyAlgorithm.ECDSAsha2Nistp521: return "SHA-512withECDSA";
      }
      throw new SSHException("Not an ECDSA algorithm: " + algorithm);
    }
  }
}
