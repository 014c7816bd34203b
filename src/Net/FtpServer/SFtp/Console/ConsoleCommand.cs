namespace EnterpriseDT.Net.FtpServer.SFtp.Console
{
	/// <summary>
	/// Terminal positions shared by the SSH terminal's commands.
	/// </summary>
	internal static class ConsoleCommand
	{
		/// <summary>
		/// The top-left position (row, column); Terminal recognises this very array and sends the
		/// short "cursor home" sequence for it.
		/// </summary>
		internal static readonly int[] HOME_POSITION = new int[] { 1, 1 };
	}
}
