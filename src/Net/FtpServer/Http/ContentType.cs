namespace EnterpriseDT.Net.FtpServer.Http
{
	/// <summary>
	/// Constants representing common HTTP content types.
	/// </summary>
	public class ContentType
	{
        /// <summary>
		/// "text/plain"
		/// </summary>
		public const string Text = "text/plain";
		
		/// <summary>
		/// "text/html"
		/// </summary>
		public const string Html = "text/html";
		
		/// <summary>
		/// "application/javascript"
		/// </summary>
		public const string Javascript = "application/javascript";
		
		/// <summary> 
		/// "text/xml"
		/// </summary>
		public const string Xml = "text/xml";
	}
}
