/*
 * Holds a BouncyCastle EC public point with the SSH algorithm value that chooses its curve name
 * and signature hash. ToBytes writes the SSH key blob (curve name, then the point), and Verify
 * turns an SSH signature into the form BouncyCastle checks.
 */
using System;
using System.Text;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;
using Org.BouncyCastle.Crypto.Parameters;

namespace EnterpriseDT.Net.Ssh.Tallelio.PKI {
  /// <summary>
  /// ECDSA public key on a NIST curve (ecdsa-sha2-nistp256/384/521).
  /// </summary>
  public class ECDSAPublicKey : PublicKey, IVerifyingKey {
    private ECPublicKeyParameters _keyParam;
    private PublicKeyAlgorithm _algorithm;

    public ECDSAPublicKey(ECPublicKeyParameters keyParam, PublicKeyAlgorithm algorithm) {
      _keyParam = keyParam;
      _algorithm = algorithm;
    }

    internal override PublicKeyAlgorithm KeyAlgorithm {
      get { return _algorithm; }
      set {
        // Only ECDSA values pass, so the curve-name and signer-name lookups always receive an
        // ECDSA algorithm.
        if(!PublicKeyAlgorithms.IsECDSA(value))
          throw new SSHException("KeyAlgorithm must be set to an ECDSA algorithm");
        _algorithm = value;
      }
    }

    internal override PublicKeyAlgorithm KeyFormat {
      get { return _algorithm; }
    }

    internal override int Length {
      // Key size in bits of the curve's field, e.g. 256 for nistp256.
      get { return _keyParam.Parameters.Curve.FieldSize; }
    }

    public ECPublicKeyParameters Parameters {
      get { return _keyParam; }
    }

    public ECPublicKeyParameters GetParameters() {
      return _keyParam;
    }

    internal override void ToBytes(SSH2DataWriter writer) {
      writer.Write(PublicKeyAlgorithms.ToCurveName(_algorithm));
      // Uncompressed encoding is 0x04, X, Y: 65 bytes on P-256.
      writer.WriteAsString(_keyParam.Q.GetEncoded(false));
    }

    /// <summary>
    /// Verifies a signature given as SSH mpint r, mpint s over data, which is hashed for the
    /// curve. Throws VerifyException when it does not match.
    /// </summary>
    public void Verify(byte[] signature, byte[] data) {
      Org.BouncyCastle.Math.BigInteger r, s;
      try {
        SSH2DataReader reader = new SSH2DataReader(signature);
        // Sign 1 reads the bytes as a positive magnitude, so an mpint's leading zero byte makes no
        // difference.
        r = new Org.BouncyCastle.Math.BigInteger(1, reader.ReadString());
        s = new Org.BouncyCastle.Math.BigInteger(1, reader.ReadString());
      } catch(Exception e) {
        // Truncated or malformed input ends as VerifyException, the one exception Verify's callers
        // see.
        throw new VerifyException("Invalid ECDSA signature: " + e.Message);
      }
      var signer = Org.BouncyCastle.Security.SignerUtilities.GetSigner(AlgorithmConverter.ConvertToSignerName(_algorithm));
      signer.Init(false, _keyParam);
      signer.BlockUpdate(data, 0, data.Length);
      // The signer expects a DER SEQUENCE of two INTEGERs, so r and s are re-encoded from their
      // SSH form.
      byte[] der = new Org.BouncyCastle.Asn1.DerSequence(new Org.BouncyCastle.Asn1.DerInteger(r),
          new Org.BouncyCastle.Asn1.DerInteger(s)).GetDerEncoded();
      if(!signer.VerifySignature(der))
        throw new VerifyException("ECDSA signature did not verify");
    }
  }
}
