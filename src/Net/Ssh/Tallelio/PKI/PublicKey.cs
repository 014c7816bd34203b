using System;
using System.IO;
using System.Text;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;
using EnterpriseDT.Net.Ssh.Tallelio.SSHCV2;

namespace EnterpriseDT.Net.Ssh.Tallelio.PKI {
  /// <summary>
  /// An SSH public key. KeyFormat names the blob layout (e.g. RSA) and KeyAlgorithm the
  /// signature algorithm in use (e.g. RSA_SHA2_256).
  /// </summary>
  public abstract class PublicKey {
    internal abstract PublicKeyAlgorithm KeyAlgorithm { get; set; }

    internal abstract PublicKeyAlgorithm KeyFormat { get; }

    /// <summary>
    /// Key size in bits.
    /// </summary>
    internal abstract int Length { get; }

    /// <summary>
    /// Writes the key fields that follow the algorithm name in the SSH key blob.
    /// </summary>
    internal abstract void ToBytes(SSH2DataWriter writer);

    /// <summary>
    /// Returns the SSH key blob: the algorithm name followed by the key fields.
    /// </summary>
    internal byte[] GetBlob() {
      SSH2DataWriter w = new SSH2DataWriter();
      w.Write(PublicKeyAlgorithms.ToString(KeyFormat));
      ToBytes(w);
      return w.ToByteArray();
    }

    /// <summary>
    /// Returns the key as an OpenSSH public key line, "algorithm base64 [comment]".
    /// </summary>
    public string ToStringOpenSSH(string comment) {
      string s = PublicKeyAlgorithms.ToString(KeyFormat) + " " + Convert.ToBase64String(GetBlob());
      if(!string.IsNullOrEmpty(comment))
        s += " " + comment;
      return s;
    }

    /// <summary>
    /// Returns the Base64 text of the SSH key blob (the middle part of an OpenSSH public key line).
    /// </summary>
    public string FormatBase64EncodedPublicKeyBody() {
      return Convert.ToBase64String(GetBlob());
    }

    public string ToStringOpenSSH() {
      return ToStringOpenSSH(null);
    }

    /// <summary>
    /// Returns the OpenSSH public key line as ASCII bytes.
    /// </summary>
    public byte[] ToByteArrayOpenSSH(string comment) {
      return Encoding.ASCII.GetBytes(ToStringOpenSSH(comment));
    }

    /// <summary>
    /// Writes the OpenSSH public key line followed by a line end (CR LF if crlf is set).
    /// </summary>
    public void WriteOpenSSH(Stream stream, string comment, bool crlf) {
      byte[] b = Encoding.ASCII.GetBytes(ToStringOpenSSH(comment) + (crlf ? "\r\n" : "\n"));
      stream.Write(b, 0, b.Length);
    }

    /// <summary>
    /// The MD5 fingerprint as colon-separated hex, as ssh-keygen -E md5 prints it.
    /// </summary>
    public string GetFingerprint() {
      byte[] h = System.Security.Cryptography.MD5.HashData(GetBlob());
      return BitConverter.ToString(h).Replace('-', ':').ToLowerInvariant();
    }

    public override bool Equals(object obj) {
      PublicKey other = obj as PublicKey;
      return other != null && other.KeyFormat == KeyFormat && ByteArrayUtil.AreEqual(other.GetBlob(), GetBlob());
    }

    public override int GetHashCode() {
      byte[] b = GetBlob();
      int h = 17;
      foreach(byte x in b)
        h = h * 31 + x;
      return h;
    }
  }

  /// <summary>
  /// A private key with its public key.
  /// </summary>
  public abstract class KeyPair {
    public abstract PublicKeyAlgorithm KeyAlgorithm { get; set; }

    public abstract PublicKeyAlgorithm KeyFormat { get; }

    public abstract PublicKey PublicKey { get; }
  }
}

namespace EnterpriseDT.Net.Ssh.Tallelio.PKI {
  /// <summary>
  /// SSH names of public key algorithms.
  /// </summary>
  public static class SSHPublicKeySpec {
    /// <summary>
    /// Returns the SSH name of the algorithm, e.g. "ssh-rsa".
    /// </summary>
    public static string SSHPublicKeyToString(PublicKeyAlgorithm algorithm) {
      return PublicKeyAlgorithms.ToString(algorithm);
    }
  }
}
