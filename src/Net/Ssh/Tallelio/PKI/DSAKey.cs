/*
 * Holds DSA, ECDSA and Ed25519 key pairs. Each pairs a public key object with its private scalar
 * or private parameters, signs with the private half, and hands verification to the wrapped public
 * key. DSA signing computes r and s directly with modular arithmetic and a fresh random k, packing
 * them into fixed-width halves. ECDSA and Ed25519 signing go through Bouncy Castle signers. Each
 * class has a GenerateNew factory for fresh key material, and each KeyAlgorithm setter throws
 * SSHException for values outside its own algorithm family.
 */
using System;
using EnterpriseDT.Util;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using System.Security.Cryptography;

namespace EnterpriseDT.Net.Ssh.Tallelio.PKI {
  /// <summary>
  /// DSA key pair: the public values p, g, q and y live in DSAPublicKey, and only the private
  /// exponent x is held here.
  /// </summary>
  public class DSAKeyPair : KeyPair, ISigningKey, IVerifyingKey {
    public const int STANDARD_BIT_LENGTH = 1024;
    private DSAPublicKey _pubkey;
    private BigInteger _x;
    /// <summary>
    /// Source of the per-signature nonce k; each constructor creates its own
    /// RNGCryptoServiceProvider.
    /// </summary>
    private System.Security.Cryptography.RandomNumberGenerator _rand;


    /// <summary>
    /// Note the argument order p, g, q, y; the first four build the public key and x is kept as the
    /// private exponent.
    /// </summary>
    internal DSAKeyPair(BigInteger p, BigInteger g, BigInteger q, BigInteger y, BigInteger x) {
      _rand = new RNGCryptoServiceProvider();
      _pubkey = new DSAPublicKey(p, g, q, y);
      _x = x;
    }
    internal DSAKeyPair(DSAPublicKey key, BigInteger x) {
      _rand = new RNGCryptoServiceProvider();
      _pubkey = key;
      _x = x;
    }

    /// <summary>
    /// Converts every field of the exported parameters, including the private X, into BigInteger;
    /// it relies on X being filled in, as ExportParameters(true) in GenerateNew provides.
    /// </summary>
    internal DSAKeyPair(DSAParameters dsa) {
      _rand = new RNGCryptoServiceProvider();
      _pubkey = new DSAPublicKey(new BigInteger(dsa.P), new BigInteger(dsa.G),
          new BigInteger(dsa.Q), new BigInteger(dsa.Y));
      _x = new BigInteger(dsa.X);
    }

    /// <summary>
    /// Fixed to DSA; the setter only validates and stores nothing.
    /// </summary>
    override public PublicKeyAlgorithm KeyAlgorithm {
      get { return PublicKeyAlgorithm.DSA; }
      set {
        if( value != PublicKeyAlgorithm.DSA )
          throw new SSHException("KeyAlgorithm must be set to DSA");
      }
    }

    override public PublicKeyAlgorithm KeyFormat {
      get { return PublicKeyAlgorithm.DSA; }
    }

    
    override public PublicKey PublicKey {
      get { return _pubkey; }
    }

    /// <summary>
    /// private key x
    /// </summary>
    internal BigInteger X { get { return _x; } }

    /// <summary>
    /// generate signature of the data
    /// </summary>
    /// <param name="data">source data</param>
    /// <returns>signature</returns>
    public byte[] Sign(byte[] data) {
      // A fresh nonce k in [1, q) is drawn for every signature; reusing k across two signatures
      // would let x be computed from them.
      BigInteger k = getRandomInteger(_pubkey.Q);
      // r = (g^k mod p) mod q.
      BigInteger r = _pubkey.G.modPow(k, _pubkey.P) % _pubkey.Q;
      // s = k^-1 (H + x·r) mod q, where H is data read directly as an integer and not hashed here,
      // so callers pass the digest.
      BigInteger s = k.modInverse(_pubkey.Q) * (new BigInteger(data) + _x * r) % _pubkey.Q;

      // Each half of the output is as wide as data. A 20-byte digest gives a 40-byte signature,
      // with r right-aligned in bytes 0 to 19, s in bytes 20 to 39, and zero padding in front.
      byte[] signature = new byte[data.Length*2];
      byte[] rBytes = r.getBytes();
      byte[] sBytes = s.getBytes();
      // If r or s needs more bytes than data.Length, the destination index goes negative and
      // Array.Copy throws.
      Array.Copy(rBytes, 0, signature, data.Length - rBytes.Length, rBytes.Length);
      Array.Copy(sBytes, 0, signature, data.Length*2 - sBytes.Length, sBytes.Length);
      return signature;
    }

