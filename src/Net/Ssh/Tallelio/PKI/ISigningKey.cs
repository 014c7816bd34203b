namespace EnterpriseDT.Net.Ssh.Tallelio.PKI {
  /// <summary>
  /// A key that can sign data.
  /// </summary>
  public interface ISigningKey {
    /// <summary>
    /// Signs the data and returns the signature.
    /// </summary>
    byte[] Sign(byte[] data);
  }
}
