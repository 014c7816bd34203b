namespace EnterpriseDT.Net.Ssh.Tallelio.PKI {
  /// <summary>
  /// A key that can verify a signature; Verify throws when the signature does not match.
  /// </summary>
  public interface IVerifyingKey {
    void Verify(byte[] signature, byte[] data);
  }
}
