using System;
using System.Runtime.InteropServices;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// Set-up of the operating system's TLS provider for the process.
	/// </summary>
	/// <remarks>
	/// On Windows the SChannel protocol settings would be adjusted here. On Linux TLS comes from
	/// OpenSSL through SslStream, which needs no set-up, so Setup only logs what it found.
	/// </remarks>
	internal class MicrosoftTLS
	{
		private static readonly Logger log = Logger.GetLogger("MicrosoftTLS");

		private bool available;

		/// <summary>
		/// True if the Windows TLS provider (SChannel) is in use.
		/// </summary>
		internal bool Available
		{
			get { return available; }
		}

		/// <summary>
		/// Determines which TLS provider the process uses.
		/// </summary>
		internal void Setup()
		{
			available = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
			if (available)
				log.Debug("Using the Windows TLS provider");
			else
				log.Debug("Not on Windows: TLS is provided by OpenSSL, nothing to set up");
		}
	}
}
