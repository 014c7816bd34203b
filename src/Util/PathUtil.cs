using System;

namespace EnterpriseDT.Util
{
	/// <summary>
	/// Helpers for paths with a given separator ("/" unless stated), independent of the
	/// host's own path syntax.
	/// </summary>
	public static class PathUtil
	{
		/// <summary>
		/// The default separator
		/// </summary>
		public const char DEFAULT_SEPARATOR = '/';

		/// <summary>
		/// Combine two "/" paths
		/// </summary>
		public static string Combine(string path1, string path2)
		{
			return Combine(DEFAULT_SEPARATOR, path1, path2);
		}

		/// <summary>
		/// Combine two paths with exactly one separator between them. An empty or null part
		/// gives the other part unchanged.
		/// </summary>
		public static string Combine(char separator, string path1, string path2)
		{
			if (string.IsNullOrEmpty(path1))
				return path2 ?? "";
			if (string.IsNullOrEmpty(path2))
				return path1;
			string sep = separator.ToString();
			if (path1.EndsWith(sep))
				path1 = path1.TrimEnd(separator);
			if (path2.StartsWith(sep))
				path2 = path2.TrimStart(separator);
			// A root ("/") trimmed to nothing stays the root
			return path1 + sep + path2;
		}

		/// <summary>
		/// Append a "/" unless the path already ends with one
		/// </summary>
		public static string EnsureTrailingSeparator(string path)
		{
			return EnsureTrailingSeparator(DEFAULT_SEPARATOR, path);
		}

		/// <summary>
		/// Append the separator unless the path already ends with it
		/// </summary>
		public static string EnsureTrailingSeparator(char separator, string path)
		{
			if (path == null)
				return separator.ToString();
			return path.EndsWith(separator.ToString()) ? path : path + separator;
		}

		/// <summary>
		/// The last element of a "/" path
		/// </summary>
		public static string GetFileName(string path)
		{
			return GetFileName(DEFAULT_SEPARATOR, path);
		}

		/// <summary>
		/// The last element of a path (the text after the last separator)
		/// </summary>
		public static string GetFileName(char separator, string path)
		{
			if (path == null)
				return null;
			int i = path.LastIndexOf(separator);
			return i < 0 ? path : path.Substring(i + 1);
		}

		/// <summary>
		/// The folder part of a "/" path
		/// </summary>
		public static string GetFolderPath(string path)
		{
			return GetFolderPath(DEFAULT_SEPARATOR, path);
		}

		/// <summary>
		/// The folder part of a path, without a trailing separator except for the root itself.
		/// A path without a separator gives itself.
		/// </summary>
		public static string GetFolderPath(char separator, string path)
		{
			if (path == null)
				return null;
			int i = path.LastIndexOf(separator);
			if (i < 0)
				return path;
			if (i == 0)
				return separator.ToString();
			return path.Substring(0, i);
		}

		/// <summary>
		/// The extension (with its dot) of a "/" path, or "" if none
		/// </summary>
		public static string GetExtension(string path)
		{
			return GetExtension(DEFAULT_SEPARATOR, path);
		}

		/// <summary>
		/// The extension (with its dot) of the last element of a path, or "" if none
		/// </summary>
		public static string GetExtension(char separator, string path)
		{
			string name = GetFileName(separator, path);
			if (name == null)
				return null;
			int i = name.LastIndexOf('.');
			return i < 0 ? "" : name.Substring(i);
		}

		/// <summary>
		/// True if the path starts with "/" (or "\" or a drive letter)
		/// </summary>
		public static bool IsAbsolute(string path)
		{
			if (string.IsNullOrEmpty(path))
				return false;
			return path[0] == '/' || path[0] == '\\' || (path.Length >= 2 && path[1] == ':');
		}

		/// <summary>
		/// True if the path is not absolute
		/// </summary>
		public static bool IsRelative(string path)
		{
			return !IsAbsolute(path);
		}
	}
}
