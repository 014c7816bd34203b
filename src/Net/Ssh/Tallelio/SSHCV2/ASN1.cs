/*
 * Parses and builds the DER bodies of OpenSSL-style private keys for DSA, RSA and EC. DerReader
 * parses the top-level SEQUENCE and converts integers between the two BigInteger types; each key
 * pair class reads its fields by position from a DerReader and writes them back in the same order
 * through a DerWriter. A DerWriter holds only the last structure given to it, so GetDerEncoded
 * must follow a Write or WriteIntegers call.
 */
using System;
using System.IO;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Math.EC;
using UBigInteger = EnterpriseDT.Util.BigInteger;
using BCBigInteger = Org.BouncyCastle.Math.BigInteger;

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHCV2 {
  /// <summary>
  /// Reads the top-level DER sequence of a private key.
  /// </summary>
  public class DerReader {
    private Asn1Sequence sequence;

    public DerReader(byte[] der) {
      try {
        // Any parse failure, or data whose top-level object is not a SEQUENCE, becomes an
        // IOException.
        sequence = Asn1Sequence.GetInstance(Asn1Object.FromByteArray(der));
      } catch(Exception e) {
        // Garbage DER is what a wrong passphrase gives; callers report it as such.
        throw new IOException("Invalid DER data: " + e.Message, e);
      }
    }

    public Asn1Sequence Sequence {
      get { return sequence; }
    }

    internal static UBigInteger ToUtil(BCBigInteger v) {
      // Keeps only the magnitude, as unsigned big-endian bytes.
      return new UBigInteger(v.ToByteArrayUnsigned());
    }

    internal static BCBigInteger ToBC(UBigInteger v) {
      // Sign 1 treats the bytes as a positive magnitude, so a set high bit does not turn the value
      // negative.
      return new BCBigInteger(1, v.getBytes());
    }

    internal UBigInteger GetInteger(int index) {
      // Index 0 is the version field; an element that is not an INTEGER, or an index past the end,
      // throws from BouncyCastle.
      return ToUtil(DerInteger.GetInstance(sequence[index]).Value);
    }
  }

  /// <summary>
  /// Collects an ASN.1 structure and returns its DER encoding.
  /// </summary>
  public class DerWriter {
    private Asn1Encodable obj;

    public void Write(Asn1Encodable obj) {
      this.obj = obj;
    }

    /// <summary>
    /// Each value becomes a DER INTEGER in argument order, and the new SEQUENCE replaces whatever
    /// was written before.
    /// </summary>
    internal void WriteIntegers(params UBigInteger[] values) {
      Asn1EncodableVector v = new Asn1EncodableVector();
      foreach(UBigInteger i in values)
        v.Add(new DerInteger(DerReader.ToBC(i)));
      obj = new DerSequence(v);
    }

    public byte[] GetDerEncoded() {
      return obj.GetDerEncoded();
    }
  }

  /// <summary>
  /// OpenSSL DSA private key: SEQUENCE { 0, p, q, g, y, x }.
  /// </summary>
  public class ASN1DSAKeyPair {
    private UBigInteger p, q, g, x, y;

    public ASN1DSAKeyPair(UBigInteger p, UBigInteger q, UBigInteger g, UBigInteger x, UBigInteger y) {
      this.p = p; this.q = q; this.g = g; this.x = x; this.y = y;
    }

    public static ASN1DSAKeyPair GetInstance(DerReader reader) {
      // Only the count is checked; extra elements are ignored and the version is not read.
      if(reader.Sequence.Count < 6)
        throw new IOException("Not a DSA private key");
      // The DER order is p, q, g, y, x, but the constructor takes x before y, hence index 5 and
      // then 4.
      return new ASN1DSAKeyPair(reader.GetInteger(1), reader.GetInteger(2), reader.GetInteger(3),
          reader.GetInteger(5), reader.GetInteger(4));
    }

    public static void Write(DerWriter writer, ASN1DSAKeyPair pair) {
      // Version 0 comes first, and y precedes x so the output reads back through GetInstance
      // unchanged.
      writer.WriteIntegers(new UBigInteger(0L), pair.p, pair.q, pair.g, pair.y, pair.x);
    }

    public UBigInteger P { get { return p; } }
    public UBigInteger G { get { return g; } }
    public UBigInteger X { get { return x; } }
    public UBigInteger GetQ() { return q; }
    public UBigInteger GetY() { return y; }
  }

  /// <summary>
  /// PKCS#1 RSA private key: SEQUENCE { 0, n, e, d, p, q, dp, dq, u }.
  /// </summary>
  public class ASN1RSAKeyPair {
    private UBigInteger n, e, d, p, q, dp, dq, u;

    public ASN1RSAKeyPair(UBigInteger n, UBigInteger e, UBigInteger d, UBigInteger p, UBigInteger q,
                          UBigInteger dp, UBigInteger dq, UBigInteger u) {
      this.n = n; this.e = e; this.d = d; this.p = p; this.q = q; this.dp = dp; this.dq = dq; this.u = u;
    }

    public static ASN1RSAKeyPair GetInstance(DerReader reader) {
      // Nine elements are needed: the version plus eight integers.
      if(reader.Sequence.Count < 9)
        throw new IOException("Not an RSA private key");
      // Indices 1 to 8 map in order to n, e, d, p, q, dp, dq, u; dp and dq are kept as read, not
      // recomputed.
      return new ASN1RSAKeyPair(reader.GetInteger(1), reader.GetInteger(2), reader.GetInteger(3),
          reader.GetInteger(4), reader.GetInteger(5), reader.GetInteger(6), reader.GetInteger(7),
          reader.GetInteger(8));
    }

    public static void Write(DerWriter writer, ASN1RSAKeyPair pair) {
      writer.WriteIntegers(new UBigInteger(0L), pair.n, pair.e, pair.d, pair.p, pair.q, pair.dp, pair.dq, pair.u);
    }

    public UBigInteger GetModulus() { return n; }
    public UBigInteger GetPublicExponent() { return e; }
    public UBigInteger GetPrivateExponent() { return d; }
    public UBigInteger GetPrime1() { return p; }
    public UBigInteger GetPrime2() { return q; }
    public UBigInteger GetCoefficient() { return u; }
  }

  /// <summary>
  /// SEC 1 EC private key: SEQUENCE { 1, OCTET STRING d, [0] curve OID, [1] BIT STRING point }.
  /// </summary>
  public class ASN1ECKeyPair {
    private X9ECParameters x9;
    private DerObjectIdentifier oid;
    private ECPoint point;
    private BCBigInteger d;

    public ASN1ECKeyPair(X9ECParameters x9, DerObjectIdentifier oid, ECPoint point, BCBigInteger d) {
      this.x9 = x9; this.oid = oid; this.point = point; this.d = d;
    }

    public static ASN1ECKeyPair GetInstance(DerReader reader) {
      ECPrivateKeyStructure s = ECPrivateKeyStructure.GetInstance(reader.Sequence);
      Asn1Encodable parameters = s.Parameters;
      // Only a curve named in the [0] field is accepted.
      if(parameters == null)
        throw new IOException("EC private key without a named curve");
      DerObjectIdentifier oid = DerObjectIdentifier.GetInstance(parameters);
      // GetByOid returns null for curves BouncyCastle does not know, which is turned into an
      // IOException.
      X9ECParameters x9 = ECNamedCurveTable.GetByOid(oid);
      if(x9 == null)
        throw new IOException("Unknown curve " + oid);
      BCBigInteger d = s.GetKey();
      ECPoint q;
      DerBitString pub = s.PublicKey;
      // DecodePoint accepts compressed or uncompressed encodings; when the optional [1] public key
      // is absent, Q is rebuilt as d·G and normalized to affine form so it can be encoded.
      if(pub != null)
        q = x9.Curve.DecodePoint(pub.GetBytes());
      else
        q = x9.G.Multiply(d).Normalize();
      return new ASN1ECKeyPair(x9, oid, q, d);
    }

    public static void Write(DerWriter writer, ASN1ECKeyPair pair) {
      // The order's bit length fixes the width of the private key OCTET STRING, e.g. 256 bits
      // gives 32 bytes with d left-padded; the structure is written with version 1 and an
      // uncompressed point.
      int orderBits = pair.x9.N.BitLength;
      ECPrivateKeyStructure s = new ECPrivateKeyStructure(orderBits, pair.d,
          new DerBitString(pair.point.GetEncoded(false)), pair.oid);
      writer.Write(s);
    }

    /// <summary>
    /// Despite its name this returns the curve parameters; the public point comes from GetEcPoint.
    /// </summary>
    public X9ECParameters GetPublicKey() { return x9; }
    public DerObjectIdentifier GetCurveOid() { return oid; }
    public ECPoint GetEcPoint() { return point; }
    public BCBigInteger D { get { return d; } }
  }
}
