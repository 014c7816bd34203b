using System;
using System.Threading.Tasks;
using Microsoft.DevTunnels.Ssh;
using SshBuffer = Microsoft.DevTunnels.Ssh.Buffer;

namespace KvtdyqqKgQOW1yMp1yU2
{
	/// <summary>
	/// An SSH session channel of the server (a channel of Microsoft.DevTunnels.Ssh) as the
	/// terminal shells use it: data out, data in to a receiver, exit status and close.
	/// </summary>
	internal class kmsdIOqR6ffFVvXVZMji
	{
		private SshChannel channel;
		private uint exitStatus;
		private Task pending = Task.CompletedTask;

		internal kmsdIOqR6ffFVvXVZMji(SshChannel channel)
		{
			this.channel = channel;
		}

		internal bool IsClosed
		{
			get { return channel.IsClosed; }
		}

		/// <summary>
		/// Hands the client's data to the receiver, in order, off the SSH session's own thread,
		/// and tells it when the channel closes.
		/// </summary>
		internal void Receive(znbIDPw2bGb4dm6CQUum receiver)
		{
			channel.DataReceived += delegate(object sender, SshBuffer data)
			{
				byte[] bytes = data.ToArray();
				lock (this)
				{
					pending = pending.ContinueWith(delegate
					{
						try
						{
							receiver.o3wfDyp2TbH(bytes, 0, bytes.Length);
						}
						catch (Exception e)
						{
							receiver.zyIfDMRZV2Q(e, "Channel data not handled");
						}
						channel.AdjustWindow((uint)bytes.Length);
					});
				}
			};
			channel.Closed += delegate { receiver.Vl4fD24YONj(); };
			receiver.li1fDegf0vn();
		}

		/// <summary>Sends data to the client; nothing once the channel is closed.</summary>
		internal void Write(byte[] data)
		{
			if (!channel.IsClosed && data.Length > 0)
				channel.SendAsync(SshBuffer.From(data), default).Wait();
		}

		/// <summary>Sets the exit status sent when the channel closes.</summary>
		internal void IaAqRyZv5NW(int status)
		{
			exitStatus = (uint)status;
		}

		/// <summary>Sends the exit status and closes the channel.</summary>
		internal void cUBqRxvsnEU()
		{
			if (!channel.IsClosed)
				channel.CloseAsync(exitStatus).Wait();
		}
	}
}
