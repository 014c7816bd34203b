using System;
using System.IO;

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHC {
  /// <summary>
  /// Reads SSH wire data types (RFC 4251) from a byte array.
  /// </summary>
  public class SSHDataReader {
    protected byte[] data;
    protected int offset;
    protected int end;

    public SSHDataReader(byte[] data) : this(data, 0, data.Length) {
    }

    public SSHDataReader(byte[] data, int offset, int length) {
      this.data = data;
      this.offset = offset;
      this.end = offset + length;
    }

    /// <summary>
    /// Number of bytes not read yet.
    /// </summary>
    public int Available {
      get { return end - offset; }
    }

    /// <summary>
    /// Current read position in the array.
    /// </summary>
    public int Offset {
      get { return offset; }
    }

    private void Need(int n) {
      if(n < 0 || offset + n > end)
        throw new IOException("Unexpected end of SSH data");
    }

    public byte ReadByte() {
      Need(1);
      return data[offset++];
    }

    public bool ReadBool() {
      return ReadByte() != 0;
    }

    public uint ReadUInt32() {
      Need(4);
      uint v = ((uint)data[offset] << 24) | ((uint)data[offset + 1] << 16) | ((uint)data[offset + 2] << 8) | data[offset + 3];
      offset += 4;
      return v;
    }

    public int ReadInt32() {
      return (int)ReadUInt32();
    }

    public ulong ReadUInt64() {
      ulong hi = ReadUInt32();
      return (hi << 32) | ReadUInt32();
    }

    public long ReadInt64() {
      return (long)ReadUInt64();
    }

    /// <summary>
    /// Reads n raw bytes.
    /// </summary>
    public byte[] Read(int n) {
      Need(n);
      byte[] r = new byte[n];
      Array.Copy(data, offset, r, 0, n);
      offset += n;
      return r;
    }

    /// <summary>
    /// Reads a length-prefixed SSH string.
    /// </summary>
    public byte[] ReadString() {
      int len = ReadInt32();
      return Read(len);
    }

    /// <summary>
    /// Reads all remaining bytes.
    /// </summary>
    public byte[] ReadAll() {
      return Read(Available);
    }
  }

  /// <summary>
  /// Writes SSH wire data types (RFC 4251) into a growing buffer.
  /// </summary>
  public class SSHDataWriter {
    protected MemoryStream strm = new MemoryStream();

    public void Write(byte v) {
      strm.WriteByte(v);
    }

    public void Write(bool v) {
      strm.WriteByte(v ? (byte)1 : (byte)0);
    }

    public void Write(uint v) {
      strm.WriteByte((byte)(v >> 24));
      strm.WriteByte((byte)(v >> 16));
      strm.WriteByte((byte)(v >> 8));
      strm.WriteByte((byte)v);
    }

    public void Write(int v) {
      Write((uint)v);
    }

    public void Write(ulong v) {
      Write((uint)(v >> 32));
      Write((uint)v);
    }

    public void Write(long v) {
      Write((ulong)v);
    }

    /// <summary>
    /// Writes raw bytes with no length prefix.
    /// </summary>
    public void Write(byte[] data) {
      strm.Write(data, 0, data.Length);
    }

    public void Write(byte[] data, int offset, int length) {
      strm.Write(data, offset, length);
    }

    /// <summary>
    /// Writes a length-prefixed SSH string.
    /// </summary>
    public void WriteString(byte[] data) {
      Write(data.Length);
      Write(data);
    }

    /// <summary>
    /// Writes a string as UTF-8, length-prefixed.
    /// </summary>
    public void Write(string s) {
      WriteString(System.Text.Encoding.UTF8.GetBytes(s));
    }

    /// <summary>
    /// Writes an mpint.
    /// </summary>
    public void Write(EnterpriseDT.Util.BigInteger v) {
      WriteString(v.ToSignedByteArray());
    }

    /// <summary>
    /// Writes the bytes as a length-prefixed string.
    /// </summary>
    public void WriteAsString(byte[] data) {
      WriteString(data);
    }

    public int Length {
      get { return (int)strm.Length; }
    }

    public byte[] ToByteArray() {
      return strm.ToArray();
    }
  }

  /// <summary>
  /// Big-endian integer helpers on byte arrays.
  /// </summary>
  public static class ByteArrayUtil {
    public static void WriteInt(byte[] b, int offset, int v) {
      WriteUInt(b, offset, (uint)v);
    }

    public static void WriteUInt(byte[] b, int offset, uint v) {
      b[offset] = (byte)(v >> 24);
      b[offset + 1] = (byte)(v >> 16);
      b[offset + 2] = (byte)(v >> 8);
      b[offset + 3] = (byte)v;
    }

    public static bool AreEqual(byte[] a, byte[] b) {
      if(a == null || b == null) return a == b;
      if(a.Length != b.Length) return false;
      for(int i = 0; i < a.Length; i++)
        if(a[i] != b[i]) return false;
      return true;
    }
  }
}
