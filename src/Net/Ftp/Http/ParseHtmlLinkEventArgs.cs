/*
 * Carries one parsed HTML link to event handlers: the FTPFile built for it and the link's href and
 * text, all set at construction and read-only afterwards.
 */
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ftp.Http;

namespace EnterpriseDT.Net.Ftp.Http
{
	public class ParseHtmlLinkEventArgs : FTPEventArgs
	{
		private FTPFile ftpFile;
		private string href;
		private string text;

		public ParseHtmlLinkEventArgs(FTPFile ftpFile, string href, string text)
		{
			this.ftpFile = ftpFile;
			this.href = href;
			this.text = text;
		}

		public FTPFile FTPFile
		{
			get { return ftpFile; }
		}

		public string Href
		{
			get { return href; }
		}

		public string Text
		{
			get { return text; }
		}
	}
}
