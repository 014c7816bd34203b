namespace EnterpriseDT.Mentalis.Security.Ssl.Shared
{
	/// <summary>
	/// Severity of an alert.
	/// </summary>
	internal enum AlertLevel : byte
	{
		/// <summary>
		/// These are TLS alert levels backed by a byte. Keep them unchanged and within 0–255.
		/// </summary>
		Warning = 1,
		Fatal = 2,
	}

	/// <summary>
	/// Content type of a record.
	/// </summary>
	internal enum ContentType : byte
	{
		/// <summary>
		/// These are TLS record content type codes and must not change.
		/// </summary>
		ChangeCipherSpec = 20,
		Alert = 21,
		Handshake = 22,
		ApplicationData = 23,
	}
}
