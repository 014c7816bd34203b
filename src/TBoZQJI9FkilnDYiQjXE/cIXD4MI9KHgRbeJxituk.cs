using System.Net;
using EnterpriseDT.Net.FtpServer.Core;

namespace TBoZQJI9FkilnDYiQjXE
{
	/// <summary>
	/// A site's IP filter: decides whether a client address may connect.
	/// </summary>
	internal interface cIXD4MI9KHgRbeJxituk
	{
		IPFilterAction GetFilterAction(IPAddress address);
	}
}
