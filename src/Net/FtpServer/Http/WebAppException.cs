using System.Net;

namespace EnterpriseDT.Net.FtpServer.Http
{
    /// <summary>
    /// Thrown by a web app when a request cannot be served as asked; answered with 400.
    /// </summary>
    public class WebAppException : HttpException
    {
        /// <summary>
        /// Creates the exception with the text sent to the client.
        /// </summary>
        public WebAppException(string message) : base(HttpStatusCode.BadRequest, message)
        {
        }
    }
}
