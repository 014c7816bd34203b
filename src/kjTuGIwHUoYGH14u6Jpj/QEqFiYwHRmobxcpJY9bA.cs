namespace kjTuGIwHUoYGH14u6Jpj {
  /// <summary>
  /// A key that can sign data.
  /// </summary>
  public interface QEqFiYwHRmobxcpJY9bA {
    /// <summary>
    /// Signs the data and returns the signature.
    /// </summary>
    byte[] Sign(byte[] data);
  }
}
