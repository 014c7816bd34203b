namespace ecXpaMwHTsJkCm102nqw {
  /// <summary>
  /// A key that can verify a signature; Verify throws when the signature does not match.
  /// </summary>
  public interface UttaWTwH9oGAlCUeCwr5 {
    void Verify(byte[] signature, byte[] data);
  }
}
