namespace EnterpriseDT.Net.FtpServer.Core
{
	public partial interface ISession
	{
		/// <summary>
		/// A virtual path as the user sees it, relative to the user's root folder.
		/// </summary>
		string GetUserRootRelativePath(string path);
	}
}
