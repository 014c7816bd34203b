namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// Web app parameter containing a file uploaded from a form. The file contents
    /// is not loaded into memory.
    /// </summary>
    public class WebAppFileArgument : WebAppArgument
    {
        private string fileName;
        private string contentType;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="argName">Name of html input field in form.</param>
        /// <param name="fileName">Name of file on client's machine.</param>
        /// <param name="contentType">Client's content type of file.</param>
        public WebAppFileArgument(string argName, string fileName, string contentType)
            : base(argName, fileName)
        {
            // The client file name also serves as the argument Value, so ToString returns it. It
            // may include a client directory path, which GetUploadPath strips.
            this.fileName = fileName;
            this.contentType = contentType;
        }

        /// <summary>
        /// Gets the file name.
        /// </summary>
        public string FileName { get { return fileName; } }

        /// <summary>
        /// Gets the content type provided by the client.
        /// </summary>
        public string ContentType { get { return contentType; } }
    }
}
