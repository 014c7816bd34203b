using System;
using EnterpriseDT.Util;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;

namespace EnterpriseDT.Net.Ssh.Tallelio.PKI {
  /// <summary>
  /// DSA public key (ssh-dss). Verify works on the caller's hash, as DSAKeyPair.Sign does.
  /// </summary>
  public class DSAPublicKey : PublicKey, IVerifyingKey {
    private BigInteger _p, _g, _q, _y;

    /// <summary>
    /// The arguments run p, g, q, y.
    /// </summary>
    public DSAPublicKey(BigInteger p, BigInteger g, BigInteger q, BigInteger y) {
      _p = p; _g = g; _q = q; _y = y;
    }

    public BigInteger P { get { return _p; } }
    public BigInteger G { get { return _g; } }
    public BigInteger Q { get { return _q; } }
    public BigInteger Y { get { return _y; } }
    public BigInteger GetQ() { return _q; }
    public BigInteger GetY() { return _y; }

    internal override PublicKeyAlgorithm KeyAlgorithm {
      get { return PublicKeyAlgorithm.DSA; }
      set {
        if(value != PublicKeyAlgorithm.DSA)
          throw new SSHException("KeyAlgorithm must be set to DSA");
      }
    }

    internal override PublicKeyAlgorithm KeyFormat {
      get { return PublicKeyAlgorithm.DSA; }
    }

    internal override int Length {
      get { return _p.bitCount(); }
    }

    internal override void ToBytes(SSH2DataWriter writer) {
      writer.Write(_p);
      writer.Write(_q);
      writer.Write(_g);
      writer.Write(_y);
    }

    /// <summary>
    /// Verifies a signature of two equal halves r and s over the hash in data.
    /// Throws VerifyException when it does not match.
    /// </summary>
    public void Verify(byte[] signature, byte[] data) {
      if(signature.Length % 2 != 0)
        throw new VerifyException("DSA signature has odd length");
      int half = signature.Length / 2;
      byte[] rb = new byte[half], sb = new byte[half];
      Array.Copy(signature, 0, rb, 0, half);
      Array.Copy(signature, half, sb, 0, half);
      BigInteger r = new BigInteger(rb);
      BigInteger s = new BigInteger(sb);
      if(r < 1 || !(r < _q) || s < 1 || !(s < _q))
        throw new VerifyException("DSA signature out of range");
      BigInteger w = s.modInverse(_q);
      BigInteger u1 = new BigInteger(data) * w % _q;
      BigInteger u2 = r * w % _q;
      BigInteger v = _g.modPow(u1, _p) * _y.modPow(u2, _p) % _p % _q;
      if(v != r)
        throw new VerifyException("DSA signature did not verify");
    }
  }
}
