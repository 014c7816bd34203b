namespace EnterpriseDT.Net.FtpServer.Http.HttpProcessors {
	
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;

	/// <summary>
	/// Form processor.
	/// </summary>
	/// <seealso cref="EnterpriseDT.Net.FtpServer.Http.HttpForm"/>
	internal class HttpFormProcessor {

		/// <summary>
		/// Private member variables
		/// </summary>
		private readonly IList<HttpFormDecoder> decoders;
		private HttpFormDecoder defaultDecoder;

		/// <summary>
		/// Creates an instance of HttpFormProcessor.
		/// </summary>
		public HttpFormProcessor() {
			decoders = new List<HttpFormDecoder>();
		}

		/// <summary>
		/// Parses an stream and try to parse it's content by the requerid content-type.
		/// </summary>
		/// <param name="context">Current http context.</param>
		/// <param name="vars">Http variables.</param>
		/// <param name="contentType">Content type.</param>
		/// <param name="stream">Post data.</param>
		/// <param name="encoding">Encoding to use.</param>
		/// <returns>
		/// A new an instance of HttpForm if the contentType have a valid decoder, a empty form <see cref="HttpForm.EmptyForm"/> 
		/// if the content type don't have a valid decoder or a decoder configured to get de default content type.
		/// </returns>
		/// <exception cref="ArgumentException">
		/// If stream is null or if it cannot read it's contents.
		/// </exception>
		/// <seealso cref="HttpFormDecoder"/>
		public HttpForm Decode(HttpServerContext context, HttpRequestVariables vars, string contentType, Stream stream, Encoding encoding) {

			// With no decoders registered and no default decoder, this returns the empty form
			// before the stream is checked, so a null stream does not throw.
			if (decoders.Count == 0 && defaultDecoder == null) {
				return HttpForm.EmptyForm;
			}

			// A null encoding falls back to UTF-8 for every decoder.
			encoding ??= Encoding.UTF8;
			if (stream == null || !stream.CanRead) {
				throw new ArgumentException("Stream is null or not readable.");
			}

			// A missing content type is handled only by the default decoder; the registered list
			// is not consulted for it.
			if (string.IsNullOrEmpty(contentType)) {

				if (defaultDecoder == null) {
					return HttpForm.EmptyForm;
				}
				return defaultDecoder.Decode(context, vars, stream, contentType, encoding);
			}

			// The first decoder whose CanParse accepts the content type wins, so registration
			// order sets precedence when decoders overlap.
			foreach (HttpFormDecoder decoder in decoders) {
				if (decoder.CanParse(contentType)) {
					return decoder.Decode(context, vars, stream, contentType, encoding);
				}
			}

			// A content type that no registered decoder accepts gets the empty form; the default
			// decoder is used only when the content type is empty.
			return HttpForm.EmptyForm;
		}

		/// <summary>
		/// Adds a new parser.
		/// </summary>
		/// <param name="decoder"></param>
		public void Add(HttpFormDecoder decoder) {
			ArgumentNullException.ThrowIfNull(decoder);

			// A decoder already in the list is ignored, so it keeps its first position in the
			// lookup order.
			if (decoders.Contains(decoder)) {
				return;
			}
			
			decoders.Add(decoder);
		}

		/// <summary>
		/// Return the total of current parser.
		/// </summary>
		/// <returns></returns>
		public int Count() => decoders.Count;

		/// <summary>
		/// All configured parser.
		/// </summary>
		/// <returns>The parsers <see cref="IList{T}"/></returns>
		public IList<HttpFormDecoder> GetDecoders() => decoders;

		/// <summary>
		/// Return the defaul parser.
		/// </summary>
		/// <returns></returns>
		/// <seealso cref="HttpFormDecoder"/>
		public HttpFormDecoder GetDefault() => defaultDecoder;

		/// <summary>
		/// Set the default parser.
		/// </summary>
		/// <param name="decoder"></param>
		/// <seealso cref="HttpFormDecoder"/>
		public void SetDefault(HttpFormDecoder decoder) => defaultDecoder = decoder;
	}
}
