namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// The part of a request context that runs server-side script pages, and its view as an
	/// <see cref="IHttpContext"/>.
	/// </summary>
	internal partial class WebAppContext : IHttpContext
	{
		private JavascriptProcessor javascriptProcessor;

		/// <inheritdoc/>
		HttpRequest IHttpContext.HttpRequest
		{
			get { return HttpRequest; }
		}

		/// <summary>
		/// Runs the script pages (.jss, .htmljss) of this request, made on first use.
		/// </summary>
		internal JavascriptProcessor JavascriptProcessor
		{
			get
			{
				if (javascriptProcessor == null)
					javascriptProcessor = new JavascriptProcessor(this);
				return javascriptProcessor;
			}
		}
	}
}
