using System;

namespace EnterpriseDT.Net.FtpServer.Admin
{
	/// <summary>
	/// Runs one admin command received over the admin channel and returns its reply.
	/// </summary>
	public interface IExecutor : IDisposable
	{
		string Execute(string input);
	}

	/// <summary>
	/// The client end of the admin channel.
	/// </summary>
	public interface IAdminChannelClient : IDisposable
	{
		string ChannelPath { get; }

		string Execute(string command);
	}
}
