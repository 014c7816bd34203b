/*
 * Wraps Bouncy Castle Ed25519 public parameters as a PublicKey that can verify signatures,
 * serialise itself and be compared. Verification feeds the signed bytes to an Ed25519Signer in
 * verify mode and throws VerifyException on mismatch instead of returning a flag. Equality and
 * hashing both come from the encoded key bytes, so two instances with the same encoding compare
 * equal and hash alike.
 */
using System;
using System.Linq;
using EnterpriseDT.Util;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
namespace EnterpriseDT.Net.Ssh.Tallelio.PKI {
  /// <summary>
  /// Ed25519 public key
  /// </summary>
  internal class Ed25519PublicKey : PublicKey, IVerifyingKey {
    private Org.BouncyCastle.Crypto.Parameters.Ed25519PublicKeyParameters _keyParam;

    internal Ed25519PublicKey(Org.BouncyCastle.Crypto.Parameters.Ed25519PublicKeyParameters keyParam) {
      _keyParam = keyParam;
    }

    /// <summary>
    /// The setter only validates; no state changes.
    /// </summary>
    internal override PublicKeyAlgorithm KeyAlgorithm {
      get {
        return PublicKeyAlgorithm.Ed25519;
      }
      set {
        if(value != PublicKeyAlgorithm.Ed25519) {
          throw new SSHException("KeyAlgorithm must be set to Ed25519");
        }
      }
    }

    internal override PublicKeyAlgorithm KeyFormat {
      get {
        return PublicKeyAlgorithm.Ed25519;
      }
    }

    internal Org.BouncyCastle.Crypto.Parameters.Ed25519PublicKeyParameters KeyParameters {
      get {
        return _keyParam;
      }
    }

    internal override int Length {
      get {
        return 8 * 16;
      }
    }

    internal override void ToBytes(EnterpriseDT.Net.Ssh.Tallelio.SSHCV2.SSH2DataWriter writer) {
      // Writes the encoded public key through WriteAsString.
      writer.WriteAsString(_keyParam.GetEncoded());
    }

    /// <summary>
    /// Verify the signed data
    /// </summary>
    /// <param name="data">signature data</param>
    /// <param name="expecteddata">signed source data</param>
    public void Verify(byte[] data, byte[] expecteddata) {
      Org.BouncyCastle.Crypto.Signers.Ed25519Signer signer =
          new Org.BouncyCastle.Crypto.Signers.Ed25519Signer();
      signer.Init(false, _keyParam);
      signer.BlockUpdate(expecteddata, 0, expecteddata.Length);
      // Success returns normally; only a failed check throws.
      if(!signer.VerifySignature(data)) {
        throw new VerifyException("Ed25519 failed to verify");
      }
    }

    public override bool Equals(object obj) {
      if(!(obj is Ed25519PublicKey)) {
        return false;
      }
      Ed25519PublicKey other = (Ed25519PublicKey)obj;
      // Compares byte by byte; GetEncoded is called on both sides on every comparison.
      return _keyParam.GetEncoded().SequenceEqual(other._keyParam.GetEncoded());
    }

    public override int GetHashCode() {
      BigInteger value = new BigInteger(_keyParam.GetEncoded());
      return value.IntValue();
    }
  }
}
