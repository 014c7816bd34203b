namespace EnterpriseDT.CF
{
	/// <summary>
	/// How the designer refreshes after a property changes.
	/// </summary>
	internal enum RefreshProperties
	{
		/// <summary>
		/// Callers may rely on these numbers, so keep them stable.
		/// </summary>
		All = 0,
		None = 1,
		Repaint = 2,
	}
}
