/*
 * Turns a multipart/form-data request body into an HttpForm. Decode reads the whole body into
 * memory, walks from one "--boundary" delimiter to the next, and hands each part's header text and
 * data range to AddPart. AddPart makes a part without a filename into a form field and writes a
 * part with one to a temporary file recorded as an HttpFile. Disposing the form deletes those
 * files.
 */
namespace EnterpriseDT.Net.FtpServer.Http.HttpProcessors
{
	using System;
	using System.IO;
	using System.Text;
	using EnterpriseDT.Util.Debug;

	/// <summary>
	/// Decodes multipart/form-data bodies: plain parts become fields and parts with a file
	/// name become <see cref="HttpFile"/>s written to temporary files.
	/// </summary>
	internal class MultipartDecoder : HttpFormDecoder
	{
		private static readonly Logger log = Logger.GetLogger("MultipartDecoder");

		/// <inheritdoc/>
		public bool CanParse(string contentType)
		{
			// Only a prefix is compared, so parameters such as "; boundary=..." may follow; a null
			// type is refused.
			return contentType != null &&
				contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase);
		}

		/// <inheritdoc/>
		public HttpForm Decode(HttpServerContext context, HttpRequestVariables vars, Stream stream, string contentType, Encoding encoding)
		{
			string boundary = GetParameter(contentType, "boundary");
			if (string.IsNullOrEmpty(boundary))
				throw new BadRequestException("Missing boundary in multipart content type");
			byte[] body;
			using (MemoryStream ms = new MemoryStream())
			{
				// The body is buffered in full, and every position below is an index into this
				// array.
				stream.CopyTo(ms);
				body = ms.ToArray();
			}
			byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
			HttpForm form = new HttpForm(string.Empty);
			// Any bytes before the first delimiter are skipped.
			int pos = IndexOf(body, delimiter, 0);
			if (pos < 0)
				throw new BadRequestException("Multipart body without boundary");
			while (true)
			{
				pos += delimiter.Length;
				// "--" after a delimiter ends the body.
				if (pos + 1 < body.Length && body[pos] == '-' && body[pos + 1] == '-')
					break;
				// Steps over the CRLF that ends the delimiter line, so pos lands on the part's
				// first header line.
				pos = SkipLineEnd(body, pos);
				int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), pos);
				if (headerEnd < 0)
					throw new BadRequestException("Multipart part without headers");
				string headers = encoding.GetString(body, pos, headerEnd - pos);
				int dataStart = headerEnd + 4;
				// Searching from dataStart means the delimiter found ends this part's data and
				// also starts the next round of the loop.
				int next = IndexOf(body, delimiter, dataStart);
				if (next < 0)
					throw new BadRequestException("Multipart part without end");
				// The CRLF before the delimiter belongs to the delimiter.
				int dataEnd = next >= 2 && body[next - 2] == '\r' && body[next - 1] == '\n' ? next - 2 : next;
				// Example: with data "abc\r\n--B" and next pointing at "--B", dataEnd is next
				// minus 2, so count is 3 and only "abc" is stored.
				AddPart(context, form, headers, body, dataStart, dataEnd - dataStart, encoding);
				// The loop's first step adds the delimiter length again, which moves pos past this
				// delimiter.
				pos = next;
			}
			return form;
		}

		private static void AddPart(HttpServerContext context, HttpForm form, string headers, byte[] body, int offset, int count, Encoding encoding)
		{
			string disposition = null;
			string partType = null;
			foreach (string line in headers.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
			{
				int colon = line.IndexOf(':');
				if (colon < 0)
					continue;
				string name = line.Substring(0, colon).Trim();
				string value = line.Substring(colon + 1).Trim();
				if (name.Equals("Content-Disposition", StringComparison.OrdinalIgnoreCase))
					disposition = value;
				else if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
					partType = value;
			}
			if (disposition == null)
				throw new BadRequestException("Multipart part without Content-Disposition");
			string fieldName = GetParameter(disposition, "name");
			// A part whose disposition has no name parameter is dropped without error.
			if (fieldName == null)
				return;
			string fileName = GetParameter(disposition, "filename");
			if (fileName == null)
			{
				form.Add(fieldName, encoding.GetString(body, offset, count));
				return;
			}
			// Uploads go to the context's folder when it has one, else to the system temp folder;
			// the GUID keeps names from clashing.
			string folder = context != null && context.TempPath != null ? context.TempPath : Path.GetTempPath();
			string tempFile = Path.Combine(folder, "upload-" + Guid.NewGuid().ToString("N"));
			using (FileStream fs = File.Create(tempFile))
				fs.Write(body, offset, count);
			log.Debug("Received file {0} ({1} bytes) for field {2}", fileName, count, fieldName);
			form.AddFile(new HttpFile(fieldName, fileName, partType ?? "application/octet-stream", tempFile));
		}

		/// <summary>
		/// The value of a parameter of a header value ("form-data; name=\"a\"").
		/// </summary>
		internal static string GetParameter(string headerValue, string parameter)
		{
			// Example: "form-data; name=\"a\"; filename=\"b.txt\"" with parameter "name" gives
			// "a"; "filename" is not matched because the whole parameter name must be equal.
			foreach (string part in headerValue.Split(';'))
			{
				string p = part.Trim();
				int eq = p.IndexOf('=');
				if (eq <= 0 || !p.Substring(0, eq).Trim().Equals(parameter, StringComparison.OrdinalIgnoreCase))
					continue;
				string value = p.Substring(eq + 1).Trim();
				// Surrounding quotes are removed only when both ends have one; nothing inside is
				// unescaped.
				if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
					value = value.Substring(1, value.Length - 2);
				return value;
			}
			return null;
		}

		private static int SkipLineEnd(byte[] body, int pos)
		{
			if (pos < body.Length && body[pos] == '\r')
				pos++;
			if (pos < body.Length && body[pos] == '\n')
				pos++;
			return pos;
		}

		private static int IndexOf(byte[] data, byte[] pattern, int start)
		{
			// A plain byte-by-byte scan; it returns -1 when the pattern cannot fit in the bytes
			// left from start.
			for (int i = start; i <= data.Length - pattern.Length; i++)
			{
				int j = 0;
				while (j < pattern.Length && data[i + j] == pattern[j])
					j++;
				if (j == pattern.Length)
					return i;
			}
			return -1;
		}
	}
}
