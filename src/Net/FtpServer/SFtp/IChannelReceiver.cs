using System;

namespace EnterpriseDT.Net.FtpServer.SFtp
{
	/// <summary>
	/// Receives what happens on an SSH session channel (see SSHServerChannel.Receive).
	/// </summary>
	internal interface IChannelReceiver
	{
		/// <summary>The channel is ready for data.</summary>
		void OnChannelOpen();

		/// <summary>Data from the client.</summary>
		void OnChannelData(byte[] data, int offset, int length);

		/// <summary>The channel has closed.</summary>
		void OnChannelClosed();

		/// <summary>Handling the channel's data failed.</summary>
		void OnChannelError(Exception error, string message);
	}
}
