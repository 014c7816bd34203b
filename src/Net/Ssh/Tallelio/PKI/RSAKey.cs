using System;
using System.Security.Cryptography;
using EnterpriseDT.Util;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;

namespace EnterpriseDT.Net.Ssh.Tallelio.PKI {
  /// <summary>
  /// RSA public key. The blob format is always ssh-rsa; KeyAlgorithm picks the signature hash
  /// (ssh-rsa SHA-1, rsa-sha2-256, rsa-sha2-512).
  /// </summary>
  public class RSAPublicKey : PublicKey, IVerifyingKey {
    private BigInteger _n, _e;
    private PublicKeyAlgorithm _algorithm = PublicKeyAlgorithm.RSA;

    /// <summary>
    /// The arguments run e, n: the order of the fields in the ssh-rsa key blob.
    /// </summary>
    public RSAPublicKey(BigInteger e, BigInteger n) {
      _e = e;
      _n = n;
    }

    public BigInteger N { get { return _n; } }
    public BigInteger E { get { return _e; } }
    public BigInteger GetModulus() { return _n; }
    public BigInteger GetExponent() { return _e; }

    internal override PublicKeyAlgorithm KeyAlgorithm {
      get { return _algorithm; }
      set {
        if(!PublicKeyAlgorithms.IsRSA(value))
          throw new SSHException("KeyAlgorithm must be set to an RSA algorithm");
        _algorithm = value;
      }
    }

    internal override PublicKeyAlgorithm KeyFormat {
      get { return PublicKeyAlgorithm.RSA; }
    }

    internal override int Length {
      get { return _n.bitCount(); }
    }

    internal override void ToBytes(SSH2DataWriter writer) {
      writer.Write(_e);
      writer.Write(_n);
    }

    internal static HashAlgorithmName GetHashName(PublicKeyAlgorithm algorithm) {
      if(algorithm == PublicKeyAlgorithm.RSA_SHA2_256) return HashAlgorithmName.SHA256;
      if(algorithm == PublicKeyAlgorithm.RSA_SHA2_512) return HashAlgorithmName.SHA512;
      return HashAlgorithmName.SHA1;
    }

    internal RSAParameters GetParameters() {
      RSAParameters p = new RSAParameters();
      p.Modulus = _n.getBytes();
      p.Exponent = _e.getBytes();
      return p;
    }

    /// <summary>
    /// Verifies a PKCS#1 v1.5 signature of data, hashed as KeyAlgorithm says.
    /// Throws VerifyException when it does not match.
    /// </summary>
    public void Verify(byte[] signature, byte[] data) {
      using(RSA rsa = RSA.Create()) {
        rsa.ImportParameters(GetParameters());
        if(!rsa.VerifyData(data, signature, GetHashName(_algorithm), RSASignaturePadding.Pkcs1))
          throw new VerifyException("RSA signature did not verify");
      }
    }
  }

  /// <summary>
  /// RSA key pair.
  /// </summary>
  public class RSAKeyPair : KeyPair, ISigningKey, IVerifyingKey {
    /// <summary>
    /// Default size in bits of generated keys.
    /// </summary>
    public const int STANDARD_BIT_LENGTH = 2048;

    private RSAPublicKey _pubkey;
    private BigInteger _d, _p, _q, _u;

    /// <summary>
    /// The coefficient u (q^-1 mod p) is computed from p and q, because key files differ in
    /// which inverse they store.
    /// </summary>
    public RSAKeyPair(RSAPublicKey pubkey, BigInteger d, BigInteger pInvQ, BigInteger p, BigInteger q) {
      _pubkey = pubkey;
      _d = d;
      _p = p;
      _q = q;
      _u = q.modInverse(p);
    }

    public RSAKeyPair(BigInteger e, BigInteger d, BigInteger n, BigInteger u, BigInteger p, BigInteger q)
        : this(new RSAPublicKey(e, n), d, u, p, q) {
    }

    public BigInteger D { get { return _d; } }
    public BigInteger P { get { return _p; } }
    public BigInteger Q { get { return _q; } }
    public BigInteger GetQ() { return _q; }

    /// <summary>
    /// q^-1 mod p (the PKCS#1 coefficient and OpenSSH's iqmp).
    /// </summary>
    public BigInteger GetU() { return _u; }
    public BigInteger QInverse { get { return _u; } }

    /// <summary>
    /// Returns d mod (p - 1), the CRT exponent for prime p.
    /// </summary>
    public static BigInteger ComputeExp(BigInteger d, BigInteger p) {
      return d % (p - 1);
    }

    /// <summary>
    /// Generates a new key pair of the given size in bits.
    /// </summary>
    public static RSAKeyPair GenerateNew(int bits) {
      using(RSA rsa = RSA.Create(bits)) {
        RSAParameters k = rsa.ExportParameters(true);
        return new RSAKeyPair(new BigInteger(k.Exponent), new BigInteger(k.D), new BigInteger(k.Modulus),
            new BigInteger(k.InverseQ), new BigInteger(k.P), new BigInteger(k.Q));
      }
    }

    public override PublicKeyAlgorithm KeyAlgorithm {
      get { return _pubkey.KeyAlgorithm; }
      set { _pubkey.KeyAlgorithm = value; }
    }

    public override PublicKeyAlgorithm KeyFormat {
      get { return PublicKeyAlgorithm.RSA; }
    }

    public override PublicKey PublicKey {
      get { return _pubkey; }
    }

    private static byte[] Pad(byte[] b, int length) {
      if(b.Length >= length) return b;
      byte[] r = new byte[length];
      Array.Copy(b, 0, r, length - b.Length, b.Length);
      return r;
    }

    /// <summary>
    /// Signs the data (PKCS#1 v1.5), hashed as KeyAlgorithm says.
    /// </summary>
    public byte[] Sign(byte[] data) {
      RSAParameters k = _pubkey.GetParameters();
      int len = k.Modulus.Length;
      int half = (len + 1) / 2;
      k.D = Pad(_d.getBytes(), len);
      k.P = Pad(_p.getBytes(), half);
      k.Q = Pad(_q.getBytes(), half);
      k.DP = Pad(ComputeExp(_d, _p).getBytes(), half);
      k.DQ = Pad(ComputeExp(_d, _q).getBytes(), half);
      k.InverseQ = Pad(_u.getBytes(), half);
      using(RSA rsa = RSA.Create()) {
        rsa.ImportParameters(k);
        return rsa.SignData(data, RSAPublicKey.GetHashName(KeyAlgorithm), RSASignaturePadding.Pkcs1);
      }
    }

    public void Verify(byte[] signature, byte[] data) {
      _pubkey.Verify(signature, data);
    }
  }
}
