using System;
using System.Text;
using EnterpriseDT.Net.Ssh.Tallelio.SSHC;

namespace EnterpriseDT.Net.Ssh.Tallelio.SSHCV2 {
  /// <summary>
  /// Reads SSH-2 data, adding multiple-precision integers to the basic types.
  /// </summary>
  public class SSH2DataReader : SSHDataReader {
    public SSH2DataReader(byte[] data) : base(data) {
    }

    /// <summary>
    /// Reads an mpint. Key fields are never negative, so the bytes are taken as unsigned.
    /// </summary>
    public EnterpriseDT.Util.BigInteger ReadMPInt() {
      byte[] b = ReadString();
      if(b.Length == 0)
        return new EnterpriseDT.Util.BigInteger(0L);
      return new EnterpriseDT.Util.BigInteger(b);
    }
  }

  /// <summary>
  /// Writes SSH-2 data. The string and mpint writers are in SSHDataWriter so that every Write
  /// overload is chosen from one class (a byte or int must not bind to the mpint writer).
  /// </summary>
  public class SSH2DataWriter : SSHDataWriter {
  }
}
