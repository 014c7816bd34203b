// Placeholders for types owned by other helpers; this file is deleted at merge.
namespace EnterpriseDT.Util
{
	public static class PathUtil
	{
		public static string GetFileName(string path)
		{
			int i = path.LastIndexOfAny(new char[] { '/', '\\' });
			return i < 0 ? path : path.Substring(i + 1);
		}
	}
}
