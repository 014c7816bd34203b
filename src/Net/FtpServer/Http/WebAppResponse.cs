using System;
using System.IO;
using System.Text;
using System.Net;
using EnterpriseDT.Net.FtpServer.Core;
using EnterpriseDT.Util;
using EnterpriseDT.Net.FtpServer.FileSystem;
using EnterpriseDT.Net.FtpServer.Utility;
using EnterpriseDT.Net.FtpServer.Properties;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// Response from a HTTP request. See also <see cref="WebAppExtension"/>.
    /// </summary>
    public partial class WebAppResponse
    {
        /// <summary>
        /// The response body, buffered in memory as UTF-8. It is null until text is first set or
        /// appended.
        /// </summary>
        private MemoryStream responseText;
        private DateTime lastWriteTime;
        /// <summary>
        /// -1 means the length is not set. Every text write replaces it with the buffered byte
        /// count, overriding any SetLength call.
        /// </summary>
        private long length;
        private HttpStatusCode? status;
        private string contentType;

        private string downloadFile;
        private string redirectUrl;
        private string downloadName;
        private string uploadFile;
        private bool redirect;
        private bool forceDownload;
        private ISession forceVFile;
        private StreamCloseDelegate streamCloseCallback;
        /// <summary>
        /// If this callback is non null, it will be executed when request is finished and output stream closed.
        /// </summary>
        public StreamCloseDelegate StreamCloseCallback
        {
            get { return streamCloseCallback; }
            set { streamCloseCallback = value; }
        }

        /// <summary>
        /// Callback delegate for task performed when request is completed and stream is closed.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="stream"></param>
        /// <param name="ex"></param>
        public delegate void StreamCloseDelegate(ISession session, Stream stream, Exception ex);

        /// <summary>
        /// Response status code.
        /// </summary>
        public HttpStatusCode? Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// If this is set, the response headers will include a Content-Type header.
        /// </summary>
        public string ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }

        internal ISession GetForceDownloadVFile()
        {
            return forceVFile;
        }

        internal void SetForceDownloadVFile(ISession vFile)
        {
            forceVFile = vFile;
        }
        /// <summary>
        /// A local path to a file on disk. If set, the spesified file will be returned in the response.
        /// </summary>
        public string DownloadFile
        {
            get { return downloadFile; }
            set { downloadFile = value; }
        }

        /// <summary>
        /// If this is set and <see cref="DownloadFile"/> is also set, its value will override
        /// the default file name in the Content-Disposition header.
        /// </summary>
        /// <example>
        /// In your custom web app extension, you see some value in a request parameter, and you wish to use that value as the downloaded file name. 
        /// Set the WebApp response DownloadName to this value in your extension. 
        /// e.g. if the request parameter "cp" = "TestFile.pdf" , then
        /// <code>response.DownloadName="TestFile.pdf"</code>
        /// 
        /// 
        /// 
        /// </example>
        public string DownloadName
        {
            get { return downloadName; }
            set { downloadName = value; }
        }

        /// <summary>
        /// If true and DownloadFile is set, causes a response status of MovedPermanently with a location header to the new path to be returned.
        /// </summary>
        public bool DownloadRedirect
        {
            get { return redirect; }
            set { redirect = value; }
        }

        /// <summary>
        /// Force download flag.
        /// </summary>
        public bool ForceDownload
        {
            get {return forceDownload;}
            set { forceDownload = value; }
        }

        /// <summary>
        /// If this is set to true and DownloadFile is set, uploads are permitted to the file. The server returns a 200 response with the metadata of the file,
        /// and the client can make POST requests with multfipart form-data containing the file. 
        /// The destination path of the uploaded file must be set by overriding the <see cref="WebAppExtension.GetUploadPath"/> method.
        /// </summary>
        public string UploadFile
        {
            get { return uploadFile; }
            set { uploadFile = value; }
        }

        /// <summary>
        /// If <see cref="DownloadFile"/> is set, and this value is non-null, a location header containing the value will be returned to the client in a response with status code MovedPermanently. 
        /// This implies the client should expect to use this redirect URL to access the resource, and it will be used by a well behaved client in subsequent requests to the resource.
        /// If the <see cref="DownloadFile"/> is not set, and the redirect url is non null, a 404 NotFound response is returned.
        /// ASP.NET calls this the ResponseRedirect
        /// </summary>
        public string RedirectUrl
        {
            get { return redirectUrl; }
            set { redirectUrl = value; }
        }

        /// <summary>
        /// The web browser can define HTTP headers in the request. Use this property to
        /// set the value of response headers.
        /// </summary>
        public OrderedDictionary<string, string> Headers
        {
            get { return headers; }
        }
        private OrderedDictionary<string, string> headers;

        /// <summary>
        /// Gets the local file system last write time.
        /// </summary>
        internal DateTime GetLastWriteTime()
        {
            return lastWriteTime;
        }

        /// <summary>
        /// Sets the local file system last write time.
        /// </summary>
        public void SetLastWriteTime(DateTime lastWriteTime)
        {
            this.lastWriteTime = lastWriteTime;
        }

        /// <summary>
        /// Gets the local file system last length.
        /// </summary>
        internal long GetLength()
        {
            return length;
        }

        /// <summary>
        /// Set the length of the response stream.
        /// </summary>
        /// <param name="length"></param>
        public void SetLength(long length)
        {
            this.length = length;
        }

        /// <summary>
        /// Returns true if the response has the resource or has a special status code.
        /// </summary>
        /// <returns></returns>
        internal bool HasResponse()
        {
            // Only a body, a download file or a redirect counts as a response; Status alone does
            // not.
            return responseText != null || DownloadFile != null || RedirectUrl != null;
        }

        internal Stream GetResponseStream()
        {
            // Writes leave the position at the end, so the stream is rewound before a reader gets
            // it. Null is returned when no text was set.
            if (responseText != null)
                responseText.Seek(0, SeekOrigin.Begin);
            return responseText; 
        }


        /// <summary>
        /// Read response text 
        /// </summary>
        public string GetResponseText()
        {
            if (responseText == null) 
                return "";
            // ToArray copies the whole buffer regardless of the stream position.
            return Encoding.UTF8.GetString(responseText.ToArray());
        }

        /// <summary>
        /// Overwrite response text
        /// </summary>
        public void SetResponseText(string text)
        {
            // The old stream is discarded rather than cleared. SetResponseText(null) still leaves
            // an empty, non-null body, which HasResponse counts as a response.
            responseText = null;
            AppendResponseText(text);
        }

        /// <summary>
        /// Add response text 
        /// </summary>
        public void AppendResponseText(string text)
        {
            // Null appends zero bytes but still creates the body stream.
            byte[] buffer = (text != null) ? Encoding.UTF8.GetBytes(text) : new byte[0];
            ChangeResponseData(buffer);
        }

        private void ChangeResponseData(byte[] buffer)
        {
             if (responseText == null)
                responseText = new MemoryStream();
            responseText.Write(buffer, 0, buffer.Length);
            length = responseText.Length;
        }

        /// <summary>
        /// The requested path of this web page. Set this if you override <see cref="WebAppExtension.Process"/>
        /// and redirect to another URL by calling Webapp.Process()
        /// </summary>
        public string PreviousScriptPath
        {
            get { return previousScriptPath; }
            set { previousScriptPath = value; }
        }

        /// <summary>
        /// The answer path of the web page used to generate the response.
        /// </summary>
        public string NextScriptPath
        {
            get { return nextScriptPath; }
            set { nextScriptPath = value; }
        }

        /// <summary>
        /// User defined object attached to the response.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        private string previousScriptPath;
        private string nextScriptPath;
        private object tag;
        public WebAppResponse()
        {
            // DateTime.MinValue marks the last write time as unknown.
            lastWriteTime = DateTime.MinValue;
            length = -1;
            headers = new OrderedDictionary<string, string>();
        }
    }
}
