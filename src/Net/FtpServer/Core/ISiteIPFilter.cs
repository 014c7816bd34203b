using System.Net;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// A site's IP filter: decides whether a client address may connect.
	/// </summary>
	internal interface ISiteIPFilter
	{
		IPFilterAction GetFilterAction(IPAddress address);
	}
}
