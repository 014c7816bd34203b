namespace EnterpriseDT.CF
{
	/// <summary>
	/// Visibility of a property to the designer serializer.
	/// </summary>
	internal enum DesignerSerializationVisibility
	{
		/// <summary>
		/// Callers may rely on these numbers, so keep them stable.
		/// </summary>
		Content = 0,
		Visible = 1,
		Hidden = 2,
	}
}
