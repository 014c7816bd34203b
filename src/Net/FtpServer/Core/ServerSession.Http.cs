using EnterpriseDT.Util;

namespace EnterpriseDT.Net.FtpServer.Core
{
	/// <summary>
	/// The part of a session the web apps use.
	/// </summary>
	public abstract partial class ServerSession
	{
		/// <summary>
		/// The URL path of the user's home folder: its virtual path, which is also its path
		/// under the site's file-server web app. Falls back to "/" while the session has no
		/// site or the home folder cannot be resolved.
		/// </summary>
		public virtual string UriHome
		{
			get
			{
				if (site == null)
					return "/";
				FileSystem.Virtual.VirtualFile home = site.GetHomeFolder(this);
				return home != null ? PathUtil.EnsureTrailingSeparator(home.AbsolutePath) : "/";
			}
		}
	}
}
