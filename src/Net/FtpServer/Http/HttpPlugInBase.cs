using System;
using System.Collections.Generic;
using EnterpriseDT.Net.FtpServer.Http;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Base of the HTTP plug-ins (modules) a request is offered to in turn. A module is set up
	/// with an argument naming the file extensions it serves, e.g. "html,htm" or "*" for all;
	/// the argument may instead name an alias defined as "name=ext1,ext2;name2=...".
	/// </summary>
	internal abstract class HttpPlugInBase
	{
		private readonly HashSet<string> extensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private readonly bool allExtensions;

		/// <summary>
		/// Creates a module serving the extensions given by the argument.
		/// </summary>
		/// <param name="arg">extensions, "*" (or empty) for all, or the name of an alias</param>
		/// <param name="aliases">alias definitions "name=ext1,ext2;..." or null</param>
		protected HttpPlugInBase(string arg, string aliases)
		{
			string list = arg ?? "";
			if (!string.IsNullOrEmpty(aliases))
			{
				foreach (string alias in aliases.Split(';'))
				{
					int eq = alias.IndexOf('=');
					if (eq > 0 && string.Equals(alias.Substring(0, eq).Trim(), list.Trim(), StringComparison.OrdinalIgnoreCase))
						list = alias.Substring(eq + 1);
				}
			}
			foreach (string ext in list.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
				extensions.Add(ext.TrimStart('*', '.'));
			allExtensions = extensions.Count == 0 || extensions.Contains("");
		}

		/// <summary>
		/// Handles the request if the module serves it; returns false to let the next module
		/// try.
		/// </summary>
		public abstract bool Process(HttpRequest request, HttpResponse response, WebAppContext context);

		/// <summary>
		/// True if the module serves the URL: all extensions, or the extension of the URL's last
		/// segment is one of them (a folder, with no extension, is served only by "all").
		/// </summary>
		protected bool MatchesExtensions(Uri uri)
		{
			if (allExtensions)
				return true;
			string path = GetPath(uri);
			int slash = path.LastIndexOf('/');
			int dot = path.LastIndexOf('.');
			return dot > slash && extensions.Contains(path.Substring(dot + 1));
		}

		/// <summary>
		/// The path of the URL, unescaped ("/a%20b" gives "/a b").
		/// </summary>
		protected string GetPath(Uri uri)
		{
			return Uri.UnescapeDataString(uri.AbsolutePath);
		}
	}
}
