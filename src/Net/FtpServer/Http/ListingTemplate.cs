using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using EnterpriseDT.Net.FtpServer.FileSystem;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Fills the HTML template of a folder listing. Macros are written %Name% and replaced by
	/// their values (HTML-encoded); %FileList% is replaced by one table row per entry (name as a
	/// link, size, time of last change). A site without a template of its own gets
	/// <see cref="DefaultTemplate"/>.
	/// </summary>
	internal class ListingTemplate
	{
		/// <summary>
		/// The macro replaced by the rows of the entries.
		/// </summary>
		internal const string FileListMacro = "%FileList%";

		/// <summary>
		/// The listing used when the site has none configured.
		/// </summary>
		internal const string DefaultTemplate =
			"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>%FolderName%</title></head>\n" +
			"<body><h1>%FolderPath%</h1>\n<table>\n<tr><th>Name</th><th>Size</th><th>Modified (UTC%TimeZoneOffset%, %TimeZoneName%)</th></tr>\n" +
			"%FileList%</table>\n</body></html>\n";

		private readonly Dictionary<string, object> macros = new Dictionary<string, object>();

		/// <summary>
		/// Sets the value of a macro ("%FolderPath%").
		/// </summary>
		internal void SetMacro(string macro, object value)
		{
			macros[macro] = value;
		}

		/// <summary>
		/// Returns the listing of the entries, made from the template (or the default template
		/// if it is empty).
		/// </summary>
		internal string GenerateListing(List<VirtualFileInfo> files, string template)
		{
			if (string.IsNullOrEmpty(template))
				template = DefaultTemplate;
			StringBuilder html = new StringBuilder(template);
			foreach (KeyValuePair<string, object> macro in macros)
			{
				string value = Convert.ToString(macro.Value, CultureInfo.InvariantCulture) ?? "";
				html.Replace(macro.Key, WebUtility.HtmlEncode(value));
			}
			html.Replace(FileListMacro, Rows(files));
			return html.ToString();
		}

		private static string Rows(List<VirtualFileInfo> files)
		{
			StringBuilder rows = new StringBuilder();
			foreach (VirtualFileInfo file in files)
			{
				// Folder names already end in '/', so the link opens the folder's own listing.
				rows.AppendFormat("<tr><td><a href=\"{0}\">{1}</a></td><td>{2}</td><td>{3}</td></tr>\n",
					WebUtility.HtmlEncode(Uri.EscapeDataString(file.Name.TrimEnd('/')) + (file.IsDirectory ? "/" : "")),
					WebUtility.HtmlEncode(file.Name),
					file.IsDirectory ? "" : file.Length.ToString(CultureInfo.InvariantCulture),
					file.LastWriteTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture));
			}
			return rows.ToString();
		}
	}
}
