using System;
using System.Security.Cryptography;

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHC {
  /// <summary>
  /// Block ciphers used for private key files. The plain AES names are counter mode (as OpenSSH
  /// names aes*-ctr); the CBC names are used by legacy PEM files.
  /// </summary>
  public enum CipherAlgorithm {
    TripleDES,
    AES128,
    AES192,
    AES256,
    AES128CBC,
    AES192CBC,
    AES256CBC
  }

  /// <summary>
  /// A stateful block cipher: successive calls continue the CBC chain or the counter.
  /// Lengths must be multiples of the block size.
  /// </summary>
  public class Cipher {
    private readonly SymmetricAlgorithm alg;
    private readonly bool ctr;
    private byte[] iv;
    private ICryptoTransform ecb;

    public Cipher(CipherAlgorithm algorithm, byte[] iv, byte[] key) {
      if(algorithm == CipherAlgorithm.TripleDES)
        alg = TripleDES.Create();
      else
        alg = Aes.Create();
      alg.Key = key;
      ctr = algorithm == CipherAlgorithm.AES128 || algorithm == CipherAlgorithm.AES192 || algorithm == CipherAlgorithm.AES256;
      this.iv = (byte[])iv.Clone();
    }

    public int BlockSize {
      get { return alg.BlockSize / 8; }
    }

    public void Encrypt(byte[] src, int off, int len, byte[] dst, int dstOff) {
      if(ctr) {
        Ctr(src, off, len, dst, dstOff);
        return;
      }
      byte[] input = new byte[len];
      Array.Copy(src, off, input, 0, len);
      byte[] output = alg.EncryptCbc(input, iv, PaddingMode.None);
      Array.Copy(output, len - iv.Length, iv, 0, iv.Length);
      Array.Copy(output, 0, dst, dstOff, len);
    }

    public void Decrypt(byte[] src, int off, int len, byte[] dst, int dstOff) {
      if(ctr) {
        Ctr(src, off, len, dst, dstOff);
        return;
      }
      byte[] input = new byte[len];
      Array.Copy(src, off, input, 0, len);
      byte[] output = alg.DecryptCbc(input, iv, PaddingMode.None);
      Array.Copy(input, len - iv.Length, iv, 0, iv.Length);
      Array.Copy(output, 0, dst, dstOff, len);
    }

    private void Ctr(byte[] src, int off, int len, byte[] dst, int dstOff) {
      if(ecb == null) {
        alg.Mode = CipherMode.ECB;
        alg.Padding = PaddingMode.None;
        ecb = alg.CreateEncryptor();
      }
      int bs = iv.Length;
      byte[] stream = new byte[bs];
      for(int i = 0; i < len; i += bs) {
        ecb.TransformBlock(iv, 0, bs, stream, 0);
        for(int j = 0; j < bs && i + j < len; j++)
          dst[dstOff + i + j] = (byte)(src[off + i + j] ^ stream[j]);
        for(int k = bs - 1; k >= 0; k--) {
          if(++iv[k] != 0) break;
        }
      }
    }
  }
}