    /// <summary>
    /// produce random integer using RNGCryptoServiceProvider
    /// </summary>
    /// <param name="limit">upper limit</param>
    /// <returns>random number</returns>
    private BigInteger getRandomInteger(BigInteger limit) {
      // Candidates have as many bytes as limit's encoding, so the whole range below limit can be
      // reached.
      byte[] rnd = new byte[limit.getBytes().Length];
      BigInteger bi;
      do {
        _rand.GetBytes(rnd);
        bi = new BigInteger(rnd);
      } while(bi < 1 || !(bi < limit));
      return bi;
    }

    /// <summary>
    /// Verify the signed data
    /// </summary>
    /// <param name="data">signature data</param>
    /// <param name="expecteddata">signed source data</param>
    public void Verify(byte[] data, byte[] expecteddata) {
      // Verification needs only the public half, so it is delegated.
      _pubkey.Verify(data, expecteddata);
    }

    /// <summary>
    /// The platform DSA implementation creates 1024-bit parameters and a key, which are exported
    /// with the private part; the provider is disposed once the values are copied into BigIntegers.
    /// </summary>
    internal static DSAKeyPair GenerateNew() {
      using (var dsa = DSA.Create()) {
        dsa.KeySize = STANDARD_BIT_LENGTH;
        return new DSAKeyPair(dsa.ExportParameters(true));
      }
    }
  }


  /// <summary>
  /// ECDSA Key Pair
  /// </summary>
  public class ECDSAKeyPair : KeyPair, ISigningKey, IVerifyingKey {
    /// <summary>
    /// Corresponds to ecdsa-sha2-nistp256
    /// </summary>
    public const int Nistp256 = 256;
    /// <summary>
    /// Corresponds to ecdsa-sha2-nistp384
    /// </summary>
    public const int Nistp384 = 384;
    /// <summary>
    /// Corresponds to ecdsa-sha2-nistp521
    /// </summary>
    public const int Nistp521 = 521;

    /// <summary>
    /// The public key carries the curve domain parameters and the algorithm; _d is the private
    /// scalar, and Sign combines the two.
    /// </summary>
    private ECDSAPublicKey _pubkey;
    private Org.BouncyCastle.Math.BigInteger _d;

    internal ECDSAKeyPair(Org.BouncyCastle.Crypto.Parameters.ECPublicKeyParameters pubkeyParam,
                          PublicKeyAlgorithm publicKeyAlgorithm,
                          Org.BouncyCastle.Math.BigInteger d) {
      _pubkey = new ECDSAPublicKey(pubkeyParam, publicKeyAlgorithm);
      _d = d;
    }

    /// <summary>
    /// Maps the three supported bit lengths to their NIST named curves; any other value throws
    /// SSHException.
    /// </summary>
    private static Org.BouncyCastle.Asn1.X9.X9ECParameters getX9ECParameters(int bitLength) {
      if(bitLength == Nistp256) {
        return Org.BouncyCastle.Asn1.Nist.NistNamedCurves.GetByName("P-256");
      }
      else if(bitLength == Nistp384) {
        return Org.BouncyCastle.Asn1.Nist.NistNamedCurves.GetByName("P-384");
      }
      else if(bitLength == Nistp521) {
        return Org.BouncyCastle.Asn1.Nist.NistNamedCurves.GetByName("P-521");
      }
      else {
        throw new SSHException("Could not find curve for bit length " + bitLength.ToString());
      }
    }

    internal ECDSAKeyPair(Org.BouncyCastle.Asn1.X9.X9ECParameters x9EC,
                          Org.BouncyCastle.Asn1.DerObjectIdentifier namedCurveOID,
                          Org.BouncyCastle.Math.EC.ECPoint QSPoint, 
                          Org.BouncyCastle.Math.BigInteger d) {
      // The algorithm is derived from the curve OID, not a bit length. The X9 curve parameters and
      // the point Q are then wrapped as Bouncy Castle public key parameters.
      PublicKeyAlgorithm algorithm = AlgorithmConverter.ConvertFromASN1ObjectIdentifier(namedCurveOID);
      Org.BouncyCastle.Crypto.Parameters.ECDomainParameters ecParameters =
          new Org.BouncyCastle.Crypto.Parameters.ECDomainParameters(x9EC.Curve,
                                                                    x9EC.G,
                                                                    x9EC.N,
                                                                    x9EC.H,
                                                                    x9EC.GetSeed());
      var qSpecParameters = new Org.BouncyCastle.Crypto.Parameters.ECPublicKeyParameters(QSPoint, ecParameters);
      _pubkey = new ECDSAPublicKey(qSpecParameters, algorithm);
      _d = d;
    }

