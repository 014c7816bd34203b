// Placeholder for a type owned by helper "web" (src/Net/FtpServer/Http/WebAppExtension.cs is out of
// the build on this branch). Deleted at merge.
namespace EnterpriseDT.Net.FtpServer.Http
{
	public class WebAppExtension : EnterpriseDT.Net.FtpServer.Core.Extension
	{
	}
}
