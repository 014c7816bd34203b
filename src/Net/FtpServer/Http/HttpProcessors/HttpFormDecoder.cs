namespace EnterpriseDT.Net.FtpServer.Http.HttpProcessors
{
	using System.IO;
	using System.Text;

	/// <summary>
	/// Decodes a request body of some content types into a form.
	/// </summary>
	internal interface HttpFormDecoder
	{
		/// <summary>
		/// True if the decoder handles the content type (parameters such as "; charset=" may follow).
		/// </summary>
		bool CanParse(string contentType);

		/// <summary>
		/// Reads the body from the stream and returns its fields and files.
		/// </summary>
		HttpForm Decode(HttpServerContext context, HttpRequestVariables vars, Stream stream, string contentType, Encoding encoding);
	}

	/// <summary>
	/// What the server gives a decoder: where uploaded files are kept.
	/// </summary>
	internal class HttpServerContext
	{
		private readonly string tempPath;

		/// <summary>
		/// Creates a context keeping uploads in the given folder.
		/// </summary>
		internal HttpServerContext(string tempPath)
		{
			this.tempPath = tempPath;
		}

		/// <summary>
		/// Folder for the temporary files of uploads.
		/// </summary>
		internal string TempPath
		{
			get { return tempPath; }
		}
	}

	/// <summary>
	/// What a decoder may need to know about the request.
	/// </summary>
	internal class HttpRequestVariables
	{
		private readonly long contentLength;

		/// <summary>
		/// Creates the variables of a request with the given body length.
		/// </summary>
		internal HttpRequestVariables(long contentLength)
		{
			this.contentLength = contentLength;
		}

		/// <summary>
		/// Declared length of the body, or -1 if unknown.
		/// </summary>
		internal long ContentLength
		{
			get { return contentLength; }
		}
	}
}