    override public PublicKeyAlgorithm KeyAlgorithm {
      get { return _pubkey.KeyAlgorithm; }
      set {
        // Accepts any of the three ECDSA algorithms and stores it on the public key, where the
        // getter and Sign read it back; other values throw.
        if(value != PublicKeyAlgorithm.ECDSAsha2Nistp256 &&
           value != PublicKeyAlgorithm.ECDSAsha2Nistp384 &&
           value != PublicKeyAlgorithm.ECDSAsha2Nistp521)
          throw new SSHException("KeyAlgorithm must be set to an ECDSA algorithm");
        _pubkey.KeyAlgorithm = value;
      }
    }

    override public PublicKeyAlgorithm KeyFormat {
      get { return _pubkey.KeyFormat; }
    }


    override public PublicKey PublicKey {
      get { return _pubkey; }
    }

    /// <summary>
    /// private key d
    /// </summary>
    internal Org.BouncyCastle.Math.BigInteger D { get { return _d; } }

    /// <summary>
    /// Generates a new ECDSA key pair. Only NIST P-256, P-384, and P-521 are supported.
    /// </summary>
    public static ECDSAKeyPair GenerateNew(int bitLength) {
      // Determine curve
      PublicKeyAlgorithm publicKeyAlgorithm = getBestPublicKeyAlgorithm(bitLength);
      // Runs after getBestPublicKeyAlgorithm, so an unsupported bit length has already thrown
      // there.
      var x9EC = getX9ECParameters(bitLength);
      Org.BouncyCastle.Crypto.Parameters.ECDomainParameters ecParameters =
          new Org.BouncyCastle.Crypto.Parameters.ECDomainParameters(x9EC.Curve,
                                                                    x9EC.G,
                                                                    x9EC.N,
                                                                    x9EC.H,
                                                                    x9EC.GetSeed());

      Org.BouncyCastle.Crypto.Parameters.ECKeyGenerationParameters keyGenParameters =
          new Org.BouncyCastle.Crypto.Parameters.ECKeyGenerationParameters(ecParameters,
                                                                           new Org.BouncyCastle.Security.SecureRandom());
      // The generator is looked up by name and cast, which requires it to be an
      // ECKeyPairGenerator; initialised with these domain parameters, it yields a key pair on the
      // chosen curve.
      Org.BouncyCastle.Crypto.Generators.ECKeyPairGenerator generator =
          (Org.BouncyCastle.Crypto.Generators.ECKeyPairGenerator)Org.BouncyCastle.Security.GeneratorUtilities.GetKeyPairGenerator("ECDH");
      generator.Init(keyGenParameters);
      Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair keypair = generator.GenerateKeyPair();
      // Only the public parameters and the private scalar D are kept; the algorithm comes from the
      // bit length resolved above.
      return new ECDSAKeyPair((Org.BouncyCastle.Crypto.Parameters.ECPublicKeyParameters)keypair.Public,
                              publicKeyAlgorithm,
                              ((Org.BouncyCastle.Crypto.Parameters.ECPrivateKeyParameters)keypair.Private).D);
    }

    private static PublicKeyAlgorithm getBestPublicKeyAlgorithm(int bitLength) {
      if(bitLength == Nistp256) return PublicKeyAlgorithm.ECDSAsha2Nistp256;
      else if(bitLength == Nistp384) return PublicKeyAlgorithm.ECDSAsha2Nistp384;
      else if(bitLength == Nistp521) return PublicKeyAlgorithm.ECDSAsha2Nistp521;
      else throw new SSHException("Could not find algorithm for bit length " + bitLength.ToString());
    }

    /// <summary>
    /// generate signature of the data
    /// </summary>
    /// <param name="data">source data</param>
    /// <returns>signature</returns>
    public byte[] Sign(byte[] data) {
      // The signer name is derived from the current KeyAlgorithm, so the setter changes which
      // signer is used.
      var signer = Org.BouncyCastle.Security.SignerUtilities.GetSigner(
          AlgorithmConverter.ConvertToSignerName(KeyAlgorithm));
      // The private parameters are rebuilt on every call from _d and the public key's domain
      // parameters.
      var privkeyParam = new Org.BouncyCastle.Crypto.Parameters.ECPrivateKeyParameters(_d,
          _pubkey.Parameters.Parameters);
      signer.Init(true, privkeyParam);
      signer.BlockUpdate(data, 0, data.Length);
      // The Bouncy Castle signer returns a DER SEQUENCE of two INTEGERs, r then s, which is
      // unpacked here.
      Org.BouncyCastle.Asn1.Asn1Sequence signature =
          Org.BouncyCastle.Asn1.Asn1Sequence.GetInstance(signer.GenerateSignature());
      Org.BouncyCastle.Asn1.DerInteger rInteger = (Org.BouncyCastle.Asn1.DerInteger)signature[0];
      Org.BouncyCastle.Asn1.DerInteger sInteger = (Org.BouncyCastle.Asn1.DerInteger)signature[1];
      // ToByteArray gives big-endian two's-complement bytes, so a value with its top bit set gains
      // a leading zero byte.
      byte[] r = rInteger.Value.ToByteArray();
      byte[] s = sInteger.Value.ToByteArray();
      // r and s are written one after the other through WriteAsString, and the written bytes form
      // the returned signature.
      var serializer = new EnterpriseDT.Net.Ssh.Tallelio.SSHCV2.SSH2DataWriter();
      serializer.WriteAsString(r);
      serializer.WriteAsString(s);
      return serializer.ToByteArray();
    }

