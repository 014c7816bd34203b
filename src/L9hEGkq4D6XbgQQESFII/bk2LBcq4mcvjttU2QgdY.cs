namespace L9hEGkq4D6XbgQQESFII
{
	/// <summary>
	/// Paths that browser pages request to talk to the server rather than to fetch a file.
	/// </summary>
	internal static class bk2LBcq4mcvjttU2QgdY
	{
		/// <summary>
		/// Suffix of a keep-alive request: pages poll a path ending in it to keep the HTTP
		/// session from timing out. When no file of that name exists the request gets an empty
		/// 200 response instead of 404.
		/// </summary>
		internal static readonly string elWqxbj4bSv = "/.keepalive";
	}
}
