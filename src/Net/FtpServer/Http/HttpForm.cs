using System;
using System.Collections.Generic;
using System.IO;

namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// The fields and uploaded files of a request body.
	/// </summary>
	public class HttpForm : HttpInput, IDisposable
	{
		/// <summary>
		/// A form without fields or files.
		/// </summary>
		public static readonly HttpForm EmptyForm = (HttpForm)new HttpForm(string.Empty).Lock();

		private readonly Dictionary<string, List<HttpFile>> files = new Dictionary<string, List<HttpFile>>();

		/// <summary>
		/// Creates an empty form.
		/// </summary>
		/// <param name="raw">the text of the body, where it is text</param>
		public HttpForm(string raw) : base("form", raw)
		{
		}

		/// <summary>
		/// Uploaded files, by field name.
		/// </summary>
		public IDictionary<string, List<HttpFile>> Files
		{
			get { return files; }
		}

		/// <summary>
		/// Adds an uploaded file.
		/// </summary>
		public void AddFile(HttpFile file)
		{
			if (IsReadOnly)
				throw new InvalidOperationException("The shared empty form cannot be changed");
			List<HttpFile> list;
			if (!files.TryGetValue(file.Name, out list))
			{
				list = new List<HttpFile>();
				files[file.Name] = list;
			}
			list.Add(file);
		}

		/// <summary>
		/// Deletes the temporary files of the uploads.
		/// </summary>
		public void Dispose()
		{
			foreach (List<HttpFile> list in files.Values)
				foreach (HttpFile file in list)
					file.Dispose();
		}
	}

	/// <summary>
	/// A file uploaded in a multipart form, held in a temporary file until the request is done.
	/// </summary>
	public class HttpFile : IDisposable
	{
		private readonly string name;
		private readonly string filename;
		private readonly string contentType;
		private readonly string tempFileName;

		/// <summary>
		/// Creates the file record.
		/// </summary>
		/// <param name="name">form field name</param>
		/// <param name="filename">file name the client gave</param>
		/// <param name="contentType">content type the client gave</param>
		/// <param name="tempFileName">local file holding the data</param>
		public HttpFile(string name, string filename, string contentType, string tempFileName)
		{
			this.name = name;
			this.filename = filename;
			this.contentType = contentType;
			this.tempFileName = tempFileName;
		}

		/// <summary>
		/// Form field name.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// File name the client gave (possibly with a client path).
		/// </summary>
		public string Filename
		{
			get { return filename; }
		}

		/// <summary>
		/// Content type the client gave.
		/// </summary>
		public string ContentType
		{
			get { return contentType; }
		}

		/// <summary>
		/// Local file holding the data.
		/// </summary>
		public string TempFileName
		{
			get { return tempFileName; }
		}

		/// <summary>
		/// Opens the uploaded data for reading.
		/// </summary>
		public Stream OpenRead()
		{
			return File.OpenRead(tempFileName);
		}

		/// <summary>
		/// Deletes the temporary file.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if (tempFileName != null && File.Exists(tempFileName))
					File.Delete(tempFileName);
			}
			catch (IOException)
			{
			}
		}
	}
}
