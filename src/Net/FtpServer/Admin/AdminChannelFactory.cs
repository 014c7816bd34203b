using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EnterpriseDT.Net.FtpServer.Console;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Creates the server end of the admin channel.
	/// </summary>
	public static class AdminChannelFactory
	{
		/// <summary>
		/// Listens at the given socket path for raw socket clients, and at the path where the .NET
		/// named pipe that NamedPipeChannelClient derives from the same path lives on Linux
		/// (the temp folder's CoreFxPipe_&lt;pipe name&gt;). Both speak the same end-of-transmission protocol.
		/// </summary>
		public static AdminChannelServer CreateServer(Func<IExecutor> createExecutor, string path)
		{
			string pipePath = Path.Combine(Path.GetTempPath(),
				"CoreFxPipe_" + NamedPipeChannelClient.ConvertPathToPipeName(path));
			var channels = new List<UnixDomainSocketChannel> { new UnixDomainSocketChannel(createExecutor, path) };
			if (pipePath != path)
				channels.Add(new UnixDomainSocketChannel(createExecutor, pipePath));
			return new AdminChannelServer(channels);
		}
	}

	/// <summary>
	/// The admin channel's listeners, started together.
	/// </summary>
	public class AdminChannelServer
	{
		private readonly List<UnixDomainSocketChannel> channels;

		internal AdminChannelServer(List<UnixDomainSocketChannel> channels)
		{
			this.channels = channels;
		}

		public Task StartAsync()
		{
			return Task.WhenAll(channels.Select(c => c.StartAsync()));
		}
	}
}