    /// <summary>
    /// Verify the signed data
    /// </summary>
    /// <param name="data">signature data</param>
    /// <param name="expecteddata">signed source data</param>
    public void Verify(byte[] data, byte[] expecteddata) {
      _pubkey.Verify(data, expecteddata);
    }
  }

  /// <summary>
  /// Keeps the Bouncy Castle private parameters directly and wraps the public parameters in
  /// Ed25519PublicKey for verification and serialisation.
  /// </summary>
  public class Ed25519KeyPair : KeyPair, ISigningKey, IVerifyingKey {
    private Ed25519PublicKey _pubkey;
    private Org.BouncyCastle.Crypto.Parameters.Ed25519PrivateKeyParameters _privkeyParam;

    internal Ed25519KeyPair(Org.BouncyCastle.Crypto.Parameters.Ed25519PublicKeyParameters publicKeyParam,
                            Org.BouncyCastle.Crypto.Parameters.Ed25519PrivateKeyParameters privateKeyParam) {
      _pubkey = new Ed25519PublicKey(publicKeyParam);
      _privkeyParam = privateKeyParam;
    }

    /// <summary>
    /// Encodes the private parameters afresh on each read.
    /// </summary>
    internal byte[] PrivateKeyEncoded {
      get { return _privkeyParam.GetEncoded(); }
    }

    /// <summary>
    /// Fixed to Ed25519; the setter only validates and stores nothing.
    /// </summary>
    public override PublicKeyAlgorithm KeyAlgorithm {
      get { return PublicKeyAlgorithm.Ed25519; }
      set {
        if(value != PublicKeyAlgorithm.Ed25519)
          throw new SSHException("KeyAlgorithm must be set to Ed25519");
      }
    }

    public override PublicKeyAlgorithm KeyFormat {
      get { return PublicKeyAlgorithm.Ed25519; }
    }

    override public PublicKey PublicKey {
      get { return _pubkey; }
    }

    /// <summary>
    /// Generates a new Ed25519 key pair
    /// </summary>
    public static Ed25519KeyPair GenerateNew() {
      // The key material comes from a new Bouncy Castle SecureRandom.
      Org.BouncyCastle.Crypto.Parameters.Ed25519KeyGenerationParameters keyGenParameters =
          new Org.BouncyCastle.Crypto.Parameters.Ed25519KeyGenerationParameters(new Org.BouncyCastle.Security.SecureRandom());
      Org.BouncyCastle.Crypto.Generators.Ed25519KeyPairGenerator generator =
          new Org.BouncyCastle.Crypto.Generators.Ed25519KeyPairGenerator();
      generator.Init(keyGenParameters);
      Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair keypair = generator.GenerateKeyPair();
      var pubkeyParam = (Org.BouncyCastle.Crypto.Parameters.Ed25519PublicKeyParameters)keypair.Public;
      var privkeyParam = (Org.BouncyCastle.Crypto.Parameters.Ed25519PrivateKeyParameters)keypair.Private;

      return new Ed25519KeyPair(pubkeyParam, privkeyParam);
    }

    /// <summary>
    /// Generates signature of the data
    /// </summary>
    /// <param name="data">source data</param>
    /// <returns>signature</returns>
    public byte[] Sign(byte[] data) {
      // Signs the whole data with pure Ed25519, which hashes internally, so unlike DSA no digest
      // is passed in; the result is the signer's raw 64-byte signature.
      Org.BouncyCastle.Crypto.Signers.Ed25519Signer signer =
          new Org.BouncyCastle.Crypto.Signers.Ed25519Signer();
      signer.Init(true, _privkeyParam);
      signer.BlockUpdate(data, 0, data.Length);
      return signer.GenerateSignature();
    }

    /// <summary>
    /// Verify the signed data
    /// </summary>
    /// <param name="data">signature data</param>
    /// <param name="expecteddata">signed source data</param>
    public void Verify(byte[] data, byte[] expecteddata) {
      _pubkey.Verify(data, expecteddata);
    }
  }
}
