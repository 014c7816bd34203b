using System;
using System.Threading.Tasks;
using Microsoft.DevTunnels.Ssh;
using SshBuffer = Microsoft.DevTunnels.Ssh.Buffer;

namespace EnterpriseDT.Net.FtpServer.SFtp
{
	/// <summary>
	/// An SSH session channel of the server (a channel of Microsoft.DevTunnels.Ssh) as the
	/// terminal shells use it: data out, data in to a receiver, exit status and close.
	/// </summary>
	internal class SSHServerChannel
	{
		private SshChannel channel;
		private uint exitStatus;
		private IChannelReceiver receiver;
		private TaskCompletionSource<bool> ready = new TaskCompletionSource<bool>();
		private Task pending;

		/// <summary>
		/// Wraps the channel; the client's data is kept from now on until a receiver takes it.
		/// </summary>
		internal SSHServerChannel(SshChannel channel)
		{
			this.channel = channel;
			pending = ready.Task;
			channel.DataReceived += delegate(object sender, SshBuffer data)
			{
				byte[] bytes = data.ToArray();
				lock (this)
				{
					pending = pending.ContinueWith(delegate
					{
						try
						{
							receiver.OnChannelData(bytes, 0, bytes.Length);
						}
						catch (Exception e)
						{
							receiver.OnChannelError(e, "Channel data not handled");
						}
						channel.AdjustWindow((uint)bytes.Length);
					});
				}
			};
			channel.Closed += delegate
			{
				lock (this)
					pending = pending.ContinueWith(delegate { receiver.OnChannelClosed(); });
			};
		}

		internal bool IsClosed
		{
			get { return channel.IsClosed; }
		}

		/// <summary>
		/// Hands the client's data to the receiver, in order and off the SSH session's own
		/// thread, and tells it when the channel closes.
		/// </summary>
		internal void Receive(IChannelReceiver receiver)
		{
			this.receiver = receiver;
			receiver.OnChannelOpen();
			ready.SetResult(true);
		}

		/// <summary>Sends data to the client; nothing once the channel is closed.</summary>
		internal void Write(byte[] data)
		{
			if (!channel.IsClosed && data.Length > 0)
				channel.SendAsync(SshBuffer.From(data), default).Wait();
		}

		/// <summary>Sets the exit status sent when the channel closes.</summary>
		internal void SetExitStatus(int status)
		{
			exitStatus = (uint)status;
		}

		/// <summary>Sends the exit status and closes the channel.</summary>
		internal void Close()
		{
			if (!channel.IsClosed)
				channel.CloseAsync(exitStatus).Wait();
		}
	}
}
