namespace kgrnS6fWHx5yY796dXoo {
  /// <summary>
  /// Runtime initialisation hook called first by several constructors. There is nothing to
  /// initialise, so it does nothing.
  /// </summary>
  internal static class uDlGUNfWbsVSeaE96cIL {
    internal static void RQjVwqP9nGH() {
    }
  }
}
