/*
 * Reads and writes PEM-armoured private keys in the legacy OpenSSL format. PEMReader splits text
 * into the block label, the RFC 1421 headers and the decoded body. Engine builds on it: when
 * Proc-Type marks the key encrypted, it parses DEK-Info, derives the key from the passphrase with
 * the IV as salt, decrypts in CBC mode and strips the padding. DataFormat does the reverse,
 * padding and encrypting DER bytes with AES-128-CBC under a random IV, adding Proc-Type and
 * DEK-Info, and handing them to PEMStructure to emit. PEMDecryptInfo holds the cipher names, sizes
 * and key derivation that both directions share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHCV2 {
  /// <summary>
  /// Reads the first PEM block ("-----BEGIN type-----" ... "-----END type-----") of some text,
  /// with its RFC 1421 headers and base64 body.
  /// </summary>
  public class PEMReader {
    private string type;
    private byte[] data;
    /// <summary>
    /// Case-insensitive, so GetHeader("proc-type") finds "Proc-Type"; a repeated header name keeps
    /// its last value.
    /// </summary>
    private Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public PEMReader(byte[] pem) {
      // Anything before the first BEGIN line is skipped, and only that first block is read.
      StringReader r = new StringReader(Encoding.ASCII.GetString(pem));
      string line;
      while((line = r.ReadLine()) != null) {
        line = line.Trim();
        if(line.StartsWith("-----BEGIN ") && line.EndsWith("-----")) {
          // Removes the 11-character "-----BEGIN " prefix and the 5 trailing dashes: "-----BEGIN
          // RSA PRIVATE KEY-----" has 31 characters, so Substring(11, 15) gives "RSA PRIVATE KEY".
          type = line.Substring(11, line.Length - 16);
          break;
        }
      }
      if(type == null)
        throw new IOException("No PEM header found");
      StringBuilder body = new StringBuilder();
      string lastHeader = null;
      bool inHeaders = true;
      while((line = r.ReadLine()) != null) {
        line = line.Trim();
        // The END label is not compared with the BEGIN label, and text without an END line is read
        // to its end.
        if(line.StartsWith("-----END "))
          break;
        if(inHeaders) {
          int colon = line.IndexOf(':');
          // A colon at index 0 or no colon means the line is not a header; base64 has no colon, so
          // body lines never match.
          if(colon > 0) {
            lastHeader = line.Substring(0, colon).Trim();
            headers[lastHeader] = line.Substring(colon + 1).Trim();
            continue;
          }
          // A value ending in a backslash continues on the next line: the backslash is dropped and
          // the line appended, so "a\" followed by "b" gives "ab".
          if(lastHeader != null && headers[lastHeader].EndsWith("\\")) {
            headers[lastHeader] = headers[lastHeader].TrimEnd('\\') + line;
            continue;
          }
          // The first line that is neither header nor continuation, normally the blank separator,
          // ends the headers; it is still appended, which adds nothing when blank.
          inHeaders = false;
        }
        body.Append(line);
      }
      // Lines were trimmed and joined without separators, so the whole base64 text decodes at
      // once; invalid base64 throws FormatException.
      data = Convert.FromBase64String(body.ToString());
    }

    /// <summary>
    /// The label of the block, e.g. "RSA PRIVATE KEY".
    /// </summary>
    public string Type {
      get { return type; }
    }

    /// <summary>
    /// The decoded body.
    /// </summary>
    public byte[] Data {
      get { return data; }
    }

    /// <summary>
    /// Returns a header value, or null.
    /// </summary>
    public string GetHeader(string name) {
      string v;
      return headers.TryGetValue(name, out v) ? v : null;
    }
  }

  /// <summary>
  /// Builds a PEM block and writes it with 64-character lines.
  /// </summary>
  public class PEMStructure {
    private string type;
    /// <summary>
    /// A list keeps headers in the order added and lets a name repeat.
    /// </summary>
    private List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
    private MemoryStream body = new MemoryStream();

    public string Type {
      get { return type; }
      set { type = value; }
    }

    public void AddHeader(string name, string value) {
      headers.Add(new KeyValuePair<string, string>(name, value));
    }

    /// <summary>
    /// Appends bytes to the body.
    /// </summary>
    public void Add(byte[] data) {
      body.Write(data, 0, data.Length);
    }

    public void Write(TextWriter w) {
      w.Write("-----BEGIN " + type + "-----\n");
      foreach(KeyValuePair<string, string> h in headers)
        w.Write(h.Key + ": " + h.Value + "\n");
      // RFC 1421 separates headers from the body with a blank line; with no headers none is
      // written.
      if(headers.Count > 0)
        w.Write("\n");
      string b64 = Convert.ToBase64String(body.ToArray());
      // A 100-byte body gives 136 base64 characters, written as lines of 64, 64 and 8.
      for(int i = 0; i < b64.Length; i += 64)
        w.Write(b64.Substring(i, Math.Min(64, b64.Length - i)) + "\n");
      w.Write("-----END " + type + "-----\n");
    }
  }

  /// <summary>
  /// Cipher names and sizes used by private key files.
  /// </summary>
  public static class PEMDecryptInfo {
    /// <summary>
    /// Parses an OpenSSH cipher name ("aes256-ctr") or a PEM DEK-Info name ("AES-128-CBC").
    /// </summary>
    public static CipherAlgorithm ParseAlgorithm(string name) {
      // Trimmed and lower-cased so OpenSSH and DEK-Info names in any case reach the same cases.
      switch(name.Trim().ToLowerInvariant()) {
        case "aes128-ctr": return CipherAlgorithm.AES128;
        case "aes192-ctr": return CipherAlgorithm.AES192;
        case "aes256-ctr": return CipherAlgorithm.AES256;
        case "aes128-cbc": case "aes-128-cbc": return CipherAlgorithm.AES128CBC;
        case "aes192-cbc": case "aes-192-cbc": return CipherAlgorithm.AES192CBC;
        case "aes256-cbc": case "aes-256-cbc": return CipherAlgorithm.AES256CBC;
        case "3des-cbc": case "des-ede3-cbc": return CipherAlgorithm.TripleDES;
      }
      throw new IOException("Unsupported cipher " + name);
    }

    /// <summary>
    /// The OpenSSH name of the cipher.
    /// </summary>
    public static string ConvertAlgorithm(CipherAlgorithm ca) {
      switch(ca) {
        case CipherAlgorithm.AES128: return "aes128-ctr";
        case CipherAlgorithm.AES192: return "aes192-ctr";
        case CipherAlgorithm.AES256: return "aes256-ctr";
        case CipherAlgorithm.AES128CBC: return "aes128-cbc";
        case CipherAlgorithm.AES192CBC: return "aes192-cbc";
        case CipherAlgorithm.AES256CBC: return "aes256-cbc";
        // Every value not listed above, TripleDES included, maps to "3des-cbc".
        default: return "3des-cbc";
      }
    }

    /// <summary>
    /// The PEM DEK-Info name of the cipher.
    /// </summary>
    public static string ConvertToPEMName(CipherAlgorithm ca) {
      switch(ca) {
        // Each CTR value maps to the CBC name of the same key size.
        case CipherAlgorithm.AES128: case CipherAlgorithm.AES128CBC: return "AES-128-CBC";
        case CipherAlgorithm.AES192: case CipherAlgorithm.AES192CBC: return "AES-192-CBC";
        case CipherAlgorithm.AES256: case CipherAlgorithm.AES256CBC: return "AES-256-CBC";
        default: return "DES-EDE3-CBC";
      }
    }

    public static int GetIVLength(CipherAlgorithm ca) {
      // The IV length is the cipher block size: 8 bytes for Triple DES, 16 for AES.
      return ca == CipherAlgorithm.TripleDES ? 8 : 16;
    }

    public static int GetKeyLength(CipherAlgorithm ca) {
      switch(ca) {
        case CipherAlgorithm.AES128: case CipherAlgorithm.AES128CBC: return 16;
        case CipherAlgorithm.AES192: case CipherAlgorithm.AES192CBC: return 24;
        case CipherAlgorithm.TripleDES: return 24;
        default: return 32;
      }
    }

    public static Cipher GetCipher(CipherAlgorithm ca, byte[] iv, byte[] key) {
      return new Cipher(ca, iv, key);
    }

    /// <summary>
    /// OpenSSL EVP_BytesToKey with MD5 and one iteration, as legacy PEM encryption uses.
    /// </summary>
    internal static byte[] DeriveLegacyKey(string passphrase, byte[] salt, int length) {
      byte[] pass = Encoding.UTF8.GetBytes(passphrase);
      byte[] key = new byte[length];
      byte[] prev = new byte[0];
      int done = 0;
      // Each round hashes the previous digest, the passphrase and 8 salt bytes, and the 16-byte
      // MD5 digests fill the key in turn. A 24-byte key takes two rounds: all of D1 = MD5(pass ||
      // salt), then the first 8 bytes of D2 = MD5(D1 || pass || salt).
      while(done < length) {
        byte[] input = new byte[prev.Length + pass.Length + 8];
        Array.Copy(prev, input, prev.Length);
        Array.Copy(pass, 0, input, prev.Length, pass.Length);
        // Only the first 8 salt bytes are used, so salt needs at least 8; a 16-byte IV contributes
        // its first half.
        Array.Copy(salt, 0, input, prev.Length + pass.Length, 8);
        prev = MD5.HashData(input);
        int n = Math.Min(prev.Length, length - done);
        Array.Copy(prev, 0, key, done, n);
        done += n;
      }
      return key;
    }
  }

  /// <summary>
  /// Decodes a legacy OpenSSL PEM private key, decrypting it when its headers say
  /// "Proc-Type: 4,ENCRYPTED" with a "DEK-Info".
  /// </summary>
  public class Engine {
    private PEMReader pem;
    private string passphrase;

    public Engine(byte[] formattedKey, string passphrase) {
      pem = new PEMReader(formattedKey);
      this.passphrase = passphrase;
    }

    public string Type {
      get { return pem.Type; }
    }

    public byte[] GetDerData() {
      string procType = pem.GetHeader("Proc-Type");
      // Without an ENCRYPTED Proc-Type, the decoded body is returned as it stands.
      if(procType == null || procType.IndexOf("ENCRYPTED", StringComparison.OrdinalIgnoreCase) < 0)
        return pem.Data;
      string dekInfo = pem.GetHeader("DEK-Info");
      if(dekInfo == null)
        throw new IOException("Encrypted key has no DEK-Info");
      // Checked only once the key is known to be encrypted, so plain keys need no passphrase.
      if(string.IsNullOrEmpty(passphrase))
        throw new IOException("A passphrase is required for this key");
      // DEK-Info has the form "<cipher>,<hex IV>", for example "AES-128-CBC," followed by 32 hex
      // digits for a 16-byte IV; the IV is also the key-derivation salt.
      string[] parts = dekInfo.Split(',');
      CipherAlgorithm ca = PEMDecryptInfo.ParseAlgorithm(parts[0]);
      byte[] iv = Convert.FromHexString(parts[1].Trim());
      byte[] key = PEMDecryptInfo.DeriveLegacyKey(passphrase, iv, PEMDecryptInfo.GetKeyLength(ca));
      byte[] enc = pem.Data;
      byte[] plain = new byte[enc.Length];
      // Decryption runs in CBC mode, so ToCbc turns a CTR value into the CBC one of the same size;
      // Triple DES is already CBC.
      new Cipher(ca == CipherAlgorithm.TripleDES ? ca : ToCbc(ca), iv, key).Decrypt(enc, 0, enc.Length, plain, 0);
      // The last byte gives the padding length, which must lie between 1 and the block size and
      // fit the data. Any other value, or a padding byte that differs from it, is reported as a
      // likely wrong passphrase.
      int pad = plain.Length > 0 ? plain[plain.Length - 1] : 0;
      if(pad < 1 || pad > iv.Length || pad > plain.Length)
        throw new IOException("Failed to decrypt key - wrong passphrase?");
      for(int i = plain.Length - pad; i < plain.Length; i++)
        if(plain[i] != pad)
          throw new IOException("Failed to decrypt key - wrong passphrase?");
      // For example, 112 decrypted bytes ending in twelve 0x0C bytes yield 100 bytes of DER.
      byte[] der = new byte[plain.Length - pad];
      Array.Copy(plain, der, der.Length);
      return der;
    }

    /// <summary>
    /// Values other than the three AES CTR ones are returned unchanged.
    /// </summary>
    internal static CipherAlgorithm ToCbc(CipherAlgorithm ca) {
      switch(ca) {
        case CipherAlgorithm.AES128: return CipherAlgorithm.AES128CBC;
        case CipherAlgorithm.AES192: return CipherAlgorithm.AES192CBC;
        case CipherAlgorithm.AES256: return CipherAlgorithm.AES256CBC;
      }
      return ca;
    }
  }

  /// <summary>
  /// Writes DER data as a legacy PEM private key, encrypted with AES-128-CBC when a passphrase
  /// is given.
  /// </summary>
  public class DataFormat {
    private string type;
    private byte[] der;
    private string passphrase;

    public string Type {
      get { return type; }
      set { type = value; }
    }

    public void SetData(byte[] der, string passphrase) {
      this.der = der;
      this.passphrase = passphrase;
    }

    /// <summary>
    /// Without a passphrase, the DER is written unencrypted and with no headers.
    /// </summary>
    public void Write(StreamWriter writer) {
      PEMStructure pem = new PEMStructure();
      pem.Type = type;
      if(string.IsNullOrEmpty(passphrase)) {
        pem.Add(der);
      } else {
        CipherAlgorithm ca = CipherAlgorithm.AES128CBC;
        // A fresh random IV is also the key salt, so Engine can rebuild the key from DEK-Info and
        // the passphrase alone.
        byte[] iv = RandomNumberGenerator.GetBytes(PEMDecryptInfo.GetIVLength(ca));
        byte[] key = PEMDecryptInfo.DeriveLegacyKey(passphrase, iv, PEMDecryptInfo.GetKeyLength(ca));
        // Always adds 1 to 16 bytes: 100 bytes of DER gives 100 % 16 = 4, so pad is 12 (112
        // bytes); 96 bytes gives a full block of 16, so the reader's padding check always finds a
        // byte.
        int pad = iv.Length - der.Length % iv.Length;
        byte[] plain = new byte[der.Length + pad];
        Array.Copy(der, plain, der.Length);
        for(int i = der.Length; i < plain.Length; i++)
          plain[i] = (byte)pad;
        byte[] enc = new byte[plain.Length];
        new Cipher(ca, iv, key).Encrypt(plain, 0, plain.Length, enc, 0);
        pem.AddHeader("Proc-Type", "4,ENCRYPTED");
        // These are the two headers Engine.GetDerData looks for; the IV goes in as hex after the
        // PEM cipher name.
        pem.AddHeader("DEK-Info", PEMDecryptInfo.ConvertToPEMName(ca) + "," + Convert.ToHexString(iv));
        pem.Add(enc);
      }
      pem.Write(writer);
    }
  }
}
