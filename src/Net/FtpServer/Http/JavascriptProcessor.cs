using System;
using System.IO;
using System.Text;
using EnterpriseDT.Net.FtpServer.FileSystem.Virtual;
using EnterpriseDT.Net.FtpServer.Http.Javascript;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Runs server-side script pages. A .jss file is JavaScript; a .htmljss file is HTML with
	/// script blocks: <c>&lt;% statements %&gt;</c> run and <c>&lt;%= expression %&gt;</c> writes
	/// its value. Scripts see the web app's request and response as the globals
	/// <c>request</c> and <c>response</c> (and the user's session as <c>session</c>); what they write with
	/// <c>response.AppendResponseText</c> (or set with <c>response.SetResponseText</c>) is
	/// the page, and they may instead set <c>response.RedirectUrl</c>,
	/// <c>response.DownloadFile</c> or <c>response.NextScriptPath</c>.
	/// </summary>
	internal class JavascriptProcessor
	{
		private static readonly Logger log = Logger.GetLogger("JavascriptProcessor");

		private readonly WebAppContext context;

		/// <summary>
		/// Creates the processor of one request.
		/// </summary>
		internal JavascriptProcessor(WebAppContext context)
		{
			this.context = context;
		}

		/// <summary>
		/// Runs the script file for the request and fills in the response.
		/// </summary>
		/// <param name="request">the request as the web app sees it</param>
		/// <param name="response">the response the script fills in</param>
		/// <param name="file">the script file</param>
		internal void Process(WebAppRequest request, WebAppResponse response, VirtualFile file)
		{
			string source;
			using (Stream stream = file.GetInputStream(context.UserSession))
			using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
				source = reader.ReadToEnd();
			if (file.AbsolutePath.EndsWith(".htmljss", StringComparison.OrdinalIgnoreCase))
				source = TranslateTemplate(source);

			// the script file itself is never sent; the script says what is
			response.DownloadFile = null;

			log.Debug("Running script {0} for {1}", file.AbsolutePath, request.Uri.AbsolutePath);
			using (JavaScriptEngine engine = new JavaScriptEngine(false))
			{
				engine.ConsoleWrite = delegate(string line) { log.Info("{0}: {1}", file.Name, line); };
				engine.SetValue("request", request);
				engine.SetValue("response", response);
				engine.SetValue("session", Interop.ToExpandoObject(engine.Engine, context.UserSession));
				try
				{
					engine.Execute(source, file.AbsolutePath);
				}
				catch (Exception e)
				{
					log.Error("Script {0} failed: {1}", file.AbsolutePath, e.Message);
					throw;
				}
			}

			// a script that wrote nothing gives an empty page
			if (!response.HasResponse() && response.NextScriptPath == null)
				response.SetResponseText("");
			if (response.ContentType == null)
				response.ContentType = Constants.MIME_TYPES["html"];
		}

		/// <summary>
		/// Turns a .htmljss page into a script: text outside the blocks is appended to the
		/// response as it is, <c>&lt;%= e %&gt;</c> appends <c>String(e)</c>, and
		/// <c>&lt;% s %&gt;</c> is taken as statements.
		/// </summary>
		internal static string TranslateTemplate(string page)
		{
			StringBuilder script = new StringBuilder();
			int pos = 0;
			while (pos < page.Length)
			{
				int start = page.IndexOf("<%", pos, StringComparison.Ordinal);
				string text = start < 0 ? page.Substring(pos) : page.Substring(pos, start - pos);
				if (text.Length > 0)
					script.Append("response.AppendResponseText(").Append(System.Text.Json.JsonSerializer.Serialize(text)).Append(");\n");
				if (start < 0)
					break;
				int end = page.IndexOf("%>", start + 2, StringComparison.Ordinal);
				if (end < 0)
					throw new FormatException("Script block opened with <% is not closed with %>");
				string block = page.Substring(start + 2, end - start - 2);
				if (block.StartsWith("="))
					script.Append("response.AppendResponseText(String(").Append(block.Substring(1)).Append("));\n");
				else
					script.Append(block).Append("\n");
				pos = end + 2;
			}
			return script.ToString();
		}
	}
}
