namespace Resources
{
	/// <summary>
	/// Names of the protocols the server offers, used as the protocol labels of listeners.
	/// </summary>
	internal static class ProtocolText
	{
		internal const string Label1 = "FTP";

		internal const string Label2 = "FTPS";

		internal const string Label3 = "SFTP";

		internal const string Label4 = "SCP";

		internal const string Label5 = "SSH";

		internal const string Label6 = "HTTP";

		internal const string Label7 = "HTTPS";
	}
}
